/// <summary>
/// The edges and corners of a frame.
/// </summary>
public enum BBFrameEdge
{
	CENTER = 0,
	NORTH_WEST,
	NORTH_CENTER,
	NORTH_EAST,
	EAST,
	SOUTH_EAST,
	SOUTH_CENTER,
	SOUTH_WEST,
	WEST,
}

/// <summary>
/// This is the language enum.
///
/// Both the language enum values and specific language values MUST be kept in synch
/// </summary>
public enum BBLanguage
{
	/// <summary>
	/// Values count up from zero, so inserting a member renumbers everything after it. Add new
	/// languages at the end.
	/// </summary>
	ENGLISH = 0,
	FRENCH,
	SPANISH,
}

/// <summary>
/// The is the text alignment enumeration.
/// </summary>
public enum BBTextAlignment
{
	CENTER = 0,
	JUSTIFY ,
	LEFT ,
	RIGHT ,
}
/// <summary>
/// Various types of text style
/// </summary>
public enum BBTextStyle
{
	NORMAL = 0,
	BOLD,
	ITALIC,
}

/// <summary>
/// Where are we on the page?
/// </summary>
public enum BBPageColumn
{
	RIGHT_PAGE = 0,
	LEFT_PAGE,
}


/// <summary>
/// The various types of market places we support
/// </summary>
public enum BBMarketplace
{
	IOS = 0,
	GOOGLEPLAY,
	NOOK,
	AMAZON,
	SAMSUNGINDIE,
	HUMBLE,
	STEAM,
}

/// <summary>
/// Resolution classes used when picking assets for an orientation
/// </summary>
public enum OrientationResolution
{
	Low = 0,
	Standard,
	High,
}

/// <summary>
/// The directions a swipe gesture can take
/// </summary>
public enum SwipeDirection
{
	SwipeUp = 0,
	SwipeDown,
	SwipeLeft,
	SwipeRight,
}
