// The pause menu's windows in a map scene: skill upgrades bought with coins and saved, the shop's
// catalogue and its unpaid store, a test-approved purchase, a catalogue missing, unreadable or not
// sold by the store, the continue window's gem button (shop, then back to the prompt), Quit to the maps
// (also while a cloud save never succeeds).
using System;
using System.Collections.Generic;
using System.IO;
using Play;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests
{
	/// <summary>"level1" with a save at this level and purse, the assistant's prompt declined, paused.</summary>
	static Host Paused(int level, int coins)
	{
		Host host = Launched.Level1(level, coins);
		Assert.True(host.Press("button_pause"));
		Assert.Equal("HELP", Host.GameState());
		return host;
	}

	/// <summary>The rows of a menu's list on screen, in order.</summary>
	static List<T> Rows<T>() where T : Component
	{
		List<T> rows = new List<T>();
		foreach (GameObject go in Engine.AllObjects())
		{
			T c = go.GetComponent<T>();
			if (c != null && go.activeInHierarchy) rows.Add(c);
		}
		return rows;
	}

	[Fact]
	public void UpgradeWithEnoughCoinsIsSavedAndASecondWithoutCoinsIsRefused()
	{
		Host host = Paused(18, 150);
		Assert.True(host.Press("button_upgrade"));
		host.Wait(0.5f);	// the menu appears
		List<MenuUpgradeListItem> rows = Rows<MenuUpgradeListItem>();
		Assert.Equal(5, rows.Count);
		Assert.Equal("Shield", rows[0].textName.text);
		Assert.Equal("LVL1", rows[0].textCurrentLevel.text);
		Assert.Equal("100", rows[0].textCost.text);

		Assert.True(host.Press("button_buy_coin"));	// the shield row is chosen first
		Assert.Equal("LVL2", rows[0].textCurrentLevel.text);
		Assert.Equal(50, GameManager.CoinPurse);
		Assert.Equal(7f, PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SHIELD].duration);
		GameSaveData saved = GameSaveData.LoadFromPlayerPref();
		Assert.Equal(2, saved.GetShieldLevel());
		Assert.Equal(50, saved.GetCoinPurse());

		Assert.Equal("250", rows[0].textCost.text);
		Assert.False(host.Press("button_buy_coin"));	// 250 coins needed: no Buy
		Assert.Equal(2, PlayerCharacter.GetCurrentSkillLevel(SkillTable.SKILL_ID.SKILL_SHIELD));
		Assert.Equal(50, GameManager.CoinPurse);
	}

	[Fact]
	public void ShopListsTheCatalogueAndAPurchaseFailsUnpaid()
	{
		Host host = Paused(18, 0);
		UnityPurchasing.ListInReverseOrderForTest();	// a store need not keep the catalogue's order
		Assert.True(host.Press("button_shop"));
		host.Wait(0.5f);
		List<MenuShopListItem> rows = Rows<MenuShopListItem>();
		Assert.Equal(new[] { "20 Butterflies", "50 Butterflies", "80 Butterflies", "6000 Golden Bugs", "13000 Golden Bugs", "No Ads" },
			rows.ConvertAll(r => r.textItemName.text).ToArray());
		Assert.Equal(new[] { "0.99", "1.99", "2.99", "0.99", "1.99", "1.49" }, rows.ConvertAll(r => r.textItemCost.text).ToArray());
		Assert.Equal("20%", rows[2].textItemDiscount.text);

		Assert.True(host.Press("shop_row3"));
		Assert.Equal("A cloud of 80 butterflies to revive and keep escaping.", Host.Text("text_shop_description"));
		Assert.True(host.Press("button_buy"));
		Assert.Equal("PURCHASE FAILED (PaymentDeclined)", Host.Text("text_message"));
		Assert.Equal(0, GameManager.GemPurse);
		Assert.True(host.Press("button_message_close"));
		Assert.True(host.Press("button_shop_back"));
		Assert.Equal("HELP", Host.GameState());
	}

	[Fact]
	public void ApprovedPurchaseOfTwentyGemsIsAddedAndSaved()
	{
		Host host = Paused(18, 0);
		Assert.True(host.Press("button_shop"));
		host.Wait(0.5f);
		UnityPurchasing.ApproveNextPurchaseForTest();
		Assert.True(host.Press("button_buy"));	// gem_1usd, the first row
		Assert.Equal("20 BUTTERFLIES ADDED TO YOUR INVENTORY!", Host.Text("text_message"));
		Assert.Equal(20, GameManager.GemPurse);
		Assert.Equal(20, GameSaveData.LoadFromPlayerPref().GetGemPurse());
	}

	[Theory]
	[InlineData(null)]
	[InlineData("<html><head><title>404 Not Found</title></head><body><h1>Not Found</h1><hr></body></html>")]	// the server's error page
	[InlineData("<database><item><icon>gem9</icon><name>TXT_SHOP_NAME_BUTTERFLY_1</name><desc>TXT_SHOP_DESCRIPTION_BUTTERFLY</desc>" +
		"<discount>0</discount><id>gem_9usd</id><cat>0</cat><ver>1.0</ver></item></database>")]	// an item the store doesn't sell
	public void WithoutACatalogueTheStoreIsUnavailableAndClosingThatLeavesNoWindow(string catalogue)
	{
		Host host = Paused(18, 0);
		string www = Path.Combine(Path.GetTempPath(), "www-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(www, "shop.example", "store"));
		if (catalogue != null) File.WriteAllText(Path.Combine(www, "shop.example", "store", "ShopItems.xml"), catalogue);
		Engine.WwwFolder = www;
		try
		{
			Assert.True(host.Press("button_shop"));
			host.Wait(0.5f);
			Assert.Equal("STORE UNAVAILABLE AT THIS TIME.", Host.Text("text_message"));
			Assert.True(host.Press("button_message_close"));
			Assert.Null(Host.Text("text_message"));	// no "LOADING STORE..." left
			Assert.True(host.Press("button_shop_back"));
			Assert.Equal("HELP", Host.GameState());
		}
		finally { Directory.Delete(www, true); }
	}

	[Fact]
	public void GemButtonWithNoGemsOpensTheShopAndBackReturnsToThePrompt()
	{
		Host host = Paused(18, 0);
		Assert.True(host.Press("button_play"));
		Assert.True(host.WaitFor(() => GameManager.listenToInput && !GameManager.Paused, 5));
		host.Tap();	// no more taps: a trunk spike ends the run
		Assert.True(host.WaitFor(() => Host.Find("button_continue") != null, 20));
		Assert.True(host.Press("button_continue"));
		Assert.Equal("SHOP_MENU", Host.GameState());
		host.Wait(0.5f);
		Assert.True(host.Press("button_shop_back"));
		Assert.Equal("CONTINUE_PROMPT", Host.GameState());
		Assert.True(host.WaitFor(() => Host.Find("button_continue") != null, 1));
	}

	[Fact]
	public void QuitReachesTheMapsAlsoWhenTheCloudTakesNoSave()
	{
		Host host = Paused(18, 150);
		// signed in, but the cloud service has dropped the player: an upgrade's cloud save never succeeds
		SocialPlatform.IsOnline = true;
		Assert.True(host.Press("button_upgrade"));
		host.Wait(0.5f);
		Assert.True(host.Press("button_buy_coin"));
		Assert.True(host.Press("button_back"));
		Assert.True(host.WaitFor(() => Host.GameState() == "HELP", 2));
		Assert.True(host.Press("button_quit"));
		Assert.True(host.WaitFor(() => Engine.SceneName == "mapselect", 11));
	}
}
