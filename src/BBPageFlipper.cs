using UnityEngine;

/// <summary>
/// Shows one page of the master layout at a time; the BBFlipForward and BBFlipBackward
/// notifications turn the pages, BBTogglePageButtons shows or hides the page's buttons and
/// BBHidePageButtons hides them.
/// </summary>
public class BBPageFlipper : MonoBehaviour
{
	public int pageIndex;
	public BBMasterLayout masterLayout;
	public GameObject pageButtons;

	void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBFlipForward");
		BBNotificationServer.instance.addObserver(gameObject, "BBFlipBackward");
		BBNotificationServer.instance.addObserver(gameObject, "BBTogglePageButtons");
		BBNotificationServer.instance.addObserver(gameObject, "BBHidePageButtons");
	}

	public void BBHidePageButtons()
	{
		pageButtons.SetActive(false);
	}

	public void BBTogglePageButtons()
	{
		pageButtons.SetActive(!pageButtons.activeSelf);
	}

	public void BBFlipForward()
	{
		if (pageIndex < masterLayout.pageCount - 1) {
			showPage(pageIndex + 1);
		}
	}

	public void BBFlipBackward()
	{
		if (pageIndex > 0) {
			showPage(pageIndex - 1);
		}
	}

	/// <summary>
	/// A new section opens on its first page; no flip is animated here.
	/// </summary>
	public void doSectionChangeFlip(bool animated)
	{
		showPage(0);
	}

	private void showPage(int index)
	{
		pageIndex = index;
		for (int i = 0; i < masterLayout.pages.Count; i++) {
			(masterLayout.pages[i] as BBLayoutPage).gameObject.SetActive(i == index);
		}
	}
}
