// The store, in the level and in the title: StoreGUI with its nav buttons and balances, a panel per category holding
// one StoreItem per catalogue entry (by ArrayNumber: power-ups 0-4, food, training and brush 0-2) with its lock and
// the category's name, description, price labels and buy button, the confirmation popup and the bank panel.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each entry gives a category, its panel's name, the StoreGUI method its buy button calls and
	/// how many items it holds. LevelStore and Store both loop over this table, so the panels made
	/// and the panels filled match; a new kind also needs its own case in Store's switch, or it
	/// lands in the default and becomes DefaultBrush.
	/// </summary>
	static readonly (StoreItemEnum kind, string panel, string buy, int count)[] StoreKinds = {
		(StoreItemEnum.PowerUp, "Panel_PowerUps", "PowerUpSelected", 5), (StoreItemEnum.Food, "Panel_Food", "FoodSelected", 3),
		(StoreItemEnum.Training, "Panel_Training", "TrainingSelected", 3), (StoreItemEnum.Brush, "Panel_Brush", "BrushSelected", 3) };

	static partial void LevelStore(LevelParts l)
	{
		// Each category panel is made with a UIPanel under the level's store panel manager before
		// Store fills it.
		foreach (var k in StoreKinds) Obj(k.panel, l.StorePanels.gameObject, default, typeof(UIPanel));
		StoreGUI s = Store(l.GameGui.StoreGUI, l.StorePanels, l.Gui);
		Button("Button_AdventureStore", Panel(l.GamePanels, "Panel_Adventure"), l.GameGui, "StoreOnFromAdventure");
		GameObject extras = Panel(l.GamePanels, "Panel_Extras");
		// The Facebook button sits on the pause panel but calls FacebookLike on the store's
		// StoreGUI; ExtrasController gets that button's object.
		Add<ExtrasController>(l.GameGui.ExtrasController, x => x.FacebookButton = Button("Button_Facebook", Panel(l.GamePanels, "Panel_Pause"), s, "FacebookLike").gameObject);
		Button("Button_OfferWall", extras, l.GameGui, "TapJoyOfferWall");
	}

	static partial void TitleStore(TitleScreen title, UIPanelManager panels)
	{
		// The title makes its own store panel manager, with the bank panel as a fifth panel beside
		// the four categories.
		UIPanelManager pm = Panels("PanelManager_Store", title.gameObject, null, "Panel_PowerUps", "Panel_Food", "Panel_Training", "Panel_Brush", "Panel_Bank");
		StoreGUI s = Store(title.transform.Find("StoreGUI").gameObject, pm, title.gameObject);
		// The title's store button opens the store and shows the title's (empty) store panel in place of the menu.
		var open = Button<UIBtnChangePanel>("Button_Store", Panel(panels, "Panel_Main"), s, "StoreOn_FromTitle");
		open.panelManager = panels; open.panel = "Panel_Store";
	}

	static StoreGUI Store(GameObject store, UIPanelManager pm, GameObject gameGui)
	{
		// Uses the StoreGUI already on the object, or adds one, then wires its panel manager, nav
		// buttons, balances and confirmation popup.
		StoreGUI s = store.GetComponent<StoreGUI>() ?? store.AddComponent<StoreGUI>();
		s.PanelManager_Store = pm; s.GameGUI = gameGui;
		GameObject nav = s.NavButtons = Obj("NavButtons", store);
		Button("Button_PowerUps", nav, s, "PowerUpsOn"); Button("Button_Food", nav, s, "FoodOn");
		Button("Button_Training", nav, s, "TrainingOn"); Button("Button_Brush", nav, s, "BrushOn");
		s.BankButton = Button("Button_Bank", nav, s, "BankOn").gameObject;
		Button("Button_StoreBack", nav, s, "Back");
		s.Text_CoinText = Text("Text_StoreCoins", nav); s.Text_AkodomiteText = Text("Text_StoreAkodomite", nav);
		s.ConfirmationScreen = Shape("ConfirmationScreen", store, Vector3.zero, Vector3.one);
		s.Text_Confirmation = Text("Text_Confirmation", s.ConfirmationScreen);
		s.ConfirmationButton = Button("Button_ConfirmationOK", store, s, "ConfirmationBack").gameObject;
		Button("Button_BankOfferWall", Panel(pm, "Panel_Bank"), s, "TapjoyOfferWall");
		foreach (var k in StoreKinds)
		{
			GameObject panel = Panel(pm, k.panel);
			string kind = k.kind.ToString();
			// One set of labels and one buy button per category, handed to every item in it, so
			// selecting any item writes into these same labels.
			SpriteText name = Text("Text_ItemName_" + kind, panel), description = Text("Text_ItemDescription_" + kind, panel), cost = Text("Text_ItemCost_" + kind, panel);
			Text("RU", cost.gameObject);
			Renderer image = Shape("Image_" + kind, panel, new Vector3(0, 2, 0), Vector3.one).renderer;
			GameObject buy = Button("Button_Buy" + kind, panel, s, k.buy).gameObject;
			for (int i = 0; i < k.count; i++)
			{
				// The button starts with no target; its scriptWithMethodToInvoke is set below to
				// the new StoreItem, so SelectItem runs on that item.
				UIButton b = Button("Item_" + kind + i, panel, null, "SelectItem");
				// Items line up one unit apart along x, from 0 to count - 1: power-ups at x 0 to
				// 4.
				b.transform.localPosition = new Vector3(i, 0, 0);
				b.scriptWithMethodToInvoke = Add<StoreItem>(b.gameObject, it =>
				{
					// ArrayNumber is the item's index within its category, and the texture name
					// uses it too: Food item 2 reads Item_Food2.
					it.StoreItemType = k.kind; it.ArrayNumber = i; it.ItemImage = Tex("Item_" + kind + i);
					it.ThumbMaterial = b.renderer; it.ImageContainer = image; it.StoreGUIController = store;
					it.Lock = Shape("Lock_" + kind + i, b.gameObject, Vector3.zero, Vector3.one * 0.5f);
					it.Text_UnlockLevel = Text("Text_UnlockLevel_" + kind + i, b.gameObject);
					it.Text_ItemName = name; it.Text_ItemDescription = description; it.Text_ItemCost = cost; it.BuyButton = buy;
				});
			}
			// The item at index 0 is looked up by name and becomes the category's default
			// selection, which needs a count of at least one.
			GameObject first = panel.transform.Find("Item_" + kind + "0").gameObject;
			switch (k.kind)
			{
				case StoreItemEnum.PowerUp: s.DefaultPowerUp = first; break;
				case StoreItemEnum.Food: s.DefaultFood = first; break;
				case StoreItemEnum.Training: s.DefaultTraining = first; break;
				default: s.DefaultBrush = first; break;
			}
		}
		return s;
	}
}
