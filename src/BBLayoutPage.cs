using UnityEngine;

/// <summary>
/// One page of the laid-out section.
/// </summary>
public class BBLayoutPage : MonoBehaviour
{
}
