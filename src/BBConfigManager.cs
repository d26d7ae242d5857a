/*
 * Holds the game's configuration as layered hashtables and answers typed lookups over them. On
 * first access, the instance getter finds the one scene object, loads the root JSON config and
 * each file it lists from Resources/Config, and keeps the object across scene loads. Every getter
 * records the requested key in usedConfigs, then reads tempConfig if that table holds the key and
 * the base configuration otherwise. Book entries are written into both bookConfig and tempConfig,
 * so they override base values and resetBookConfig can remove exactly those keys. Most mutators
 * post "BBConfigDidUpdate" through the notification server when one exists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

public class BBConfigManager : MonoBehaviour 
{
	public BBMarketplace market; // which marketplace the build is for
	public bool verboseLogging;
	public bool canUseBackButton;
	public bool allowCloudDownload;
	/// <summary>
	/// Cached by the instance getter; stays null until a lookup finds the scene object.
	/// </summary>
	private static BBConfigManager sharedInstance = null;
	
	
	/// <summary>
	/// Base layer: replaced wholesale by the root config, then merged with each listed file and any
	/// game entries, with later writes to a key winning.
	/// </summary>
	public Hashtable configuration = new Hashtable();
	/// <summary>
	/// Override layer, checked before configuration on every read; holds the mirrored book entries
	/// plus any temporary ones.
	/// </summary>
	public Hashtable tempConfig = new Hashtable();
	/// <summary>
	/// Remembers which keys came from book entries, so resetBookConfig can remove those keys from
	/// tempConfig and resetTempConfig can restore them.
	/// </summary>
	public Hashtable bookConfig = new Hashtable();
	/// <summary>
	/// Each key maps to itself, so the JSON written by writeUsedConfigsToDisk is a set of key
	/// names.
	/// </summary>
	public Hashtable usedConfigs = new Hashtable();		//keeps track of which configs were used
	public string externalFileCode = "00";
	
	public bool cheatsOn = false;
		
	public static BBConfigManager instance {
		get {
			
			// A failed search logs and returns null without caching, so the search is retried on
			// the next access.
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBConfigManager)) as BBConfigManager;
				
				if (sharedInstance == null) {
					Debug.Log ("Could not locate a BBConfigManager object. You have to have exactly one BBConfigManager in the scene.");
					return null;
				}
				
				sharedInstance.loadRootConfig();
				DontDestroyOnLoad(sharedInstance.gameObject);
			}
			return sharedInstance;
		}
	}
	
	
	/// <summary>
	/// Picks a per-platform key such as "reviewLink_android" on a Google Play phone build, but a
	/// crossPromoReviewURL entry replaces it whenever present; nothing opens if neither key exists.
	/// </summary>
	public static void openReviewLink()
	{
		
		string platformKey = platformConfigKey();
		
		string reviewLinkForMarket = instance.stringForKey(("reviewLink_"+platformKey)); 
		
		if(instance.stringForKey("crossPromoReviewURL")!=null)
		{
			reviewLinkForMarket = instance.stringForKey("crossPromoReviewURL");
		}
		
		if(reviewLinkForMarket!=null)
		{
			Application.OpenURL(reviewLinkForMarket);
		}
	}
	
	/// <summary>
	/// Same selection as openReviewLink, with the "moreGamebooksLink_" prefix and crossPromoURL as
	/// the override.
	/// </summary>
	public static void openMoreBooksLink()
	{
		string platformKey = platformConfigKey();
		
		string linkForMarket = instance.stringForKey(("moreGamebooksLink_"+platformKey)); 
		
		if(instance.stringForKey("crossPromoURL")!=null)
		{
			linkForMarket = instance.stringForKey("crossPromoURL");
		}
		
		if(linkForMarket!=null)
		{
			Application.OpenURL(linkForMarket);
		}
	}
	
	
	
	/// <summary>
	/// True for the Linux, macOS and Windows players and the three WSA player targets; every other
	/// runtime, including the editor, returns false.
	/// </summary>
	public static bool isDesktop()
	{
		if(Application.platform == RuntimePlatform.LinuxPlayer)
		{
			return true;
		}
		if(Application.platform == RuntimePlatform.WSAPlayerARM)
		{
			return true;
		}
		if(Application.platform == RuntimePlatform.WSAPlayerX64)
		{
			return true;
		}
		if(Application.platform == RuntimePlatform.WSAPlayerX86)
		{
			return true;
		}
		if(Application.platform == RuntimePlatform.OSXPlayer)
		{
			return true;
		}
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The runtime platform wins over the market field: an iPhone player gives "ios" and a desktop
	/// player gives "desktop" whatever market is set, so a Windows build marked GOOGLEPLAY still
	/// yields "desktop". Only other platforms consult market, and a market not listed falls back to
	/// "ios".
	/// </summary>
	public static string platformConfigKey()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return "ios";
		} 
		
		if(isDesktop()== true)
		{
			return "desktop";
		}
		
		if(instance.market == BBMarketplace.AMAZON)
		{
			return "amazon";
		}
		if (instance.market == BBMarketplace.NOOK)
		{
			return "nook";
		}
		if (instance.market == BBMarketplace.SAMSUNGINDIE)
		{
			return "samsungindie";
		}
		if(instance.market == BBMarketplace.GOOGLEPLAY)
		{
			return "android";
		}
		
		if(instance.market == BBMarketplace.HUMBLE)
		{
			return "humble";
		}
		
		if(instance.market == BBMarketplace.STEAM)
		{
			return "steam";
		}
		
		return "ios";
	}
	
	// Use this for initialization
	public void Start () 
	{
		// Each preference is seeded with its default only when absent, so a player's saved choices
		// survive restarts.
		if(!PlayerPrefs.HasKey("BBSkipIntro"))
		{
			PlayerPrefs.SetInt("BBSkipIntro", 0);
		}
		if(!PlayerPrefs.HasKey("BBRandomizeSectionNumbersKey"))
		{
			PlayerPrefs.SetInt("BBRandomizeSectionNumbersKey", 1);
		}
		if(!PlayerPrefs.HasKey("BBSoundEffectsOn"))
		{
			PlayerPrefs.SetInt("BBSoundEffectsOn", 1);
		}
		if(!PlayerPrefs.HasKey("BBMusicOn"))
		{
			PlayerPrefs.SetInt("BBMusicOn", 1);
		}
		if(!PlayerPrefs.HasKey("BBQuickdiceOn"))
		{
			PlayerPrefs.SetInt("BBQuickdiceOn", 0);
		}		
		if(!PlayerPrefs.HasKey("BBCheatModeOn"))
		{
			PlayerPrefs.SetInt("BBCheatModeOn", 0);
		}
		if(!PlayerPrefs.HasKey("BBShowBackButtons"))
		{
			PlayerPrefs.SetInt("BBShowBackButtons", 1);
		}
		// Unlike the other preferences, section randomisation is rewritten on every start from
		// forceRandomSectionsOff, replacing any stored value; reading through instance also
		// triggers the root config load if it has not yet run.
		if(instance.boolForKey("forceRandomSectionsOff")==true)
		{
			PlayerPrefs.SetInt("BBRandomizeSectionNumbersKey", 0);
		}
		else
		{
			PlayerPrefs.SetInt("BBRandomizeSectionNumbersKey", 1);
		}
		if(!PlayerPrefs.HasKey("BBSkinMode"))
		{
			PlayerPrefs.SetInt("BBSkinMode", 0);
		}
		
		
		Hashtable tempTable = new Hashtable();
		
		tempTable["BBCheatModeOn"] = ""+PlayerPrefs.GetInt("BBCheatModeOn");
		tempTable["BBSkipIntro"] = ""+PlayerPrefs.GetInt("BBSkipIntro");
		tempTable["BBSoundEffectsOn"] = ""+PlayerPrefs.GetInt("BBSoundEffectsOn");
		tempTable["BBMusicOn"] = ""+PlayerPrefs.GetInt("BBMusicOn");
		tempTable["BBQuickdiceOn"] = ""+PlayerPrefs.GetInt("BBQuickdiceOn");
	}
	
	/// <summary>
	/// Only the PlayerPrefs entry changes here; no config table is touched before listeners are
	/// notified.
	/// </summary>
	public void changeLanguage(string languageKey)
	{
		Debug.Log("change language: "+languageKey);
		PlayerPrefs.SetString("au.com.privivel.language", languageKey);
		
		BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
	}
	/// <summary>
	/// Removing each book key from tempConfig also drops any temporary entry that shares the key.
	/// Listeners are notified only if there were book entries to remove.
	/// </summary>
	public void resetBookConfig()
	{
		bool needsUpdate = false;
		if(bookConfig.Count > 0)
		{
			needsUpdate= true;
		}
		foreach(string key in bookConfig.Keys)
		{
			tempConfig.Remove(key);
		}
		bookConfig.Clear();
		if(needsUpdate == true && BBNotificationServer.instance != null)
		{
			BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		}
	}
	/// <summary>
	/// Clears every temporary entry. With no book entries, it notifies only if something was
	/// removed; otherwise it copies bookConfig, possibly empty, back into tempConfig, and that copy
	/// posts its own notification.
	/// </summary>
	public void resetTempConfig()
	{
		bool needsUpdate = false;
		if(tempConfig.Count > 0)
		{
			needsUpdate= true;
		}
		tempConfig.Clear();
		
		if(needsUpdate == true && bookConfig.Count == 0 && BBNotificationServer.instance != null)
		{
			BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		}
		else
		{
			
			addTempConfigEntries(bookConfig);
		}
	}
	
	public void writeUsedConfigsToDisk()
	{
		// Overwrites configsThatWereUsed.txt in the documents directory with the JSON of
		// usedConfigs.
		string filePath = BBSystemHelper.documentsDirectory()+"configsThatWereUsed.txt";
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(usedConfigs), filePath);
	}
	
	
	public void addGameConfigEntryForKey(string configValue, string key)
	{
		Debug.Log("adding game config:"+key+"->"+configValue);
		// Only this path lower-cases the key, and the getters use keys as given, so the entry is
		// found only by asking with the lower-case spelling.
		configuration[key.ToLower()] = configValue;
		if(BBNotificationServer.instance != null)
		{
			BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		}
	}
	
	/// <summary>
	/// Merges entries into the base layer unchanged; a key that is also in tempConfig stays hidden
	/// behind the override.
	/// </summary>
	public void addGameConfigEntries(Hashtable newEntries)
	{
		foreach(string key in newEntries.Keys)
		{
			configuration[key] = newEntries[key];
		}
		if(BBNotificationServer.instance != null)
		{
			BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		}
	}
	
	/// <summary>
	/// Writing to tempConfig makes the value override the base config, and writing to bookConfig
	/// lets resetBookConfig and resetTempConfig find it again.
	/// </summary>
	public void addBookConfigEntry(string key, string configValue)
	{
		bookConfig[key] = configValue;
		tempConfig[key] = configValue;
		if(BBNotificationServer.instance != null)
		{
			BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		}
	}
	
	public void addBookConfigEntries(Hashtable newEntries)
	{
		foreach(string key in newEntries.Keys)
		{
			
			bookConfig[key] = newEntries[key];
			tempConfig[key] = newEntries[key];
		}
		if(BBNotificationServer.instance != null)
		{
			BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		}
	}
	
	/// <summary>
	/// These entries touch only the override layer; resetTempConfig discards them, and
	/// resetBookConfig discards any that share a book key.
	/// </summary>
	public void addTempConfigEntries(Hashtable newEntries)
	{
		foreach(string key in newEntries.Keys)
		{
			tempConfig[key] = newEntries[key];
		}
		if(BBNotificationServer.instance != null)
		{
			BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		}
	}
	
	/// <summary>
	/// tempConfig is chosen only when it has the key, so this is true exactly when either layer
	/// holds it; the key is recorded as used even on a miss.
	/// </summary>
	public bool containsKey(string key)
	{
		usedConfigs[key] = key;
		Hashtable sourceSet;
		sourceSet = configuration;
		
		if(tempConfig.Contains(key) == true)
		{
			sourceSet = tempConfig;
		}
		
		if(sourceSet == null)
		{
			return false;
		}
		if(sourceSet.Contains(key) == true)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Splits on commas without trimming, so "a, b" gives "a" and " b"; a missing key gives null.
	/// </summary>
	public string[] stringArrayForKey(string key)
	{
		usedConfigs[key] = key;
		Hashtable sourceSet;
		sourceSet = configuration;
		
		if(tempConfig.Contains(key) == true)
		{
			sourceSet = tempConfig;
		}
		if(sourceSet == null)
		{
			return null;
		}
		if(sourceSet.Contains(key) == false)
		{
			return null;
		}
		string configValueString = sourceSet[key] as string;
		return configValueString.Split(new char[] {','});
	}
	
	/// <summary>
	/// Suits values decoded from JSON objects; a value of another type yields null, the same as a
	/// missing key.
	/// </summary>
	public Hashtable hashtableForKey(string key)
	{
		
		usedConfigs[key] = key;
		Hashtable sourceSet;
		sourceSet = configuration;
		
		if(tempConfig.Contains(key) == true)
		{
			sourceSet = tempConfig;
		}
		if(sourceSet == null)
		{
			return null;
		}
		
		if(sourceSet.Contains(key) == false)
		{
			return null;
		}
		return sourceSet[key] as Hashtable;
	}
	
	/// <summary>
	/// Suits values decoded from JSON arrays; any other type yields null.
	/// </summary>
	public ArrayList arrayListForKey(string key)
	{
		usedConfigs[key] = key;
		Hashtable sourceSet;
		sourceSet = configuration;
		
		if(tempConfig.Contains(key) == true)
		{
			sourceSet = tempConfig;
		}
		if(sourceSet == null)
		{
			return null;
		}
		
		if(sourceSet.Contains(key) == false)
		{
			return null;
		}
		return sourceSet[key] as ArrayList;
	}
	
	/// <summary>
	/// A stored non-string value, such as a number decoded from JSON, yields null just like a
	/// missing key.
	/// </summary>
	public string stringForKey(string key)
	{
		usedConfigs[key] = key;
		Hashtable sourceSet;
		sourceSet = configuration;
		
		if(tempConfig.Contains(key) == true)
		{
			sourceSet = tempConfig;
		}
		if(sourceSet == null)
		{
			return null;
		}
		
		if(sourceSet.Contains(key) == false)
		{
			return null;
		}
		
		return sourceSet[key] as string;
	}
	
	/// <summary>
	/// Drops everything from the last dot onward: "ui/button.png" gives "ui/button", "a.b.c" gives
	/// "a.b", and a value with no dot comes back whole.
	/// </summary>
	public string atlasKeyForKey(string key)
	{
		
		usedConfigs[key] = key;
		string configValue = stringForKey(key);
		if(configValue == null)
		{
			return configValue;
		}
		int lastIndex = configValue.LastIndexOf('.');
		if(lastIndex < 0)
		{
			return configValue;
		}
		return configValue.Substring(0, lastIndex);
	}
	
	/// <summary>
	/// A missing key returns 0, so absence can't be told apart from a stored zero.
	/// </summary>
	public int intForKey(string key)
	{
		
		usedConfigs[key] = key;
		Hashtable sourceSet;
		sourceSet = configuration;
		
		if(tempConfig.Contains(key) == true)
		{
			sourceSet = tempConfig;
		}
		if(sourceSet == null)
		{
			return 0;
		}
		if(sourceSet.Contains(key) == false)
		{
			return 0;
		}
		// got to do some magic here to parse it either as a string or a double because some
		// iOS devices mess up when you write the int/float as a string.
		if(sourceSet[key].GetType() == typeof(double))
		{
			// The cast truncates toward zero, so a decoded 2.7 becomes 2 and -2.7 becomes -2.
			double doubleValue = (double)sourceSet[key];
			return (int)doubleValue;
		}

		// String values go through int.Parse, so "3" parses but "3.0" throws a FormatException.
		return int.Parse(sourceSet[key] as string);
		
	}
	public float floatForKey(string key)
	{
		
		usedConfigs[key] = key;
		Hashtable sourceSet;
		sourceSet = configuration;
		
		if(tempConfig.Contains(key) == true)
		{
			sourceSet = tempConfig;
		}
		if(sourceSet == null)
		{
			return 0;
		}
		
		if(sourceSet.Contains(key) == false)
		{
			return (float)0.0;
		}
		
		// got to do some magic here to parse it either as a string or a double because some
		// iOS devices mess up when you write the int/float as a string.
		if(sourceSet[key].GetType() == typeof(double))
		{
			double doubleValue = (double)sourceSet[key];
			return (float)doubleValue;
		}
		
		// The invariant culture keeps "1.5" meaning one and a half on devices whose locale uses a
		// decimal comma.
		return float.Parse(sourceSet[key] as string, CultureInfo.InvariantCulture);
	}
	
	/// <summary>
	/// Expects "x,y,z", such as "1,2.5,0"; a missing key reads null from the Hashtable and gives
	/// Vector3.zero, and any parts beyond the third are ignored.
	/// </summary>
	public Vector3 vector3ForKey(string key)
	{
		
		usedConfigs[key] = key;
		Hashtable sourceSet;
		sourceSet = configuration;
		
		if(tempConfig.Contains(key) == true)
		{
			sourceSet = tempConfig;
		}
		if(sourceSet == null)
		{
			return Vector3.zero;
		}
		
		Vector3 aVec3 = Vector3.zero;
		string strVal = sourceSet[key] as string;
		if(strVal == null)
		{
			return Vector3.zero;
		}
		string[] vals = strVal.Split(new char[] {','});
		aVec3.x = float.Parse(vals[0], CultureInfo.InvariantCulture);
		aVec3.y = float.Parse(vals[1], CultureInfo.InvariantCulture);
		aVec3.z = float.Parse(vals[2], CultureInfo.InvariantCulture);
		return aVec3;
	}
	
	
	/// <summary>
	/// Returns a Vector3 converted from the parsed pair, so z is always 0; braces are trimmed
	/// first, so "{1.5,2}" gives (1.5, 2, 0).
	/// </summary>
	public Vector3 vector2ForKey(string key)
	{
		
		usedConfigs[key] = key;
		Hashtable sourceSet;
		sourceSet = configuration;
		
		if(tempConfig.Contains(key) == true)
		{
			sourceSet = tempConfig;
		}
		if(sourceSet == null)
		{
			return Vector3.zero;
		}
		
		Vector2 aVec2 = Vector2.zero;
		string strVal = sourceSet[key] as string;
		if(strVal == null)
		{
			return Vector3.zero;
		}
		char[] charsToTrim = {'{','}'};
		strVal = strVal.Trim(charsToTrim);
		
		string[] vals = strVal.Split(new char[] {','});
		aVec2.x = float.Parse(vals[0], CultureInfo.InvariantCulture);
		aVec2.y = float.Parse(vals[1], CultureInfo.InvariantCulture);
		return aVec2;
	}
	
	/// <summary>
	/// Parses the same braced or bare "x,y" text without any config lookup.
	/// </summary>
	public static Vector2 vector2FromString(string raw)
	{
		Vector2 aVec2 = Vector2.zero;
		
		char[] charsToTrim = {'{','}'};
		string strVal = raw.Trim(charsToTrim);
		
		string[] vals = strVal.Split(new char[] {','});
		aVec2.x = float.Parse(vals[0], CultureInfo.InvariantCulture);
		aVec2.y = float.Parse(vals[1], CultureInfo.InvariantCulture);
		return aVec2;
	}
	
	/// <summary>
	/// Missing keys and unrecognised text with fewer than three comma parts give white.
	/// </summary>
	public Color colorForKey(string key)
	{
		
		usedConfigs[key] = key;
		Hashtable sourceSet;
		sourceSet = configuration;
		
		if(tempConfig.Contains(key) == true)
		{
			sourceSet = tempConfig;
		}
		
		Color aCol = Color.white;
		if(sourceSet == null)
		{
			return aCol;
		}
		string strVal = sourceSet[key] as string;
		if(strVal == null)
		{
			return aCol;
		}
		
		// Names match only in exact lower case; "Black" falls through to the component parse,
		// which has one part and so returns white.
		if(strVal == "black")
		{
			return Color.black;
		}
		if(strVal == "white")
		{
			return Color.white;
		}
		if(strVal == "green")
		{
			return Color.green;
		}
		if(strVal == "blue")
		{
			return Color.blue;
		}
		if(strVal == "red")
		{
			return Color.red;
		}
		if(strVal == "yellow")
		{
			return Color.yellow;
		}
		if(strVal == "grey")
		{
			return Color.grey;
		}
		if(strVal == "gray")
		{
			return Color.gray;
		}
		string[] vals = strVal.Split(new char[] {','});
		if(vals.Length < 3)
		{
			return Color.white;
		}
		// A component above 1 is read on a 0–255 scale and divided by 255; otherwise it is taken
		// as 0–1. "255,128,0" gives about (1, 0.502, 0), "0.5,0.5,0.5" stays as written, and
		// exactly 1 counts as already normalised.
		if (float.Parse(vals[0], CultureInfo.InvariantCulture) > 1.0f)
		{
			aCol.r = (float.Parse(vals[0], CultureInfo.InvariantCulture)/255.0f);
		}
		else
		{
			aCol.r = float.Parse(vals[0], CultureInfo.InvariantCulture);
		}
		
		if (float.Parse(vals[1], CultureInfo.InvariantCulture) > 1.0f)
		{
			aCol.g = (float.Parse(vals[1], CultureInfo.InvariantCulture)/255.0f);
		}
		else
		{
			aCol.g = float.Parse(vals[1], CultureInfo.InvariantCulture);
		}
		
		if (float.Parse(vals[2], CultureInfo.InvariantCulture) > 1.0f)
		{
			aCol.b = (float.Parse(vals[2], CultureInfo.InvariantCulture)/255.0f);
		}
		else
		{
			aCol.b = float.Parse(vals[2], CultureInfo.InvariantCulture);
		}
		
		// Alpha follows the same rule when a fourth part exists; otherwise the colour is opaque.
		if (vals.Length>3)
		{
			if (float.Parse(vals[3], CultureInfo.InvariantCulture) > 1.0f)
			{
				aCol.a = (float.Parse(vals[3], CultureInfo.InvariantCulture)/255.0f);
			}
			else
			{
				aCol.a = float.Parse(vals[3], CultureInfo.InvariantCulture);
			}
		}
		else
		{
			aCol.a = 1.0f;
		}
		return aCol;
	}
	
	/// <summary>
	/// Only the exact string "YES" is true; "yes", "true", a missing key or a non-string value all
	/// give false.
	/// </summary>
	public bool boolForKey(string key)
	{
		
		usedConfigs[key] = key;
		Hashtable sourceSet;
		sourceSet = configuration;
		
		if(tempConfig.Contains(key) == true)
		{
			sourceSet = tempConfig;
		}
		
		if(sourceSet == null)
		{
			return false;
		}
		
		string boolValue = sourceSet[key] as string;
		
		if(boolValue=="YES")
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Prints the layers in override order: temp, then book, then base.
	/// </summary>
	public void dumpConfig()
	{
		foreach(string key in tempConfig.Keys)
		{
			print ("TEMP:"+key+" -> "+tempConfig[key]);
		}
		
		foreach(string key in bookConfig.Keys)
		{
			print ("BOOK:"+key+" -> "+bookConfig[key]);
		}
		
		foreach(string key in configuration.Keys)
		{
			print (key+" -> "+configuration[key]);
		}
	}
	
	/// <summary>
	/// Merges a decoded JSON object into the base layer, overwriting matching keys; unlike
	/// loadConfigFromTextAsset, it has no check for text that doesn't decode to a table.
	/// </summary>
	public void loadConfig(TextAsset configFile)
	{
		
		Hashtable ht = (Hashtable)BBJSONParser.JsonDecode(configFile.text);
		foreach(string key in ht.Keys)
		{
			configuration[key] = ht[key];
		}
	}
		
	/// <summary>
	/// Ensures that a second call does not replace configuration again.
	/// </summary>
	private bool didLoadRoot=false; 
	public void loadRootConfig()
    {		
		// Runs ahead of the guard, so every call instantiates the build-time prefab again, even
		// when the root config is already loaded.
		loadBuildTimeConfig();
		
		if(didLoadRoot==true)
		{
			return;
		}
		didLoadRoot = true;
		// Replaces the whole base table, so entries merged into configuration before this first
		// root load are discarded.
		configuration = (Hashtable)BBJSONParser.JsonDecode((Resources.Load("Config/UnityConfig") as TextAsset).text);	
		
		// Files are merged in list order, so a later file overrides an earlier one for the same
		// key.
		ArrayList unityConfigFiles = configuration["unityConfigFiles"] as ArrayList;
		foreach(string aFile in unityConfigFiles)
		{
			loadConfigWithName(aFile);
		}
    }
	
	public Vector2 inlineImageNativeSize;
	public GameObject buildTimeConfigPrefab;
	public BuildTimeConfig buildTimeConfigScript;
	/// <summary>
	/// The prefab is instantiated as a child of this object, and its BuildTimeConfig adds its
	/// entries; with no prefab or no component, nothing is added.
	/// </summary>
	public void loadBuildTimeConfig()
	{
		if(buildTimeConfigPrefab == null)
		{
			return;
		}
		GameObject buildTimeConfigObject = Instantiate(buildTimeConfigPrefab) as GameObject;
		buildTimeConfigObject.transform.parent = transform;
		
		buildTimeConfigScript  = buildTimeConfigObject.GetComponent<BuildTimeConfig>();
		if(buildTimeConfigScript == null)
		{
			return;
		}
		
		buildTimeConfigScript.addBuildSpecificConfigs();
	}
	
	public void loadConfigWithName(string configName)
	{
		
		// The path is relative to a Resources folder, so configName "Main" loads "Config/Main";
		// the name is stored on the asset so a parse failure can be logged by name.
		TextAsset configTextAsset = Resources.Load("Config/"+configName) as TextAsset;
		configTextAsset.name = configName;
		
		loadConfigFromTextAsset(configTextAsset);
	}
	
	
	/// <summary>
	/// Text that doesn't decode to a table is logged and skipped; otherwise its keys are merged
	/// into the base layer.
	/// </summary>
	public void loadConfigFromTextAsset(TextAsset config)
	{
		
		Hashtable ht = (Hashtable)BBJSONParser.JsonDecode(config.text);
		if(ht == null)
		{
			Debug.Log("CANNOT PARSE JSON CONFIG "+config.name);
			return;
		}
		foreach(string key in ht.Keys)
		{
			configuration[key] = ht[key];
		}
	}
	
	/// <summary>
	/// Reads a "value" such as "!sword:2": a leading "!" negates the test and every "!" is
	/// stripped, and the number after ":" is the quantity, 1 if absent. Without "!", the result is
	/// true when the player holds fewer than the quantity; with "!", it is true when they hold at
	/// least that many. With 1 sword, "sword:2" gives true and "!sword:2" gives false, while "none"
	/// always gives false.
	/// </summary>
	public static bool checkFilter(Hashtable record)
	{
		string filterValueString = record["value"] as string;
		if(filterValueString == "none")
		{
			return false;
		}
		
		bool negated = false;
		if(filterValueString.StartsWith("!") == true)
		{
			negated = true;
			filterValueString = filterValueString.Replace("!",string.Empty);
		}
		
		string[] filterComponents = filterValueString.Split(new char[] {':'});
		int filterQuantity = 1;
		if(filterComponents.Length > 1)
		{
			filterQuantity = int.Parse(filterComponents[1]);
		}
		
		int playerQuantity = BBGameController.instance.character.inventoryItemQuantity(filterComponents[0]);
	
		if(negated == true)
		{
			if(playerQuantity < filterQuantity)
			{
				return false;
			}
			return true;
		}
		
		if(playerQuantity >= filterQuantity)
		{
			return false;
		}
		return true;
	}
}
