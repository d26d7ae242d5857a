/*
 * Holds the font sets a reader can cycle through and hands out the regular, bold or italic font of
 * the chosen set, reading from fontSetsLOW instead of fontSets whenever the orientation controller
 * reports low resolution mode. The chosen set index is kept in PlayerPrefs under "BBFontSetIndex":
 * Start restores it and every increment writes it back. Two static helpers put the label or
 * handwritten font on a TextMesh together with that font's material.
 */
using UnityEngine;

[System.Serializable]
public class BBFontSet
{
    public string fontKey;
    public Font regular;
    public Font bold;
    public Font italic;
}

public class BBFontController : MonoBehaviour
{
    public int currentFontSetIndex;
    public float currentFontSize;
	
	public static float staticFontCharacterSize = 0.5f;
     
    public BBFontSet[] fontSets;
    public BBFontSet[] fontSetsLOW;

    public Font labelFont;
    public Font handwrittenFont;
	

    // support only dynamic UI fonts
    public bool dynamicFonts = true;
    static BBFontController sharedInstance;
    /// <summary>
    /// Found with FindObjectOfType on first use and then cached. When no controller is in the scene
    /// it logs and returns null, and the next access searches again.
    /// </summary>
    public static BBFontController instance
    {
        get
        {
            if (sharedInstance == null) {
               
				sharedInstance = (BBFontController)FindObjectOfType(typeof(BBFontController));
               
				// Return null if not found
                if (sharedInstance == null) {
                    Debug.Log( "Could not locate a BBFontController object. You have to have exactly one BBFontController in the scene.");
					return null;
                }
            }
			
            return sharedInstance;
        }
    }
 
    // Use this for initialization
    void Start ()
    {
        if( PlayerPrefs.HasKey( "BBFontSetIndex" ) ){
           currentFontSetIndex = PlayerPrefs.GetInt( "BBFontSetIndex" , 0 );    
        }
    }
	
	/// <summary>
	/// Wraps at both ends, but only once: with 4 sets, index 3 plus 1 gives 0, index 0 minus 1
	/// gives 3, and index 2 plus 3 gives 0 rather than 1.
	/// </summary>
	public void incrementFontSetIndex( int increment )
	{
		currentFontSetIndex += increment;
		if( currentFontSetIndex >= fontSets.Length ){ 
			currentFontSetIndex = 0;
		}
		if( currentFontSetIndex < 0 ){ 
			currentFontSetIndex = fontSets.Length-1;
		}
		PlayerPrefs.SetInt( "BBFontSetIndex", currentFontSetIndex);
	}
    
	public void updateDynamicFlag()
	{
		if( BBOrientationController.instance.resolutionMode == UIResolutionMode.LOW ){
			dynamicFonts = false;
		} else {
			dynamicFonts = true;
		}
	}

    /// <summary>
    /// The index is wrapped against fontSets.Length only, and fontSetsLOW is read at that same
    /// position, so both arrays have to line up entry for entry.
    /// </summary>
    public Font regularTextFont()
    {
		if( BBOrientationController.instance.resolutionMode == UIResolutionMode.LOW ){ 
        	return fontSetsLOW[ currentFontSetIndex ].regular;
		}
		return fontSets[ currentFontSetIndex ].regular;
    }

    public Font boldTextFont()
    {
        if( BBOrientationController.instance.resolutionMode == UIResolutionMode.LOW ){ 
        	return fontSetsLOW[ currentFontSetIndex ].bold;
		}
		return fontSets[ currentFontSetIndex ].bold;
    }

    public Font italicTextFont()
    {
        if( BBOrientationController.instance.resolutionMode == UIResolutionMode.LOW ){ 
	        return fontSetsLOW[ currentFontSetIndex ].italic;
		}
		return fontSets[ currentFontSetIndex ].italic;
    }

    /// <summary>
    /// The key always comes from the full resolution set, even in low resolution mode.
    /// </summary>
    public string keyForTextFont()
    {
        return fontSets[ currentFontSetIndex ].fontKey;
    }


    /// <summary>
    /// The font and the renderer's material are set together, since the TextMesh draws its glyphs
    /// through the material's texture.
    /// </summary>
    public static void setLabelFont( TextMesh theMesh ){
        Font labelFont = BBFontController.instance.labelFont;
        theMesh.font = labelFont;
        theMesh.renderer.material = labelFont.material;
    }
    
    public static void setHandwrittenFont( TextMesh theMesh ){
        Font hwFont= BBFontController.instance.handwrittenFont;
        theMesh.font = hwFont;
        theMesh.renderer.material = hwFont.material;
    }
}
