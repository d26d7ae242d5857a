using System.Collections;
using UnityEngine;

/// <summary>
/// Finds full-resolution book images and keeps them in a cache until clearCache.
/// </summary>
public class BBResourceLoader
{
	private static Hashtable cache = new Hashtable();

	public static void findFullRezImage(MonoBehaviour host, string imageName, Material target, float fadeTime)
	{
	}

	public void clearCache()
	{
		cache.Clear();
	}
}
