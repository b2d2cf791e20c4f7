using System;
using Play;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class EnemyTests
{
	readonly ITestOutputHelper o;
	public EnemyTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Scratch()
	{
		Host host = new Host();
		StringTable.Initialize(); SoundManager.Initialize(); SkillTable.Initialize();
		GameManager.myGameSaveData = new GameSaveData();
		GameManager.dateLastLaunched = DateTime.Now;
		DailyChallenge.Initialize();
		QuestManager.mapIndex = 1;
		host.Load("level1"); host.Frames(2);
		host.WaitFor(() => GameManager.myState == GameManager.State.TITLE, 5);
		PlayerCharacter pc = Host.FindComponent<PlayerCharacter>();
		host.Frames(20); o.WriteLine("no " + host.Press("button_no"));
		for (int i = 0; i < 20 && GameManager.myState != GameManager.State.NORMAL; i++) { host.Tap(); host.Frames(6); o.WriteLine("tap " + i + " " + GameManager.myState + " " + pc.clearForJump + " listen=" + pc.ListeningToInput + " ts=" + Time.timeScale + " paused=" + GameManager.Paused + " wga=" + (Host.Find("WindowGameAssistant(Clone)") != null)); }
		GameManager.Score = 40;
		Poacher po = Host.FindComponent<Poacher>();
		for (int i = 0; i < 200; i++) {
			if (!Poacher.QuestCatchFail) host.Tap(); else host.Frames(6);
			o.WriteLine(GameManager.myState + " pc=" + pc.myState + " y=" + pc.transform.position.y.ToString("0.0") + " poacher=" + po.myState + " x=" + po.transform.position.x.ToString("0.0") + " net=" + po.myNet.GetComponent<Collider2D>().enabled + " fail=" + Poacher.QuestCatchFail + " t=" + GameManager.GameTimer.ToString("0.0"));
			if (pc.myState == PlayerCharacter.State.GAMEOVER) break;
		}
		foreach (string l in host.Log) o.WriteLine(l);
		foreach (var e in Engine.Exceptions) o.WriteLine("EXC " + e);
	}
}
