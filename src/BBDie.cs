using UnityEngine;

/// <summary>
/// One die of the dice thrower; active while it is on screen.
/// </summary>
public class BBDie : MonoBehaviour
{
}
