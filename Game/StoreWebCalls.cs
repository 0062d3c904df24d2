/*
 * Downloads store catalogue and bank data from the server and caches them in PlayerPrefsX arrays
 * for other code to read. Start runs four GetServerInfo coroutines, one per category, and
 * GetBankInfo side by side, with no ordering between them. Each coroutine waits for its request
 * and prints and stops on error, so earlier saved values stay in place. Otherwise it splits the
 * reply into '-'-separated records of ':'-separated fields.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class StoreWebCalls : MonoBehaviour
{
	public void Start()
	{
		StartCoroutine(GetServerInfo("Brush"));
		StartCoroutine(GetServerInfo("Food"));
		StartCoroutine(GetServerInfo("Training"));
		StartCoroutine(GetServerInfo("PowerUp"));
		StartCoroutine(GetBankInfo());
	}
 
	public IEnumerator GetServerInfo(string ItemName)
	{
		// An ItemName outside the four cases leaves this null, which concatenates as empty, so the
		// request ends in "char=" with no value.
		string DatabaseName = null;
		switch (ItemName) 
		{
 
			case "Brush":
			DatabaseName = "STORE_BRUSHES";
			break;
 
			case "Food":
			DatabaseName = "STORE_FOOD";
			break;
 
			case "Training":
			DatabaseName = "STORE_TRAINING";
			break;
 
			case "PowerUp":
			DatabaseName = "STORE_POWERUPS";
			break;
 		}

		string url = TitleScreen.StoreURL + "GetStoreItemData.php?char=" + DatabaseName;
   		WWW info_get = new WWW (url);
   		yield return info_get;
   		
   		if (!String.IsNullOrEmpty (info_get.error)) 
   		{
	   		print ("There was an error: " + info_get.error);
	   		yield break;
			} else 
				{
			// no errors, so we have data!
			// we will assign it to our variables
			string info = String.Empty + info_get.text;
			// Splitting on '-' gives one entry per record; a trailing separator produces an empty
			// last entry, which the loop skips.
			string[] lines = info.Split("-"[0]);
			
			// Five slots per field; record i fills slot i, and a skipped empty record leaves 0 or
			// null there.
			int[] ItemNumberArray = new int[5];
			string[] ItemTypeArray = new string[5];
			string[] ItemNameArray = new string[5];
			int[] ItemUnlockLevelArray = new int[5];
			int[] ItemUnlockCostAkodomiteArray = new int[5];
 			int[] ItemCostCoinsArray = new int[5];
			string[] ItemDescriptionArray = new string[5];
			string[] ItemAttributeArray = new string[5];
			int[] ItemAttributeAmountArray = new int[5];
			int[] ItemPointAwardArray = new int[5];
			
					
      		for (int i = 0; i < lines.Length; i++) 
      		{		 
       		string[] values = lines[i].Split(":"[0]);
       		
       		if (lines[i] != String.Empty) 
       		{
	 			// Fields are positional, e.g. "3:A:B:2:10:50:C:D:5:100" gives number 3, unlock
	 			// level 2, Akodomite cost 10, coin cost 50, attribute amount 5 and point award
	 			// 100; int.Parse throws on a non-numeric field, ending the coroutine before
	 			// anything is saved.
	 			ItemNumberArray[i] = int.Parse(values[0]);
	 			ItemTypeArray[i] = values[1];
				ItemNameArray[i] = values[2];
				ItemUnlockLevelArray[i] = int.Parse(values[3]);
				ItemUnlockCostAkodomiteArray[i] = int.Parse(values[4]);
				ItemCostCoinsArray[i] = int.Parse(values[5]);
				ItemDescriptionArray[i] = values[6];
				ItemAttributeArray[i] = values[7];
				ItemAttributeAmountArray[i] = int.Parse(values[8]);
				ItemPointAwardArray[i] = int.Parse(values[9]);
				}
			}
			
			//Arrays and Storing Data---
			
			PlayerPrefsX.SetIntArray((ItemName + "ItemNumberX"), ItemNumberArray);
			// Keys join the category, the field and an X suffix, such as "BrushItemNameX", so each
			// category keeps its own arrays.
			PlayerPrefsX.SetStringArray((ItemName + "ItemTypeX"), ItemTypeArray);
			PlayerPrefsX.SetStringArray((ItemName + "ItemNameX"), ItemNameArray);
			PlayerPrefsX.SetIntArray((ItemName + "ItemUnlockLevelX"), ItemUnlockLevelArray);
			PlayerPrefsX.SetIntArray((ItemName + "ItemUnlockCostAkodomiteX"), ItemUnlockCostAkodomiteArray);
			PlayerPrefsX.SetIntArray((ItemName + "ItemCostCoinsX"), ItemCostCoinsArray);
			PlayerPrefsX.SetStringArray((ItemName + "ItemDescriptionX"), ItemDescriptionArray);
			PlayerPrefsX.SetStringArray((ItemName + "ItemAttributeX"), ItemAttributeArray);
			PlayerPrefsX.SetIntArray((ItemName + "ItemAttributeAmountX"), ItemAttributeAmountArray);
			PlayerPrefsX.SetIntArray((ItemName + "ItemPointAwardX"), ItemPointAwardArray);
		}
	}
	
	public IEnumerator GetBankInfo()
	{
	string url = TitleScreen.StoreURL + "GetStoreBankData.php";
   		WWW info_get = new WWW (url);
   		yield return info_get;
   		
   		if (!String.IsNullOrEmpty (info_get.error)) 
   		{
	   		print ("There was an error: " + info_get.error);
	   		yield break;
			} else 
				{
			// no errors, so we have data!
			// we will assign it to our variables
			
			string info = String.Empty + info_get.text;
			string[] lines = info.Split("-"[0]);
		
      		
			// Six bank slots, each record holding amount, cost and type in that order.
			int[] BankAmountArray = new int[6];
			float[] BankCostArray = new float[6];
			string[] BankTypeArray = new string[6];
			
			for (int i = 0; i < lines.Length; i++) 
      		{		 
       		string[] values = lines[i].Split(":"[0]);
			print(lines[i]);
      		if (lines[i] != String.Empty) 
       		{
				BankAmountArray[i] = int.Parse(values[0]);
				// The server sends the cost with a point, whatever the device's settings.
				BankCostArray[i] = float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
				BankTypeArray[i] = values[2];
				}
			}
			
			// Bank keys have no category prefix, so each successful call replaces the previous
			// bank data.
			PlayerPrefsX.SetIntArray(("BankAmountX"), BankAmountArray);
			PlayerPrefsX.SetFloatArray(("BankCostX"), BankCostArray);
			PlayerPrefsX.SetStringArray(("BankTypeX"), BankTypeArray);
		}
	}
}
