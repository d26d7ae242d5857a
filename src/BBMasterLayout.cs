using UnityEngine;

/// <summary>
/// Lays the current section out into pages and follows its links.
/// </summary>
public class BBMasterLayout : MonoBehaviour
{
	public int pageCount;
	public BBPageFlipper pageFlipper;
	public BBResourceLoader imageManager = new BBResourceLoader();

	public void reflowWithSection(BBSection section)
	{
	}

	public void linkActionTo(int sectionID)
	{
	}

	public void rollDidComplete()
	{
	}
}
