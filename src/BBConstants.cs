/// <summary>
/// Shared names for the strings and dice colours that game code compares against, so each key has
/// one spelling. The BBGAMLKEY values are field names read from data records, the BBITEM_TYPE
/// values are item type names, and the rest name stored files, a save prefix, reserved item IDs and
/// status keys. Because these are const, each value is copied into the referencing code at compile
/// time, so changing one needs that code rebuilt.
/// </summary>
public class BBConstants 
{
	/// <summary>
	/// Explicit values 0–4 pin each colour's integer, so anything storing or converting dice
	/// colours as ints keeps matching even if members are reordered.
	/// </summary>
	public enum BBDICE_COLOR {
		BBDICE_COLOR_ORANGE = 0, 
		BBDICE_COLOR_GREEN = 1, 
		BBDICE_COLOR_BLUE = 2, 
		BBDICE_COLOR_RED = 3, 
		BBDICE_COLOR_BLACK = 4
	};
	
	
	
	/// <summary>
	/// Renaming any of these file or key strings points readers at a different name and leaves data
	/// stored under the old one unread.
	/// </summary>
	public const string BBSAVEGAMES_PREFIX = "savegames";
	public const string BBACHIEVEMENTS_ALLITEMS = "allItems";
	public const string BBACHIEVEMENTS_ALLITEMS_WITHCOUNTS = "allItemsWithCounts";
	
	public const string BBFILENAME_BOOKMARKS =  	 "bookmarks";
	public const string BBFILENAME_SAVEGAMES =  	 "savegameNames";
	
	public const string BB_AUTOSAVE_BOOKMARK_NAME_ENGINE2 	= "BBAutosaveBookmarkNameKey";

	/// <summary>
	/// BBGAMLKEY_GAMEID and BBGAMLKEY_GAME_ID hold the same string, so either name reads the same
	/// field.
	/// </summary>
	public const string BBGAMLKEY_GAMEID = "gameID";

	public const string BBGAMLKEY_GAME_ID = "gameID";
	public const string BBGAMLKEY_GAMECENTERID = "gameCenterID";
	public const string BBGAMLKEY_TYPE = "type";
	/// <summary>
	/// The same "value" string that BBConfigManager.checkFilter reads its filter text from.
	/// </summary>
	public const string BBGAMLKEY_VALUE = "value";
	public const string BBGAMLKEY_NAME = "name";
	public const string BBGAMLKEY_BONUS_ID = "bonusID";
	public const string BBGAMLKEY_MIN_STAT_ID = "minStatID";
	public const string BBGAMLKEY_MIN_STAT_VALUE = "minStatValue";
	public const string BBGAMLKEY_STAT_ID = "statID";
	
	public const string BBGAMLKEY_BONUS_VALUE = "bonusValue";
	public const string BBGAMLKEY_STAT_VALUE = "statValue";
	public const string BBGAMLKEY_DAMAGE_VALUE = "damageValue";
	
	
	public const string BBGAMLKEY_ATTACK_VALUE = "attackValue";
	public const string BBGAMLKEY_DEFEND_VALUE = "defendValue";
	public const string BBGAMLKEY_LIFE_VALUE = "lifeValue";
	public const string BBGAMLKEY_SPELL_VALUE = "spellValue";
		
	public const string BBGAMLKEY_FILE = "file";
	public const string BBGAMLKEY_THUMBNAIL = "thumbnail";
	/// <summary>
	/// Equal to BBGAMLKEY_REQUIRED further down; both spell "required".
	/// </summary>
	public const string BBGAMLKEY_REQUIRED_ITEMS = "required";
	public const string BBGAMLKEY_TWEET = "tweet";
	public const string BBGAMLKEY_VERSION = "version";
	public const string BBGAMLKEY_ENEMYID	= "enemyID";
	public const string BBGAMLKEY_PROXIES	= "proxies";
	public const string BBGAMLKEY_COMMENT	= "comment";
	
	/// <summary>
	/// Several keys are shorter than their constant names ("pre", "link"), and the data must use
	/// the short form.
	/// </summary>
	public const string BBGAMLKEY_PRE_LINK_TEXT = "pre";
	public const string BBGAMLKEY_LINK_TEXT = "link";
	public const string BBGAMLKEY_LINK_CONDITIONS = "conditions";
	public const string BBGAMLKEY_DIFFICULTY_LINK = "difficultyCheck";
	
	public const string BBGAMLKEY_SECTION_ID = "sectionID";
	public const string BBGAMLKEY_ITEM_ID = "itemID";
	public const string BBGAMLKEY_SECTION = "section";
	public const string BBGAMLKEY_PICKUP = "pickup";
	public const string BBGAMLKEY_DROP = "drop";
	public const string BBGAMLKEY_STASH = "stash";
	public const string BBGAMLKEY_MODROLL_LINK = "modRoll";	
	public const string BBGAMLKEY_PLUS = "plus";		
	public const string BBGAMLKEY_MINUS = "minus";		
	public const string BBGAMLKEY_MOD_ID = "modID";		
	public const string BBGAMLKEY_MULTIPLIER = "multiplier";		
	public const string BBGAMLKEY_UNSTASH = "unstash";
	/// <summary>
	/// The data holds the short spellings "qty", "dice", "base" and "rounds", not the longer
	/// constant names.
	/// </summary>
	public const string BBGAMLKEY_QUANTITY = "qty";	
	public const string BBGAMLKEY_SLOTS = "slots";
	public const string BBGAMLKEY_DICE_COUNT = "dice";
	public const string BBGAMLKEY_BASE_VALUE = "base";
	public const string BBGAMLKEY_COMBAT_ROUNDS = "rounds";	
	public const string BBGAMLKEY_COMBAT_NO_PLAYER = "noPlayer";
	public const string BBGAMLKEY_COMBAT_ATTACK_ID = "attackID";
	
	public const string BBGAMLKEY_REQUIRED_ID = "requiredID";
	public const string BBGAMLKEY_REQUIRED_QUANTITY = "requiredQty";
	public const string BBGAMLKEY_PURCHASED_ID = "purchasedID";
	public const string BBGAMLKEY_PURCHASED_QUANTITY = "purchasedQty";

	public const string BBGAMLKEY_TRADE_DESCRIPTION = "description";
	public const string BBGAMLKEY_TRADE_MAX = "maxAllowed";
	
	public const string BBGAMLKEY_PARABREAK = "parabreak";
	public const string BBGAMLKEY_INDENT = "indent";
	public const string BBGAMLKEY_LINEBREAK = "linebreak";
	public const string BBGAMLKEY_CLEARLINE = "clearline";
		
	public const string BBGAMLKEY_DISPLAYID = "displayID";
	public const string BBGAMLKEY_FILTER = "filter";
	
	public const string BBGAMLKEY_CONFIG = "config";
	public const string BBGAMLKEY_CONFIG_KEY = "configKey";
	public const string BBGAMLKEY_CONFIG_VALUE = "configValue";
	
	public const string BBGAMLKEY_ZOMBIE_COMBAT_LINK = "zombat";
	
	public const string BBGAMLKEY_FFCOMBAT_LINK = "ffcombat";
	
	public const string BBGAMLKEY_ITEM_LINK = "itemLink";
	public const string BBGAMLKEY_RIDDLE_LINK = "riddle";

	public const string BBGAMLKEY_LINK_CLASS = "linkClass";
	
	public const string BBGAMLKEY_INPUT_LINK = "inputLink";
	public const string BBGAMLKEY_RIDDLE_QUESTION = "riddleQuestion";
	public const string BBGAMLKEY_RIDDLE_ANSWERS = "riddleAnswers";
	public const string BBGAMLKEY_RIDDLE_MAX_GUESSES = "maxGuesses";
	
	/// <summary>
	/// These hint keys contain a space and "#", and string keys are matched exactly, so data must
	/// use these spellings character for character.
	/// </summary>
	public const string BBGAMLKEY_RIDDLE_HINTS = "Hint Count";
	public const string BBGAMLKEY_RIDDLE_HINT1 = "Hint";
	public const string BBGAMLKEY_RIDDLE_HINT1_COUNT = "HintGuess#";
	public const string BBGAMLKEY_RIDDLE_HINT2 = "Hint2";
	public const string BBGAMLKEY_RIDDLE_HINT2_COUNT = "Hint2Guess#";
	
	public const string BBGAMLKEY_IMAGE = "image";
	
	
	public const string BBGAMLKEY_FONT = "font";
	public const string BBGAMLKEY_ALIGN = "align";
	public const string BBGAMLKEY_CENTER = "center";
	public const string BBGAMLKEY_JUSTIFY = "justify";
	public const string BBGAMLKEY_LEFT = "left";
	
	public const string BBGAMLKEY_TEXT = "text";
	
	public const string BBGAMLKEY_ACHIEVEMENT_ID = "achievementID";
	public const string BBGAMLKEY_FORCEBREAK = "forcePagebreak";
	public const string BBGAMLKEY_PAGEBREAK = "pagebreak";
	
	public const string BBGAMLKEY_REQUIRED = "required";
	public const string BBGAMLKEY_PROHIBITED = "prohibited";
	public const string BBGAMLKEY_TURNTO = "turnto";

	/// <summary>
	/// "roll", "combat" and "section" appear both as GAML keys and as item types, so the string
	/// alone cannot show which constant was meant.
	/// </summary>
	public const string BBGAMLKEY_ROLL_LINK = "roll";
	public const string BBGAMLKEY_STATROLL_LINK = "statRoll";
	public const string BBGAMLKEY_SKILL_LINK = "skill";
	public const string BBGAMLKEY_LUCK_LINK = "luck";
	public const string BBGAMLKEY_COMBAT_LINK = "combat";
	public const string BBGAMLKEY_TRADE_LINK = "trade";
	
	/// <summary>
	/// The values end in "Stat" while the constant names do not, so searching the data by constant
	/// name will miss them.
	/// </summary>
	public const string BBITEM_TYPE_NAME = "playerName";
	public const string BBITEM_TYPE_ATTACK = "attackStat";
	public const string BBITEM_TYPE_DEFEND = "defendStat";
	public const string BBITEM_TYPE_LIFE = "lifeStat";
	public const string BBITEM_TYPE_TALENT = "talentStat";
	
	
	public const string BBITEM_TYPE_SHIELD = "shield";
	public const string BBITEM_TYPE_MISC = "misc";
	public const string BBITEM_TYPE_HIDDEN = "hidden";
	
	public const string BBITEM_TYPE_KNOWLEDGE = "knowledge";
	public const string BBITEM_TYPE_STAT = "stat";
	public const string BBITEM_TYPE_MELEE = "melee";
	public const string BBITEM_TYPE_RANGED = "ranged";
	public const string BBITEM_TYPE_ARMOUR = "armour";
	public const string BBITEM_TYPE_HELMET = "helmet";
	public const string BBITEM_TYPE_GLOVES = "gloves";
	public const string BBITEM_TYPE_BOOTS = "boots";
	
	/// <summary>
	/// Constant name and value differ here: BBITEM_TYPE_LEGS is "legArmour".
	/// </summary>
	public const string BBITEM_TYPE_LEGS = "legArmour";
	public const string BBITEM_TYPE_RING = "ring";
	public const string BBITEM_TYPE_TRINKET = "trinket";
	
	public const string BBITEM_TYPE_PROXY = "proxy";
	public const string BBITEM_TYPE_RANGED_ATTACK = "rangedAttackStat";
	
	public const string BBITEM_TYPE_AWARD = "award";
	public const string BBITEM_TYPE_SHOWITEM = "showItemName";
	public const string BBITEM_TYPE_SHOWITEMQTY = "showItemQuantity";
	
	
	
	
	public const string BBITEM_TYPE_ROLL = "roll";
	public const string BBITEM_TYPE_EXTRA = "extra";
	public const string BBITEM_TYPE_SECTION = "section";
	public const string BBITEM_TYPE_SKILLCHECK = "skillcheck";	
	public const string BBITEM_TYPE_COMBAT = "combat";
	public const string BBITEM_TYPE_HEALING = "healing";
	public const string BBITEM_TYPE_AILMENT = "ailment";
	public const string BBITEM_TYPE_PERK = "perk";
	/// <summary>
	/// BBITEM_TYPE_CASH is spelled "currency" in data.
	/// </summary>
	public const string BBITEM_TYPE_CASH = "currency";
	public const string BBITEM_TYPE_ENEMY = "enemy";
	public const string BBITEM_TYPE_BOOKMARK = "bookmark";
	
	public const string BBITEM_TYPE_ACHIEVEMENT = "achievement";
	public const string BBITEM_TYPE_IMAGE_ACHIEVEMENT = "imageAchievement";
	
	public const string BBITEM_TYPE_SPELL = "spell";
	
	public const string BBITEM_TYPE_PLACED_BOOKMARK = "placedBookmark";
	
	public const string BBITEM_TYPE_BUFF = "buff";
	public const string BBITEM_TYPE_DEBUFF = "debuff";
	
	/// <summary>
	/// Reserved item IDs, compared as exact strings against item identifiers.
	/// </summary>
	public const string BBGAML_ITEM_ID_CHARACTER_CREATED = "CharacterFullyCreated";
	public const string BBGAML_ITEM_ID_CHARACTER_DEAD = "BBCharacterIsDead";
	public const string BBGAML_ITEM_ID_DIFFICULTY_NOVICE = "DifficultyLevelNovice";
	public const string BBGAML_ITEM_ID_DIFFICULTY_BOOKWORM = "DifficultyLevelBookworm";
	public const string BBGAML_ITEM_ID_DIFFICULTY_CLASSIC = "DifficultyLevelClassic";
	
	/// <summary>
	/// Status key names for the outcome of a skill check and of a combat.
	/// </summary>
	public const string BBROLL_SKILL_STATUS_KEY = "didPassSkillCheck";
	public const string BBROLL_COMBAT_STATUS_KEY = "didWinCombat";
}
