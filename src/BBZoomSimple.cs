using System;
using System.Collections;
 using UnityEngine;
 
 /// <summary>
 /// The is the BookShelf implementation of the ZoomTile system. This controls my internal zoom and tile logic
 /// 
 /// When resizing/orientation this object is resized and that causes the tiles to automatically resize as well.
 /// We simply use that fact to pick what resolution texture is set for each tile object. Only tile objects
 /// within the culling volume are 'live'. The rest aren't watched past the first frame or so
 ///  when they set the default texture instead of a potentially null texture.
 /// 
 /// </summary>
public class BBZoomSimple : MonoBehaviour
{
	float zDepth;
	public GameObject cullingVolume;

	public GameObject tilePrefab;
	public GameObject placeHolderTile;
		
	public float startScalePortrait = 3;
	public float startScaleLandscape = 5;
	
	public int maxTilesetNumber = 4;
	public float transitionScale = 1.5f;	// the point we switch to the next set of tiles 
	
	int currentTileSet = 4;
	/// <summary>
	/// periodicScaleCheck runs on every fifth fixed step, not on every frame.
	/// </summary>
	int counter = 5;
	
	ArrayList allTiles = new ArrayList();
	ArrayList cullTiles = new ArrayList();
	
	void Start ()
	{
		zDepth = gameObject.transform.position.z;

		for(int i=0; i<=maxTilesetNumber; i++){
			addTilesForSet(i); 
		}

		// Tiles whose prefab material has no texture are destroyed here, before any scaling.
		changeScale(maxTilesetNumber);
		
		placeHolderTile.SetActive(false);		

		// we do this now because start is before the main camera loads orthosize values AND culling volume is not initialized.
		if(BBGameScreen.Width()>BBGameScreen.Height()){
			transform.localScale = new Vector3(startScaleLandscape, startScaleLandscape, 1);	
		}else{
			transform.localScale = new Vector3(startScalePortrait, startScalePortrait, 1);	
		}
		
		periodicScaleCheck();
		
	}
	
	void FixedUpdate ()
	{

		counter--;
		if(counter <=0){
			periodicScaleCheck();
			counter = 5;
		}		
	
	}


	/// <summary>
	/// Verifies the appopriate set of tiles is in use.
	/// 
	/// If we calculate that we need to switch, then we call changeScale
	/// </summary>
	void periodicScaleCheck(){
		float limit = transitionScale;
		
		// Each doubling of scale above 1.5 moves one set lower, ending at 0. With max 4: scale 1
		// gives set 4, scale 5 gives set 2 (limits 3, 6), and scale 30 gives set 0.
		int newSet = maxTilesetNumber;
		int tileSet = -1;
		
		float ourScale = gameObject.transform.localScale.x;


		if(ourScale < limit ){
			tileSet = maxTilesetNumber;
		}		
		
		while(tileSet<0 && newSet>0){
			limit *= 2;
			newSet --;
			if(ourScale < limit){
				tileSet = newSet;
			}
		}
		
		if(newSet != currentTileSet){
			changeScale(newSet);
		}
		
	}

	void changeScale(int destinationSet){
		currentTileSet = destinationSet;
		
		// Dead tiles are collected first, because removing from allTiles while iterating it would
		// break the foreach.
		foreach(BBZoomTile tile in allTiles) {
			if(tile.hasResource()){
				tile.showTexture(currentTileSet);	
			}else{
				cullTiles.Add(tile);
			}
		}
		
		if(cullTiles.Count>0){
			cullDeadTiles();
		}
		
	}
	
	/// <summary>
	/// DESTROY all dead tiles.
	/// 
	/// </summary>
	void cullDeadTiles(){
		foreach(BBZoomTile tile in cullTiles) {
			Destroy( tile.gameObject );		
			allTiles.Remove(tile);
		}		
		cullTiles.Clear();
	}
	
	
	void addTilesForSet(int tileSet){

		float newScale = 1;
		int tileCount = 1;
		
		// Set s has RESOLUTION = 2^(max-s) tiles per side and 4^(max-s) tiles in total. With max
		// 4, set 2 is a 4x4 grid of 0.25-sized tiles.
		for(int t = maxTilesetNumber; t>tileSet; t--){
			newScale /=2;
			tileCount *=4;
		}
		
		float z = zDepth;
		int n = 0;
		
		int RESOLUTION = (int) (1 / newScale);
		float tileSize = 1.0f / RESOLUTION;
		
		float v = tileSize * (RESOLUTION / (2.0f)) - tileSize / 2.0f;
		float u = tileSize * (RESOLUTION / (-2.0f)) - tileSize / 2.0f;
		
		u +=transform.position.x;
		v += transform.position.y;
		
		
		int column = -1;
		int row = 0;
		
		for(n=0; n <(tileCount); n++){
			if(n%RESOLUTION == 0){
				v = tileSize * (RESOLUTION / (2.0f)) - tileSize / 2.0f;
				v += transform.position.y;
				
				// Each new column starts from the top row centre. The first column sits at -0.5 +
				// tileSize/2, e.g. -0.25 when tileSize is 0.5.
				u += tileSize;
				row = 0;
				column++;
			}
			
			Vector3 Pos3D = new Vector3(u, v, z);
			GameObject tile = (GameObject) Instantiate(tilePrefab);	
			tile.name = "set_"+tileSet+" "+n+"_"+column+"_"+row;
			// The negative y scale flips the tile vertically.
			tile.transform.localScale = new Vector3(newScale, -newScale, 0.1f);
			tile.transform.position = Pos3D;
			tile.transform.parent = gameObject.transform;
			
			BBZoomTile bbZoomTile = (BBZoomTile) tile.AddComponent(typeof(BBZoomTile));
			// The path suffix is set_column_row, matching the column and row used in the tile name.
			bbZoomTile.resourcePath = string.Empty+BBConfigManager.instance.stringForKey("tiledMapPath")+"_"+(tileSet)+"_"+column+"_"+row;
			bbZoomTile.tileSet = tileSet;
			
			bbZoomTile.cullingVolume = cullingVolume.renderer;
			allTiles.Add(bbZoomTile);
			tile.renderer.enabled = false;
			
			v -= tileSize;
			row++;
			
		}
		
	}


	/// <summary>
	/// Gets the tile count.
	/// </summary>
	/// <returns>
	/// The tile count.
	/// </returns>
	public int getTileCount(){
		return allTiles.Count;
	}

	/// <summary>
	/// Gets the zoom tile.
	/// </summary>
	/// <returns>
	/// The zoom tile game object.
	/// </returns>
	/// <param name='index'>
	/// Index.
	/// </param>
	public GameObject getZoomTile(int index){
		// Indexes shift once dead tiles are culled, so an index is only valid until the next scale
		// change.
		if(index <0 || index >= allTiles.Count){
			Debug.Log(index+" is an Invalid Zoom Tile Index!");
			return null;
		}
		
		return (allTiles[index] as BBZoomTile).gameObject;
		
	}
	
}
