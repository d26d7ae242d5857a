using UnityEngine;

/// <summary>
/// The combat sheet view on the combat controller's object: while a fight lasts the sheet pops up
/// over the page, whose text and links are out of reach until the fight ends.
/// </summary>
public class BBCombatSheet : MonoBehaviour
{
	public GameObject page;

	void showCombatSheet()
	{
		BBPopupper.lerpPop(transform);
		page.SetActive(false);
	}

	void hideCombatSheet()
	{
		BBPopupper.lerpUnpop(transform);
		page.SetActive(true);
	}
}
