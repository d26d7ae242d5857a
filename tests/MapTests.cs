/*
 * Opens the map scene and drives it with mouse, scroll and touch commands, reading the map's
 * rounded position, the tile layer's scale and which tile sets have visible tiles.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
	public class ClickCounter : MonoBehaviour
	{
		public int clicks;

		/// <summary>
		/// Counts BBMapClickedNotification messages, which the notification server delivers once
		/// the counter's object is registered as an observer.
		/// </summary>
		void BBMapClickedNotification()
		{
			clicks++;
		}
	}

	static Transform openMap()
	{
		TestWorld.startGame();
		Host.execute("Play OnClick");
		Host.execute("Map OnClick");
		Assert.Equal("map", Application.loadedLevelName);
		return Host.find("Map").transform;
	}

	static (int, int) position(Transform map)
	{
		return ((int)System.Math.Round(map.localPosition.x), (int)System.Math.Round(map.localPosition.y));
	}

	static float zoom()
	{
		return Host.find("MapTiles").transform.localScale.x;
	}

	static int[] shownTileSets()
	{
		return Host.find("MapTiles").GetComponentsInChildren<BBZoomTile>().Where(t => t.renderer.enabled).Select(t => t.tileSet).Distinct().ToArray();
	}

	[Fact]
	public void DragPansWithinLimitsSnapsBackAndAStillClickPostsTheMapNotification()
	{
		Transform map = openMap();
		ClickCounter counter = new GameObject("counter").AddComponent<ClickCounter>();
		BBNotificationServer.instance.addObserver(counter.gameObject, "BBMapClickedNotification");

		Host.execute("mouse 500 400");
		Host.execute("mouse down Map");
		Host.execute("mouse 650 300");
		// The map follows the mouse one to one: moving by +150, −100 shifts it by the same, and
		// release keeps it there without posting a click.
		Assert.Equal((150, -100), position(map));
		Host.execute("mouse up");
		Assert.Equal((150, -100), position(map));
		Assert.Equal(0, counter.clicks);

		Host.execute("mouse down Map");
		Host.execute("mouse 1650 300");
		// Dragging far to the right is held at 640 while the mouse is down and springs back to 448
		// on release.
		Assert.Equal((640, -100), position(map));
		Host.execute("mouse up");
		Assert.Equal((448, -100), position(map));

		Host.execute("mouse down Map");
		Host.execute("mouse up");
		// A press and release without movement counts as a click and posts the notification once.
		Assert.Equal(1, counter.clicks);

		Host.execute("scroll -3");
		Host.execute("touch 500 400");
		Host.execute("touch 400 400");
		// After zooming out, a one-finger touch drag pans the same way: 100 px to the left takes
		// 448 to 348.
		Assert.Equal((348, -100), position(map));
		Host.execute("touch");
		Assert.Equal((0, 0), position(map));
	}

	[Fact]
	public void ScrollAndPinchZoomBounceBackIntoRange()
	{
		openMap();
		Input.scrollWheel = 10;
		Engine.Step();
		// Zooming past the limits overshoots and then settles: up to 9 and back to 6, down to 0.5
		// and back to 1.
		Assert.Equal(9, zoom());
		Host.settle();
		Assert.Equal(6, zoom());

		Input.scrollWheel = -10;
		Engine.Step();
		Assert.Equal(0.5f, zoom());
		Host.settle();
		Assert.Equal(1, zoom());

		Host.execute("touch 400 384 600 384");
		Host.execute("touch 300 384 700 384");
		// Spreading two fingers from 200 px apart to 400 px apart doubles the scale from 1 to 2.
		Assert.Equal(2, zoom(), 3);
	}

	[Fact]
	public void TileSetFollowsTheScaleAndTilesWithoutImagesAreRemoved()
	{
		openMap();
		BBZoomSimple tiles = Host.find("MapTiles").GetComponent<BBZoomSimple>();
		Assert.Equal(new[] { 0 }, shownTileSets());
		// Tile set 0 shows at first, and tile 5 carries the map_0_1_1 texture.
		Assert.Equal("map_0_1_1", tiles.getZoomTile(5).renderer.material.mainTexture.name);

		Assert.Equal(21, tiles.getTileCount());
		Host.execute("scroll -2");
		Assert.Equal(new[] { 0 }, shownTileSets());
		Host.execute("scroll -1");
		Assert.Equal(new[] { 1 }, shownTileSets());
		// Zooming out far enough switches to tile set 1, and the count drops from 21 to 17 as
		// tiles without images are removed.
		Assert.Equal(17, tiles.getTileCount());
		Host.execute("scroll -1");
		Assert.Equal(new[] { 2 }, shownTileSets());

		// With the culling volume moved away, no tile stays shown.
		Host.find("CullingVolume").transform.localPosition = new Vector3(100, 0, 0);
		Host.settle();
		Assert.Empty(shownTileSets());
	}
}
