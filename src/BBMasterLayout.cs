using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Lays the current section out into pages: words, in the font controller's regular font and
/// current size, fill lines of BBLinePool.instance.lineHeight, lines fill pages of pageHeight.
/// Each link becomes one BBStoryLinkAction object holding its words or its image, named
/// "Autoplay_activeLink" while it is active.
/// </summary>
public class BBMasterLayout : MonoBehaviour
{
	public int pageCount;
	public BBPageFlipper pageFlipper;
	public BBResourceLoader imageManager = new BBResourceLoader();

	public GameObject wordPrefab;
	public GameObject linkPrefab;
	public GameObject linkImagePrefab;
	public GameObject imagePrefab;
	public float pageWidth = 600;
	public float pageHeight = 600;
	public float wordSpacing = 10;

	public ArrayList pages = new ArrayList();
	private ArrayList linkActions = new ArrayList();
	private Transform currentPage;
	private float lineX;
	private float lineY;

	/// <summary>
	/// Lays out the section the page opens on and saves it, so the first section of a new game
	/// has its back-step save too.
	/// </summary>
	void Start()
	{
		if (BBGameController.instance.section != null) {
			BBNotificationServer.instance.postNotification("BBGameSaveNotification");
			reflowWithSection(BBGameController.instance.section);
			pageFlipper.doSectionChangeFlip(false);
		}
	}

	public void reflowWithSection(BBSection section)
	{
		foreach (BBLayoutPage oldPage in pages) {
			oldPage.gameObject.SetActive(false);
			Destroy(oldPage.gameObject);
		}
		pages.Clear();
		linkActions.Clear();
		newPage();

		int linkIndex = 0;
		foreach (Hashtable token in section.metaList) {
			string type = token["type"] as string;
			if (type == "text") {
				foreach (string word in (token["value"] as string).Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries)) {
					placeItem(newItem(wordPrefab, word));
				}
			} else if (type == "parabreak") {
				if (lineX > 0 || lineY < 0) {
					newLine();
					newLine();
				}
			} else if (type == "linebreak") {
				newLine();
			} else if (type == "image") {
				placeImage(token["value"] as string);
			} else if (BBSection.isLinkToken(token)) {
				placeLink(section.links[linkIndex] as BBStoryLink);
				linkIndex++;
			}
		}
		pageCount = pages.Count;
	}

	/// <summary>
	/// Follows a link: the character moves to the section and is autosaved, and the section is
	/// laid out from its first page. Section -1 is death, after which the main menu opens.
	/// </summary>
	public void linkActionTo(int sectionID)
	{
		BBGameController.instance.changeSection(sectionID);
		if (sectionID == -1) {
			BBSceneLoadController loader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
			loader.loadLevelInBackground("mainMenu");
			return;
		}
		BBNotificationServer.instance.postNotification("BBGameSaveNotification");
		reflowWithSection(BBGameController.instance.section);
		pageFlipper.doSectionChangeFlip(true);
	}

	/// <summary>
	/// After a roll, fight, drop or popup on this section the links are evaluated again.
	/// </summary>
	public void rollDidComplete()
	{
		foreach (BBStoryLinkAction action in linkActions) {
			updateLink(action);
		}
	}

	private void updateLink(BBStoryLinkAction action)
	{
		action.storyLink.updateStateForCharacter(BBGameController.instance.character);
		action.gameObject.name = action.storyLink.active ? "Autoplay_activeLink" : "blockedLink";
	}

	private BBLayoutItem newItem(GameObject prefab, string text)
	{
		GameObject itemObject = Instantiate(prefab) as GameObject;
		itemObject.name = prefab.name;
		UILabel label = itemObject.GetComponent<UILabel>();
		label.text = text;
		label.trueTypeFont = BBFontController.instance.regularTextFont();
		BBLayoutItem item = itemObject.GetComponent<BBLayoutItem>();
		item.fontSize = BBFontController.instance.currentFontSize;
		return item;
	}

	/// <summary>
	/// A link whose pickup gameID has a linkImage_ config entry is an image button, the others
	/// are their words.
	/// </summary>
	private void placeLink(BBStoryLink link)
	{
		string linkImage = BBConfigManager.instance.stringForKey("linkImage_" + link.pickupGameID);
		BBLayoutItem item;
		if (linkImage != null) {
			item = (Instantiate(linkImagePrefab) as GameObject).GetComponent<BBLayoutImage>();
			(item as BBLayoutImage).adjustSprite(linkImage + "_off", linkImage + "_on");
		} else {
			item = newItem(linkPrefab, string.Join(" ", (string[])link.linkWords.ToArray(typeof(string))));
		}
		BBStoryLinkAction action = item.GetComponent<BBStoryLinkAction>();
		action.storyLink = link;
		action.linkDelegate = this;
		linkActions.Add(action);
		updateLink(action);
		placeItem(item);
	}

	private void placeImage(string imageName)
	{
		GameObject imageObject = Instantiate(imagePrefab) as GameObject;
		imageObject.name = "image_" + imageName;
		BBInlineImage image = imageObject.GetComponent<BBInlineImage>();
		image.imageName = imageName;
		image.listedImageSize = BBGameController.instance.book.imageSizeForKey(imageName);
		image.loadTexture();
		BBAchievementController.instance.gainAchievementWithImage(imageName);

		float lineHeight = BBLinePool.instance.lineHeight;
		int lines = (int)Math.Ceiling(image.finalHeight / lineHeight);
		if (lineX > 0) {
			newLine();
		}
		if (lineY < 0 && -lineY + lines * lineHeight > pageHeight) {
			newPage();
		}
		imageObject.transform.parent = currentPage;
		imageObject.transform.localPosition = new Vector3(0, lineY, 0);
		lineY -= (lines - 1) * lineHeight;
		newLine();
	}

	private void placeItem(BBLayoutItem item)
	{
		float width = item.wordWidth();
		if (lineX > 0 && lineX + width > pageWidth) {
			newLine();
		}
		item.transform.parent = currentPage;
		item.transform.localPosition = new Vector3(lineX, lineY, 0);
		item.adjustVerticalPlacement();
		lineX += width + wordSpacing;
	}

	private void newLine()
	{
		lineX = 0;
		lineY -= BBLinePool.instance.lineHeight;
		if (-lineY + BBLinePool.instance.lineHeight > pageHeight) {
			newPage();
		}
	}

	private void newPage()
	{
		GameObject pageObject = new GameObject("Page" + (pages.Count + 1));
		pageObject.transform.parent = transform;
		pageObject.transform.localPosition = Vector3.zero;
		pages.Add(pageObject.AddComponent<BBLayoutPage>());
		currentPage = pageObject.transform;
		lineX = 0;
		lineY = 0;
	}
}
