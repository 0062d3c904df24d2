/*
 * Loads activity tuning numbers from an XML text asset under Resources/Design into a static
 * GameTableData that other components read. Awake first installs zeroed defaults, then reads the
 * asset text through LoadXML and, when that text is non-empty, replaces the defaults with the
 * result of DeserializeObject.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

[System.Serializable]
public class GameConfigData{
	
	public int CoinCost;
	public int CoinReward;
	public int CrystalCost;
	public int CrystalReward;
	public int ExperienceRequirement;
	public int ExperienceReward;
	public int HealthRequirement;
	public int HealthReward;
	public int EnergyRequirement;
	public int EnergyReward;
}

[System.Serializable]
public class GameTableData{

	public GameConfigData LaserActivity;
	public GameConfigData BallActivity;
	
	/// <summary>
	/// Both entries start as all-zero configs, so an XML document that omits one keeps these zeros
	/// instead of leaving a null.
	/// </summary>
	public  GameTableData(){
		this.LaserActivity = new GameConfigData();
		this.BallActivity = new GameConfigData();
	}


}


[System.Serializable]
public class XML_ActivityConfig : MonoBehaviour{

	public string _FileName;
	string _FileLocation;
	
	string _data;
	
	/// <summary>
	/// Unity runs a loaded scene's Awake calls before its Start calls, so XML_DynamicText.Start
	/// finds this already assigned.
	/// </summary>
	[System.NonSerialized]
	public static GameTableData Data;
	
	public virtual void Awake(){
 		
		Data = new GameTableData();
		
		
		LoadXML();
		if(_data.ToString() != string.Empty){
				Data = (GameTableData)DeserializeObject( _data );
		}
	}
	
	
	public virtual void LoadXML(){
				TextAsset tex  = Resources.Load("Design/" + _FileName) as TextAsset;
				_data = tex.text;
 	}


	/***************************************************************/
	// Method deserialize the object into a data structure
	/***************************************************************/
	public virtual  object DeserializeObject( string pXmlizedString  ){
	
		// XmlSerializer maps each element to the field of the same name, so the root element must
		// be GameTableData with LaserActivity and BallActivity children holding the int fields.
		XmlSerializer _serializer = new XmlSerializer(typeof(GameTableData));
		MemoryStream memoryStream = new MemoryStream(  StringToUTF8ByteArray( pXmlizedString )  );
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream,  Encoding.UTF8 );
		return _serializer.Deserialize( memoryStream);
		
	}
 
 	
	public virtual byte[] StringToUTF8ByteArray(string pXmlString)
  {
      var encoding = new UTF8Encoding();
      return encoding.GetBytes(pXmlString);
   }

}
