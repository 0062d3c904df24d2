/*
 * Represents one item button in a store panel. On Awake it loads its data from PlayerPrefsX arrays
 * chosen by category and ArrayNumber, and it marks level-0 items as unlocked. SelectItem publishes
 * that data into StoreGUI's static fields for the purchase handlers and updates the shared name,
 * description, price and image display. The per-item ItemUnlocked flag in PlayerPrefs, which
 * StoreGUI.PurchaseUnlock also writes, drives both the lock graphic and the price text.
 */
using UnityEngine;

[System.Serializable]
public class StoreItem : MonoBehaviour 
{
	
	private int ItemNumber; 
	private string ItemName;
	private string ItemDescription;
	private int ItemUnlockLevel;
	private int ItemUnlockCostAkodomite;
	private int ItemCostCoins;
	private string ItemAttribute;
	private int ItemAttributeAmount;
	private int ItemPointAward;
	private string ItemType;
	
	public StoreItemEnum StoreItemType = StoreItemEnum.PowerUp;
	private bool ItemUnlocked; 
	/// <summary>
	/// Index used for every category array read in Awake. It must be below each array's length, or
	/// the lookup throws.
	/// </summary>
	public int ArrayNumber;
	public Texture2D ItemImage;
	public Renderer ThumbMaterial;
	public SpriteText Text_UnlockLevel; 
	public GameObject Lock;
	public SpriteText Text_ItemName;
	public SpriteText Text_ItemDescription;
	public SpriteText Text_ItemCost;
	public GameObject BuyButton;
	public Renderer ImageContainer;
	public GameObject StoreGUIController;
	
	public virtual void Awake()
	{
	// The category text becomes the key prefix, so a Food item reads keys such as FoodItemNumberX.
	switch (StoreItemType)
		{
		case StoreItemEnum.Brush: //Brush
			ItemType = "Brush";	
			break;
		case StoreItemEnum.Food: //Food
			ItemType = "Food";	
			break;
		case StoreItemEnum.Training: //Training
			ItemType = "Training";	
			break;			
		case StoreItemEnum.PowerUp: //PowerUp
			ItemType = "PowerUp";	
			break;
		}
		
		
	ThumbMaterial.material.SetTexture("_MainTex",ItemImage);
	// All nine arrays are indexed with the same ArrayNumber, so their entries must stay aligned
	// item by item.
	ItemNumber = PlayerPrefsX.GetIntArray(ItemType+"ItemNumberX") [ArrayNumber];
	ItemName = PlayerPrefsX.GetStringArray(ItemType+"ItemNameX") [ArrayNumber];
	ItemDescription = PlayerPrefsX.GetStringArray(ItemType+"ItemDescriptionX") [ArrayNumber];
	ItemUnlockLevel = PlayerPrefsX.GetIntArray(ItemType+"ItemUnlockLevelX") [ArrayNumber];
	ItemUnlockCostAkodomite = PlayerPrefsX.GetIntArray(ItemType+"ItemUnlockCostAkodomiteX") [ArrayNumber];
	ItemCostCoins =  PlayerPrefsX.GetIntArray(ItemType+"ItemCostCoinsX") [ArrayNumber];
	ItemAttribute = PlayerPrefsX.GetStringArray(ItemType+"ItemAttributeX") [ArrayNumber];	
	ItemAttributeAmount = PlayerPrefsX.GetIntArray(ItemType+"ItemAttributeAmountX") [ArrayNumber];
	ItemPointAward = PlayerPrefsX.GetIntArray(ItemType+"ItemPointAwardX") [ArrayNumber];
	Debug.Log(ItemDescription);

	// Items with unlock level 0 are flagged as unlocked on every Awake, so they never need an
	// Akodomite purchase.
	if(ItemUnlockLevel == 0)
	{
		PlayerPrefs.SetInt("ItemUnlocked" + ItemNumber, 1);
	}
		
	SetLock();
	
	}
	
	
	/// <summary>
	/// Can run again when StoreGUI sends SetLock after an unlock. The label is cleared and the lock
	/// object destroyed only when the flag is 1. The null check skips the Destroy call once the
	/// lock is gone.
	/// </summary>
	public virtual void SetLock()
	{
		// A locked item shows the level that unlocks it.
		Text_UnlockLevel.Text = string.Empty + ItemUnlockLevel;
			
	if(PlayerPrefs.GetInt("ItemUnlocked" + ItemNumber) == 1)
		{			
			Debug.Log("--- UNLOCK ITEM---");			

			Text_UnlockLevel.Text = string.Empty;
			if(Lock != null)
			{
				Destroy(Lock);
			}
		}
		
	}	
	
	
	/// <summary>
	/// The buy button is turned on first and hidden further down only for unlocked items, so a
	/// locked item always keeps it.
	/// </summary>
	public virtual void SelectItem()
	{
		Debug.Log(BuyButton.name);
		BuyButton.SetActiveRecursively(true);
		Debug.Log(PlayerPrefs.GetInt("ItemUnlocked" + ItemNumber));

		StoreGUI.StoreItemObject = gameObject;
		StoreGUI.StoreItemNumber = ItemNumber;
		StoreGUI.StoreItemCost = ItemCostCoins;
		StoreGUI.StoreUnlockCost = ItemUnlockCostAkodomite;
		StoreGUI.StoreItemType = ItemType;
		StoreGUI.ItemAttribute = ItemAttribute;
		StoreGUI.ItemAttributeAmount = ItemAttributeAmount;
		StoreGUI.ItemPointAward = ItemPointAward;
		
		Debug.Log(StoreGUI.StoreItemObject);
		Debug.Log(StoreGUI.StoreItemCost);
		Debug.Log(StoreGUI.StoreUnlockCost);
		Debug.Log(StoreGUI.StoreItemNumber);
		Debug.Log(StoreGUI.StoreItemType);
		Debug.Log(StoreGUI.StoreItemUnlocked);
		Debug.Log(StoreGUI.ItemAttribute);
		Debug.Log(StoreGUI.ItemAttributeAmount);
		
		
		// Stays null unless the language is Russian, and is used only inside branches that check
		// for Russian again.
		SpriteText Text_ItemPrice_RU = null;
			
	if(Language.CurrentLanguage() == LanguageCode.RU)
		{
			Text_ItemPrice_RU = Text_ItemCost.transform.Find("RU").GetComponent(typeof(SpriteText)) as SpriteText;
		}
		
	if(PlayerPrefs.GetInt("ItemUnlocked" + ItemNumber) == 1)
		{
	
			Debug.Log("--- SET UPLOCK ITEM---");
			
			StoreGUI.StoreItemUnlocked = true;
			// Outside AR mode, an unlocked item's button is hidden. In AR mode, it stays only when
			// GameGUI.PetMode equals this item's category; for example, PetMode "Food" keeps it on
			// a Food item but hides it on a Brush item.
			if(!GameGUI.ARMode)
				{
					BuyButton.SetActiveRecursively(false);
				}
				else
				{
					print (GameGUI.PetMode);
					print(ItemType);
					//Hide BuyButton 
					if(GameGUI.PetMode != ItemType)
					{
						BuyButton.SetActiveRecursively(false);
					}
				}
				//Enable PowerUp Button
				if(ItemType == "PowerUp" && GameGUI.PowerUpAvailable)
				{
						// Runs after the hiding steps, so an available power-up shows its button
						// even outside AR mode.
						BuyButton.SetActiveRecursively(true);
				}
			
			
			// A cost of 0 shows the USE_THIS text; otherwise, for a cost of 15, the USE_COINS text
			// is followed by " 15 COINS!". In Russian, the text goes to the RU child label and the
			// main label is blanked.
			if(ItemCostCoins == 0)
			{
				if(Language.CurrentLanguage() == LanguageCode.RU)
				{
					Text_ItemPrice_RU.Text = Language.Get("USE_THIS");
					Text_ItemCost.Text = string.Empty;
				}
				else
				{
					Text_ItemCost.Text = Language.Get("USE_THIS");
				}
			}
			else
			{	
				if(Language.CurrentLanguage() == LanguageCode.RU)
				{
					Text_ItemPrice_RU.Text = Language.Get("USE_COINS")+" "+ItemCostCoins+" "+"COINS!";
					Text_ItemCost.Text = string.Empty;
				}
				else
				{
					Text_ItemCost.Text = Language.Get("USE_COINS")+" "+ItemCostCoins+" "+"COINS!";
				}
			}
			
			Text_ItemDescription.Text = string.Empty + ItemDescription;
			
		}
		else
		{
			// A locked item shows its Akodomite unlock price and hides its description.
			StoreGUI.StoreItemUnlocked = false;
			if(Language.CurrentLanguage() == LanguageCode.RU)
			{
				Text_ItemPrice_RU.Text = Language.Get("UNLOCK_AKMT")+" "+ItemUnlockCostAkodomite+" "+"AKMT!";
				Text_ItemCost.Text = string.Empty;
			}
			else
			{	
				Text_ItemCost.Text = Language.Get("UNLOCK_AKMT")+" "+ItemUnlockCostAkodomite+" "+"AKMT!";
			}
			
			Text_ItemDescription.Text = string.Empty;
		}
		
		
		Text_ItemName.Text = string.Empty + ItemName;
		ImageContainer.material.SetTexture("_MainTex", ItemImage);
		
		
		// Stores the item number, not ArrayNumber.
		StoreGUI.ItemSelected = ItemNumber;
	}
}
