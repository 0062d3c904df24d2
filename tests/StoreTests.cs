/*
 * Checks the store opened from the title and from several places in a level, with balances written
 * to PlayerPrefs once the title has run three seconds. Purchases are read back from PlayerPrefs,
 * the confirmation text and the HUD counters. Each Back is checked against the panel that opened
 * the store. Power-up N is saved as ItemUnlocked(31+N), so PowerUp1 is ItemUnlocked32.
 */
using UnityEngine;
using Xunit;

// The store and the offer wall, played through the host's title and level.
public class StoreTests
{
	// The title with the server (the catalogues download), the given balances, then the level when asked.
	static System.IDisposable Start(bool level, int coins = 0, int akodomite = 0)
	{
		// The server handle is returned so that callers dispose of it through using.
		System.IDisposable server = World.Play("TitleScreen");
		Host.Run(3);
		PlayerPrefs.SetInt("Coins", coins);
		PlayerPrefs.SetInt("Akodomite", akodomite);
		if (level) Level();
		return server;
	}
	static void Level() { Host.Exec("scene Level_1-1"); Host.Run(3); }
	static void Click(params string[] names) { foreach (string n in names) Assert.True(Host.Exec("click " + n), n); }
	static string Text(string name) => Engine.FindAny(name).GetComponent<SpriteText>().Text;
	/// <summary>
	/// Returns null when no panel is shown, as after leaving the store.
	/// </summary>
	static string Shown(string manager) => Engine.FindAny(manager).GetComponent<UIPanelManager>().CurrentPanel?.name;

	[Fact]
	public void StoreOpensInTheTitleAndInALevelUnlocksAPowerUp()
	{
		using (Start(false, 200, 30))
		{
			Click("Button_Store");
			Assert.Equal("Panel_PowerUps", Shown("PanelManager_Store"));
			Assert.Equal("Energy", Text("Text_ItemName_PowerUp"));
			Assert.Equal("Restores 50 health at once", Text("Text_ItemDescription_PowerUp"));
			Assert.Equal("USE 50 COINS!", Text("Text_ItemCost_PowerUp"));
			Assert.Null(GameObject.Find("Button_BuyPowerUp")); // no pet in the title to take it
			Click("Button_Training");
			Assert.Equal("Ball Chase", Text("Text_ItemName_Training"));
			Click("Button_Bank");
			Assert.Equal("Panel_Bank", Shown("PanelManager_Store"));
			Click("Button_StoreBack");
			Assert.Equal("Panel_Main", Shown("PanelManager_Title"));
			Assert.False(Engine.FindAny("NavButtons").active);

			Level();
			Click("Button_Pause", "Button_PauseStore", "Item_PowerUp1");
			// In the level, PowerUp1 is locked and asks for 10 Akodomite.
			Assert.Equal("UNLOCK WITH 10 AKMT!", Text("Text_ItemCost_PowerUp"));
			Assert.Equal("", Text("Text_ItemDescription_PowerUp"));
			Click("Button_BuyPowerUp");
			Assert.Equal("ITEM UNLOCKED!", Text("Text_Confirmation"));
			Assert.Equal(1, PlayerPrefs.GetInt("ItemUnlocked32"));
			// 30 less 10 leaves 20, which the store counter also shows.
			Assert.Equal(20, PlayerPrefs.GetInt("Akodomite"));
			Assert.Equal("20", Text("Text_StoreAkodomite"));
			Assert.Null(Engine.FindAny("Lock_PowerUp1"));
		}
	}

	[Fact]
	public void UnlockNeedsTheAkodomiteAndBuyingTheCoins()
	{
		using (Start(true, 49, 9))
		{
			Click("Button_AdventureStore", "Item_PowerUp1", "Button_BuyPowerUp");
			// 9 Akodomite is one short of the 10 required.
			Assert.Equal("SORRY!\nNOT ENOUGH\nAKODOMITE.", Text("Text_Confirmation"));
			Assert.False(PlayerPrefs.HasKey("ItemUnlocked32"));
			Click("Button_ConfirmationOK");
			Assert.False(Engine.FindAny("ConfirmationScreen").active);
			Click("Item_PowerUp0", "Button_BuyPowerUp");
			// 49 coins is one short of PowerUp0's 50.
			Assert.Equal("SORRY!\nNOT ENOUGH\nCOINS.", Text("Text_Confirmation"));
			Assert.Equal(49, PlayerPrefs.GetInt("Coins"));
			// A balance equal to the cost is enough.
			PlayerPrefs.SetInt("Akodomite", 10);
			Click("Button_ConfirmationOK", "Item_PowerUp1", "Button_BuyPowerUp");
			Assert.Equal(1, PlayerPrefs.GetInt("ItemUnlocked32"));
			// A balance of exactly 10 pays for the unlock and leaves 0.
			Assert.Equal(0, PlayerPrefs.GetInt("Akodomite"));
		}
	}

	[Fact]
	public void EachPowerUpTakesItsEffect()
	{
		using (Start(false, 1000))
		{
			// Unlocks PowerUp0 through PowerUp4 before the level loads.
			for (int n = 31; n <= 35; n++) PlayerPrefs.SetInt("ItemUnlocked" + n, 1);
			Level();
			string health = PetController.CharacterName + "CurrentHitPoints";
			PlayerPrefs.SetFloat(health, 1);
			Click("Button_AdventureStore", "Item_PowerUp0", "Button_BuyPowerUp");
			// Energy restores 50, so 1 becomes 51.
			Assert.Equal(51, PlayerPrefs.GetFloat(health));
			for (int i = 1; i < 5; i++) Click("Button_AdventureStore", "Item_PowerUp" + i, "Button_BuyPowerUp");
			Assert.Equal(0.05f, PetController.RegenerateHealthAmount, 3);
			Assert.Equal(1.25f, PetController.SpecialAttackChargeModifier, 3);
			Assert.Equal(1.25f, PetController.ColossusChargeModifier, 3);
			Assert.Equal(5, PetController.ColossusDurationModifier);
			// The five purchases together take 500 of the 1000 coins.
			Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
			Assert.Equal("500", Text("Text_Coins"));
			Assert.Equal("500", Text("Text_StoreCoins"));
			// Buying from the adventure store leaves time running and returns to Panel_Adventure.
			Assert.Equal(1, Time.timeScale);
			Assert.Equal("Panel_Adventure", Shown("PanelManager_Game"));
		}
	}

	[Fact]
	public void CareItemsSellOnlyInARModeAndBackGoesToTheARPanel()
	{
		using (Start(true, 100))
		{
			Click("Button_AdventureStore", "Button_Brush");
			// Outside AR mode the brush has no buy button.
			Assert.Null(GameObject.Find("Button_BuyBrush"));
			// Selecting the brush by message still attempts a purchase, which 100 coins cannot
			// cover, and nothing is taken.
			Engine.FindAny("StoreGUI").SendMessage("BrushSelected");
			Assert.Equal("SORRY!\nNOT ENOUGH\nCOINS.", Text("Text_Confirmation"));
			Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
			Click("Button_ConfirmationOK", "Button_StoreBack", "Button_GateIn", "Button_FeedStore");
			Assert.Equal("Panel_Food", Shown("PanelManager_Store"));
			Assert.Equal("Berries", Text("Text_ItemName_Food"));
			Assert.NotNull(GameObject.Find("Button_BuyFood"));
			Click("Button_StoreBack");
			// Back from the feed store returns to the AR panel with the player active.
			Assert.Equal("Panel_AR", Shown("PanelManager_Game"));
			Assert.True(GameController.PlayerActive);
		}
	}

	[Fact]
	public void BackReturnsWhereTheStoreWasOpened()
	{
		// Opens the store by a button, then goes back.
		void Visit(params string[] buttons)
		{
			Click(buttons);
			Assert.Equal("Panel_PowerUps", Shown("PanelManager_Store"));
			Click("Button_StoreBack");
			// Leaving the store closes its panels, so Shown returns null.
			Assert.Null(Shown("PanelManager_Store"));
		}
		using (Start(true))
		{
			Visit("Button_Pause", "Button_PauseStore");
			Assert.Equal("Panel_Pause", Shown("PanelManager_Game"));
			// Opened from pause, Back returns to Panel_Pause with time still stopped.
			Assert.Equal(0, Time.timeScale);
			Visit("Button_Resume", "Button_AdventureStore");
			Assert.Equal("Panel_Adventure", Shown("PanelManager_Game"));
			Assert.Equal(1, Time.timeScale);
			new MessageLevelFinish();
			// Eight seconds after the finish message, the finish panel is showing.
			Host.Run(8);
			Visit("Button_FinishStore");
			Assert.Equal("Panel_Finish", Shown("PanelManager_Game"));

			Level();
			// K kills the pet, and five seconds later the died panel offers its store button.
			Host.Exec("key K");
			Host.Run(5);
			Visit("Button_DiedStore");
			Assert.Equal("Panel_Died", Shown("PanelManager_Game"));
			Click("Button_DiedExtras", "Button_OfferWall");
			// The offer wall opens from the extras on the died screen.
			Assert.Contains("Tapjoy showOffers", World.Log);
		}
	}
}
