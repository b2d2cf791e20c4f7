// The pause menu's windows in the map scenes (AddMenus): the upgrade menu (MenuUpgrade, five
// MenuUpgradeListItem rows with their SkillLevelIndicators) and the shop (MenuShop with its Purchaser,
// MenuShopListItem rows and the WindowMessage pop-up; Buy calls Purchaser.BuyItem as the scene wires it).
// The options window (Scenes.OptionsWindowPrefab) and the data-save indicator are wired in AddGameManager.
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
	/// <summary>Host-side: names a list row after its place ("upgrade_row1".."upgrade_row5", "shop_row1"..,
	/// "quest_row1"..), so `press` can choose one; rows are clones of one prefab and would all share a name.</summary>
	public class RowName : MonoBehaviour
	{
		public string prefix = "";

		void Start()
		{
			gameObject.name = prefix + (GetComponent<UIWindowListItem>().Index + 1);
		}
	}

	public static partial class Scenes
	{
		static partial void AddMenus(LevelParts p)
		{
			p.Gm.upgradeMenuPrefab = UpgradeMenuPrefab();
			p.Gm.shopMenuPrefab = ShopMenuPrefab();
		}

		/// <summary>A scroll view with its content, as the menus place their rows.</summary>
		static ScrollRect ScrollList(string name, Transform parent)
		{
			ScrollRect s = Kit.Ui(name, parent, typeof(ScrollRect)).GetComponent<ScrollRect>();
			s.content = Kit.Ui("content", s.transform).GetComponent<RectTransform>();
			return s;
		}

		/// <summary>A selectable row: a Button calling UIWindowListItem.Press, a tint to darken it.</summary>
		static T ListRow<T>(GameObject row, string prefix) where T : UIWindowListItem
		{
			T item = row.AddComponent<T>();
			row.AddComponent<Button>().onClick.AddPersistentListener(item, "Press");
			item.darkTint = Kit.Image("tint", row.transform).gameObject;
			row.AddComponent<RowName>().prefix = prefix;
			return item;
		}

		static GameObject UpgradeMenuPrefab()
		{
			GameObject w = Kit.Prefab("MenuUpgrade", typeof(Image));
			Kit.Anim(w, Controllers.Window, true);
			MenuUpgrade m = w.AddComponent<MenuUpgrade>();
			m.textPurse = Kit.Text("text_upgrade_purse", w.transform);
			m.textInfo = Kit.Text("text_upgrade_info", w.transform);
			m.textCoinPurse = Kit.Text("text_upgrade_coins", w.transform);
			m.textGemPurse = Kit.Text("text_upgrade_gems", w.transform);
			m.textItemDescription = Kit.Text("text_upgrade_description", w.transform);
			m.statsContainer = Kit.Ui("upgrade_stats", w.transform);
			Transform s = m.statsContainer.transform;
			m.textStatDuration = Kit.Text("text_stat_duration", s);
			m.textStatDurationNext = Kit.Text("text_stat_duration_next", s);
			m.textStatStrength = Kit.Text("text_stat_strength", s);
			m.textStatStrengthNext = Kit.Text("text_stat_strength_next", s);
			m.textStatEndurance = Kit.Text("text_stat_endurance", s);
			m.textStatEnduranceNext = Kit.Text("text_stat_endurance_next", s);
			m.listScrollRect = ScrollList("upgrade_list", w.transform);
			// Named as GameAssistant's upgrade lesson finds them.
			m.buttonBack = Kit.UIButton("button_back", w.transform);
			m.buttonBuyWithCoin = Kit.UIButton("button_buy_coin", w.transform);

			GameObject row = Kit.Prefab("upgrade_row", typeof(Image));
			MenuUpgradeListItem r = ListRow<MenuUpgradeListItem>(row, "upgrade_row");
			r.textName = Kit.Text("text_skill_name", row.transform);
			r.textCost = Kit.Text("text_skill_cost", row.transform);
			r.textCurrentLevel = Kit.Text("text_skill_level", row.transform);
			r.iconSkill = Kit.Image("icon_skill", row.transform);
			r.skillIndicatorPos = Kit.Ui("indicator_pos", row.transform).transform;
			r.window = Kit.Ui("indicators", row.transform).transform;

			GameObject ind = Kit.Prefab("SkillLevelIndicator", typeof(ParticleSystem));
			SkillLevelIndicator sli = ind.AddComponent<SkillLevelIndicator>();
			sli.renderLocked = Kit.Image("locked", ind.transform);
			sli.renderOn = Kit.Image("on", ind.transform);
			sli.myParticleSystem = ind.GetComponent<ParticleSystem>();
			r.skillIndicatorPrefab = ind;
			m.upgradeListItemPrefab = row;
			return w;
		}

		static GameObject ShopMenuPrefab()
		{
			GameObject w = Kit.Prefab("MenuShop", typeof(Image));
			Kit.Anim(w, Controllers.Window, true);
			MenuShop m = w.AddComponent<MenuShop>();
			Purchaser purchaser = w.AddComponent<Purchaser>();
			m.textHeader = Kit.Text("text_shop_header", w.transform);
			m.textPurse = Kit.Text("text_shop_purse", w.transform);
			m.textInfo = Kit.Text("text_shop_info", w.transform);
			m.textCoinPurse = Kit.Text("text_shop_coins", w.transform);
			m.textGemPurse = Kit.Text("text_shop_gems", w.transform);
			m.textItemDescription = Kit.Text("text_shop_description", w.transform);
			m.listScrollRect = ScrollList("shop_list", w.transform);
			m.buttonBack = Kit.UIButton("button_shop_back", w.transform);
			m.buttonBuyWithCoin = Kit.UIButton("button_buy", w.transform);
			m.buttonBuyWithCoin.button.onClick.AddPersistentListener(purchaser, "BuyItem");
			m.buttonRestorePurchases = Kit.UIButton("button_restore", w.transform);
			m.buttonRestorePurchases.button.onClick.AddPersistentListener(purchaser, "RestorePurchases");

			GameObject row = Kit.Prefab("shop_row", typeof(Image));
			MenuShopListItem r = ListRow<MenuShopListItem>(row, "shop_row");
			r.textItemName = Kit.Text("text_item_name", row.transform);
			r.textItemCost = Kit.Text("text_item_cost", row.transform);
			r.itemIcon = Kit.Image("icon_item", row.transform);
			r.discountContainer = Kit.Ui("discount", row.transform, typeof(Image));
			r.textItemDiscount = Kit.Text("text_item_discount", r.discountContainer.transform);
			r.purchasedIndicator = Kit.Image("purchased", row.transform);
			m.shopListItemPrefab = row;

			GameObject msg = Kit.Prefab("WindowMessage", typeof(Image));
			WindowMessage wm = msg.AddComponent<WindowMessage>();
			wm.header = Kit.Text("text_message_header", msg.transform);
			wm.message = Kit.Text("text_message", msg.transform);
			wm.buttonClose = Kit.UIButton("button_message_close", msg.transform);
			purchaser.prefabMessageWindow = msg;
			return w;
		}
	}
}
