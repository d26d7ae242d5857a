/// <summary>
/// Resolution class of the screen, chosen by the orientation controller.
/// </summary>
public enum UIResolutionMode
{
	LOW = 0,
	STANDARD,
	HIGH,
}
