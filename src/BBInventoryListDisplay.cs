using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inventory: one BBUseItemAction button (a child made from its prefab) for each usable item
/// the character holds, healing, buff and spell items, one under the other, the way
/// BBBookmarkListDisplay lists the bookmarks.
/// </summary>
public class BBInventoryListDisplay : MonoBehaviour
{
	public GameObject itemPrefab;
	public float spacing = 65;

	void Start()
	{
		List<string> usableTypes = new List<string>();
		usableTypes.Add(BBConstants.BBITEM_TYPE_HEALING);
		usableTypes.Add(BBConstants.BBITEM_TYPE_BUFF);
		usableTypes.Add(BBConstants.BBITEM_TYPE_SPELL);

		Vector3 placement = Vector3.zero;
		foreach (BBInventoryItem item in BBGameController.instance.character.allItemsWithTypes(usableTypes)) {
			GameObject newItem = NGUITools.AddChild(gameObject, itemPrefab);
			newItem.GetComponent<BBUseItemAction>().setInventoryItem(item);
			newItem.transform.localPosition = placement;
			placement.y = placement.y - spacing;
		}
	}
}
