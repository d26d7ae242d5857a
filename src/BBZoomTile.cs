using System.Collections;
using UnityEngine;

/// <summary>
/// This is the BookShelf implementation of the ZoomTile system. This controls my tiled zoom images. 
/// 
/// As the ZoomSimple manager decides what resolution should be showing for every tile, we 
/// set the full texture name and path based on the tile set that is active and our own paramters.
/// 
/// Please see the ZoomSimple file for a description of the tile sets and a mention of how
/// they follow the screen changes.
///  
/// If the image does not exist, we are outside the image area and deactivate our game object.
/// </summary>
public class BBZoomTile : MonoBehaviour
{
	public string resourcePath;
	private Texture originalTexture;
	public int tileSet;
	public int rowIndex;
	public int columnIndex;
	
	public Renderer cullingVolume;
	
	bool tileSetActive = false;
	
	void Awake(){
		// The prefab's texture is kept as a placeholder. Comparing references against it tells
		// whether the real texture has been loaded yet.
		originalTexture = gameObject.renderer.material.mainTexture;
	}
	
	/// <summary>
	/// Determines if it is time to show this texture
	/// </summary>
	public void showTexture(int setToShow){
		// Tiles deactivated by a failed load ignore every later set change.
		if(!gameObject.activeSelf){
			return;	
		}
			
		if(setToShow != tileSet) {		
			gameObject.renderer.enabled = false;
			tileSetActive = false;
			return;	
		}
		
		tileSetActive = true;
		gameObject.renderer.enabled = true;
		// A new check loop starts on every matching call. It ends once another set is shown.
		StartCoroutine(periodicCheck());
	
	}
	
	
	IEnumerator periodicCheck(){

		while(tileSetActive){		
			if(insideCullingVolume()){
				// The real texture is loaded only while the placeholder is still showing, so it is
				// not reloaded every 0.2 s.
				if(gameObject.renderer.material.mainTexture == originalTexture){
					loadMyTexture();
				}
			}else{
				gameObject.renderer.material.mainTexture = originalTexture;
				gameObject.renderer.enabled = false;
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Should the tile be visible.
	/// 
	/// Uses the AABB rule for three dimensions
	/// 
	/// Quick and dirty check to verify that we are inside the culling volume
	/// for the camera probe. We break on the first failure for performance
	/// </summary>
	bool insideCullingVolume(){
		Bounds bounds = gameObject.renderer.bounds;
		Bounds cullingVolumeBounds = cullingVolume.bounds;
		
		// The boxes overlap when, on every axis, the distance between centres is no more than the
		// sum of the extents. Touching counts as inside. The volume bounds are read at each check,
		// so they follow the volume once it is set up.
		if(Mathf.Abs (bounds.center.x - cullingVolumeBounds.center.x) > (bounds.extents.x + cullingVolumeBounds.extents.x)) {return false; }
		if(Mathf.Abs (bounds.center.y - cullingVolumeBounds.center.y) > (bounds.extents.y + cullingVolumeBounds.extents.y)) {return false; }
		if(Mathf.Abs (bounds.center.z - cullingVolumeBounds.center.z) > (bounds.extents.z + cullingVolumeBounds.extents.z)) {return false; }
		
		return true;
	}
	
	/// <summary>
	/// Determines whether this instance has resource.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance has resource; otherwise, <c>false</c>.
	/// </returns>
	public bool hasResource(){
		
		if(gameObject.renderer.material.mainTexture == null){
			return false;	
		}
		
		return true;
	}
	
	/// <summary>
	/// Loads my texture.
	/// </summary>
	void loadMyTexture () {
		Texture newTexture = (Texture) Resources.Load(resourcePath);
		
		if(newTexture == null){
			print("cannot find "+ resourcePath+" it is probably off the edge of the image::"+gameObject.name);
			// A null texture makes hasResource false, so the next changeScale destroys this tile.
			gameObject.renderer.material.mainTexture = null;
			gameObject.SetActive(false);
		}else{
			// Clamp stops the opposite edge bleeding in at tile seams.
			newTexture.wrapMode = TextureWrapMode.Clamp;
			gameObject.renderer.material.mainTexture = newTexture;
			gameObject.renderer.enabled = true;
		}
		
	}
	
}
