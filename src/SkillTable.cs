/*
 * Loads the PlayerSkills XML resource once into a static array with SKILL_ID.COUNT entries. Each
 * entry holds an icon, a name, a description, counts and a per-level stats array. Values are found
 * by XPath on the item id, which is the SKILL_ID name, and on the property id, with level stats
 * under a LEVEL_n property. Name and description hold StringTable id names that are turned into
 * text on each call.
 */
using UnityEngine;
using System.Xml;

public class SkillTable
{
	public enum SKILL_ID
	{
		SKILL_SHIELD		= 0,
		SKILL_POWERDASH		= 1,
		SKILL_SPITOON		= 2,
		SKILL_DASH			= 3,
		SKILL_GLIDE			= 4,
		/// <summary>
		/// COUNT sizes the table, so only ids below it are valid indexes.
		/// </summary>
		COUNT = 5
	}

	private enum SkillStat
	{
		REQ_LEVEL	= 0,
		DURATION	= 1,
		ENDURANCE	= 2,
		STRENGTH	= 3,
		COIN_COST   = 4,
		COST   		= 5
	}
	
	private enum SkillInfo
	{
		ICON			= 0,
		NAME			= 1,
		DESCRIPTION 	= 2,
		MAX_LEVEL		= 3,
		COOLDOWN 		= 4,
	}

	private static TextAsset xmlData;
	private static XmlDocument xmlDoc;
	
	private struct SkillStruct
	{
		public string icon;
		public string name;
		public string description;
		public int statCount;
		public int maxLevel;
		public int cooldown;

		public struct Stats{
			
			public int reqLevel;
			public float duration;
			public int endurance;
			public int strength;
			public int coinCost;
			public int cost;
		};
		public Stats[] myStats;
	};
	
	static SkillStruct[] myStruct ;
	
	public static bool initialized = false;
	static int count;
	
	public static void Initialize()
	{
		if(initialized)
			return;

		xmlData = Resources.Load("PlayerSkills") as TextAsset;
		// If the resource is missing, initialized stays false but the loop below still runs. Every
		// value then reads as "0", giving maxLevel 0 and empty stats arrays, and a later call
		// builds the table again.
		if(xmlData != null)
		{
			xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xmlData.text);
			
			initialized = true;
		}

		count = (int)SkillTable.SKILL_ID.COUNT;
		
		myStruct = new SkillStruct[count];

		for(int n=0; n<count; ++n)
		{
			myStruct[n].icon = GetPropertyValue((SkillTable.SKILL_ID)n, "ICON");
			myStruct[n].name = GetPropertyValue((SkillTable.SKILL_ID)n, "NAME");
			myStruct[n].description = GetPropertyValue((SkillTable.SKILL_ID)n, "DESCRIPTION");
			myStruct[n].statCount =  System.Convert.ToInt32(GetPropertyValue((SkillTable.SKILL_ID)n,"STAT_COUNT"));
			myStruct[n].maxLevel =  System.Convert.ToInt32(GetPropertyValue((SkillTable.SKILL_ID)n, "MAX_LEVEL"));
			myStruct[n].cooldown =  System.Convert.ToInt32(GetPropertyValue((SkillTable.SKILL_ID)n, "COOLDOWN"));
			// One stats entry per level up to MAX_LEVEL; STAT_COUNT is stored but does not size
			// this array.
			myStruct[n].myStats = new SkillStruct.Stats[myStruct[n].maxLevel];

			for(int i=0;i< myStruct[n].maxLevel;i++)
			{
				// Index i holds level i+1. For example, MAX_LEVEL 3 reads LEVEL_1 to LEVEL_3 into
				// indexes 0 to 2.
				myStruct[n].myStats[i].reqLevel = System.Convert.ToInt32(GetStatValue((SkillTable.SKILL_ID)n,i+1,"REQ_LEVEL"));
				myStruct[n].myStats[i].duration = (float)System.Convert.ToDouble(GetStatValue((SkillTable.SKILL_ID)n ,i+1,"DURATION"));
				myStruct[n].myStats[i].endurance = System.Convert.ToInt32(GetStatValue((SkillTable.SKILL_ID)n,i+1,"ENDURANCE"));
				myStruct[n].myStats[i].strength = System.Convert.ToInt32(GetStatValue((SkillTable.SKILL_ID)n,i+1,"STRENGTH"));
				myStruct[n].myStats[i].coinCost = System.Convert.ToInt32(GetStatValue((SkillTable.SKILL_ID)n,i+1,"COIN_COST"));
				myStruct[n].myStats[i].cost = System.Convert.ToInt32(GetStatValue((SkillTable.SKILL_ID)n,i+1,"COST"));
			}
		}
	}

	public static string GetIconName(SKILL_ID id)
	{
		return myStruct[(int)id].icon;
	}
	public static string GetSkillName(SKILL_ID id)
	{
		string val = myStruct[(int)id].name;

						
		// The stored name must match a STRING_ID member name, or Enum.Parse throws.
		StringTable.STRING_ID strId = (StringTable.STRING_ID) System.Enum.Parse(typeof(StringTable.STRING_ID), val);
		return StringTable.StringById(strId, 0);
	}
	
	public static string GetSkillDescription(SKILL_ID id)
	{
		string val = myStruct[(int)id].description ;
								
		StringTable.STRING_ID strId = (StringTable.STRING_ID) System.Enum.Parse(typeof(StringTable.STRING_ID), val);
		return StringTable.StringById(strId, 0);
	}
	public static int GetMaxLevel(SKILL_ID id)
	{
		return myStruct[(int)id].maxLevel;
	}
	
	public static int GetStatCount(SKILL_ID id)
	{
		return myStruct[(int)id].statCount;
	}

	public static int GetCoolDown(SKILL_ID id)
	{
		return myStruct[(int)id].cooldown;
	}

	public static int GetReqLevel(SKILL_ID id, int level)
	{
		// level is 1-based: level 1 reads myStats[0], while 0 or anything above maxLevel is out of
		// range.
		return myStruct[(int)id].myStats[level-1].reqLevel;
	}

	public static float GetDuration(SKILL_ID id, int level)
	{
		return myStruct[(int)id].myStats[level-1].duration;
	}

	public static int GetEndurance(SKILL_ID id, int level)
	{
		return myStruct[(int)id].myStats[level-1].endurance;
	}

	public static int GetStrength(SKILL_ID id, int level)
	{
		return myStruct[(int)id].myStats[level-1].strength;
	}

	public static int GetCoinCost(SKILL_ID id, int level)
	{
		return myStruct[(int)id].myStats[level-1].coinCost;
	}

	public static int GetCost(SKILL_ID id, int level)
	{
		return myStruct[(int)id].myStats[level-1].cost;
	}
	
	private static string GetPropertyValue(SKILL_ID id, string propertyId)
	{
		if(!initialized)
			return "0";
		
		// A missing property node gives a null result here, so InnerText throws; each skill item
		// must carry every property that Initialize reads.
		return xmlDoc.SelectSingleNode("database/item[@id='"+id.ToString()+
			"']/property[@id='"+propertyId+
				"']").InnerText;
	}

	private static string GetStatValue(SKILL_ID id, int level, string statId)
	{
		if(!initialized)
			return "0";

		string value;
		// A missing stat node makes InnerText throw, which the catch turns into "0".
		try
		{
			value = xmlDoc.SelectSingleNode("database/item[@id='"+id.ToString()+
			                                "']/property[@id='LEVEL_"+level+
			                                "']/stat[@id='"+statId+
			                                "']").InnerText;
		}
		catch (System.Exception)
		{
			value = "0";
		}
		// Empty stat text also becomes "0", so the Convert calls in Initialize never receive an
		// empty string.
		if(value.Length == 0)
			value = "0";

		return value;
	}
}
