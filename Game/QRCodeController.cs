/*
 * Redeems a code, read from the device camera as a QR code or typed into a text field, against a
 * web service, and unlocks colossus characters stored as PlayerPrefs flags. StartWebCam shows the
 * camera feed on ScanScreen and starts ScanWebCam, which decodes frames with ZXing until one holds
 * a QR code; that text, or the field text via ManualCodeEntry, goes to CheckCode. CheckCode strips
 * dashes into the shared Code field and starts TryCode, which asks the server for the code's SKUs
 * and stores them in Sku; CodeEntry then registers the code with this device and either reports it
 * as used or calls CodeSuccess. CodeSuccess maps each SKU to a flag, which SetUpColossusIcons
 * reads to brighten or dim six icons. Each result message goes to Text_Title_RU when the language
 * is Russian and to Text_Title otherwise.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class QRCodeController : MonoBehaviour
{
	public GameObject ScanScreen;
	public GameObject EnterButton;
	public GameObject FeedBackBG;
	
	public SpriteText Text_Title;
	public SpriteText Text_Title_RU;
	public SpriteText Text_FieldText;
	
	public Transform ScreenWhiteOutFX;
	public GameObject VictorySound;
	public GameObject GUICam;
	
	public GameObject[] ColossusIcon;
 

	/// <summary>
	/// Dash-free code being checked; CheckCode sets it and TryCode and CodeEntry read it later, so
	/// a new check overwrites it while an earlier request's coroutine may still be waiting.
	/// </summary>
	private string Code;
	/// <summary>
	/// SKUs the server returned for the current code: index 0 from reply field 2 and index 1 from
	/// field 5; CodeSuccess walks every entry.
	/// </summary>
	private UnityScript.Lang.Array Sku = new UnityScript.Lang.Array();

	private GameObject GameCenter;
	/// <summary>
	/// Scale captured in Start; Update flips the signs of its x and z to mirror the camera image,
	/// so it has to be read before any flip happens.
	/// </summary>
	private Vector3 WebCamDefaultSize;
	private WebCamTexture WebCam;

 
	
	
	/// <summary>
	/// Clears the title and records the scan screen's unflipped scale before Update first runs.
	/// </summary>
	public void Start ()
	{
		GameCenter = GameObject.Find( "GameCenter" );
 
		Text_Title.Text = string.Empty;
		
		WebCamDefaultSize = ScanScreen.transform.localScale;
	}
	
    /// <summary>
    /// Each frame mirrors the camera image to suit the landscape side the device is held on: on
    /// iPhone, LandscapeRight negates x and z and LandscapeLeft restores both; on Android,
    /// LandscapeLeft negates x only and LandscapeRight negates z only. Other orientations and
    /// platforms keep the last scale.
    /// </summary>
    public void Update ()
    {
		//Need to rotate the webcam display according to device orientation - unity needs some love on this
  		if (Application.platform == RuntimePlatform.IPhonePlayer)
    	{
				if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
				{
					Vector3 scale = ScanScreen.transform.localScale;
					scale.x = (-WebCamDefaultSize.x);
	    			scale.z = (-WebCamDefaultSize.z);
					ScanScreen.transform.localScale = scale;
				}
				
				if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
				{
					Vector3 scale = ScanScreen.transform.localScale;
	    			scale.x = (WebCamDefaultSize.x);
	    			scale.z = (WebCamDefaultSize.z);
					ScanScreen.transform.localScale = scale;
				}
    	}
    	
     	if (Application.platform == RuntimePlatform.Android)
    	{
				if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
				{
					Vector3 scale = ScanScreen.transform.localScale;
					scale.x = (-WebCamDefaultSize.x);
	    			scale.z = (WebCamDefaultSize.z);
					ScanScreen.transform.localScale = scale;
				}
				
				if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
				{
					Vector3 scale = ScanScreen.transform.localScale;
	    			scale.x = (WebCamDefaultSize.x);
	    			scale.z = (-WebCamDefaultSize.z);
					ScanScreen.transform.localScale = scale;
				}
    	}
	}
    
    
    
	//Show the device camera on the scan screen and look for a QR code in its frames
	public void StartWebCam()
	{
		WebCam = new WebCamTexture();
		ScanScreen.renderer.material.mainTexture = WebCam;
		WebCam.Play();
		// Scanning runs as a coroutine that tries one frame and then yields until the next, so
		// decoding never blocks a whole frame loop.
		StartCoroutine(ScanWebCam());
	}
	
	public IEnumerator ScanWebCam()
	{
		// The texture is held locally so a later StartWebCam replacing WebCam doesn't change which
		// camera this loop polls.
		WebCamTexture cam = WebCam;
		ZXing.BarcodeReaderGeneric reader = new ZXing.BarcodeReaderGeneric();
		// Limiting the reader to QR codes stops it reporting other barcode types.
		reader.Options.PossibleFormats = new ZXing.BarcodeFormat[] { ZXing.BarcodeFormat.QR_CODE };
		while (cam.isPlaying)
		{
			Color32[] pixels = cam.GetPixels32();
			// RGBLuminanceSource takes a flat byte array, so each Color32 becomes four bytes in r,
			// g, b, a order; a 640 by 480 frame gives 307200 pixels and 1228800 bytes.
			byte[] rgba = new byte[pixels.Length * 4];
			for (int i = 0; i < pixels.Length; i++)
			{
				rgba[i * 4] = pixels[i].r;
				rgba[i * 4 + 1] = pixels[i].g;
				rgba[i * 4 + 2] = pixels[i].b;
				rgba[i * 4 + 3] = pixels[i].a;
			}
			// Decode returns null when the frame holds no readable QR code, and the loop tries
			// again next frame.
			ZXing.Result result = reader.Decode(new ZXing.RGBLuminanceSource(rgba, cam.width, cam.height, ZXing.RGBLuminanceSource.BitmapFormat.RGBA32));
			//The first code read is checked, then scanning stops until the scan screen opens again
			if (result != null)
			{
				CheckCode(result.Text);
				yield break;
			}
			yield return null;
		}
	}
	
	public void ExitWebCam()
	{
		// Stopping the camera also ends ScanWebCam, whose loop runs only while isPlaying is true.
		WebCam.Stop();
	}
	
	
	//Get all of our prompts and such ready for code entry
	public void ResetScanScreen() 
	{
		Text_Title.Text = string.Empty;
		// Shows the enter button again and hides the feedback background that CheckCode turns on.
		EnterButton.SetActiveRecursively( true );
		FeedBackBG.SetActiveRecursively( false );
		SetUpColossusIcons();
	}
	
	
	
	
	
	/// <summary>
	/// Colours each icon bright grey (0.5) when its flag is 1 and dark grey (0.2) otherwise,
	/// including when the key was never saved, since GetInt then returns 0; array slots 0 to 5 are
	/// Stig, Gongo, Shara, Zira, Snubbs and Tiko.
	/// </summary>
	public void SetUpColossusIcons()
	{
 
		Color bright = new Color( 0.5f, 0.5f, 0.5f );
		Color dark = new Color( 0.2f, 0.2f, 0.2f );
		
		if (PlayerPrefs.GetInt("StigColossus") == 1) ColossusIcon[0].renderer.material.SetColor("_Color", bright);
		else ColossusIcon[0].renderer.material.SetColor("_Color", dark);
		
		if (PlayerPrefs.GetInt("GongoColossus") == 1) ColossusIcon[1].renderer.material.SetColor("_Color", bright);
		else ColossusIcon[1].renderer.material.SetColor("_Color", dark);
		
		if (PlayerPrefs.GetInt("SharaColossus") == 1) ColossusIcon[2].renderer.material.SetColor("_Color", bright);
		else ColossusIcon[2].renderer.material.SetColor("_Color", dark);
		
		if (PlayerPrefs.GetInt("ZiraColossus") == 1) ColossusIcon[3].renderer.material.SetColor("_Color", bright);
		else ColossusIcon[3].renderer.material.SetColor("_Color", dark);
		
		if (PlayerPrefs.GetInt("SnubbsColossus") == 1) ColossusIcon[4].renderer.material.SetColor("_Color", bright);
		else ColossusIcon[4].renderer.material.SetColor("_Color", dark);
		
		if (PlayerPrefs.GetInt("TikoColossus") == 1) ColossusIcon[5].renderer.material.SetColor("_Color", bright);
		else ColossusIcon[5].renderer.material.SetColor("_Color", dark);
	}
	
	
	
	
	
 	
	
	
	
	/// <summary>
	/// Typed codes follow the same path as scanned ones.
	/// </summary>
	public void ManualCodeEntry()
	{
		CheckCode( Text_FieldText.Text );
	}
	
	
	//Start code entry via either webcam scan or the manual text box
	public void CheckCode( string CodeScanned ) 
	{
		print( CodeScanned );
				
		Code = CodeScanned;
		// Dashes are removed so, for example, ABCD-1234 and ABCD1234 are checked as the same code.
		Code = Code.Replace( "-", string.Empty );
		
		// The feedback background stays on until ResetScanScreen hides it again.
		FeedBackBG.SetActiveRecursively( true );
		
		if (Language.CurrentLanguage() == LanguageCode.RU) Text_Title_RU.Text = string.Empty + Language.Get("CHECKING_CODE");
		else Text_Title.Text = string.Empty + Language.Get("CHECKING_CODE");
	
		// TryCode reads Code, so Code has to be set before this starts.
		StartCoroutine(TryCode());
		 
	}
	
	
 
	
	//Attempt to get the type of code
	public IEnumerator TryCode()
	{
		WWW info_get;
		// Escaping keeps characters such as spaces or ampersands in the code from breaking the
		// query string.
		string url = TitleScreen.StoreURL + "ToyCodeCheck2.php?code=" + WWW.EscapeURL(Code);
		print(url);

      	info_get = new WWW(url);
      	yield return info_get;
      	
      	// has an error occurred?
      	if(!string.IsNullOrEmpty(info_get.error))
      	{
        		print("There was an error: " + info_get.error);
        		
        		//If connection error, prompt user to try again
        		ConnectionError();
        		
      	} else {
      		
      		//If the connection was good, let's see what we got	
	      	string info = "" + info_get.text;
	      	// Trimming means a reply of only whitespace counts as empty, which is treated as an
	      	// invalid code.
	      	info = info.Trim();
	      	
	      	
	      	print(info);
	      	
	      	if(info != string.Empty)
	      	{
		      	// The reply is split on colons; field 2 holds the first SKU and field 5 a second,
		      	// so a:b:S1:c:d:S2 gives S1 and S2.
		      	string[] lines = info.Split(":"[0]);
		      	
		      	for (int i = 0; i < lines.Length; i++) 
					print(lines[i]);
		      	
		      	print(lines[2]);
		      	print(lines[5]);
		      	
		      	Sku[0] = lines[2];
		      	if (lines[5] != null) Sku[1] = lines[5];
		      	
		      	// The code is registered to the device only after the server has recognised it.
		      	StartCoroutine(CodeEntry());
		      	
		      	
		      	
	      	} else {
	      		//Code invalid!
	      		
	      		CodeInvalid();
	      	}
	      	
	      	
      	}
      	
 	}
	
	
	
	
	//if a valid toy code, attempt to activate it
	public IEnumerator CodeEntry()
	{
		
		WWW info_get;
		string deviceName = SystemInfo.deviceModel;
      	// Spaces in the model name become underscores before escaping, so a model of "Phone X 2"
      	// is sent as Phone_X_2.
      	deviceName = deviceName.Replace(" ", "_");
      	
		// The request sends the code together with the device's unique identifier and model name.
		string url = TitleScreen.StoreURL + "UserCodeEntry2.php?code=" + WWW.EscapeURL(Code) + "&deviceid=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier) + "&device_name=" + WWW.EscapeURL(deviceName);
		print(url);

      	info_get = new WWW(url);
      	yield return info_get;
      	
      	// has an error occurred?
      	if(!string.IsNullOrEmpty(info_get.error))
      	{
        		print("There was an error: " + info_get.error);
        		ConnectionError();

      	} else {

	      	// The reply is read as an integer; zero or any positive value leads to CodeSuccess.
	      	int info = UnityScript.Lang.UnityBuiltins.parseInt(info_get.text);
	      	
	      	print(info);
	      	
	      	if (info < 0) //if user has already entered this code
	      	{
	      		CodeExpired();
	      	} else {
	      		CodeSuccess();
	      	}
      	}
	}
	
	
	
	
	
	
	//If no connection
	public void ConnectionError()
	{
		// Either network failure ends here, leaving the feedback background up with a try-again
		// message.
		if (Language.CurrentLanguage() == LanguageCode.RU) Text_Title_RU.Text = string.Empty + Language.Get("CONNECTION_LOST") + "\n\n" + Language.Get("TRY_AGAIN");
		else Text_Title.Text = string.Empty + Language.Get("CONNECTION_LOST") + "\n\n" + Language.Get("TRY_AGAIN");
	}
	
	
	
	//If invalid code
	public void CodeInvalid()
	{
		if (Language.CurrentLanguage() == LanguageCode.RU) Text_Title_RU.Text = string.Empty + Language.Get("SORRY") + "\n\n" + Language.Get("TRY_AGAIN");
		else Text_Title.Text = string.Empty + Language.Get("SORRY") + "\n\n" + Language.Get("TRY_AGAIN");
	}
	
	
	
	//If expired code
	public void CodeExpired()
	{
		if (Language.CurrentLanguage() == LanguageCode.RU) Text_Title_RU.Text = string.Empty + Language.Get("SORRY") + "\n" + Language.Get("CODE_EXPIRED") + "\n" + Language.Get("CONTACT_SUPPORT");
		else Text_Title.Text = string.Empty + Language.Get("SORRY") + "\n" + Language.Get("CODE_EXPIRED") + "\n" + Language.Get("CONTACT_SUPPORT");
	}
	
	
	
	
	//If a valid code
	public void CodeSuccess()
	{
      	
      	
      	GameCenter = GameObject.Find("GameCenter");
      	
      	// Display names of the unlocked colossi, filled at the same index as the matching SKU.
      	UnityScript.Lang.Array text = new UnityScript.Lang.Array();
      	
      	
      	// Each SKU is compared with six fixed identifiers; a match saves that colossus's flag as 1
      	// and records its name, and an SKU matching none unlocks nothing.
      	for (int i = 0; i < Sku.length; i++) 
		{
	      	
	    	print(Sku[i]);
	    	
	    	
	    	if ((string)Sku[i] == "46e5626e-17d1-4c85-a547-6860d795df61")
	    	{
 				print("Gongo Unlocked");
 				
	    		//Set items unlocked
	    		PlayerPrefs.SetInt("GongoColossus", 1);
	      		text[i] = "GONGO";
	    	}
	    	
	    	
	    	if ((string)Sku[i] == "4caa2137-bf95-45c3-8e51-d7c202cb3c23")
	    	{
 				print("Shara Unlocked");
 				
	    		//Set items unlocked
	    		PlayerPrefs.SetInt("SharaColossus", 1);
	      		text[i] = "SHARA";
	    	}
	    	
	    	
	    	
	    	if ((string)Sku[i] == "2488d3ce-8f3c-4a3d-84f9-076e7875fa19")
	    	{
 				print("Tiko Unlocked");
 				
	    		//Set items unlocked
	    		PlayerPrefs.SetInt("TikoColossus", 1);
	      		text[i] = "TIKO";
	    	}
	    	
	    	
	    	
	    	if ((string)Sku[i] == "5ccd2f94-fcff-44c6-9dcb-3de8eb3c0f8b")
	    	{
 				print("Snubbs Unlocked");
 				
	    		//Set items unlocked
	    		PlayerPrefs.SetInt("SnubbsColossus", 1);
	      		text[i] = "SNUBBS";
	    	}
	    	
	    	
	    	
	    	
	    	
	    	if ((string)Sku[i] == "8466125b-5701-4efd-bc95-caf675ddc18f")
	    	{
 				print("Zira Unlocked");
 				
	    		//Set items unlocked
	    		PlayerPrefs.SetInt("ZiraColossus", 1);
	      		text[i] = "ZIRA";
	    	}
	    	
	    	
	    	
	    	
	    	
	    	if ((string)Sku[i] == "47402625-d2bd-4c3e-abdd-94d2f7926192")
	    	{
 				print("Stig Unlocked");
 				
	    		//Set items unlocked
	    		PlayerPrefs.SetInt("StigColossus", 1);
	      		text[i] = "STIG";
	    	}
		}
		
		
		
		//Turn on code entry visual feedback
		FlashScreenWhiteOut();
		// The white-out flash and victory sound play on success, and icons are recoloured right
		// after so they reflect the flags just saved.
		VictorySound.audio.Play();
      	
		
		//Refresh colossus icon coloring
		SetUpColossusIcons();
	
		
		
		
		//Text feedback as to what the user unlocked, on the label of the current language
		SpriteText title = Text_Title;
		if (Language.CurrentLanguage() == LanguageCode.RU) title = Text_Title_RU;
		// One name gives the YOU_UNLOCKED text plus the name, e.g. ending in TIKO!; two names are
		// joined by the localised AND on separate lines; any other count leaves the checking
		// message showing.
		if (text.length == 1) title.Text = string.Empty + Language.Get("YOU_UNLOCKED") + text[0] + "!";
		if (text.length == 2) title.Text = string.Empty + Language.Get("YOU_UNLOCKED") + text[0] + "\n" + Language.Get("AND") + "\n" + text[1] + "!";

	}
	
	
	
	/// <summary>
	/// Fetches a challenge from a web service, strips braces and quotes from its JSON reply and
	/// splits it on commas, then on colons: item 3's third field is the token and the second fields
	/// of items 4 and 5 are the expiry and server times. The three are concatenated and broadcast
	/// as EncodeChallenge to this object and its children.
	/// </summary>
	public IEnumerator GetChallengeCode()
	{
		WWW info_get;

		string url = "https://api.codeauth.example/v1/auth/challenge/issue/json/";

      	info_get = new WWW(url);
      	yield return info_get;
      	
      	// has an error occurred?
      	if(!string.IsNullOrEmpty(info_get.error))
        	 print("There was an error: " + info_get.error);

      	else {
      		
      		string info = "" + info_get.text;
      		
	      	info = info.Replace("{", string.Empty);
	      	info = info.Replace("}", string.Empty);
	      	info = info.Replace("\"", string.Empty);
	      	
	      	// After stripping, a reply like {"a":1,"b":2} becomes a:1,b:2, which splits into a:1
	      	// and b:2.
	      	string[] lines = info.Split(","[0]);
	      	
	      	string token = null;
	      	string expire_time = null;
	      	string server_time = null;
	      	string challenge = null;
	      	
	      	for (int i = 0; i < lines.Length; i++) 
				{
					string[] values = lines[i].Split(":"[0]);
					
					if (i == 3)
					{
						print(values[2]);
						token = values[2];
					}
					if (i == 4)
					{
						print(values[1]);
						expire_time = values[1];
					}
						
					if (i == 5)
					{
						print(values[1]);
						server_time = values[1];
					}
				
				}
	      	
	      	// Concatenation has no separator, so token T, expiry 100 and server time 90 give
	      	// T10090.
	      	challenge = token + expire_time + server_time;
	      	
	      	print(challenge);
	      	
	      	//Send this message to the Payload script and distribute to all child objects
	      	this.BroadcastMessage("EncodeChallenge",challenge);
      	}
      	

	
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Spawns the white-out effect at the GUI camera, parents it to the camera, tilts it 90 degrees
	/// about x and moves it 5 units along the camera's local z, in front of the camera.
	/// </summary>
	public void FlashScreenWhiteOut()
	{
		
		Transform whiteOut = (Transform)Instantiate(ScreenWhiteOutFX, GUICam.transform.position, Quaternion.identity);
		whiteOut.transform.parent = GUICam.transform;
		Vector3 angles = whiteOut.transform.localEulerAngles;
		angles.x = 90;
		whiteOut.transform.localEulerAngles = angles;
		Vector3 position = whiteOut.transform.localPosition;
		position.z = whiteOut.transform.localPosition.z+5;
		whiteOut.transform.localPosition = position;
		
		
	}
}
