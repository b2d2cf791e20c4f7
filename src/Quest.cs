using UnityEngine;

/// <summary>
/// The four flags are auto-properties, so Unity does not serialize them as it does the public
/// fields.
/// </summary>
public class Quest : MonoBehaviour
{
    public bool status { get; set; }        //has it been achieved
    public bool check { get; set; }         //is it true. ie. has all coins been collected. do we send msg.
    public bool awarded { get; set; }       //has it been awarded. status = true, awarded = false, then after popup, awarded = true
    public bool locked { get; set; }        //is quest locked. only shows if unlcoked

    public int requiredLevel;

    public int rewardExp;
    public int rewardCoins;
    public int rewardGems;

    public StringTable.STRING_ID missionDesc;
    public QuestManager.QUEST_ID QuestID;

}
