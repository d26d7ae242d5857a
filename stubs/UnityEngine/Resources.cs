// Stand-in for the Unity engine: loading assets from <dataPath>/Resources (text assets and image sizes).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml" };
		static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		// Text files give a TextAsset, images a Texture2D (size read from the header), anything else null.
		public static Object Load(string path)
		{
			string basePath = Path.Combine(Application.dataPath, "Resources", path);
			Object asset;
			if (cache.TryGetValue(basePath, out asset)) return asset;
			asset = LoadFile(basePath);
			if (asset != null) cache[basePath] = asset;
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Empties the whole cache, even for assets still in use, so a later Load returns a new
			// object; Unity unloads only assets that nothing references.
			cache.Clear();
			return new AsyncOperation();
		}

		internal static void ClearCache() { cache.Clear(); }

		static Object LoadFile(string basePath)
		{
			string name = Path.GetFileName(basePath);
			foreach (string ext in textExtensions)
			{
				if (File.Exists(basePath + ext)) return new TextAsset(File.ReadAllBytes(basePath + ext)) { name = name };
			}
			foreach (string ext in imageExtensions)
			{
				if (!File.Exists(basePath + ext)) continue;
				int width, height;
				ReadImageSize(File.ReadAllBytes(basePath + ext), out width, out height);
				return new Texture2D(width, height) { name = name };
			}
			return null;
		}

		// PNG: IHDR width and height; JPEG: the first start-of-frame marker. Unknown data gives 0 x 0.
		static void ReadImageSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return;
			}
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return;
			int i = 2;
			while (i + 9 < d.Length)
			{
				if (d[i] != 0xFF) { i++; continue; }
				byte marker = d[i + 1];
				if (marker == 0xFF) { i++; continue; }
				if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD9)) { i += 2; continue; }
				int length = (d[i + 2] << 8) | d[i + 3];
				bool frame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
				if (frame)
				{
					height = (d[i + 5] << 8) | d[i + 6];
					width = (d[i + 7] << 8) | d[i + 8];
					return;
				}
				i += 2 + length;
			}
		}
	}
}
