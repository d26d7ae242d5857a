/*
 * Builds the game page's bookmark, fader and inventory objects and connects them. The bookmark
 * prefab and the usable-item prefab are made first, then handed to the list and creator objects
 * that instantiate them. inventoryPrefab builds the two orientation variants around the same item
 * prefab.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// GamePage: the place-bookmark and restart buttons, the settings window holding the bookmark
	/// list with its item prefab and note, the "SimpleFader" used when a bookmark is resumed, and
	/// the inventory creator with its landscape and portrait prefabs (shown on the BBShowInventory
	/// notification).
	/// </summary>
	static void addBookmarksAndInventory()
	{
		button("AddBookmark", "Bookmark", -300, -370).AddComponent<BBAddBookmarkAction>();
		button("Restart", "Restart", 300, -370).AddComponent<BBRestartBookAction>();

		BBSimpleFader fader = make("SimpleFader", 0, 0).AddComponent<BBSimpleFader>();
		fader.fadeCamera = make("FadeCamera", 0, 0, fader.transform).AddComponent<Camera>();
		fader.cover = make("FadeCover", 0, 0, fader.fadeCamera.transform).AddComponent<UISprite>();
		// fadeCamera and cover are both assigned before turnOffCamera is called.
		fader.turnOffCamera();

		GameObject bookmark = prefab("BookmarkItem");
		bookmark.AddComponent<BoxCollider>();
		// The display's label is the UILabel on the prefab's own root object, not on a child.
		bookmark.AddComponent<BBBookmarkItemDisplay>().label = bookmark.AddComponent<UILabel>();
		Transform window = make("SettingsWindow", 0, 0).AddComponent<BBSettingsWindow>().transform;
		BBBookmarkListDisplay list = make("BookmarkList", -300, -420, window).AddComponent<BBBookmarkListDisplay>();
		list.bookmarkPrefab = bookmark;
		list.spacing = 36;
		// The note is a BBUILabelContent added to a label object made under the list.
		list.note = label("BookmarkNote", "", 0, 0, list.transform).AddComponent<BBUILabelContent>();

		GameObject item = prefab("UseItem");
		item.AddComponent<BoxCollider>();
		BBUseItemAction action = item.AddComponent<BBUseItemAction>();
		action.valueLabel = item.AddComponent<UILabel>();
		action.buttonBackground = make("ItemBackground", 0, 0, item.transform).AddComponent<UISprite>();
		// The strikethrough is a UISprite placed on a label object, 150 to the right of the item's
		// origin.
		action.strikethrough = label("Strikethrough", "(struck out)", 150, 0, item.transform).AddComponent<UISprite>();
		BBInventoryCreator creator = make("InventoryCreator", 0, 0).AddComponent<BBInventoryCreator>();
		// Landscape sits at (400, 258) and portrait at (0, -258). Both lists instantiate the same
		// item prefab.
		creator.landscapePrefab = inventoryPrefab("InventoryLandscape", 400, 258, item);
		creator.portraitPrefab = inventoryPrefab("InventoryPortrait", 0, -258, item);
	}

	static GameObject inventoryPrefab(string name, float x, float y, GameObject itemPrefab)
	{
		GameObject inventory = prefab(name);
		inventory.transform.localPosition = new Vector3(x, y, 0);
		BBInventoryListDisplay list = inventory.AddComponent<BBInventoryListDisplay>();
		list.itemPrefab = itemPrefab;
		// This replaces BBInventoryListDisplay's default of 65, so items land at y 0, -36, -72 and
		// so on.
		list.spacing = 36;
		return inventory;
	}
}
