/*
 * Holds the layout page this column belongs to.
 */
using UnityEngine;
 
public class BBLayoutColumn : MonoBehaviour
{
	public BBLayoutPage page;
}
