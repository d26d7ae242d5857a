/*
 * Checks a remote server for newer book content and downloads it for the current language.
 * startDownloads picks the config sets that match the stored language and registers each ID in
 * setsBeingProcessed before requesting its manifest. Every path through the manifest and book
 * callbacks ends in finishedProcessing, so the last ID to finish triggers processingComplete. That
 * clears the game cache if anything changed, posts the completion notification and closes the
 * popup. A book is fetched only when its manifest differs from the saved copy and carries a
 * version above baseVersion.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;


/// <summary>
/// Describes one downloadable book; the first four fields are serialized settings, and the last
/// three are filled in when a newer manifest is accepted.
/// </summary>
[Serializable]
public class CloudConfigSet
{
	public string	bookID;
	public string 	bookKey;
	public string	bookName;
	/// <summary>
	/// Bundled content version; a manifest must carry a higher version for its book to be
	/// downloaded.
	/// </summary>
	public int 		baseVersion;
	
	public string manifest;
	public string manifestFilename;
	public string bookFilename;
}

public class BBCloudDownload : MonoBehaviour {
		
	public string configURL = "http://content.example/config/appConfig.json";
	public string bookURL = "http://content.example/books/";
	
	/// <summary>
	/// Every book this component may update; lookups by bookID return the first match.
	/// </summary>
	public CloudConfigSet[] bookConfigSets;
	
	/// <summary>
	/// When set, the book file is first requested with ".zip" appended, with the plain file as the
	/// fallback.
	/// </summary>
	public bool usesZippedFiles = false;
	
	/// <summary>
	/// IDs whose downloads are still running; emptying it ends the whole run.
	/// </summary>
	public List<string> setsBeingProcessed = new List<string>();
	
	/// <summary>
	/// IDs whose book and manifest were written this run; if non-empty, the game cache is cleared
	/// at the end.
	/// </summary>
	public List<string> setsThatChanged = new List<string>();
	
	public GameObject progressObject;
	public GameObject progressBar;
	public GameObject bigBlackThing;
	
	/// <summary>
	/// Records whether the popup was shown, so unpopNotice only closes a popup this component
	/// opened.
	/// </summary>
	bool didPop = false;
	
	/// <summary>
	/// Ensures the popup and the begin notification fire only for the first book that needs
	/// downloading.
	/// </summary>
	bool firstDownload = true;
	
	public UILabel statusLabel;
	
	public Vector3 panelPosition;
	
	bool isAlreadyLoading = false;
	
	/// <summary>
	/// Set by the popup's cancel button; downloads still finish, but their data is discarded.
	/// </summary>
	bool wasCancelled = false;
	
	void Start()
	{
		if(statusLabel != null)
		{
			statusLabel.text = string.Empty;
		}
		
		
		if(isAlreadyLoading)
		{
			return;
		}
		
		// Without a network, no IDs are registered and no completion notification is posted.
		if(UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}
		
		Debug.Log("START CLOUD DOWNLOAD CHECK");
		didPop = false;
		startDownloads();
	}
	
	void downloadManifestForConfigSet(CloudConfigSet configSet)
	{
		//add a time stamp to keep it from getting cached
		string finalURL = manifestURL(configSet) + "?p=" + DateTime.UtcNow.Ticks;
		
		Action<string, string> errorHandler = (string downloadID, string errorContent) =>
		{
			downloadManifestError(downloadID, errorContent);
		};
		
		Action<string, WWW> successHandler = (string downloadID, WWW www) =>
		{
			downloadManifestSucess(downloadID, www);
		};
		
		// The book ID is passed as the download ID, so each callback can find its config set
		// again.
		BBDownloader.download(this, finalURL, successHandler, errorHandler, configSet.bookID);
	}
	
	CloudConfigSet configSetWithID(string bookID)
	{
		for(int i = 0; i < bookConfigSets.Length; i++)
		{
			if(bookConfigSets[i].bookID == bookID)
			{
				return bookConfigSets[i];
			}
		}
		
		return null;
	}
	
	public void downloadManifestError(string downloadID, string error)
	{
		Debug.Log("ERROR!!! " + downloadID + " " + error);
		finishedProcessing(downloadID);
	}
	
	public void downloadManifestSucess(string bookID, WWW www)
	{
		downloadManifestSucess(bookID, www, false);
	}
	
	/// <summary>
	/// Starts the book download after a manifest arrives. If the zipped request fails, the error
	/// handler calls this method again with forceNoZip true to request the plain file. A second
	/// failure ends processing through downloadJSONError. A missing config set takes the same
	/// route: one retry finds nothing again, then processing finishes.
	/// </summary>
	public void downloadManifestSucess(string bookID, WWW www, bool forceNoZip)
	{
		Action<string, string> errorHandler = (string downloadID, string errorContent) =>
		{
			if(forceNoZip)
			{
				downloadJSONError(downloadID, errorContent);
			}
			else
			{
				downloadManifestSucess(bookID, www, true);
			}
		};
		
		
		Action<string, WWW> successHandler = (string downloadID, WWW wwwObj) =>
		{
			downloadJSONSucess(downloadID, wwwObj, forceNoZip);
		};
		
		Debug.Log("Loaded manifest for book: " + bookID + " ->" + www.text);
		
		
		CloudConfigSet cSet = configSetWithID(bookID);
		
		if(cSet == null)
		{
			errorHandler(bookID, "cannot find config set for: " + bookID);
			return;
		}
		
		// The stored manifest and filenames are set only when a download is needed, and
		// downloadJSONSucess reads them back from the set.
		if(needToLoadBookWithManifest(www.text, cSet))
		{
			
			if(firstDownload)
			{
				popupDownloadNotice();
				BBNotificationServer.instance.postNotification("BBCloudDownloadDidBegin");
			}
			
			firstDownload = false;
		
			
			cSet.manifest = www.text;
			
			cSet.manifestFilename = fileNameForSet(cSet, "_manifest.txt");
			cSet.bookFilename = fileNameForSet(cSet, "_external.txt");
			
			// The manifest text itself names the book file. For example, bookID "story.fr" with
			// manifest "12_a" gives bookURL + "story.fr/12_a".
			string downloadURL = bookURL + cSet.bookID + "/" + cSet.manifest;
			
			//final zipping check
			if(usesZippedFiles && !forceNoZip)
			{
				downloadURL += ".zip";
			}
			
			BBDownloader.download(this, downloadURL, successHandler, errorHandler, bookID);
		}
		else
		{
			finishedProcessing(bookID);
		}
	}
	
	public void downloadJSONError(string downloadID, string error)
	{
		Debug.Log("CANNOT DOWNLOAD JSON! ERROR!!! " + downloadID + " " + error);
		finishedProcessing(downloadID);
	}
	
	public void downloadJSONSucess(string downloadID, WWW www)
	{
		downloadJSONSucess(downloadID, www, false);
	}
	
	
	/// <summary>
	/// Stores a downloaded book. Zipped data is written to a ".zip" file and extracted, and only
	/// the first extracted file is used. The manifest is saved after the book, so the saved
	/// manifest changes only once its book file is in place.
	/// </summary>
	public void downloadJSONSucess(string downloadID, WWW www, bool forceNoZip)
	{
		CloudConfigSet cSet = configSetWithID(downloadID);
		
		Debug.Log("Successfully downloaded main file:" + downloadID);
		
		if(wasCancelled)
		{
			finishedProcessing(downloadID);
			return;
		}
		
		if(this.usesZippedFiles && !forceNoZip)
		{
			Debug.Log("need to unzip book file: " + downloadID);
			BBSystemHelper.writeDataToFile(cSet.bookFilename + ".zip", www.bytes, false);
			
			List<string> extractFiles = BBSystemHelper.extractZipFile(cSet.bookFilename + ".zip", "ZIP_PASSWORD_PLACEHOLDER", BBSystemHelper.documentsDirectory());
			
			if(extractFiles.Count == 0)
			{
				File.Delete(cSet.bookFilename + ".zip");
				downloadJSONError(downloadID, "no file in the zip");
				return;
			}
			
			// File.Move throws if the destination exists, so the old book is removed first.
			if(File.Exists(cSet.bookFilename))
			{
				File.Delete(cSet.bookFilename);
			}
				
			File.Move(extractFiles[0], cSet.bookFilename);
				
			File.Delete(cSet.bookFilename + ".zip");
			
			Debug.Log("unzip finished. " + downloadID);
		}
		else
		{
			BBSystemHelper.saveStringToFile(www.text, cSet.bookFilename);
		}
		
		Debug.Log("bookfile saved: " + downloadID);
		
		BBSystemHelper.saveStringToFile(cSet.manifest, cSet.manifestFilename);
		setsThatChanged.Add(downloadID);
		
		Debug.Log("manifest saved: " + downloadID);
		
		finishedProcessing(downloadID);
	}
	
	#region downloadRelatedHelperFunctions
	
	void startProcessing(string bookID)
	{
		Debug.Log("start processing book:" + bookID);
		// Ignores duplicate IDs, so a book counts once toward completion.
		if(setsBeingProcessed.Contains(bookID))
		{
			return;
		}
		
		setsBeingProcessed.Add(bookID);
	}
	
	void finishedProcessing(string bookID)
	{
		// Ignores IDs that are not registered, so a book that finishes twice cannot end the run
		// early.
		if(!setsBeingProcessed.Contains(bookID))
		{
			return;
		}
		
		
		Debug.Log("finish processing book:" + bookID);
		setsBeingProcessed.Remove(bookID);
		
		if(setsBeingProcessed.Count == 0)
		{
			processingComplete();
		}
	}
	
	void processingComplete()
	{
		Debug.Log("PROCESSING COMPLETE!!!");
		
		if(setsThatChanged.Count > 0)
		{
			Debug.Log("Loaded new book, so clear the cache");
			BBGameController.clearCache();
		}
		
		BBNotificationServer.instance.postNotification("BBCloudDownloadDidComplete");
		
		unpopNotice();
	}
	
	
	void startDownloads()
	{
		string currLang = PlayerPrefs.GetString("au.com.privivel.language", "en");
		
		Debug.Log("language >" + currLang + "<");
		
		for(int i =0; i < this.bookConfigSets.Length; i++)
		{
			// The segment after the last '.' is treated as a language code: "story.fr" gives "fr".
			// An ID without a '.' is checked as a whole.
			string[] splitCode = bookConfigSets[i].bookID.Split(new char[]{'.'});
			
			
			
			// For English, IDs whose last segment has exactly two letters belong to another
			// language and are skipped. Any other ending is downloaded.
			if(currLang == "en") //english files, or en extension
			{
				if(splitCode[splitCode.Length - 1].Length == 2) //no extension
				{
					continue; //skip this one
				}
				else //an english extended file
				{
					startProcessing(bookConfigSets[i].bookID);
					downloadManifestForConfigSet(bookConfigSets[i]);
				}
				
			}
			else
			{
				// For other languages, only IDs ending in that exact code are processed. With
				// "fr", "story.fr" is loaded and "story.de" is skipped.
				if(splitCode[splitCode.Length - 1] != currLang) 
				{
					continue;
				}
				else //same extension
				{
					startProcessing(bookConfigSets[i].bookID);
					downloadManifestForConfigSet(bookConfigSets[i]);
				}
			}
			
		}
	}
	
	/// <summary>
	/// Reads the version from the text before the first '_'. For "12_a" that is "12", and text
	/// without '_' is used whole.
	/// </summary>
	public int versionWithManifest(string manifest)
	{
		string[] split = manifest.Split(new char[]{'_'});
		int version = BBSystemHelper.intFromHashObject(split[0]);
		return version;
	}
	
	/// <summary>
	/// An identical saved manifest means no download. Otherwise the online version is compared with
	/// baseVersion, not with the saved manifest. With baseVersion 10, a new manifest "12_a" returns
	/// true and "9_a" returns false.
	/// </summary>
	public bool needToLoadBookWithManifest(string manifest, CloudConfigSet configSet)
	{
		string manifestFilename = fileNameForSet(configSet, "_manifest.txt");
		
		string existing = BBSystemHelper.stringWithContentsOfFile(manifestFilename);
		
		if(existing == manifest)
		{
			Debug.Log("manifest matches, no need to download." + manifest);
			return false;
		}
		
		int onlineVersion = versionWithManifest(manifest);
		int currentVersion = configSet.baseVersion;
		
		Debug.Log("check manifest version number:" + onlineVersion + "<->" + currentVersion);
		if(onlineVersion > currentVersion)
		{
			Debug.Log("version mismatch, download required");
			return true;
		}
		
		return false; 
	}
	
	/// <summary>
	/// Builds a path in the documents directory from the localized bookKey string, or bookName if
	/// that string is empty. Non-English names get a language prefix. With "fr", "Story" and
	/// "_manifest.txt", the name becomes "fr_Story" + externalFileCode + "_manifest.txt".
	/// </summary>
	public string fileNameForSet(CloudConfigSet configSet, string suffix)
	{
		string cleanName = BBConfigManager.instance.stringForKey(configSet.bookKey);
		
		if(cleanName == null || cleanName.Length == 0)
		{
			cleanName = configSet.bookName;
		}
		
		string subdir = BBSystemHelper.documentsDirectory();
		
		string currLang = PlayerPrefs.GetString("au.com.privivel.language", "en");
		
		if(currLang != "en")
		{
			cleanName = currLang + "_" + cleanName;
		}
		
		string filePath = subdir + "/" + cleanName + BBConfigManager.instance.externalFileCode + suffix;
		return filePath;
	}
	
	public string manifestURL(CloudConfigSet configSet)
	{
		return bookURL + configSet.bookID + "/manifest.txt";
	}
	
	#endregion
	
	public void closeProgressBar()
	{
		progressBar.SetActive(false);
	}
	
	public void unpopNotice()
	{
		if(!didPop)
		{
			return;
		}
		
		// The progress bar is hidden later through Invoke, while the overlay is hidden at once.
		BBUIPopupPanel.sharedPopupPanel.unpop();
		
		//this makes sure the bar stays visible long enough for the tweens to finish playing
		Invoke("closeProgressBar", 1f);
		
		bigBlackThing.SetActive(false);
	}
	
	/// <summary>
	/// Shows a one-button popup whose button cancels the update, dims the screen with the overlay,
	/// and resets the status text to the localized status string followed by "0".
	/// </summary>
	public void popupDownloadNotice()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("update popup"));
		
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("update cancel"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, () => {cancelUpdate();});
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
		didPop = true;
		
		bigBlackThing.SetActive(true);
		
		statusLabel.text = BBConfigManager.instance.stringForKey("update status") + "0";
	}
	
	/// <summary>
	/// Leaves the popup open; processingComplete closes it once the remaining downloads finish.
	/// </summary>
	public void cancelUpdate()
	{
		progressBar.SetActive(false);
		bigBlackThing.SetActive(false);
		
		wasCancelled = true;
	}
}
