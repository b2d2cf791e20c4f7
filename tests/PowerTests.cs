using System;
using Play;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PowerTests
{
	readonly ITestOutputHelper o;
	public PowerTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Scratch()
	{
		Host host = new Host();
		StringTable.Initialize(); SoundManager.Initialize(); SkillTable.Initialize();
		GameManager.myGameSaveData = new GameSaveData();
		GameManager.myGameSaveData.SetGameLevel(8);
		GameManager.myGameSaveData.SetCoinPurse(100);
		GameManager.dateLastLaunched = DateTime.Now;
		DailyChallenge.Initialize();
		QuestManager.mapIndex = 1;
		host.Load("level1"); host.Frames(2);
		o.WriteLine(Host.Status());
		host.WaitFor(() => GameManager.myState == GameManager.State.TITLE, 5);
		o.WriteLine(Host.Status());
		host.Frames(100); o.WriteLine("no " + host.Press("button_no"));
		host.Tap(); host.Frames(30); host.Tap();
		PlayerCharacter pc = Host.FindComponent<PlayerCharacter>();
		for (int i = 0; i < 10; i++) { host.Tap(); host.Wait(0.3f); o.WriteLine(Host.Status() + " " + GameManager.myState + " pc=" + pc.myState + " y=" + pc.transform.position.y); }
		PlayerRide r = Host.FindComponent<PlayerRide>();
		var fs = typeof(PlayerRide).GetField("myState", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance);
		Host.Find("ObstacleGenerator").SetActive(false);
		GameManager.Score = 16;
		host.WaitFor(() => fs.GetValue(r).ToString() == "APPEAR", 10);
		r.transform.position = new Vector3(r.transform.position.x, -1f, 0);
		for (int i = 0; i < 160; i++) {
			host.Frames(15);
			string wg = S();
			o.WriteLine(GameManager.Score + " " + GameManager.myState + " " + GameManager.myInputMode + " pc=" + pc.myState + " p=" + pc.transform.position + " bird=" + fs.GetValue(r) + " " + r.transform.position + " cam=" + Camera.main.transform.position+ " wga=" + wg + " " + Host.Text("text_assistant") + " ts=" + Time.timeScale + " sky=" + r.skyObjects.activeSelf + " ej=" + Host.Find("button_eject") + " sp=" + Host.Find("button_spitoon") + " pr=" + PlayerPrefs.GetInt("RIDETUTORIAL", -1));
			if (wg == "WAIT_FOR_INPUT") host.Tap();
			else if (pc.myState != PlayerCharacter.State.RIDE_IDLE && GameManager.myInputMode == GameManager.InputMode.MODE_PLATFORMS && i % 2 == 0) host.Tap();
			if (pc.myState == PlayerCharacter.State.GAMEOVER) break;
			if (PlayerPrefs.GetInt("RIDETUTORIAL", -1) == 1) break;
		}
		host.Frames(30);
		o.WriteLine("bird before swipe " + r.transform.position);
		host.Swipe("up"); host.Frames(30);
		o.WriteLine("bird after swipe up " + r.transform.position + " " + fs.GetValue(r));
		host.Swipe("left"); host.Frames(30);
		o.WriteLine("bird after swipe left " + r.transform.position + " " + fs.GetValue(r));
		o.WriteLine("spit " + host.Press("button_spitoon") + " coins " + GameManager.CoinPurse + " bullet=" + Host.Find("PlayerBullet(Clone)") + " pcanim=" + pc.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("RIDE BLOW"));
		host.Frames(30);
		o.WriteLine("eject " + host.Press("button_eject"));
		for (int i = 0; i < 40; i++) {
			host.Frames(10);
			o.WriteLine(GameManager.Score + " " + GameManager.myState + " " + GameManager.myInputMode + " pc=" + pc.myState + " p=" + pc.transform.position + " bird=" + fs.GetValue(r) + " " + r.transform.position + " cam=" + Camera.main.transform.position + " sky=" + r.skyObjects.activeSelf + " kin=" + pc.GetComponent<Rigidbody2D>().isKinematic + " v=" + pc.GetComponent<Rigidbody2D>().velocity + " col=" + pc.GetComponent<Collider2D>().enabled);
			if (GameManager.myInputMode == GameManager.InputMode.MODE_PLATFORMS && i % 3 == 0) host.Tap();
		}
		foreach (string l in host.Log) o.WriteLine(l);
		foreach (var e in Engine.Exceptions) o.WriteLine("EXC " + e);
	}
	static string S() { WindowGameAssistant w = Host.FindComponent<WindowGameAssistant>(); return w == null ? "-" : w.myState.ToString(); }
	static string p(Host h) { var b = Host.Find("button_shield"); if (b == null) return "-"; var bp = b.GetComponent<ButtonPowerUp>(); return bp.GetState() + "/" + bp.cooldownMeter.fillAmount + "/" + bp.IsInteractable(); }
}
