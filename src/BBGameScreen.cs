using UnityEngine;

/// <summary>
/// The screen size as the game is oriented.
/// </summary>
public static class BBGameScreen
{
	public static int Width()
	{
		return Screen.width;
	}

	public static int Height()
	{
		return Screen.height;
	}
}
