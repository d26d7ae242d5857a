using System.Collections;

/// <summary>
/// A set that keeps insertion order and holds each object once.
/// </summary>
public class BBMutableSet
{
	private ArrayList items = new ArrayList();

	public void Add(object item)
	{
		if (!items.Contains(item)) {
			items.Add(item);
		}
	}

	public void AddItemsFromArrayList(ArrayList newItems)
	{
		foreach (object item in newItems) {
			Add(item);
		}
	}

	public ArrayList AllItems()
	{
		return new ArrayList(items);
	}
}
