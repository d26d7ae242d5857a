using System.Collections;
using UnityEngine;

/// <summary>
/// Finds full-resolution book images and keeps them in a cache until clearCache.
/// </summary>
public class BBResourceLoader
{
	private static Hashtable cache = new Hashtable();

	/// <summary>
	/// Puts the image on the target material, from the cache or else from the book's image
	/// folders (high resolution first), and fades the material in over fadeTime seconds. An image
	/// found in no folder leaves the material as it was.
	/// </summary>
	public static void findFullRezImage(MonoBehaviour host, string imageName, Material target, float fadeTime)
	{
		Texture image = cache[imageName] as Texture;
		if (image == null) {
			BBBook book = BBGameController.instance.book;
			foreach (string directory in new string[] { book.imagesDirectoryHighrez(), book.imagesDirectory(), book.imagesDirectoryLowrez() }) {
				image = Resources.Load(directory + imageName) as Texture;
				if (image != null) {
					cache[imageName] = image;
					break;
				}
			}
		}
		if (image == null) {
			return;
		}
		target.mainTexture = image;
		BBAnimationHelper.lerpMe(host, fadeTime, delegate(float lerpValue) {
			Color color = target.color;
			color.a = lerpValue;
			target.color = color;
		}, null);
	}

	public void clearCache()
	{
		cache.Clear();
	}
}
