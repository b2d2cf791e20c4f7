using System;
using Play;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BossTests
{
	readonly ITestOutputHelper o;
	public BossTests(ITestOutputHelper o) { this.o = o; }

	[Theory]
	[InlineData("level1", 11)]
	[InlineData("boss1", 11)]
	[InlineData("boss2", 21)]
	public void Scratch(string scene, int level)
	{
		Host host = new Host();
		StringTable.Initialize(); SoundManager.Initialize(); SkillTable.Initialize();
		GameManager.myGameSaveData = new GameSaveData();
		GameManager.myGameSaveData.SetGameLevel(level);
		GameManager.myGameSaveData.SetCoinPurse(500);
		GameManager.dateLastLaunched = DateTime.Now;
		DailyChallenge.Initialize();
		PlayerPrefs.SetInt(GameConstants.RELEASE_FIRST_RUN, 1);
		host.Load(scene); host.Frames(2);
		var sw = System.Diagnostics.Stopwatch.StartNew();
		host.WaitFor(() => GameManager.myState == GameManager.State.TITLE, 10);
		o.WriteLine(Host.Status());
		host.Tap();
		o.WriteLine(Host.Status());
		sw.Restart(); host.Frames(600); o.WriteLine("600 frames ms " + sw.ElapsedMilliseconds + " objects " + System.Linq.Enumerable.Count(Engine.AllObjects())); return;
		PlayerCharacter pc = Host.FindComponent<PlayerCharacter>();
		Boss boss = Host.FindComponent<Boss>();
		for (int i = 0; i < 120; i++) {
			host.Tap(); host.Wait(0.5f);
			string bs = boss is BossBird ? ((BossBird)boss).myState.ToString() : typeof(BossPincer).GetField("currentState", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(boss).ToString();
			o.WriteLine(Host.Status() + " " + GameManager.myState + " trees=" + GameManager.TreesPassed + " pc=" + pc.myState + " y=" + pc.transform.position.y.ToString("0.0") + " life=" + pc.life + " boss=" + bs + " at " + boss.transform.position + " hp=" + boss.HP);
			if (GameManager.myState != GameManager.State.NORMAL) break;
		}
		o.WriteLine("time " + sw.ElapsedMilliseconds);
		foreach (string l in host.Log) o.WriteLine(l);
		foreach (var e in Engine.Exceptions) o.WriteLine("EXC " + e);
	}

	static object Call(string m, params object[] a) { return typeof(Scenes).GetMethod(m, System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Static|System.Reflection.BindingFlags.Public).Invoke(null, a); }

	[Theory]
	[InlineData(0)][InlineData(1)][InlineData(2)][InlineData(3)][InlineData(4)]
	public void Prof(int v)
	{
		Host host = new Host();
		StringTable.Initialize(); SoundManager.Initialize(); SkillTable.Initialize();
		GameManager.myGameSaveData = new GameSaveData();
		GameManager.myGameSaveData.SetGameLevel(21);
		GameManager.myGameSaveData.SetCoinPurse(500);
		GameManager.dateLastLaunched = DateTime.Now;
		DailyChallenge.Initialize();
		PlayerPrefs.SetInt(GameConstants.RELEASE_FIRST_RUN, 1);
		Engine.RegisterScene("x", 9, () => {
			LevelParts p = (LevelParts)Call("BuildRunScene", 4, true, "m");
			Call("BuildCells", p); Call("BuildCollectibles", p); Call("BuildParallax", p);
			if (v == 1) Call("BuildBounds");
			if (v >= 2) { p.Gm.uiPlayerLife = (UIPlayerLife)Call("Hearts", p); }
			if (v == 3) { Call("RazorWings", p, Call("HpBar", p.Hud), Call("Combo", p.Hud)); }
			if (v == 4) { Call("Pincer", p, Call("HpBar", p.Hud), Call("Combo", p.Hud)); }
			Call("AddAreas", p);
		});
		host.Load("x"); host.Frames(2);
		host.WaitFor(() => GameManager.myState == GameManager.State.TITLE, 10);
		host.Tap();
		var sw = System.Diagnostics.Stopwatch.StartNew();
		host.Frames(600); o.WriteLine(v + ": 600 frames ms " + sw.ElapsedMilliseconds + " objects " + System.Linq.Enumerable.Count(Engine.AllObjects()));
		var cf = typeof(Physics2D).GetField("contacts", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Static);
		var set = (System.Collections.IEnumerable)cf.GetValue(null);
		var counts = new System.Collections.Generic.Dictionary<string,int>();
		foreach (var pr in set) { var a = (Collider2D)pr.GetType().GetField("a").GetValue(pr); var b = (Collider2D)pr.GetType().GetField("b").GetValue(pr); string k = a.name + "|" + b.name; counts[k] = counts.ContainsKey(k) ? counts[k] + 1 : 1; }
		foreach (var kv in counts) o.WriteLine("pair " + kv.Key + " x" + kv.Value);
		foreach (var e in Engine.Exceptions) o.WriteLine("EXC " + e);
	}
}