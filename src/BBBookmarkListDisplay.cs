/*
 * Rebuilds the list of bookmark rows from the save-game names, stacked downward by spacing, with
 * an explanatory note placed below the last row.
 */
using UnityEngine;
using System.Collections;

public class BBBookmarkListDisplay : MonoBehaviour {
	Vector3 placement;
	public GameObject bookmarkPrefab;
	ArrayList bookmarks = new ArrayList();
	public float spacing = 65;
    public BBUILabelContent note;
	
	public void Start ()
	{
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad () {
        // The short delay lets late-loading setup finish before saveGameNames is read.
        Invoke("updateDisplay", 0.2f);
	}
	
	public void updateDisplay () {
		
		// Old rows are destroyed first so repeated updates don't stack duplicates.
		foreach (GameObject item in bookmarks) {
			Destroy(item);
		}
		bookmarks.Clear();
		
		placement = Vector3.zero;
		
		ArrayList bookmarkNames = BBGameController.instance.saveGameController.saveGameNames();
		
		if (!BBGameController.instance.character.hasBookmarks()) {		
			note.setLabelContentKey("bookmarks empty");
		}
		else if (BBGameController.instance.character.inventoryItemQuantity("canHaveUnlimitedBookmarks") == 0){
			note.setLabelContentKey("bookmarks note");
			string s = "\n" + BBConfigManager.instance.stringForKey("bookmarks remaining").Replace("<insert>", "" + PlayerPrefs.GetInt("BBUnusedBookmarkCount", 0));
				note.appendContent(s);
		}
		
		foreach (string bookmarkName in bookmarkNames) {
			GameObject newBookmark = NGUITools.AddChild(gameObject, bookmarkPrefab);
			BBBookmarkItemDisplay display = newBookmark.GetComponent<BBBookmarkItemDisplay>();
			display.setBookmark(bookmarkName);
			
			newBookmark.transform.parent = transform;
			
			newBookmark.transform.localPosition = placement;
			
			newBookmark.transform.localScale = Vector3.one;
		
			bookmarks.Add(newBookmark);
			placement.y = placement.y - spacing;
		}
		
		// One extra step leaves a gap: with 3 rows at spacing 65 they sit at y 0, -65 and -130,
		// and the note goes to -260.
		placement.y = placement.y - spacing;
		
		note.transform.localPosition = placement;
	}

}
