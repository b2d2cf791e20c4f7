/*
 * Loads localized UI strings from an XML resource named Strings into an array indexed by
 * STRING_ID, and serves them on request with optional word wrapping. Initialize must run before
 * StringById, because the array is only allocated there. It fetches every enum name once through
 * StringFromSource, which builds an XPath query from the active language code. Later lookups read
 * the cached array, so a language set afterwards does not change text already loaded. If the
 * resource is missing, initialized stays false and every entry is cached as an empty string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StringTable
{
    /// <summary>
    /// SetActiveLanguage maps every value, DE and FR included, to the code en; COUNT is the number
    /// of entries.
    /// </summary>
    public enum LANGUAGES
    {
        EN = 0,		// English (default)
        DE,		    // German
        FR,		    // French
        COUNT
    };

    /// <summary>
    /// Each member name must match the id attribute of a string element in the XML, because
    /// Initialize looks strings up by name. The numeric value is the index into stringCollection.
    /// COUNT must stay last: it sizes the array and bounds StringById, and its own name is never
    /// looked up.
    /// </summary>
    public enum STRING_ID
    {
        TXT_MESSAGE = 0,
        TXT_UNLOCK_DASH,
        TXT_UNLOCK_RISE,
        TXT_UNLOCK_GLIDE,
        TXT_UNLOCK_DIVE,
        TXT_UNLOCK_POWER_DASH,
        TXT_UNLOCK_SHIELD,

        TXT_FB_CAPTION,
        TXT_FB_HEADER,
        TXT_LOADING_SCREEN,

        TXT_GAME_OVER,
        TXT_CONGRATULATIONS,
        TXT_ACTIVE,
        TXT_LOCKED,
        TXT_COMPLETED,
        TXT_REWARDS,
        TXT_PURSE,

        TXT_QUEST_JUMPTREES20,
        TXT_QUEST_JUMPTREES50,
        TXT_QUEST_JUMPTREES100,
        TXT_QUEST_LOGIN,
        TXT_QUEST_FBSHARE,
        TXT_QUEST_DASHTIMES5,
        TXT_QUEST_DASHTIMES10,
        TXT_QUEST_DASH_CONSEC,
        TXT_QUEST_LIFTTIMES5,
        TXT_QUEST_LIFTTIMES10,
        TXT_QUEST_GLIDETIMES5,
        TXT_QUEST_GLIDETIMES10,
        TXT_QUEST_DIVETIMES5,
        TXT_QUEST_DIVETIMES10,
        TXT_QUEST_OUTRUNPOACHER,
        TXT_QUEST_DODGEPOACHERNET,
        TXT_QUEST_DODGEPOACHERTREE,
        TXT_QUEST_TOUCHBUSH,
        TXT_QUEST_TOUCHBUSHTIMES5,

        TXT_QUEST_FLYPASTTREES5,
        TXT_QUEST_FLYPASTTREES10,
        TXT_QUEST_DODGECOLLECTIBLE_TREES30,
        TXT_QUEST_DODGECOLLECTIBLE_TREES50,

        TXT_QUEST_REACHTREES_SPIKES10,
        TXT_QUEST_REACHTREES_SPIKES20,
        TXT_QUEST_FLYPASTTREES_SPIKES20,
        TXT_QUEST_DODGEPOACHERNET_POWDASH,
        TXT_QUEST_DODGEPOACHERTREE_POWDASH,
        TXT_QUEST_POWDASHTIMES3,
        TXT_QUEST_POWDASH_SPIKE,

        TXT_QUEST_SHIELDTIMES3,
        TXT_QUEST_POACHERCATCH_SHIELDACTIVE,
        TXT_QUEST_SHIELDDAMAGE1,
        TXT_QUEST_SHIELDDAMAGE3,

        TXT_QUEST_SIGNINACCNT,
        TXT_QUEST_SHAREONFB,

        TXT_LIST_IS_EMPTY,

        TXT_NAME_SHIELD,
        TXT_DESC_SHIELD,
        TXT_NAME_POWERDASH,
        TXT_DESC_POWERDASH,
        TXT_PURCHASED,
        TXT_UPGRADES,
        TXT_MISCELLANEOUS,
        TXT_NAME_GLIDE,
        TXT_DESC_GLIDE,
        TXT_NAME_DASH,
        TXT_DESC_DASH,

        TXT_INFO,
        TXT_UNLOCK_UPGRADE_LVL2,
        TXT_UNLOCK_UPGRADE_LVL3,
        TXT_UNLOCK_UPGRADE_LVL5,

        TXT_CONTINUE,

        TXT_QUEST_SHIELD_UPGRADE,
        TXT_QUEST_POWDASH_UPGRADE,
        TXT_QUEST_TAIL_UPGRADE,
        TXT_QUEST_FEET_UPGRADE,

        TXT_QUEST_SHIELD_EXPIRE_NODMG,
        TXT_QUEST_REVIVE_BUTTERFLY,
        TXT_QUEST_AVOID_EAGLE,
        TXT_QUEST_AVOID_EAGLE3,
        TXT_QUEST_SHIELD_DMG_BY_EAGLE,
        TXT_QUEST_POWDASH_WHILE_EAGLEFLY,
        TXT_QUEST_SHIELD_DMG_CONSEC5,
        TXT_QUEST_SHIELD_SEC7,
        TXT_QUEST_POWDASH_KILL_EAGLE,
        TXT_QUEST_SHIELD_SEC10,
        TXT_QUEST_POWDASH_KILL_EAGLE3,
        TXT_QUEST_GLIDE_SEC4,

        TXT_SHOP_DESCRIPTION_BUTTERFLY,
        TXT_SHOP_NAME_BUTTERFLY_1,
        TXT_SHOP_NAME_BUTTERFLY_2,
        TXT_SHOP_NAME_BUTTERFLY_3,
        TXT_SHOP_NAME_BUTTERFLY_4,
        TXT_SHOP_NAME_BUTTERFLY_5,
        TXT_SHOP_NAME_BUTTERFLY,
        TXT_SHOP_DESCRIPTION_COIN,
        TXT_SHOP_NAME_COIN_1,
        TXT_SHOP_NAME_COIN_2,

        TXT_ASSISTANT_TAP,
        TXT_ASSISTANT_SWIPE_RIGHT,
        TXT_ASSISTANT_D1_1,
        TXT_ASSISTANT_D1_2,
        TXT_ASSISTANT_D1_3,
        TXT_ASSISTANT_D1_4,
        TXT_ASSISTANT_D1_5,
        TXT_ASSISTANT_D1_6,
        TXT_ASSISTANT_REVIVE,
        TXT_ASSISTANT_REMIND,
        TXT_ASSISTANT_D2_1,
        TXT_ASSISTANT_D2_2,
        TXT_ASSISTANT_D2_3,
        TXT_ASSISTANT_D2_4,
        TXT_ASSISTANT_D2_5,
        TXT_ASSISTANT_D2_6,
        TXT_ASSISTANT_D2_7,
        TXT_ASSISTANT_D2_8,
        TXT_ASSISTANT_D2_9,
        TXT_ASSISTANT_D2_10,
        TXT_ASSISTANT_D3_1,
        TXT_ASSISTANT_D3_2,
        TXT_ASSISTANT_D3_3,
        TXT_ASSISTANT_D3_4,
        TXT_ASSISTANT_AIRLIFT,
        TXT_ASSISTANT_D4_1,
        TXT_ASSISTANT_D4_2,
        TXT_ASSISTANT_D4_3,
        TXT_ASSISTANT_D4_4,
        TXT_ASSISTANT_D4_5,
        TXT_ASSISTANT_D5_1,
        TXT_ASSISTANT_D5_2,
        TXT_ASSISTANT_D5_3,
        TXT_ASSISTANT_D5_4,
        TXT_ASSISTANT_D5_5,
        TXT_ASSISTANT_D6_1,
        TXT_ASSISTANT_D6_2,
        TXT_ASSISTANT_D6_3,
        TXT_ASSISTANT_D6_4,
        TXT_ASSISTANT_D7_1,
        TXT_ASSISTANT_D7_2,
        TXT_ASSISTANT_D7_3,
        TXT_ASSISTANT_D7_4,

        TXT_QUEST_BEATTHEBOSS_TIMES1,
        TXT_QUEST_BEATTHEBOSS_TIMES5,
        TXT_QUEST_BEATTHEBOSS_TIMES10,
        TXT_QUEST_DODGECOLLECTIBLE_UNTILGAMEOVER,
        TXT_QUEST_BEATTHEBOSS_IN2MINUTES,
        TXT_QUEST_BEATTHEBOSS_WITHOUTREVIVE,
        TXT_QUEST_BEATTHEBOSS_WITH5HEARTSREMAINING,
        TXT_QUEST_COMBO3,
        TXT_QUEST_COMBO6,
        TXT_QUEST_COMBO9,
        TXT_QUEST_AVOIDATTACK_RAINOFBLADES,
        TXT_QUEST_AVOIDATTACK_WHIRLPOOL,
        TXT_QUEST_AVOIDATTACK_BLACKFEATHERBLADES,
        TXT_QUEST_AVOIDATTACK_WHITEFEATHERBLADES,
        TXT_QUEST_AVOIDATTACK_CLAW,
        TXT_QUEST_SHIELD_DONOTUSEINAGAME,
        TXT_QUEST_SHIELD_USE_ONWHIRLPOOL,
        TXT_QUEST_SHIELD_USE_ONCLAW,
        TXT_QUEST_SHIELD_USE_ONWHITEFEATHERBLADES_3TIMES,
        TXT_QUEST_DASH_DURINGCLAW,
        TXT_QUEST_DAMAGEBOSS_DURINGCLAW,
        TXT_QUEST_DIVE_DURINGCLAW,
        TXT_QUEST_BOSS_LANDFIRSTBLOW,
        TXT_QUEST_RATING_2STAR,
        TXT_QUEST_RATING_3STAR,
        TXT_QUEST_DEFLECT_BLACKFEATHERBLADES,

        TXT_NAME_SPITOON,
        TXT_DESC_SPITOON,

        TXT_ASSISTANT_D8_1,
        TXT_ASSISTANT_D8_2,
        TXT_ASSISTANT_D8_3,
        TXT_ASSISTANT_D8_4,
        TXT_ASSISTANT_D8_5,

        TXT_UNLOCK_SPITOON,

        TXT_MSG_MAP_LOCKED,
        TXT_MSG_MAP_UNLOCK,

        TXT_ASSISTANT_D10_1,
        TXT_ASSISTANT_D10_2,
        TXT_ASSISTANT_D10_3,
        TXT_ASSISTANT_D10_4,
        TXT_ASSISTANT_D10_5,
        TXT_ASSISTANT_D10_6,
        TXT_QUEST_DAMAGEBOSS_USINGBLACKFEATHERBLADE,
        TXT_QUEST_DAMAGEBOSS_WITHSPITOON,
        TXT_QUEST_SHIELD_SEC5,
        TXT_FREE,
        TXT_MSG_EARNED,
        TXT_COINS,
        TXT_GEMS,
        TXT_MSG_BETA_REWARDS,
        TXT_MSG_TARGET_SCORE,
        TXT_MSG_NEXT_CHALLENGE,
        TXT_MSG_UNLOCK_RAZOR_WINGS,
        TXT_UNLOCK_UPGRADE_LVL4,
        TXT_MSG_UNLOCK_RAZOR_WINGS_HARD,
        TXT_MSG_UNLOCK_WHITE_BEACH,
        TXT_MSG_UNLOCK_PINCER,
        TXT_QUEST_JUMPTREES150,
        TXT_QUEST_SCORE_100,
        TXT_QUEST_SCORE_200,
        TXT_QUEST_SCORE_300,
        TXT_QUEST_SCORE_400,
        TXT_QUEST_SCORE_500,

        TXT_QUEST_JUMP_10_YELLOW_TREES,
        TXT_QUEST_JUMP_20_YELLOW_TREES,
        TXT_QUEST_JUMP_40_YELLOW_TREES,

        TXT_QUEST_RIDE_BEAKS_1X,
        TXT_QUEST_RIDE_BEAKS_4X,
        TXT_QUEST_KILL_MONKEYS_10,
        TXT_QUEST_KILL_MONKEYS_BROWN_10,
        TXT_QUEST_KILL_MONKEYS_YELLOW_10,
        TXT_QUEST_KILL_MONKEYS_ORANGE_10,

        TXT_QUEST_RIDE_BEAKS_60_SECS,
        TXT_QUEST_RIDE_BEAKS_120_SECS,
        TXT_QUEST_RIDE_BEAKS_60_SECS_SHOOT_NO_BIRD,

        TXT_QUEST_COLLECT_BUGS_50,
        TXT_QUEST_COLLECT_BUGS_100,

        TXT_QUEST_KILL_MONKEYS_20,
        TXT_QUEST_KILL_MONKEYS_30,
        TXT_QUEST_KILL_MONKEYS_BROWN_20,
        TXT_QUEST_KILL_MONKEYS_YELLOW_20,
        TXT_QUEST_KILL_MONKEYS_ORANGE_20,

        TXT_ASSISTANT_PLAYERRIDE_1,
        TXT_ASSISTANT_PLAYERRIDE_2,
        TXT_ASSISTANT_PLAYERRIDE_3,
        TXT_ASSISTANT_PLAYERRIDE_4,
        TXT_ASSISTANT_PLAYERRIDE_5,
        TXT_ASSISTANT_PLAYERRIDE_6,
        TXT_ASSISTANT_PLAYERRIDE_7,
        TXT_ASSISTANT_PLAYERRIDE_8,
        TXT_ASSISTANT_PLAYERRIDE_9,
        TXT_ASSISTANT_PLAYERRIDE_10,
        TXT_ASSISTANT_PINCER_WEAKSPOT_1,
        TXT_ASSISTANT_PINCER_WEAKSPOT_2,

        TXT_QUEST_HIT_PINCER_WEAKSPOT_10,
        TXT_QUEST_HIT_PINCER_WEAKSPOT_30,
        TXT_QUEST_HIT_PINCER_WEAKSPOT_40,

        TXT_QUEST_SHIELD_ON_WATER_BULLET,
        TXT_QUEST_SHIELD_ON_ACID_SPIT,
        TXT_QUEST_AVOIDATTACK_CLAWGRAB,
        TXT_QUEST_AVOIDATTACK_CLAWBASH,
        TXT_QUEST_AVOIDATTACK_WATERBOMB,
        TXT_QUEST_AVOIDATTACK_WATERBULLET,
        TXT_QUEST_AVOIDATTACK_ACIDSPIT,
        TXT_QUEST_HIT_PINCER_WEAKSPOT_50,
        TXT_QUEST_POWERDASH_DURING_CLAWBASH,
        TXT_QUEST_HIT_PINCER_POWERDASH_20,
        TXT_QUEST_HIT_PINCER_SPITOON_20,
        TXT_QUEST_HIT_PINCER_SPITOON_WHILE_RIDINGBEAK,

        TXT_QUEST_COMBO12,
        TXT_QUEST_NEVER_MISS_BEAK,

        TXT_QUEST_HIT_PINCER_WEAKSPOT_20,

        TXT_SIGN_IN,
        TXT_SIGN_OUT,
        TXT_SHOP,
        TXT_UPGRADE,
        TXT_QUESTS,

        TXT_ASSISTANT_D11_0,
        TXT_ASSISTANT_D11_1,
        TXT_ASSISTANT_D11_2,
        TXT_ASSISTANT_D11_3,
        TXT_ASSISTANT_D11_4,
        TXT_ASSISTANT_ENOUGH_EXPERIENCE_1,
        TXT_ASSISTANT_ENOUGH_EXPERIENCE_2,
        TXT_ASSISTANT_RAZOR_WINGS_1,
        TXT_ASSISTANT_RAZOR_WINGS_2,
        TXT_ASSISTANT_RAZOR_WINGS_3,
        TXT_ASSISTANT_RAZOR_WINGS_4,

        TXT_SHOP_DESCRIPTION_NO_ADS,
        TXT_SHOP_NAME_NO_ADS,
        COUNT
    };

    /// <summary>
    /// Loaded text asset and its parsed document; both stay null when the resource is absent.
    /// </summary>
    private static TextAsset xmlData;
    private static XmlDocument xmlDoc;
    /// <summary>
    /// Language code placed in the XPath lang filter; Initialize sets it to en before filling the
    /// cache.
    /// </summary>
    private static string activeLanguage;
    /// <summary>
    /// Set only after the XML has parsed. It makes Initialize return early on later calls and makes
    /// StringFromSource return empty while no document exists.
    /// </summary>
    private static bool initialized = false;
    private static IEnumerator enu;

    /// <summary>
    /// Filled once by Initialize, with length STRING_ID.COUNT and the STRING_ID value as index.
    /// </summary>
    private static string[] stringCollection;
    private static int count;

    public static void Initialize()
    {
        // Repeat calls return at once, so the XML is parsed and the cache filled only once. After
        // a failed load, initialized is still false, so a later call tries again.
        if(initialized == true)
            return;

        // Resources.Load returns null if no asset named Strings is in a Resources folder, and the
        // as cast also yields null for an asset that is not a TextAsset.
        xmlData = Resources.Load("Strings") as TextAsset;
        if(xmlData != null)
        {
            xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlData.text);
            initialized = true;
            enu = xmlDoc.DocumentElement.GetEnumerator();
        }

        // Must be set before the loop below, since StringFromSource reads it to choose the lang
        // attribute.
        activeLanguage = "en";

        count = (int)STRING_ID.COUNT;
        stringCollection = new string[count];
        // GetNames returns the names sorted by value, so names[i] is the member with value i;
        // COUNT is the last name and is skipped because the loop stops at count.
        string[] names = System.Enum.GetNames(typeof(STRING_ID));
        for(int i = 0; i < count; i++)
        {
            stringCollection[i] = StringFromSource(names[i]);
        }
    }

    /// <summary>
    /// Does nothing before a successful Initialize. It changes only the code used by later
    /// StringFromSource calls; entries already in stringCollection keep their text.
    /// </summary>
    public static void SetActiveLanguage(LANGUAGES lang)
    {
        if(initialized == false)
            return;

        switch(lang)
        {
        default:
        case LANGUAGES.EN:
            activeLanguage = "en";
            break;
        }
    }

    public static string StringById(STRING_ID id, int charsPerLine = 0)
    {
        // Check for valid string id
        if((int)id >= (int)STRING_ID.COUNT)
            return string.Empty;

        // Needs Initialize to have run first, because stringCollection is allocated there.
        string str = stringCollection[(int)id];

        // A fixed suffix is added to this one entry on each call. The cached entry itself stays
        // unchanged, so the suffix is never doubled.
        if(id == STRING_ID.TXT_QUEST_SIGNINACCNT) {
            str = str + " Google Play";
        }

        // A charsPerLine of 0 or less, or an empty string, returns the text unwrapped.
        if(charsPerLine > 0 && str.Length > 0)
            return Wrap(str, charsPerLine);
        else
            return str;
    }

    public static string StringFromSource(string id)
    {
        if(initialized == false)
            return string.Empty;

        string messageXPath = "localized/string[@id='" + id + "']/text[@lang='" + activeLanguage + "']";

        XmlNode message = xmlDoc.SelectSingleNode(messageXPath);
        return message.InnerText;
    }

    /// <summary>
    /// Greedy word wrap. It splits on single spaces and adds each word to the current line while
    /// the line length plus the word plus one space fits charsPerLine; otherwise it starts a new
    /// line with Environment.NewLine. Every word is followed by a space, so the result ends with
    /// one. A word longer than charsPerLine sits alone on its line, and if it is the first word the
    /// result begins with a line break. Example with 10 and "tap to fly higher": tap (0+3+1=4) and
    /// to (4+2+1=7) fit, fly (7+3+1=11) breaks, higher (4+6+1=11) breaks, giving three lines.
    /// </summary>
    public static string Wrap(string str, int charsPerLine)
    {
        string result = str;

        if(charsPerLine > 0 && result.Length > 0)
        {
            // Consecutive spaces give empty words, and each of them still adds one space to the
            // output.
            string[] words = result.Split(new char[] {' '});

            string tempLineStr = string.Empty;

            result = string.Empty;                      // Reset the whole string to empty

            for(int i = 0; i < words.Length; i++)
            {
                if((tempLineStr.Length + words[i].Length + 1) <= charsPerLine)
                {
                    result = result + words[i] + " ";
                    tempLineStr = tempLineStr + words[i] + " ";
                }
                else
                {
                    result = result + System.Environment.NewLine + words[i] + " ";
                    // The new line's running length restarts from this word alone, so the next
                    // check measures only the new line.
                    tempLineStr = words[i] + " ";
                }
            }
        }

        return result;
    }
}
