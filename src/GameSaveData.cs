using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Save record for one player. ToString writes it as ':'-separated fields after an "STMv1" header,
/// with list fields joined by '~'. FromString reads the same fields back by position.
/// </summary>
public class GameSaveData
	{
	private List<long> Highscore;
	private string QuestVersion;
	private List<short> CompletedQuestCount;
	private List<short> TotalQuestCount;
	private TimeSpan mPlayingTime;
	private DateTime mLoadedTime;

	long HighScore { get; set; }
	long CoinPurse { get; set; }
	int GameLevel { get; set; }
	long GameExp { get; set; }
	int PowDashLevel { get; set; }
	int ShieldLevel { get; set; }
	int SpitoonLevel { get; set; }
	int TailUpgradeLevel { get; set; }
	int FeetUpgradeLevel { get; set; }
	char PremiumApp { get; set; }
	long GemPurse { get; set; }
	List<string> QuestMaps { get; set; }
	char forcedAssistant { get; set; }
	int IsAwardBonus { get; set; }
	char IsNoAds { get; set; }
	int offerwallTimerCoins { get; set; }
	int offerwallTimerGems { get; set; }
	int dailyChallengeLevel { get; set; }
	char dailyChallengeCompleted { get; set; }
	DateTime dateLastLaunched { get; set; }
	char IsBetaPlayer { get; set; }

	/// <summary>
	/// Each list gets 10 slots. ToString reads slot [0] of every list, and FromString caps list
	/// entries at these counts, so the lists must never be empty.
	/// </summary>
	public GameSaveData()
		{
		HighScore = 0;
		CoinPurse = 0;
		GameLevel = 1;
		GameExp = 0;
		PowDashLevel = 1;
		ShieldLevel = 1;
		SpitoonLevel = 1;
		TailUpgradeLevel = 1;
		FeetUpgradeLevel = 1;
		PremiumApp = 'N';
		GemPurse = 0;
		QuestVersion = "1.0";
		Highscore = new List<long>();
		QuestMaps = new List<string>();
		CompletedQuestCount = new List<short>();
		TotalQuestCount = new List<short>();
		forcedAssistant = 'Y';
		IsAwardBonus = 0;
		IsBetaPlayer = 'N';
		IsNoAds = 'N';
		offerwallTimerCoins = 0;
		offerwallTimerGems = 0;
		dateLastLaunched = DateTime.Now;
		dailyChallengeCompleted = 'N';
		mLoadedTime = DateTime.Now;

		// SetDateLastLaunched stores DateTime.ToBinary as a decimal string. A value that is not
		// numeric makes Convert.ToInt64 throw here.
		if(PlayerPrefs.HasKey(GameConstants.DATETIME_LASTLAUNCHED))
			{
			long stored = Convert.ToInt64(PlayerPrefs.GetString(GameConstants.DATETIME_LASTLAUNCHED));
			dateLastLaunched = DateTime.FromBinary(stored);
			}
		else
			{
			dateLastLaunched = DateTime.Now;
			}

		dailyChallengeLevel = 1;

		for(int slot = 0; slot < 10; slot++)
			{
			Highscore.Add(0);
			QuestMaps.Add(string.Empty);
			CompletedQuestCount.Add(0);
			TotalQuestCount.Add(0);
			}
		}

	/// <summary>
	/// Saved playing time plus the time elapsed since mLoadedTime. FromString resets mLoadedTime,
	/// so time before a load is never counted twice.
	/// </summary>
	public TimeSpan TotalPlayingTime
		{
		get
			{
			TimeSpan sinceLoad = DateTime.Now.Subtract(mLoadedTime);
			return mPlayingTime.Add(sinceLoad);
			}
		}

	public void ResetRideTutorialCompleted()
		{
		if(PlayerPrefs.HasKey(GameConstants.RIDE_TUTORIAL))
			PlayerPrefs.DeleteKey(GameConstants.RIDE_TUTORIAL);
		}

	public void SetRideTutorialCompleted()
		{
		PlayerPrefs.SetInt(GameConstants.RIDE_TUTORIAL, 1);
		}

	public bool IsRideTutorialCompleted()
		{
		if(!PlayerPrefs.HasKey(GameConstants.RIDE_TUTORIAL))
			return false;
		return PlayerPrefs.GetInt(GameConstants.RIDE_TUTORIAL, 0) != 0;
		}

	public void SetDailyChallengeCompleted(bool b)
		{
		dailyChallengeCompleted = b ? 'Y' : 'N';
		}

	public bool IsDailyChallengeCompleted()
		{
		return dailyChallengeCompleted == 'Y';
		}

	public DateTime GetDateLastLaunched()
		{
		return dateLastLaunched;
		}

	/// <summary>
	/// Writes only to PlayerPrefs and leaves dateLastLaunched unchanged. The new value is picked up
	/// by the next constructor.
	/// </summary>
	public void SetDateLastLaunched()
		{
		DateTime now = DateTime.Now;
		PlayerPrefs.SetString(GameConstants.DATETIME_LASTLAUNCHED, now.ToBinary().ToString());
		}

	public int GetDailyChallengeLevel()
		{
		return dailyChallengeLevel;
		}

	public void SetDailyChallengeLevel(int level)
		{
		dailyChallengeLevel = level;
		}

	public int GetOfferwallTimerCoins()
		{
		return offerwallTimerCoins;
		}

	public int GetOfferwallTimerGems()
		{
		return offerwallTimerGems;
		}

	public void SetOfferwallTimerCoins(int secs)
		{
		offerwallTimerCoins = secs;
		}

	public void SetOfferwallTimerGems(int secs)
		{
		offerwallTimerGems = secs;
		}

	public bool IsForcedAssistant()
		{
		return forcedAssistant == 'Y';
		}

	public void SetForcedAssistant(bool value)
		{
		forcedAssistant = value ? 'Y' : 'N';
		}

	public long GetHighscoreCount()
		{
		return Highscore.Count;
		}

	public void SetHighscore(int index, long score)
		{
		Highscore[index] = score;
		}

	/// <summary>
	/// Unlike the other indexed getters, an out-of-range index returns 0 here instead of throwing.
	/// </summary>
	public long GetHighscore(int index)
		{
		if(index < 0 || index >= Highscore.Count)
			return 0;
		return Highscore[index];
		}

	public void SetQuestMap(int mapIndex, string questStatus)
		{
		QuestMaps[mapIndex] = questStatus;
		}

	public string GetQuestMap(int mapIndex)
		{
		return QuestMaps[mapIndex];
		}

	public void SetCompletedQuestCount(int index, short count)
		{
		CompletedQuestCount[index] = count;
		}

	public short GetTotalQuestCount(int index)
		{
		return TotalQuestCount[index];
		}

	public void SetTotalQuestCount(int index, short count)
		{
		TotalQuestCount[index] = count;
		}

	public short GetCompletedQuestCount(int index)
		{
		return CompletedQuestCount[index];
		}

	public void SetHighScore(long score)
		{
		HighScore = score;
		}

	public long GetHighScore()
		{
		return HighScore;
		}

	public void SetCoinPurse(long coins)
		{
		CoinPurse = coins;
		}

	public long GetCoinPurse()
		{
		return CoinPurse;
		}

	public void SetGameLevel(int level)
		{
		GameLevel = level;
		}

	public int GetGameLevel()
		{
		return GameLevel;
		}

	public void SetGameExp(long exp)
		{
		GameExp = exp;
		}

	public long GetGameExp()
		{
		return GameExp;
		}

	public void SetSpitoonLevel(int level)
		{
		SpitoonLevel = level;
		}

	public int GetSpitoonLevel()
		{
		return SpitoonLevel;
		}

	public void SetPowDashLevel(int level)
		{
		PowDashLevel = level;
		}

	public int GetPowDashLevel()
		{
		return PowDashLevel;
		}

	public void SetShieldLevel(int level)
		{
		ShieldLevel = level;
		}

	public int GetShieldLevel()
		{
		return ShieldLevel;
		}

	public void SetTailUpgradeLvl(int level)
		{
		TailUpgradeLevel = level;
		}

	public int GetTailUpgradeLvl()
		{
		return TailUpgradeLevel;
		}

	public void SetFeetUpgradeLvl(int level)
		{
		FeetUpgradeLevel = level;
		}

	public int GetFeetUpgradeLvl()
		{
		return FeetUpgradeLevel;
		}

	public void SetIsAwardBonus(int value)
		{
		IsAwardBonus = value;
		}

	public int GetIsAwardBonus()
		{
		return IsAwardBonus;
		}

	public void SetIsNoAds(bool value)
		{
		IsNoAds = value ? 'Y' : 'N';
		}

	public char GetIsNoAds()
		{
		return IsNoAds;
		}

	public void SetIsBetaPlayer(bool value)
		{
		IsBetaPlayer = value ? 'Y' : 'N';
		}

	public char GetIsBetaPlayer()
		{
		return IsBetaPlayer;
		}

	public void SetPremiumAppStatus(char premium)
		{
		PremiumApp = premium;
		}

	public char GetPremiumAppStatus()
		{
		return PremiumApp;
		}

	public void SetGemPurse(long gems)
		{
		GemPurse = gems;
		}

	public long GetGemPurse()
		{
		return GemPurse;
		}

	public void SetQuestVersion(string questver)
		{
		QuestVersion = questver;
		}

	public string GetQuestVersion()
		{
		return QuestVersion;
		}

	/// <summary>
	/// Encoding.Default depends on the platform, so bytes from ToBytes should be decoded with this
	/// same method.
	/// </summary>
	public static GameSaveData FromBytes(byte[] b)
		{
		Debug.Log(Encoding.Default.GetString(b));
		return FromString(Encoding.Default.GetString(b));
		}

	public byte[] ToBytes()
		{
		return Encoding.Default.GetBytes(ToString());
		}

	public static void SaveDataString(string testData)
		{
		PlayerPrefs.SetString(GameConstants.GAMEDATA_SAVE, testData);
		}

	public static void SaveToPlayerPref(GameSaveData SaveMyData)
		{
		PlayerPrefs.SetString(GameConstants.GAMEDATA_SAVE, SaveMyData.ToString());
		}

	/// <summary>
	/// With no saved key the empty string splits into one field, and every value keeps its
	/// constructor default.
	/// </summary>
	public static GameSaveData LoadFromPlayerPref()
		{
		return FromString(PlayerPrefs.GetString(GameConstants.GAMEDATA_SAVE, string.Empty));
		}

	/// <summary>
	/// Fields are read by position, and any missing trailing field keeps its default. This lets a
	/// shorter string from an older layout still load. Only the part before the first '*' is read,
	/// and field 0, the header, is not checked. Example: "STMv1:5~0:120:3" sets Highscore[0]=5,
	/// CoinPurse=120 and GameLevel=3.
	/// </summary>
	public static GameSaveData FromString(string s)
		{
		GameSaveData data = new GameSaveData();
		string[] sections = s.Split('*');
		// A value containing ':' or '~', such as a quest map string, would shift every later
		// field. Convert throws FormatException on text that is not a number.
		string[] fields = sections[0].Split(':');

		if(fields.Length > 1)
			{
			string[] scores = fields[1].Split('~');
			for(int i = 0; i < scores.Length && i < data.Highscore.Count; i++)
				data.Highscore[i] = Convert.ToInt64(scores[i]);
			}
		if(fields.Length > 2)
			data.CoinPurse = Convert.ToInt64(fields[2]);
		if(fields.Length > 3)
			data.GameLevel = Convert.ToInt32(fields[3]);
		if(fields.Length > 4)
			data.GameExp = Convert.ToInt64(fields[4]);
		if(fields.Length > 5)
			data.PowDashLevel = Convert.ToInt32(fields[5]);
		if(fields.Length > 6)
			data.ShieldLevel = Convert.ToInt32(fields[6]);
		if(fields.Length > 7)
			data.TailUpgradeLevel = Convert.ToInt32(fields[7]);
		if(fields.Length > 8)
			data.FeetUpgradeLevel = Convert.ToInt32(fields[8]);
		// Convert.ToChar needs a string of exactly one character.
		if(fields.Length > 9)
			data.PremiumApp = Convert.ToChar(fields[9]);
		if(fields.Length > 10)
			data.GemPurse = Convert.ToInt64(fields[10]);
		if(fields.Length > 11)
			data.QuestVersion = fields[11];
		if(fields.Length > 12)
			{
			string[] completed = fields[12].Split('~');
			for(int i = 0; i < completed.Length && i < data.CompletedQuestCount.Count; i++)
				data.CompletedQuestCount[i] = Convert.ToInt16(completed[i]);
			}
		if(fields.Length > 13)
			{
			string[] totals = fields[13].Split('~');
			for(int i = 0; i < totals.Length && i < data.TotalQuestCount.Count; i++)
				data.TotalQuestCount[i] = Convert.ToInt16(totals[i]);
			}
		if(fields.Length > 14)
			data.forcedAssistant = Convert.ToChar(fields[14]);
		if(fields.Length > 15)
			data.SpitoonLevel = Convert.ToInt32(fields[15]);
		if(fields.Length > 16)
			data.IsAwardBonus = Convert.ToInt32(fields[16]);
		if(fields.Length > 17)
			{
			string[] maps = fields[17].Split('~');
			for(int i = 0; i < maps.Length && i < data.QuestMaps.Count; i++)
				data.QuestMaps[i] = maps[i];
			}
		if(fields.Length > 18)
			data.dailyChallengeLevel = Convert.ToInt32(fields[18]);
		if(fields.Length > 19)
			data.dailyChallengeCompleted = Convert.ToChar(fields[19]);

		// Resets the baseline for TotalPlayingTime, so playing time starts counting from this
		// load.
		data.mLoadedTime = DateTime.Now;

		if(fields.Length > 20)
			data.IsBetaPlayer = Convert.ToChar(fields[20]);
		if(fields.Length > 21)
			data.IsNoAds = Convert.ToChar(fields[21]);
		if(fields.Length > 22)
			data.HighScore = Convert.ToInt64(fields[22]);
		if(fields.Length > 23)
			data.mPlayingTime = TimeSpan.FromTicks(Convert.ToInt64(fields[23]));

		Debug.Log("GameSaveData after loading" + data.ToString());
		return data;
		}

	/// <summary>
	/// Field order here must match the indexes used in FromString. SpitoonLevel is written at
	/// position 15, not next to the other upgrade levels.
	/// </summary>
	public override string ToString()
		{
		GameSaveData data = this;
		StringBuilder sb = new StringBuilder("STMv1");

		sb.Append(':').Append(data.Highscore[0]);
		for(int i = 1; i < data.Highscore.Count; i++)
			sb.Append('~').Append(data.Highscore[i]);

		sb.Append(':').Append(data.CoinPurse);
		sb.Append(':').Append(data.GameLevel);
		sb.Append(':').Append(data.GameExp);
		sb.Append(':').Append(data.PowDashLevel);
		sb.Append(':').Append(data.ShieldLevel);
		sb.Append(':').Append(data.TailUpgradeLevel);
		sb.Append(':').Append(data.FeetUpgradeLevel);
		sb.Append(':').Append(data.PremiumApp);
		sb.Append(':').Append(data.GemPurse);
		sb.Append(':').Append(data.QuestVersion);

		sb.Append(':').Append(data.CompletedQuestCount[0]);
		for(int i = 1; i < data.CompletedQuestCount.Count; i++)
			sb.Append('~').Append(data.CompletedQuestCount[i]);

		sb.Append(':').Append(data.TotalQuestCount[0]);
		for(int i = 1; i < data.TotalQuestCount.Count; i++)
			sb.Append('~').Append(data.TotalQuestCount[i]);

		sb.Append(':').Append(data.forcedAssistant);
		sb.Append(':').Append(data.SpitoonLevel);
		sb.Append(':').Append(data.IsAwardBonus);

		sb.Append(':').Append(data.QuestMaps[0]);
		for(int i = 1; i < data.QuestMaps.Count; i++)
			sb.Append('~').Append(data.QuestMaps[i]);

		sb.Append(':').Append(data.dailyChallengeLevel);
		sb.Append(':').Append(data.dailyChallengeCompleted);
		sb.Append(':').Append(data.IsBetaPlayer);
		sb.Append(':').Append(data.IsNoAds);
		sb.Append(':').Append(data.HighScore);
		// Ticks of the stored time plus the current session, read back as mPlayingTime.
		sb.Append(':').Append(data.TotalPlayingTime.Ticks);

		string result = sb.ToString();
		Debug.Log("TOSTRING: " + result);
		return result;
		}

	/// <summary>
	/// A null payload only sets the flag, and the local data stays untouched.
	/// </summary>
	public static void ProcessCloudData(byte[] cloudData)
		{
		if(cloudData == null)
			{
			GameManager.isCloudNull = true;
			}
		else
			{
			GameSaveData cloud = FromBytes(cloudData);
			GameManager.myGameSaveData.MergeWith(cloud);
			}
		}

	/// <summary>
	/// Merges each counter by taking the larger value. Flags only go from 'N' to 'Y', so a purchase
	/// or beta status is never lost.
	/// </summary>
	public void MergeWith(GameSaveData cloud)
		{
		try
			{
			GameSaveData local = GameManager.myGameSaveData;
			Debug.Log("CLOUD=" + cloud.ToString());
			Debug.Log("LOCAL=" + local.ToString());

			for(int i = 0; i < cloud.Highscore.Count; i++)
				{
				if(local.Highscore[i] < cloud.Highscore[i])
					local.Highscore[i] = cloud.Highscore[i];
				}

			if(local.HighScore < cloud.HighScore)
				local.HighScore = cloud.HighScore;
			if(local.CoinPurse < cloud.CoinPurse)
				local.CoinPurse = cloud.CoinPurse;
			if(local.GameLevel < cloud.GameLevel)
				local.GameLevel = cloud.GameLevel;
			if(local.GameExp < cloud.GameExp)
				local.GameExp = cloud.GameExp;
			if(local.PowDashLevel < cloud.PowDashLevel)
				local.PowDashLevel = cloud.PowDashLevel;
			if(local.ShieldLevel < cloud.ShieldLevel)
				local.ShieldLevel = cloud.ShieldLevel;
			if(local.SpitoonLevel < cloud.SpitoonLevel)
				local.SpitoonLevel = cloud.SpitoonLevel;
			if(local.IsAwardBonus < cloud.IsAwardBonus)
				local.IsAwardBonus = cloud.IsAwardBonus;
			if(local.TailUpgradeLevel < cloud.TailUpgradeLevel)
				local.TailUpgradeLevel = cloud.TailUpgradeLevel;
			if(local.FeetUpgradeLevel < cloud.FeetUpgradeLevel)
				local.FeetUpgradeLevel = cloud.FeetUpgradeLevel;
			if(local.PremiumApp == 'N' && cloud.PremiumApp == 'Y')
				local.PremiumApp = cloud.PremiumApp;
			if(local.GemPurse < cloud.GemPurse)
				local.GemPurse = cloud.GemPurse;
			// The Version constructor throws on a string like "1" or "abc". The catch below then
			// skips the save, but any fields already merged stay changed in memory.
			if(new Version(local.QuestVersion).CompareTo(new Version(cloud.QuestVersion)) < 0)
				local.QuestVersion = cloud.QuestVersion;

			// Local is indexed by the cloud count. Both sides have 10 slots from the constructor.
			for(int i = 0; i < cloud.CompletedQuestCount.Count; i++)
				{
				if(local.CompletedQuestCount[i] < cloud.CompletedQuestCount[i])
					local.CompletedQuestCount[i] = cloud.CompletedQuestCount[i];
				if(local.TotalQuestCount[i] < cloud.TotalQuestCount[i])
					local.TotalQuestCount[i] = cloud.TotalQuestCount[i];
				}

			//a quest counts as done when either side has it done
			for(int map = 0; map < cloud.QuestMaps.Count; map++)
				{
				// Bitwise OR per character after padding local with '0'. Example: local "10" with
				// cloud "0011" gives "1011". A longer local string keeps its extra characters.
				QuestMaps[map] = QuestMaps[map].PadRight(cloud.QuestMaps[map].Length, '0');
				char[] localBits = QuestMaps[map].ToCharArray();
				char[] cloudBits = cloud.QuestMaps[map].ToCharArray();
				string mergedLocal = string.Empty;
				string mergedCloud = string.Empty;

				for(int q = 0; q < localBits.Length; q++)
					{
					if(QuestMaps[map][q] == '1' || (q < cloudBits.Length && cloudBits[q] == '1'))
						{
						localBits[q] = '1';
						}
					else
						{
						localBits[q] = '0';
						}
					mergedLocal += localBits[q];
					// The cloud copy also receives the merged map.
					mergedCloud += localBits[q];
					}

				QuestMaps[map] = mergedLocal;
				cloud.QuestMaps[map] = mergedCloud;
				}

			if(local.dailyChallengeLevel < cloud.dailyChallengeLevel)
				local.dailyChallengeLevel = cloud.dailyChallengeLevel;
			if(cloud.mPlayingTime > mPlayingTime)
				mPlayingTime = cloud.mPlayingTime;
			if(cloud.IsBetaPlayer == 'Y')
				local.IsBetaPlayer = 'Y';
			// A no-ads purchase recorded only in PlayerPrefs also counts.
			if(cloud.IsNoAds == 'Y' || PlayerPrefs.GetInt(GameConstants.NO_ADS) == 1)
				local.IsNoAds = 'Y';

			GameManager.myGameSaveData = local;
			SaveToPlayerPref(GameManager.myGameSaveData);
			}
		catch(SystemException e)
			{
			SocialPlatform.LogException(e);
			}
		}
	}
