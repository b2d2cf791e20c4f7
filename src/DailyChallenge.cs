/*
 * Holds the static state of the daily challenge: whether one is available, whether its rewards
 * were claimed, the target score, and the rewards. Initialize compares the last launch date from
 * GameManager with today to decide whether a new challenge starts. It then reads the values for
 * the current ChallengeLevel from the DailyChallenges XML resource, and it stops running once that
 * data has loaded. ClaimRewards pays out, advances the level in a cycle from 1 to 7, and saves
 * both the level and the completed flag.
 */
using UnityEngine;
using System.Xml;

public class DailyChallenge
{    
    public enum ChallengeID
    {
        DAY1,
        DAY2,
        DAY3,
        DAY4,
        DAY5,
        DAY6,
        DAY7
    }
    public enum ChallengeProperty
    {
        SCORE,
        COINS,
        GEMS
    }
    /// <summary>
    /// Set only after the XML loads, so if the resource is missing Initialize runs its checks again
    /// on the next call.
    /// </summary>
    private static bool initialized = false;
    private static TextAsset xmlData;
    private static XmlDocument xmlDoc;
    public static bool IsRewardsClaimed
    {
        get;
        set;
    }
    public static bool IsAvailable
    {
        get;
        private set;
    }
    public static bool ForceShowWindow
    {
        get;
        set;
    }
    public static int TargetScore
    {
        get;
        set;
    }
    public static int RewardCoins
    {
        get;
        set;
    }
    public static int RewardGems
    {
        get;
        set;
    }
    public static int ChallengeLevel
    {
        get;
        private set;
    }
    public static void Initialize()
    {
        if (initialized == true)
            return;
        System.DateTime lastDate = GameManager.dateLastLaunched;
        bool isChallengeCompleted = GameManager.myGameSaveData.IsDailyChallengeCompleted();
        ChallengeLevel = GameManager.myGameSaveData.GetDailyChallengeLevel();
        // Starts from the saved completed flag; a new day clears it below.
        IsRewardsClaimed = isChallengeCompleted;

        int lastDayOfYear = lastDate.DayOfYear;
        int currentDayOfYear = System.DateTime.Now.DayOfYear;        

        Debug.Log ("last day: " + lastDayOfYear + ", today: " + currentDayOfYear);
        Debug.Log ("completed? " + isChallengeCompleted);
        // The whole date is compared, so the same day of the year in a later year is a new day.
        if (lastDate.Date != System.DateTime.Now.Date || GameInit.firstRunEver == true)
        {

            Debug.Log ("New challenge!");
            IsAvailable = true;
            ForceShowWindow = true;
            isChallengeCompleted = false;            
            IsRewardsClaimed = false;            
            GameManager.myGameSaveData.SetDailyChallengeCompleted(false);
        }
        else
        {
            // On the same day, the challenge is available only if it was not completed yet;
            // otherwise IsAvailable keeps its default of false.
            if (isChallengeCompleted == false)
                IsAvailable = true;
        }
        xmlData = (TextAsset)Resources.Load("DailyChallenges");
        if (xmlData != null)
        {
            xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlData.text);
            string data;
            // The level maps to the enum name used as the XML key; for example, level 3 becomes
            // DAY3 and queries challenge[@id='DAY3'].
            ChallengeID id = (ChallengeID)(ChallengeLevel - 1);
            ChallengeProperty property = ChallengeProperty.SCORE;
            // Each property is the inner text of a single node, parsed as an int.
            data = xmlDoc.SelectSingleNode("database/challenge[@id='" + id + "']/property[@id='" + property + "']").InnerText;
            TargetScore = System.Convert.ToInt32(data);
            property = ChallengeProperty.COINS;
            data = xmlDoc.SelectSingleNode("database/challenge[@id='" + id + "']/property[@id='" + property + "']").InnerText;
            RewardCoins = System.Convert.ToInt32(data);
            property = ChallengeProperty.GEMS;
            data = xmlDoc.SelectSingleNode("database/challenge[@id='" + id + "']/property[@id='" + property + "']").InnerText;
            RewardGems = System.Convert.ToInt32(data);
            initialized = true;
        }
    }

    public static void ClaimRewards()
    {        
        GameManager.AddCoinPurse(RewardCoins, true);
        GameManager.AddGemPurse(RewardGems, true);
        // Levels cycle from 1 to 7, so claiming at 7 goes back to 1.
        if (ChallengeLevel < 7)
            ChallengeLevel ++;
        else
            ChallengeLevel = 1;
        IsRewardsClaimed = true;
        IsAvailable = false;
        GameManager.myGameSaveData.SetDailyChallengeLevel(ChallengeLevel);
        // Saving completion means a relaunch on the same day leaves IsAvailable false.
        GameManager.myGameSaveData.SetDailyChallengeCompleted(true);
    }

}
