using System;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class MenuTests
{
	readonly ITestOutputHelper o;
	public MenuTests(ITestOutputHelper o) { this.o = o; }

	static Host Level1(int level, int coins)
	{
		Host host = new Host();
		StringTable.Initialize();
		SoundManager.Initialize();
		SkillTable.Initialize();
		GameManager.myGameSaveData = new GameSaveData();
		GameManager.myGameSaveData.SetGameLevel(level);
		GameManager.myGameSaveData.SetCoinPurse(coins);
		GameManager.dateLastLaunched = DateTime.Now;
		DailyChallenge.Initialize();
		QuestManager.mapIndex = 1;
		host.Load("level1");
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.TITLE, 5));
		return host;
	}

	void Dump(Host host) { foreach (string l in host.Log) o.WriteLine(l); host.Log.Clear(); foreach (var e in Engine.Exceptions) o.WriteLine("EXC " + e); Engine.Exceptions.Clear(); }

	[Fact]
	public void Scratch()
	{
		Host host = Level1(18, 150);
		o.WriteLine("pause " + host.Press("button_pause"));
		o.WriteLine("upgrade " + host.Press("button_upgrade"));
		host.Wait(1);
		o.WriteLine(Host.Status());
		foreach (MenuUpgradeListItem r in UnityEngine.Object.FindObjectsOfType<MenuUpgradeListItem>()) o.WriteLine(r.name + " " + r.textName.text + " " + r.textCurrentLevel.text + " " + r.textCost.text);
		o.WriteLine("desc " + Host.Text("text_upgrade_description") + " dur " + Host.Text("text_stat_duration") + "->" + Host.Text("text_stat_duration_next"));
		Dump(host);
		o.WriteLine("buy " + host.Press("button_buy_coin"));
		o.WriteLine(Host.Status() + " shield=" + PlayerCharacter.GetCurrentSkillLevel(SkillTable.SKILL_ID.SKILL_SHIELD) + " prefs=" + PlayerPrefs.GetString("GAMESAVE"));
		o.WriteLine("buy " + host.Press("button_buy_coin"));
		o.WriteLine("row3 " + host.Press("upgrade_row3"));
		o.WriteLine("desc " + Host.Text("text_upgrade_description"));
		o.WriteLine("back " + host.Press("button_back"));
		host.Wait(1);
		o.WriteLine(Host.Status());
		Dump(host);
		o.WriteLine("shop " + host.Press("button_shop"));
		host.Wait(1);
		foreach (MenuShopListItem r in UnityEngine.Object.FindObjectsOfType<MenuShopListItem>()) o.WriteLine(r.name + " " + r.textItemName.text + " " + r.textItemCost.text + " " + r.textItemDiscount.text + " " + r.discountContainer.activeSelf + " " + r.itemIcon.sprite?.name);
		o.WriteLine("desc " + Host.Text("text_shop_description"));
		o.WriteLine("row3 " + host.Press("shop_row3"));
		o.WriteLine("desc " + Host.Text("text_shop_description"));
		o.WriteLine("buy " + host.Press("button_buy"));
		o.WriteLine("msg " + Host.Text("text_message_header") + " / " + Host.Text("text_message"));
		o.WriteLine("close " + host.Press("button_message_close"));
		o.WriteLine("back " + host.Press("button_shop_back"));
		host.Wait(1);
		o.WriteLine(Host.Status());
		Dump(host);
		o.WriteLine("options " + host.Press("button_options"));
		o.WriteLine("close " + host.Press("button_close"));
		o.WriteLine(Host.Status());
		o.WriteLine("lb " + host.Press("button_leaderboard"));
		o.WriteLine("quit " + host.Press("button_quit"));
		host.Wait(1);
		o.WriteLine(Host.Status());
		Dump(host);
	}
}
