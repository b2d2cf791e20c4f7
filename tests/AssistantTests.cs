using System;
using Play;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class AssistantTests
{
	readonly ITestOutputHelper o;
	public AssistantTests(ITestOutputHelper o) { this.o = o; }

	static Host Level1(int level, long exp = 0)
	{
		Host host = new Host();
		StringTable.Initialize();
		SoundManager.Initialize();
		SkillTable.Initialize();
		GameManager.myGameSaveData = new GameSaveData();
		GameManager.myGameSaveData.SetGameLevel(level);
		GameManager.myGameSaveData.SetGameExp(exp);
		GameManager.dateLastLaunched = DateTime.Now;
		DailyChallenge.Initialize();
		QuestManager.mapIndex = 1;
		host.Load("level1");
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.TITLE, 5));
		return host;
	}

	void Dump(Host host, string tag) { o.WriteLine(tag + " " + Host.Status() + " gm=" + GameManager.myState + " trees=" + GameManager.TreesPassed + " wga=" + S() + " ts=" + Time.timeScale + " paused=" + GameManager.Paused + " pc=" + Host.FindComponent<PlayerCharacter>().myState + " y=" + Host.FindComponent<PlayerCharacter>().transform.position.y + " text=" + (Host.Text("text_assistant") ?? "").Replace("\n", " ")); }

	[Fact]
	public void ScratchSwipe()
	{
		GameAssistant.AssistantWanted = true;
		Host host = Level1(4);
		host.Tap();
		for (int i = 0; i < 20 && !S().Contains("WAIT"); i++) { host.Frames(15); Dump(host, "a"); }
		host.Tap(); Dump(host, "tap");
		for (int i = 0; i < 20 && !S().Contains("WAIT"); i++) { host.Frames(15); Dump(host, "b"); }
		host.Swipe("up"); Dump(host, "up");
		host.Swipe("down"); Dump(host, "down");
		host.Tap(); Dump(host, "tap");
		host.Frames(30); Dump(host, "wait");
		host.Swipe("right"); Dump(host, "right");
		for (int i = 0; i < 10; i++) { host.Frames(15); Dump(host, "c"); }
		foreach (string l in host.Log) o.WriteLine(l);
		foreach (var e in Engine.Exceptions) o.WriteLine("EXC " + e);
	}

	[Fact]
	public void ScratchRevive()
	{
		Host host = Level1(1);
		host.Frames(20);
		o.WriteLine("no " + host.Press("button_no"));
		host.Frames(120);
		host.Tap();
		for (int i = 0; i < 80; i++) { host.Frames(15); Dump(host, "a"); if (S().Contains("WAIT")) break; }
		host.Tap(); Dump(host, "tap");
		for (int i = 0; i < 40; i++) { host.Frames(15); Dump(host, "b"); }
		for (int i = 0; i < 200; i++) { host.Frames(15); if (S().Contains("WAIT")) { Dump(host, "c"); host.Tap(); Dump(host, "ctap"); } }
		foreach (string l in host.Log) o.WriteLine(l);
		foreach (var e in Engine.Exceptions) o.WriteLine("EXC " + e);
	}

	[Fact]
	public void ScratchExp()
	{
		Host host = Level1(1, 149);
		host.Frames(20);
		o.WriteLine("no " + host.Press("button_no"));
		host.Frames(120);
		host.Tap();
		for (int k = 0; k < 3; k++) {
			for (int i = 0; i < 80; i++) { host.Frames(15); Dump(host, "a"); if (S().Contains("WAIT")) break; }
			host.Tap(); Dump(host, "tap");
		}
		for (int i = 0; i < 60; i++) { host.Frames(15); Dump(host, "b"); }
		foreach (string l in host.Log) o.WriteLine(l);
		foreach (var e in Engine.Exceptions) o.WriteLine("EXC " + e);
	}

	static string S()
	{
		WindowGameAssistant w = Host.FindComponent<WindowGameAssistant>();
		return w == null ? "-" : w.myState.ToString();
	}
}
