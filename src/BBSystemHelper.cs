using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Various System Utility functions for BookShelf Apps
/// </summary>
public class BBSystemHelper : MonoBehaviour
{

	public static void log(string message)
	{

	}


	/// <summary>
	/// Returns true of the users OS is higher than the value passed in.
	/// This is used to determine if we are OS 5.0 or not. We assume that
	/// the major system version is passed in, so 4 for OS 4.x.y
	/// </summary>
	public static bool systemIsHigherThan (int systemVersion)
	{
		// Takes the leading number of each word that starts with a digit, e.g. "OS 6.1.3" gives 6.
		// The test is strictly greater, so passing 6 on a 6.x system returns false.
		string[] systemStrings = SystemInfo.operatingSystem.Split (new char[] {' '});
	
		foreach (string part in systemStrings) {
			// A word that starts with a digit but has other characters before its first '.' makes
			// int.Parse throw.
			if (char.IsDigit (part, 0)) {
				// Found the OS number, parse it and look for '.' 
				string[] versionNumbers = part.Split (new char[] {'.'});
				int systemNumber = int.Parse (versionNumbers [0]);
				if (systemNumber > systemVersion) {
					return true;
				}
			}
		}
	
		return false;
	}


	/// <summary>
	/// copies one file to the desination and overwrites it if it exists
	/// Example:
	///
	///BBSystemHelper.copyFile(BBSystemHelper.streamingAssetsDirectory()+"sampleImage.jpg",
	///		BBSystemHelper.documentFilePath("sampleImage.jpg"));
	/// </summary>
	public static void copyFile (string source, string destination)
	{
		// File.Copy without the overwrite flag throws if the destination exists, so any old copy
		// is deleted first.
		removeFileAtPath (destination);
		File.Copy (source, destination);
	}


	/// <summary>
	/// Returns the StreamingAssets directory for the various platforms.
	/// 
	/// Android this will be "jar:file://<path-to-.APK-file>!/assets"
	/// iOS this will be file://<path-to-raw-data-directory>"
	/// Desktop this will be file://<path-to-executable-directory>"
	///
	/// Example:
	///
	///BBSystemHelper.copyFile(BBSystemHelper.streamingAssetsDirectory()+"sampleImage.jpg",
	///		BBSystemHelper.documentFilePath("sampleImage.jpg"));
	/// </summary>
	public static string streamingAssetsDirectory ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return Application.dataPath + "/Raw/";
		} else if (Application.platform == RuntimePlatform.Android) {
			// On Android, dataPath is the APK file itself, and "!/assets/" names a folder inside
			// it. This is a jar URL fragment, not a file system path.
			return Application.dataPath + "!/assets/";
		} else {
			return Application.dataPath + "/StreamingAssets/";
		}
	}


	/// <summary>
	/// Returns the StreamingAssets directory for the various platforms
	/// encoded as a WWW compatible URL.
	/// 
	/// Android this will be "jar:file://<path-to-.APK-file>!/assets/"
	/// iOS this will be file://<path-to-raw-data-directory>/"
	/// Desktop this will be file://<path-to-executable-directory>/"
	///
	/// Example:
	///
	/// WWW www = new WWW(BBSystemHelper.streamingAssetsDirectoryURL()+"sampleImage.jpg");
	///
	/// </summary>
	public static string streamingAssetsDirectoryURL ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return "file://" + streamingAssetsDirectory ();
		} else if (Application.platform == RuntimePlatform.Android) {
			// The jar scheme plus the "!/" separator lets WWW read entries from inside the APK.
			return "jar:file://" + streamingAssetsDirectory ();
		} else {
			return "file://" + streamingAssetsDirectory ();
		}
	}


	/// <summary>
	/// returns the path to the writable document directory for the particular platform
	///
	/// Example:
	///
	/// string newGameFilepath = BBSystemHelper.documentFilePath("player.txt");
	///
	/// </summary>
	public static string documentsDirectory ()
	{
		return Application.persistentDataPath + "/";
	}


	/// <summary>
	/// returns the full path for the filename passed in
	///
	///	vs 1.2 - uses internal documents() methods to store files in the document directory
	///
	///  usage:  string filepath = documentFilePath("data.txt")  where data.txt is the lastPathComponent
	///  		then filepath will be /var/mobile/.../Documents/data.txt
	/// </summary>

	public static string documentFilePath (string lastPathComponent)
	{
		string documents = documentsDirectory ();

		// append lastpath component
		return documents + "/" + lastPathComponent;
	}


	/// <summary>
	/// returns a .NET style list of the contents of your documents directory as a return parameter
	///
	///
	/// vs 1.2
	/// </summary>
	public static List<string> allFilesInDocumentDirectory ()
	{
		string path = documentsDirectory ();

		List<string> filesInDirectory = new List<string>();
		filesInDirectory.AddRange(Directory.GetFiles(path));

		return filesInDirectory;
	}


	public static bool saveStringToFile (string data, string filepath)
	{
		return writeStringToFile (filepath, data, false);
	}

	public static string lastPathComponent (string filepath)
	{
		return Path.GetFileName (filepath);

	}

	public static bool writeDataToFile (string filePath, byte[] data, bool append)
	{
		try {
			// Every binary write uses this one temporary name, so two writes must not overlap.
			string temporaryFilename = documentsDirectory () + "temporaryAtomicBinarySaveFile";
			startTemporaryFile (filePath, temporaryFilename, append);

			using (BinaryWriter binWriter = new BinaryWriter (File.Open (temporaryFilename, FileMode.Append))) {
				binWriter.Write (data);
			}

			// File.Move fails when the target exists, so the old file is removed only after the
			// new data is fully written.
			removeFileAtPath (filePath);
			File.Move (temporaryFilename, filePath);

			return true;
		} catch (System.Exception e) {
			Debug.Log ("Error: writeDataToFile " + e);
			return false;
		}
	}

	public static bool writeStringToFile (string filePath, string data, bool append)
	{


		// New bit! -- make this an atomic write - write to the file with a temp name, then swap the name
		// if we crash during the creation of the file. We don't overwrite the original.
		try {
			// This temporary name is shared with every string write. It is separate from the
			// binary one.
			string temporaryFilename = documentsDirectory () + "temporaryAtomicSaveFile";
			startTemporaryFile (filePath, temporaryFilename, append);
			using (StreamWriter writer = new StreamWriter (temporaryFilename, append)) {
				writer.Write (data);
			}

			// The delete comes after the write so that a failed write leaves the original file in
			// place.
			removeFileAtPath (filePath);
			File.Move (temporaryFilename, filePath);

			return true;
		} catch (System.Exception e) {
			Debug.Log ("Error: writeStringToFile " + e);
			return false;
		}
	}

	// An append starts the temporary file as a copy of the target, so the move after the write
	// keeps the earlier content; any other write starts it empty.
	static void startTemporaryFile (string filePath, string temporaryFilename, bool append)
	{
		if (append && File.Exists (filePath)) {
			File.Copy (filePath, temporaryFilename, true);
		} else {
			removeFileAtPath (temporaryFilename);
		}
	}

	public static void removeFileAtPath (string filePath)
	{
		if (File.Exists (filePath)) {
			File.Delete (filePath);
		}
	}

	public static string stringWithContentsOfFile (string filePath)
	{
		try {
			string rawFile;
			using (StreamReader reader = new StreamReader (filePath)) {
				rawFile = reader.ReadToEnd ();
			}
			// An empty file is reported as null, the same as a missing or unreadable file.
			if (rawFile.Length == 0) {
				return null;
			} else {
				return rawFile;
			}
		} catch (System.Exception e) {
			Debug.Log ("Error: stringWithContentsOfFile " + e);
			return null;
		}
	}

	public static ArrayList arrayListWithContentsOfFile (string filePath)
	{
		string json = stringWithContentsOfFile (filePath);

		if (json == null) {
			return null;
		}

		bool success;
		// Returns null if the file is missing, empty or not valid JSON. It is also null when the
		// top-level JSON value is not an array, because the cast then yields null.
		ArrayList newArray = BBJSONParser.JsonDecode (json, out success) as ArrayList;
		if (success) {
			return newArray;
		} else {
			return null;
		}
	}

	public static void saveArrayListToFile (ArrayList theList, string filePath)
	{

		string json = BBJSONParser.JsonEncode (theList);
		// A failed save is only logged by the writer. The caller is not told.
		saveStringToFile (json, filePath);

	}


	/// <summary>
	/// helper method for displaying the debug list
	///
	/// call in an interator for outputting to console
	/// </summary>
	public static void debugList (List<string> theList)
	{
		if (theList == null) {
			Debug.Log ("NULL List");
			return;
		}

		int index = 0;
		foreach (object myObject in theList) {
			Debug.Log ( "index:" + index + " " + myObject);
			index++;
		}
	}

	/// <summary>
	/// helper method for displaying the debug list
	///
	/// call in an interator for outputting to console
	/// </summary>
	public static void debugArray (ArrayList theList)
	{
		if (theList == null) {
			Debug.Log ("NULL List");
			return;
		}

		for (int i = 0; i < theList.Count; i++) {
			Debug.Log ( "index:" + i + " " + theList [i]);
		}
	}

	/// <summary>
	/// helper method for displaying the debug list
	///
	/// call in an interator for outputting to console
	/// </summary>
	public static void debugHashtable (Hashtable theTable)
	{
		if (theTable == null) {
			Debug.Log ("NULL Table");
			return;
		}

		int index = 0;
		foreach (string key in theTable.Keys) {
			// Nested tables are printed in place, without their own key.
			if (theTable [key] != null && theTable [key].GetType () == typeof(System.Collections.Hashtable)) {
				debugHashtable (theTable [key] as Hashtable);
			} else {
				Debug.Log ( "'" + key + "' -> '" + theTable [key] + "'");
			}
			index++;
		}
	}


	public static int intFromHashObject (object unknownType)
	{
		if (unknownType == null) {
			return 0;
		}

		// JSON numbers usually arrive as double. Casting truncates toward zero, e.g. 2.9 gives 2
		// and -2.9 gives -2. A null value gives 0.
		if (unknownType.GetType () == typeof(System.Int32)) {
			return (int)unknownType;  // it's already an object
		} else if (unknownType.GetType () == typeof(System.Double)) {
			return (int)(double)unknownType;
		} else {
			// Any other type is parsed from its text, so a string like "2.5" throws here.
			return int.Parse (unknownType.ToString ());
		}
	}

	public static float floatFromHashObject (object unknownType)
	{
		if (unknownType == null) {
			return 0;
		}

		if (unknownType.GetType () == typeof(System.Int32)) {
			return (float)(int)unknownType;  // it's already an object
		} else if (unknownType.GetType () == typeof(System.Double)) {
			return (float)(double)unknownType;
		} else {
			return float.Parse (unknownType.ToString (), CultureInfo.InvariantCulture);
		}
	}

	public static bool boolFromHashObject (object unknownType)
	{
		if (unknownType == null) {
			return false;
		}

		// Only the exact text "YES" is true. "yes", "true" and "1" are all false.
		if (unknownType.ToString () == "YES") {
			return true;
		} else {
			return false;
		}
	}



	public static float worldScreenWidth (Camera cam)
	{
		// orthographicSize is half the view height in world units, so v/(h/2) is world units per
		// pixel. Example: size 5 on 1024x768 gives 1024 * 10/768 ≈ 13.3 units.
		float v = cam.orthographicSize;

		float h = Screen.height;
		h /= 2;
		float a = v / h;

		float w = Screen.width;
		w *= a;

		return w;
	}

	public static Vector2 vector2FromString (string raw)
	{
		char[] charsToTrim = { '{', '}' };

		// Expects "{x,y}", e.g. "{3,4}" gives (3,4). Only braces at the ends are stripped, and
		// fewer than two numbers throws.
		string trimmed = raw.Trim (charsToTrim);
		string[] numbers = trimmed.Split (new char[] {','});

		return  new Vector2 (float.Parse (numbers [0], CultureInfo.InvariantCulture), float.Parse (numbers [1], CultureInfo.InvariantCulture));

	}



	public static List<string> extractZipFile (string archiveFilenameIn, string password, string outFolder)
	{
		List<string> files = new List<string> ();
		ZipFile zf = null;
		try {
			FileStream fs = File.OpenRead (archiveFilenameIn);
			zf = new ZipFile (fs);
			// A null or empty password means the archive is opened without one.
			if (!String.IsNullOrEmpty (password)) {
				zf.Password = password;	// AES encrypted entries are handled automatically
			}
			string outFolderFullPath = Path.GetFullPath (String.IsNullOrEmpty (outFolder) ? "." : outFolder);
			// The trailing separator keeps a sibling folder such as "out2" from passing the prefix
			// test for "out".
			if (!outFolderFullPath.EndsWith (Path.DirectorySeparatorChar.ToString ())) {
				outFolderFullPath += Path.DirectorySeparatorChar;
			}
			foreach (ZipEntry zipEntry in zf) {
				Debug.Log("zipentry: "+zipEntry.Name);
				if (!zipEntry.IsFile) {
					continue;				// Ignore directories
				}
				String entryFileName = zipEntry.Name;
				// The unpacked length is available in the zipEntry.Size property.

				String fullZipToPath = Path.Combine (outFolder, entryFileName);
				// Entries whose names lead outside the output folder, through ".." or a rooted
				// path, are skipped.
				if (!Path.GetFullPath (fullZipToPath).StartsWith (outFolderFullPath, StringComparison.Ordinal)) {
					Debug.Log ("Skipping zip entry outside of output folder: " + entryFileName);
					continue;
				}

				byte[] buffer = new byte[4096];	// 4K is optimum
				Stream zipStream = zf.GetInputStream (zipEntry);

				// The returned paths are built from outFolder as given, not from the full path.
				files.Add (fullZipToPath);

				string directoryName = Path.GetDirectoryName (fullZipToPath);

				if (directoryName.Length > 0)
					Directory.CreateDirectory (directoryName);
	
				// Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
				// of the file, but does not waste memory.
				// The "using" will close the stream even if an exception occurs.
				using (FileStream streamWriter = File.Create(fullZipToPath)) {
					StreamUtils.Copy (zipStream, streamWriter, buffer);
				}
			}
		} finally {
			if (zf != null) {
				// IsStreamOwner makes Close also close the FileStream opened above. Exceptions
				// still propagate, but only after the archive is closed here.
				zf.IsStreamOwner = true; // Makes close also shut the underlying stream
				zf.Close(); // Ensure we release resources
			}
		}
		return files;
	}

}
