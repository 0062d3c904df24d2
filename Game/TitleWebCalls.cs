/*
 * Downloads character, pick-up, enemy and level tuning data from the server at
 * TitleScreen.StoreURL and caches it on the device. Start launches one coroutine per named entry.
 * Each coroutine builds a query URL, waits for the WWW download, prints the error on failure, and
 * otherwise splits the delimited reply into values. Per-level tables go into PlayerPrefsX arrays
 * and single values into PlayerPrefs, under keys that begin with the entry's name, so other code
 * reads the data back by those keys.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TitleWebCalls : MonoBehaviour {

	public TitleWebCalls()
	{
	}

	/// <summary>
	/// All fourteen downloads run side by side and may finish in any order. That is harmless
	/// because each coroutine writes only keys prefixed with its own entry name, or the level keys
	/// in the case of GetGameLevelInfo.
	/// </summary>
	public virtual void Start()
	{
		StartCoroutine(GetCharacterInfo("Shara"));
		StartCoroutine(GetCharacterInfo("Snubbs"));
		StartCoroutine(GetCharacterInfo("Stig"));
		StartCoroutine(GetCharacterInfo("Gongo"));
		StartCoroutine(GetCharacterInfo("Tiko"));
		StartCoroutine(GetCharacterInfo("Zira"));
		StartCoroutine(GetPickUpInfo("Akodomite"));
		StartCoroutine(GetPickUpInfo("Coins"));
		StartCoroutine(GetPickUpInfo("Health"));
		StartCoroutine(GetEnemyInfo("Goblin"));
		StartCoroutine(GetEnemyInfo("Orc"));
		StartCoroutine(GetEnemyInfo("Faerie"));
		StartCoroutine(GetEnemyInfo("Plant"));
		StartCoroutine(GetGameLevelInfo());
	}

	/// <summary>
	/// Turns a display name into the server's record id. A name with no case leaves DatabaseName
	/// null, and concatenating null in C# yields an empty string, so the request ends in 'char='.
	/// Whatever comes back is still stored under CharName.
	/// </summary>
	public virtual IEnumerator GetCharacterInfo(string CharName)
	{
		string DatabaseName = null;
		switch (CharName)
		{
			case "Shara":
				DatabaseName = "CHAR_SHARA";
				break;
			case "Snubbs":
				DatabaseName = "CHAR_SNUBBS";
				break;
			case "Stig":
				DatabaseName = "CHAR_STIG";
				break;
			case "Gongo":
				DatabaseName = "CHAR_GONGO";
				break;
			case "Tiko":
				DatabaseName = "CHAR_TIKO";
				break;
			case "Zira":
				DatabaseName = "CHAR_ZIRA";
				break;
		}
		// For 'Shara' this requests StoreURL + 'GetCharData.php?char=CHAR_SHARA' and later writes
		// keys such as 'SharaAttackX' and 'SharaAttack'.
		string url = TitleScreen.StoreURL + "GetCharData.php?char=" + DatabaseName;
		print(url);
		WWW info_get = new WWW(url);
		yield return info_get;
		// On a failed request nothing is written, so values saved by an earlier successful run
		// stay in PlayerPrefs.
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
		}
		else
		{
			string info = string.Empty + info_get.text;
			// The reply holds one record per level separated by '-'. Each record has 18
			// ':'-separated fields in the fixed order read below, indices 0 to 17. Because '-'
			// splits records, no field can carry a minus sign.
			string[] lines = info.Split('-');
			// Every table holds 20 levels. A non-empty piece at index 20 or beyond throws
			// IndexOutOfRangeException at the first array write, which ends the coroutine before
			// anything is stored.
			int[] LevelArray = new int[20];
			int[] AttackArray = new int[20];
			int[] DodgeArray = new int[20];
			int[] ArmorArray = new int[20];
			int[] NextXPArray = new int[20];
			int[] MaxHealthArray = new int[20];
			int[] VarDamageArray = new int[20];
			float[] AttackRateArray = new float[20];
			float[] AttackRateRangeArray = new float[20];
			float[] ColossusChargeArray = new float[20];
			float[] SpecialChargeArray = new float[20];
			float[] ColossusDurationArray = new float[20];
			int[] ProjectileDamageArray = new int[20];
			int[] MeleeDamageArray = new int[20];
			int[] SpecialDamageArray = new int[20];
			int[] SpecialRangeArray = new int[20];
			int[] ColossusDamageArray = new int[20];
			int[] ColossusSpecialDamageArray = new int[20];
			for (int i = 0 ; i < lines.Length ; i++)
            	{
				string[] values = lines[i].Split(':');
	        	        // Empty pieces, such as the one left by a trailing '-', are skipped but
	        	        // still use up an index, so that slot keeps its default of 0. For example,
	        	        // 'a-b-' fills slots 0 and 1 and leaves 2 to 19 at 0. Splitting before
	        	        // this check cannot fail, because an empty string splits into one empty
	        	        // element.
	        	        if (lines[i] != string.Empty)
				{
					LevelArray[i] = int.Parse(values[0]);
	         	               AttackArray[i] = int.Parse(values[1]);
        	        	        DodgeArray[i] = int.Parse(values[2]);
	        	                ArmorArray[i] = int.Parse(values[3]);
	        	                NextXPArray[i] = int.Parse(values[4]);
					MaxHealthArray[i] = int.Parse(values[5]);
					VarDamageArray[i] = int.Parse(values[6]);
        	                	// Floats are parsed with the invariant culture, so '.' is the
        	                	// decimal mark, while the int fields use the device's current
        	                	// culture. A record with fewer than 18 fields or a non-numeric
        	                	// field throws in this block, stopping the coroutine before any
        	                	// key is written.
        	                	AttackRateArray[i] = float.Parse(values[7], System.Globalization.CultureInfo.InvariantCulture);
	        	                AttackRateRangeArray[i] = float.Parse(values[8], System.Globalization.CultureInfo.InvariantCulture);
	        	                ColossusChargeArray[i] = float.Parse(values[9], System.Globalization.CultureInfo.InvariantCulture);
					SpecialChargeArray[i] = float.Parse(values[10], System.Globalization.CultureInfo.InvariantCulture);
					ColossusDurationArray[i] = float.Parse(values[11], System.Globalization.CultureInfo.InvariantCulture);
					ProjectileDamageArray[i] = int.Parse(values[12]);
					MeleeDamageArray[i] = int.Parse(values[13]);
					SpecialDamageArray[i] = int.Parse(values[14]);
					SpecialRangeArray[i] = int.Parse(values[15]);
					ColossusDamageArray[i] = int.Parse(values[16]);
					ColossusSpecialDamageArray[i] = int.Parse(values[17]);
				}
         	       }
			// Key names do not always match the array names: NextXPArray is saved as 'MaxXPX' and
			// MaxHealthArray as 'MaxHitPointsX'. Anything that reads these tables must use the
			// stored key names.
			PlayerPrefsX.SetIntArray(CharName + "LevelX", LevelArray);
			PlayerPrefsX.SetIntArray(CharName + "AttackX", AttackArray);
			PlayerPrefsX.SetIntArray(CharName + "DodgeX", DodgeArray);
			PlayerPrefsX.SetIntArray(CharName + "ArmorX", ArmorArray);
			PlayerPrefsX.SetIntArray(CharName + "MaxXPX", NextXPArray);
			PlayerPrefsX.SetIntArray(CharName + "MaxHitPointsX", MaxHealthArray);
			PlayerPrefsX.SetIntArray(CharName + "VarDamageX", VarDamageArray);
			PlayerPrefsX.SetFloatArray(CharName + "AttackRateX", AttackRateArray);
			PlayerPrefsX.SetFloatArray(CharName + "AttackRateRangeX", AttackRateRangeArray);
			PlayerPrefsX.SetFloatArray(CharName + "ColossusChargeX", ColossusChargeArray);
			PlayerPrefsX.SetFloatArray(CharName + "SpecialChargeX", SpecialChargeArray);
			PlayerPrefsX.SetFloatArray(CharName + "ColossusDurationX", ColossusDurationArray);
			PlayerPrefsX.SetIntArray(CharName + "ProjectileDamageX", ProjectileDamageArray);
			PlayerPrefsX.SetIntArray(CharName + "MeleeDamageX", MeleeDamageArray);
			PlayerPrefsX.SetIntArray(CharName + "SpecialDamageX", SpecialDamageArray);
			PlayerPrefsX.SetIntArray(CharName + "SpecialRangeX", SpecialRangeArray);
			PlayerPrefsX.SetIntArray(CharName + "ColossusDamageX", ColossusDamageArray);
			PlayerPrefsX.SetIntArray(CharName + "ColossusSpecialDamageX", ColossusSpecialDamageArray);

			// Each current stat is seeded from index 0, the first record in the reply, by reading
			// back the array just saved to PlayerPrefsX. The Level, Armor and next-XP tables get
			// no single-value key here.
			PlayerPrefs.SetInt(CharName + "Health", PlayerPrefsX.GetIntArray(CharName + "MaxHitPointsX")[0]);
			PlayerPrefs.SetInt(CharName + "Attack", PlayerPrefsX.GetIntArray(CharName + "AttackX")[0]);
			PlayerPrefs.SetInt(CharName + "Dodge", PlayerPrefsX.GetIntArray(CharName + "DodgeX")[0]);
			PlayerPrefs.SetFloat(CharName + "AttackRate", PlayerPrefsX.GetFloatArray(CharName + "AttackRateX")[0]);
			PlayerPrefs.SetFloat(CharName + "AttackRateRange", PlayerPrefsX.GetFloatArray(CharName + "AttackRateRangeX")[0]);
			PlayerPrefs.SetFloat(CharName + "ColossusCharge", PlayerPrefsX.GetFloatArray(CharName + "ColossusChargeX")[0]);
			PlayerPrefs.SetFloat(CharName + "SpecialCharge", PlayerPrefsX.GetFloatArray(CharName + "SpecialChargeX")[0]);
			PlayerPrefs.SetFloat(CharName + "ColossusDuration", PlayerPrefsX.GetFloatArray(CharName + "ColossusDurationX")[0]);
			PlayerPrefs.SetInt(CharName + "VarDamage", PlayerPrefsX.GetIntArray(CharName + "VarDamageX")[0]);
			PlayerPrefs.SetInt(CharName + "ProjectileDamage", PlayerPrefsX.GetIntArray(CharName + "ProjectileDamageX")[0]);
			PlayerPrefs.SetInt(CharName + "MeleeDamage", PlayerPrefsX.GetIntArray(CharName + "MeleeDamageX")[0]);
			PlayerPrefs.SetInt(CharName + "SpecialDamage", PlayerPrefsX.GetIntArray(CharName + "SpecialDamageX")[0]);
			PlayerPrefs.SetInt(CharName + "SpecialRange", PlayerPrefsX.GetIntArray(CharName + "SpecialRangeX")[0]);
			PlayerPrefs.SetInt(CharName + "ColossusDamage", PlayerPrefsX.GetIntArray(CharName + "ColossusDamageX")[0]);
			PlayerPrefs.SetInt(CharName + "ColossusSpecialDamage", PlayerPrefsX.GetIntArray(CharName + "ColossusSpecialDamageX")[0]);
			PlayerPrefs.SetInt(CharName + "MaxHitPoints", PlayerPrefsX.GetIntArray(CharName + "MaxHitPointsX")[0]);
			// CurrentHitPoints is stored as a float equal to the same first-record max health,
			// made by formatting the int as text and parsing it back. Health and MaxHitPoints hold
			// that same number as ints.
			PlayerPrefs.SetFloat(CharName + "CurrentHitPoints", (float.Parse(PlayerPrefsX.GetIntArray(CharName + "MaxHitPointsX")[0] + string.Empty)));
		}
	}

	public virtual IEnumerator GetPickUpInfo(string PickUpName)
	{
		string DatabaseName = null;
		switch (PickUpName)
		{
			case "Akodomite":
				DatabaseName = "PICKUP_AKODOMITE";
				break;
			case "Coins":
				DatabaseName = "PICKUP_COINS";
				break;
			case "Health":
				DatabaseName = "PICKUP_HEALTH";
				break;
		}
		string url = TitleScreen.StoreURL + "GetPickUpData.php?char=" + DatabaseName;
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
		}
		else
		{
			string info = string.Empty + info_get.text;
			// A pick-up reply is a single 'min:max' pair of ints. For example, '5:20' for Coins
			// stores Coins_MinRandom as 5 and Coins_MaxRandom as 20.
			string[] values = info.Split(':');
			// A reply with only one field still saves the minimum before values[1] throws.
			PlayerPrefs.SetInt(PickUpName + "_MinRandom", int.Parse(values[0]));
			PlayerPrefs.SetInt(PickUpName + "_MaxRandom", int.Parse(values[1]));
		}
	}

	public virtual IEnumerator GetEnemyInfo(string EnemyName)
	{
		string DatabaseName = null;
		switch (EnemyName)
		{
			case "Goblin":
				DatabaseName = "ENEMY_GOBLIN";
				break;
			case "Orc":
				DatabaseName = "ENEMY_ORC";
				break;
			case "Faerie":
				DatabaseName = "ENEMY_FAERIE";
				break;
			case "Plant":
				DatabaseName = "ENEMY_PLANT";
				break;
		}
		string url = TitleScreen.StoreURL + "GetEnemyData.php?char=" + DatabaseName;
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
		}
		else
		{
			string info = string.Empty + info_get.text;
			// Enemy replies use the same '-' and ':' layout with 14 fields per record, indices 0
			// to 13, and tables of 10 levels. A non-empty eleventh piece throws before anything is
			// saved, and empty pieces leave 0 in their slot.
			string[] lines = info.Split('-');
			int[] LevelArray = new int[10];
			int[] HealthArray = new int[10];
			int[] AttackArray = new int[10];
			int[] DodgeArray = new int[10];
			int[] ArmorArray = new int[10];
			int[] DamageArray = new int[10];
			int[] VarDamageArray = new int[10];
			float[] AttackRateArray = new float[10];
			float[] AttackRateRangeArray = new float[10];
			int[] Loot1Array = new int[10];
			int[] Loot2Array = new int[10];
			int[] Loot3Array = new int[10];
			int[] XPAmountArray = new int[10];
			int[] PointAmountArray = new int[10];
			for (int i = 0 ; i < lines.Length ; i++)
            	{
				string[] values = lines[i].Split(':');
            	        	if (lines[i] != string.Empty)
				{
					LevelArray[i] = int.Parse(values[0]);
		                	HealthArray[i] = int.Parse(values[1]);
         	               AttackArray[i] = int.Parse(values[2]);
        	        		DodgeArray[i] = int.Parse(values[3]);
	        	                ArmorArray[i] = int.Parse(values[4]);
	        	                DamageArray[i] = int.Parse(values[5]);
					VarDamageArray[i] = int.Parse(values[6]);
        	                	AttackRateArray[i] = float.Parse(values[7], System.Globalization.CultureInfo.InvariantCulture);
	        	                AttackRateRangeArray[i] = float.Parse(values[8], System.Globalization.CultureInfo.InvariantCulture);
        			        	Loot1Array[i] = int.Parse(values[9]);
        				Loot2Array[i] = int.Parse(values[10]);
        				Loot3Array[i] = int.Parse(values[11]);
        				XPAmountArray[i] = int.Parse(values[12]);
        				PointAmountArray[i] = int.Parse(values[13]);
				}
				}
				// Unlike characters, enemies get only the per-level tables, with no single-value
				// keys seeded from the first record.
				PlayerPrefsX.SetIntArray(EnemyName + "LevelX", LevelArray);
        			PlayerPrefsX.SetIntArray(EnemyName + "HealthX", HealthArray);
        			PlayerPrefsX.SetIntArray(EnemyName + "AttackX", AttackArray);
        			PlayerPrefsX.SetIntArray(EnemyName + "DodgeX", DodgeArray);
        			PlayerPrefsX.SetIntArray(EnemyName + "ArmorX", ArmorArray);
        			PlayerPrefsX.SetIntArray(EnemyName + "DamageX", DamageArray);
        			PlayerPrefsX.SetIntArray(EnemyName + "VarDamageX", VarDamageArray);
        			PlayerPrefsX.SetFloatArray(EnemyName + "AttackRateX", AttackRateArray);
        			PlayerPrefsX.SetFloatArray(EnemyName + "AttackRateRangeX", AttackRateRangeArray);
        			PlayerPrefsX.SetIntArray(EnemyName + "Loot1X", Loot1Array);
        			PlayerPrefsX.SetIntArray(EnemyName + "Loot2X", Loot2Array);
        			PlayerPrefsX.SetIntArray(EnemyName + "Loot3X", Loot3Array);
        			PlayerPrefsX.SetIntArray(EnemyName + "XPAmountX", XPAmountArray);
        			PlayerPrefsX.SetIntArray(EnemyName + "PointAmountX", PointAmountArray);
         	       }
        }

	public virtual IEnumerator GetGameLevelInfo()
	{
		string url = TitleScreen.StoreURL + "GetGameLevelData.php";
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
		}
		else
		{
			string info = string.Empty + info_get.text;
            		// Level totals arrive as ';'-separated 'name:total' entries with no fixed
            		// count. For example, '3:12;' stores 12 under the key 'Level_3 Total', space
            		// included, and skips the empty piece after the last ';'.
            		string[] lines = info.Split(';');
			for (int i = 0 ; i < lines.Length ; i++)
            	{
				string[] values = lines[i].Split(':');
            	        if (lines[i] != string.Empty)
                		{
                			PlayerPrefs.SetInt("Level_" + values[0] + " Total", int.Parse(values[1]));
				}
				}
		}
	}
}
