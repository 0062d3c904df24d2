/*
 * Runs the store screen. It opens a store panel from one of several game screens and remembers
 * which screen that was. On Back it returns control to that screen through a GameGUI message.
 * Opening a panel sends SelectItem to a default item, whose StoreItem copies its data into the
 * static fields here. The Selected handlers then read those statics to choose between unlocking
 * with Akodomite and buying with Coins. Balance labels come from PlayerPrefs, and unlocks and
 * purchases go through MessageAward objects and PlayerPrefs flags, with popups shown for both
 * success and shortfall.
 */
using UnityEngine;
using System;

[Serializable]
public class StoreGUI : MonoBehaviour
{

    public UIPanelManager PanelManager_Store;
	public GameObject GameGUI; 
	public GameObject NavButtons; 
	public GameObject DefaultPowerUp; 
	public GameObject DefaultFood; 
	public GameObject DefaultBrush; 
	public GameObject DefaultTraining; 
	public GameObject BankButton; 
	public GameObject ConfirmationScreen; 
	public GameObject ConfirmationButton;
	public SpriteText Text_Confirmation;
	public SpriteText Text_CoinText;
	public SpriteText Text_AkodomiteText;
	/// <summary>
	/// Selection state shared across instances. StoreItem.SelectItem writes these before any
	/// purchase handler reads them, so a handler that runs before any item is selected sees the
	/// defaults 0, null and false.
	/// </summary>
	[NonSerialized]
	public static int ItemSelected;
	
	[NonSerialized]
	public static GameObject StoreItemObject; 
	[NonSerialized]
	public static int StoreItemCost;
	[NonSerialized]
	public static int StoreUnlockCost;
	[NonSerialized]
	public static int StoreItemNumber;
	[NonSerialized]
	public static string StoreItemType;
	[NonSerialized]
	public static bool StoreItemUnlocked;
	[NonSerialized]
	public static string ItemAttribute;
	[NonSerialized]
	public static int ItemAttributeAmount;
	[NonSerialized]
	public static int ItemPointAward;
	private GameObject Tapjoy;
	/// <summary>
	/// Records the screen that opened the store, as set by each OpenStore method. Back compares it
	/// with fixed strings, so while it is still null, Back does nothing.
	/// </summary>
	private string PreviousGUI;
	private string FacebookURL = "http://www.facebook.com/ExampleStudio";
	[NonSerialized]
	public static string StoreURL = "http://staging.store.example/";
	
	/// <summary>
	/// Shows the saved balances and starts with the navigation and the confirmation popup hidden.
	/// The TapJoy lookup here may find nothing, which TapjoyOfferWall handles by searching again.
	/// </summary>
	public virtual void Start()
	{
		Text_AkodomiteText.Text = string.Empty + PlayerPrefs.GetInt("Akodomite");
		Text_CoinText.Text = string.Empty + PlayerPrefs.GetInt("Coins");
		Tapjoy = GameObject.Find("TapJoy");
		NavButtons.SetActiveRecursively(false);
		ConfirmationScreen.SetActiveRecursively(false);
		ConfirmationButton.SetActiveRecursively(false);
		ItemSelected = 0;
	}
	
	/// <summary>
	/// Each opening method follows the same pattern: show the navigation, bring in a panel, and
	/// select its default item so the statics are filled. It also records the origin that Back uses
	/// and refreshes the balance labels.
	/// </summary>
	public virtual void StoreOn_FromTitle()
	{
		NavButtons.SetActiveRecursively(true);
		PanelManager_Store.BringIn("Panel_PowerUps");
		DefaultPowerUp.SendMessage("SelectItem");
		PreviousGUI = "TitleMenu";
		
		Text_AkodomiteText.Text = string.Empty + PlayerPrefs.GetInt("Akodomite");
		Text_CoinText.Text = string.Empty + PlayerPrefs.GetInt("Coins");
	}
	
	/// <summary>
	/// Each branch dismisses the store and hides the navigation, then sends that origin's own
	/// message to GameGUI; for example, "Death" leads to DeathOn. The three pet-care origins share
	/// one return message, ARModeFromStore.
	/// </summary>
	public virtual void Back()
	{
		if (PreviousGUI == "Adventure")
		{
			PanelManager_Store.Dismiss();
			NavButtons.SetActiveRecursively(false);
			GameGUI.SendMessage("ResumeGame");
		}
		if (PreviousGUI == "PauseAdventure")
		{
			PanelManager_Store.Dismiss();
			NavButtons.SetActiveRecursively(false);
			GameGUI.SendMessage("PauseGame");
		}
		if (PreviousGUI == "TitleMenu")
		{
			PanelManager_Store.Dismiss();
			NavButtons.SetActiveRecursively(false);
			GameGUI.SendMessage("Menu");
		}
		
		if(PreviousGUI == "FinishLevel")
		{
			PanelManager_Store.Dismiss();
			NavButtons.SetActiveRecursively(false);
			GameGUI.SendMessage("FinishLevel");
		}
		if(PreviousGUI == "Death")
		{
			PanelManager_Store.Dismiss();
			NavButtons.SetActiveRecursively(false);
			GameGUI.SendMessage("DeathOn");
		}	
		if(PreviousGUI == "Cleaning" || PreviousGUI == "Training" || PreviousGUI == "Feeding")
		{
			PanelManager_Store.Dismiss();
			NavButtons.SetActiveRecursively(false);
			GameGUI.SendMessage("ARModeFromStore");
		}
	}
	
	public virtual void OpenStore_FromPauseAdventure()
	{
		Debug.Log("---Open Store---");
		
		Text_AkodomiteText.Text = string.Empty + PlayerPrefs.GetInt("Akodomite");
		Text_CoinText.Text = string.Empty + PlayerPrefs.GetInt("Coins");
		
		NavButtons.SetActiveRecursively(true);
		PanelManager_Store.BringIn("Panel_PowerUps");
		DefaultPowerUp.SendMessage("SelectItem");
		PreviousGUI = "PauseAdventure";
	}
	
	public virtual void OpenStore_FromAdventure()
	{
		Debug.Log("---Open Store---");
		
		Text_AkodomiteText.Text = string.Empty + PlayerPrefs.GetInt("Akodomite");
		Text_CoinText.Text = string.Empty + PlayerPrefs.GetInt("Coins");
		
		NavButtons.SetActiveRecursively(true);
		PanelManager_Store.BringIn("Panel_PowerUps");
		DefaultPowerUp.SendMessage("SelectItem");
		PreviousGUI = "Adventure";
	}
	
	
	public virtual void OpenStore_FromFinish()
	{
		Debug.Log("---Open Store---");
		NavButtons.SetActiveRecursively(true);
		PanelManager_Store.BringIn("Panel_PowerUps");
		DefaultPowerUp.SendMessage("SelectItem");
		PreviousGUI = "FinishLevel";
		
		Text_AkodomiteText.Text = string.Empty + PlayerPrefs.GetInt("Akodomite");
		Text_CoinText.Text = string.Empty + PlayerPrefs.GetInt("Coins");
	}

	
	public virtual void OpenStore_FromDeath()
	{
		Debug.Log("---Open Store---");
		NavButtons.SetActiveRecursively(true);
		PanelManager_Store.BringIn("Panel_PowerUps");
		DefaultPowerUp.SendMessage("SelectItem");
		PreviousGUI = "Death";
		
		Text_AkodomiteText.Text = string.Empty + PlayerPrefs.GetInt("Akodomite");
		Text_CoinText.Text = string.Empty + PlayerPrefs.GetInt("Coins");
	}
	
	
	/// <summary>
	/// Entries from the care screens open the matching panel instead of the power-ups panel, so the
	/// default item, and therefore the statics, belong to that category.
	/// </summary>
	public virtual void OpenStore_FromTraining()
	{
		NavButtons.SetActiveRecursively(true);
		PanelManager_Store.BringIn("Panel_Training");
		DefaultTraining.SendMessage("SelectItem");
		PreviousGUI = "Training";
		
		Text_AkodomiteText.Text = string.Empty + PlayerPrefs.GetInt("Akodomite");
		Text_CoinText.Text = string.Empty + PlayerPrefs.GetInt("Coins");
	}
	
	public virtual void OpenStore_FromFeeding()
	{
		NavButtons.SetActiveRecursively(true);
		PanelManager_Store.BringIn("Panel_Food");
		DefaultFood.SendMessage("SelectItem");
		PreviousGUI = "Feeding";
		
		Text_AkodomiteText.Text = string.Empty + PlayerPrefs.GetInt("Akodomite");
		Text_CoinText.Text = string.Empty + PlayerPrefs.GetInt("Coins");
	}
	
	public virtual void OpenStore_FromCleaning()
	{
		NavButtons.SetActiveRecursively(true);
		PanelManager_Store.BringIn("Panel_Brush");
		DefaultBrush.SendMessage("SelectItem");
		PreviousGUI = "Cleaning";
		
		Text_AkodomiteText.Text = string.Empty + PlayerPrefs.GetInt("Akodomite");
		Text_CoinText.Text = string.Empty + PlayerPrefs.GetInt("Coins");
	}


	/// <summary>
	/// Hides the popup shown by PurchaseUnlock or PuchaseFailed and leaves the current selection
	/// unchanged.
	/// </summary>
	public virtual void ConfirmationBack()
	{
		ConfirmationScreen.SetActiveRecursively(false);
		ConfirmationButton.SetActiveRecursively(false);
	}

	
	/// <summary>
	/// A locked item always goes to the unlock flow. An unlocked item is bought only when AR mode
	/// is on and Coins are at least the cost; for example, 30 Coins against a cost of 30 succeeds.
	/// If either condition fails, PuchaseFailed shows the coin message. After a purchase, GameGUI
	/// receives TrainOn.
	/// </summary>
	public virtual void TrainingSelected()
	{
		Debug.Log("---TrainingSelected---");
		
	if(!StoreItemUnlocked)
		{
			PurchaseUnlock();
		}
		else
		{
		if(GameController.ARMode && PlayerPrefs.GetInt("Coins") >= StoreItemCost)
			{
				PurchaseItem();
				GameGUI.SendMessage("TrainOn");
			}
			else
			{
				PuchaseFailed();
			}
		}
		Debug.Log(StoreItemObject);
		Debug.Log(StoreItemCost);
		Debug.Log(StoreUnlockCost);
		Debug.Log(StoreItemNumber);
		Debug.Log(StoreItemType);
		Debug.Log(StoreItemUnlocked);
		Debug.Log(ItemAttribute);
		Debug.Log(ItemAttributeAmount);
	}
	
	/// <summary>
	/// Same flow as TrainingSelected, except that a successful purchase sends FeedOn.
	/// </summary>
	public virtual void FoodSelected()
	{
		Debug.Log("---FoodSelected---");
		
	if(!StoreItemUnlocked)
		{
			PurchaseUnlock();
		}
		else
		{
			if(GameController.ARMode && PlayerPrefs.GetInt("Coins") >= StoreItemCost)
			{
				PurchaseItem();
				GameGUI.SendMessage("FeedOn");
			}
			else
			{
				PuchaseFailed();
			}
		}
		Debug.Log(StoreItemObject);
		Debug.Log(StoreItemCost);
		Debug.Log(StoreUnlockCost);
		Debug.Log(StoreItemNumber);
		Debug.Log(StoreItemType);
		Debug.Log(StoreItemUnlocked);
		Debug.Log(ItemAttribute);
		Debug.Log(ItemAttributeAmount);
	}

	
	
	/// <summary>
	/// There is no AR mode check here, so enough Coins alone buys the item, and UsePowerUp then
	/// applies it.
	/// </summary>
	public virtual void PowerUpSelected()
	{
		Debug.Log ("---PowerUpSelected---");
		
	if(!StoreItemUnlocked)
		{
			PurchaseUnlock();
		}
		else
		{
			if(PlayerPrefs.GetInt("Coins") >= StoreItemCost)
			{
				PurchaseItem();
				UsePowerUp();
			}
			else
			{
				PuchaseFailed();
			}
		}
	}
	
	
	/// <summary>
	/// Same flow as TrainingSelected, except that a successful purchase sends CleanOn.
	/// </summary>
	public virtual void BrushSelected()
	{
		Debug.Log("---BrushSelected---");
		
	if(!StoreItemUnlocked)
		{
			PurchaseUnlock();
		}
		else
		{
		if(GameController.ARMode && PlayerPrefs.GetInt("Coins") >= StoreItemCost)
			{
				PurchaseItem();
				GameGUI.SendMessage("CleanOn");
			}
			else
			{
				PuchaseFailed();
			}
		}
		Debug.Log(StoreItemObject);
		Debug.Log(StoreItemCost);
		Debug.Log(StoreUnlockCost);
		Debug.Log(StoreItemNumber);
		Debug.Log(StoreItemType);
		Debug.Log(StoreItemUnlocked);
		Debug.Log(ItemAttribute);
		Debug.Log(ItemAttributeAmount);
	}
	
	
	
	/// <summary>
	/// The popup is shown and animated before the balance is checked, so it appears on both success
	/// and failure, and only its text differs.
	/// </summary>
	public virtual void PurchaseUnlock()
	{
		Debug.Log("Unlock for " + StoreUnlockCost);
		
		
		ConfirmationScreen.SetActiveRecursively(true);
		ConfirmationButton.SetActiveRecursively(true);

		// The two scale endpoints are 1.3 times and 1 times the current scale. A panel at scale 1
		// uses (1.3, 1.3, 1.3) and (1, 1, 1) with elastic-out easing.
		Vector3 normal = ConfirmationScreen.transform.localScale;
    	Vector3 endscale = normal * 1.3f;
		
		AnimateScale.Do(
			ConfirmationScreen,
			EZAnimation.ANIM_MODE.To,
			endscale,
			normal,
			EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ElasticOut),
			0.75f,
			0.1f,
			null,
			null
			);
		
		// A balance equal to the cost is enough: 50 Akodomite unlocks an item costing 50, but 49
		// does not.
		if(PlayerPrefs.GetInt("Akodomite") >= StoreUnlockCost)
		{	
			GameGUI.SendMessage("FlashScreenWhiteOut");
			GameGUI.SendMessage("PlayVictorySound");
			
			Text_Confirmation.Text = "ITEM UNLOCKED!";
			// The flag is keyed by item number, which is the same key StoreItem.SetLock and
			// SelectItem read. Because it is stored in PlayerPrefs, the unlock persists between
			// sessions.
			PlayerPrefs.SetInt("ItemUnlocked" + StoreItemNumber, 1);
			
			// SetLock removes the lock graphic. SelectItem then refreshes the statics, so
			// StoreItemUnlocked becomes true and the price text switches to the coin price.
			StoreItemObject.SendMessage("SetLock");
			StoreItemObject.SendMessage("SelectItem");
			
			// Passes the negated unlock cost, for example -50, with 3 as the second argument.
			MessageAward mymessageaward = new MessageAward(-StoreUnlockCost, 3, string.Empty, string.Empty);
		
			
		}
		else
		{
			Text_Confirmation.Text = "SORRY!\nNOT ENOUGH\nAKODOMITE.";	
		}
	}
	
	
	
	/// <summary>
	/// Closes the store before the caller sends its follow-up message, so GameGUI switches modes or
	/// resumes with the store already gone. The coin cost is passed negated, for example -30.
	/// </summary>
	public virtual void PurchaseItem()
	{
		Debug.Log("Use for " + StoreItemCost);
		
		PanelManager_Store.Dismiss();
		NavButtons.SetActiveRecursively(false);
		GameGUI.SendMessage("FlashScreenWhiteOut");
		GameGUI.SendMessage("PlayVictorySound");
		
		MessageAward mymessageaward = new MessageAward(-StoreItemCost, 2, string.Empty, string.Empty);
		
		
	}
	
	
	/// <summary>
	/// Shows the coin shortfall popup with the same scale animation as PurchaseUnlock, and the
	/// store stays open. Care categories also reach this when AR mode is off.
	/// </summary>
	public virtual void PuchaseFailed()
	{
		ConfirmationScreen.SetActiveRecursively(true);
		ConfirmationButton.SetActiveRecursively(true);
		
		Text_Confirmation.Text = "SORRY!\nNOT ENOUGH\nCOINS.";
		
		Vector3 normal = ConfirmationScreen.transform.localScale;
    	Vector3 endscale = normal * 1.3f;
		
		AnimateScale.Do(
			ConfirmationScreen,
			EZAnimation.ANIM_MODE.To,
			endscale,
			normal,
			EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ElasticOut),
			0.75f,
			0.1f,
			null,
			null
			);

	}	
	
	
	/// <summary>
	/// The item number picks the effect, and ItemAttributeAmount is read as a percentage for the
	/// modifiers. For example, an amount of 25 gives a regeneration of 0.25 and charge modifiers of
	/// 1.25, while duration takes the raw 25. Numbers outside 31 to 35 apply no effect, but the
	/// game still resumes.
	/// </summary>
	public virtual void UsePowerUp()
	{
	switch (StoreItemNumber)
		{
		case 31: //Energy
			Debug.Log("HEAL");
			GameController.Pet.SendMessage("Heal", ItemAttributeAmount);
			break;
		case 32: //Regen
			Debug.Log("REGENERATE HEALTH");
			PetController.RegenerateHealthAmount = ItemAttributeAmount * 0.01f;
			break;
		case 33: //SpecialCharge
			Debug.Log("FASTER SPECIAL");
			PetController.SpecialAttackChargeModifier = 1 + (ItemAttributeAmount * 0.01f);
			break;
		case 34: //ColossusSpeed
			Debug.Log("FASTER COLOSSUS");
			PetController.ColossusChargeModifier = 1 + (ItemAttributeAmount * 0.01f);
			break;
		case 35: //ColossusDuration
			Debug.Log("LONGER COLOSSUS");
			PetController.ColossusDurationModifier = ItemAttributeAmount;
			break;
		}
	GameGUI.SendMessage("ResumeGame");	
	}
	
	
	/// <summary>
	/// Each tab handler brings in its panel and selects its default item, so the statics match the
	/// visible category.
	/// </summary>
	public virtual void FoodOn()
	{
		PanelManager_Store.BringIn("Panel_Food");
		DefaultFood.SendMessage("SelectItem");
	}
	
	public virtual void TrainingOn()
	{
		PanelManager_Store.BringIn("Panel_Training");
		DefaultTraining.SendMessage("SelectItem");
	}
	
	public virtual void PowerUpsOn()
	{
		PanelManager_Store.BringIn("Panel_PowerUps");
		DefaultPowerUp.SendMessage("SelectItem");
	}	
	
	public virtual void BrushOn()
	{
		PanelManager_Store.BringIn("Panel_Brush");
		DefaultBrush.SendMessage("SelectItem");
	}
	
	
	/// <summary>
	/// The bank panel selects no item, so the statics keep the values from the last selected item.
	/// </summary>
	public virtual void BankOn()
	{
		PanelManager_Store.BringIn("Panel_Bank");
	}

	

    /// <summary>
    /// Looks the object up by name again instead of using the reference from Start, and does
    /// nothing if no such object exists.
    /// </summary>
    public virtual void TapjoyOfferWall()
    {
		Debug.Log("--Tapjoy Offerwall---");
		
        Tapjoy = GameObject.Find("TapJoy");
		if(Tapjoy != null)
		{
			Tapjoy.SendMessage("TapjoyShowOfferWall");
		}
    }
	
	
	/// <summary>
	/// Grants 20 Akodomite through MessageAward, stores a FacebookButton flag of 1 in PlayerPrefs,
	/// then opens the page in FacebookURL.
	/// </summary>
	public virtual void FacebookLike()
	{
		Debug.Log("--Facebook Like---");
		//Add Akodomite	
		MessageAward mymessageaward = new MessageAward(20, Award.Akodomite, string.Empty, string.Empty);
		
		PlayerPrefs.SetInt("FacebookButton", 1);
        Application.OpenURL(FacebookURL);
		
	}
	
	public virtual void PowerUpGetComplete()
	{
	}
	
	/// <summary>
	/// Unlike the opening methods, these set the label to the passed amount directly instead of
	/// rereading PlayerPrefs.
	/// </summary>
	public virtual void UpdateAkodomite(int amount)
	{
		
		Text_AkodomiteText.Text = "" + amount;
	}
	
	public virtual void UpdateCoins(int amount)
	{
		Text_CoinText.Text = "" + amount;
	}
	
	
}
