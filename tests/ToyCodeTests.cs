using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TitleTests;

// Toy codes and localized labels through the title's scan panel and labels.
public class ToyCodeTests
{
	static string Text(string name) => Find(name).GetComponent<SpriteText>().Text;

	// A QR code image as the device camera would see it.
	static string QrPng(string text)
	{
		// A 90 by 90 pixel QR code with a 2-module margin, written as an RGBA PNG.
		var px = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.QR_CODE, Options = { Width = 90, Height = 90, Margin = 2 } }.Write(text);
		// A fresh name for each image keeps tests from overwriting each other's files under the
		// run's temp folder.
		string path = Path.Combine(World.Temp, "qr-" + System.Guid.NewGuid().ToString("N") + ".png");
		using (FileStream f = File.Create(path))
			new StbImageWriteSharp.ImageWriter().WritePng(px.Pixels, px.Width, px.Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, f);
		return path;
	}

	[Fact]
	public void ScannedCodeIsCheckedAndRefused()
	{
		using (World.Play("TitleScreen"))
		{
			Play("wait 0.1");
			// With StigColossus saved, icon 0 is tinted at 0.5 red and icons 1 to 5 all share 0.2.
			PlayerPrefs.SetInt("StigColossus", 1);
			Play("click Button_Play", "click Button_Scan");
			Assert.Equal("Panel_Scan", Panel());
			var cam = (WebCamTexture)Find("ScanScreen").renderer.material.mainTexture;
			Assert.True(cam.isPlaying);
			Assert.Equal(0.5f, Find("Icon_Colossus0").renderer.material.color.r);
			Assert.Equal(new[] { 0.2f }, Enumerable.Range(1, 5).Select(i => Find("Icon_Colossus" + i).renderer.material.color.r).Distinct());
			Play("wait 0.2");
			Assert.False(Find("FeedBackBG").active);
			Play("camera " + QrPng("TOY-0042-XYZ"), "wait 0.5");
			Assert.Contains(World.Log, l => l.EndsWith("ToyCodeCheck2.php?code=TOY0042XYZ"));
			Assert.Equal("SORRY\n\nTRY AGAIN", Text("Text_ScanTitle"));
			// Next clears the feedback text and hides its background, ready for another scan.
			Play("click Button_QRNext");
			Assert.Equal("", Text("Text_ScanTitle"));
			Assert.False(Find("FeedBackBG").active);
			Play("click Button_ScanExit");
			Assert.Equal("Panel_Character", Panel());
			// Leaving the scan panel stops the camera it started.
			Assert.False(cam.isPlaying);
		}
	}

	[Fact]
	public void TypedCodeWithoutServerSaysConnectionLostInTheSavedLanguage()
	{
		using (World.Play("TitleScreen", true))
		{
			// Offline, so the typed code gets no answer and the connection-lost message shows.
			Play("wait 0.1", "click Button_Play", "click Button_Scan", "type Field_Code AB-12", "click Button_EnterCode");
			Play("wait 0.3");
			Assert.Equal("CONNECTION LOST\n\nTRY AGAIN", Text("Text_ScanTitle"));
			// After the language changes, the next failure is written to the Russian label while
			// the English label stays empty.
			PlayerPrefs.SetString("Language", "RU");
			Play("click Button_QRNext", "click Button_EnterCode", "wait 0.3");
			Assert.Equal("НЕТ СОЕДИНЕНИЯ\n\nПОПРОБУЙТЕ ЕЩЁ РАЗ", Text("Text_ScanTitle_RU"));
			Assert.Equal("", Text("Text_ScanTitle"));
		}
	}

	[Fact]
	public void CodeActivationNeverPasses()
	{
		foreach (bool offline in new[] { false, true })
			using (World.Play("TitleScreen", offline))
			{
				Play("wait 0.1");
				var qr = Find("WebCamController").GetComponent<QRCodeController>();
				qr.StartCoroutine(qr.CodeEntry());
				Play("wait 0.3");
				Assert.Equal(offline ? "CONNECTION LOST\n\nTRY AGAIN" : "SORRY\nTHIS CODE HAS ALREADY BEEN USED\nPLEASE CONTACT SUPPORT", Text("Text_ScanTitle"));
				// Neither outcome unlocks a Colossus for any hero.
				Assert.DoesNotContain(new[] { "Shara", "Snubbs", "Stig", "Gongo", "Tiko", "Zira" }, h => PlayerPrefs.GetInt(h + "Colossus") != 0);
			}
	}

	[Fact]
	public void LabelsShowTheEnglishStrings()
	{
		using (World.Play("TitleScreen", true))
		{
			Play("wait 0.1", "click Button_Quit");
			Assert.Equal("PLAY", Text("Text_Play"));
			// Each label keeps its own character spacing: 1 for Play and 0.8 for the quit
			// question.
			Assert.Equal(1f, Find("Text_Play").GetComponent<SpriteText>().characterSpacing);
			Assert.Equal("ARE YOU SURE YOU WANT TO QUIT?", Text("Text_QuitSure"));
			Assert.Equal(0.8f, Find("Text_QuitSure").GetComponent<SpriteText>().characterSpacing);
			// In English the Russian logo stays hidden and no Russian copy is made.
			Assert.False(Find("Logo_RU").active);
			Assert.Null(Find("RU_SpriteText(Clone)"));
		}
	}

	[Fact]
	public void RussianLabelsUseTheRussianCopy()
	{
		using (World.Play("TitleScreen", true))
		{
			Play("wait 0.1");
			PlayerPrefs.SetString("Language", "RU");
			Find("Text_Play").GetComponent<SpriteText>().characterSize = 2;
			// The language is read when the title loads, so the scene is reloaded after it
			// changes.
			Play("scene TitleScreen", "wait 0.1");
			// The English label is emptied and its Russian copy, placed under the same panel,
			// shows the text.
			Assert.Equal("", Text("Text_Play"));
			SpriteText copy = GameObject.Find("RU_SpriteText(Clone)").GetComponent<SpriteText>();
			Assert.Equal("ИГРАТЬ", copy.Text);
			Assert.Equal("Panel_Main", copy.transform.parent.name);
			Assert.Equal(1f, copy.characterSpacing);
			GameObject logo = Find("Logo_RU");
			Assert.True(logo.active && logo.renderer.enabled);
			Assert.Equal("logo_ru", logo.renderer.material.mainTexture.name);
			// Shown again, the label keeps its one copy.
			Play("click Button_Quit", "click Button_QuitNo");
			// Reopening Panel_Main must not add a second copy.
			Assert.Single(Find("Panel_Main").transform.Cast<Transform>(), t => t.name == "RU_SpriteText(Clone)");
			Play("click Button_Play", "click Button_Scan");
			copy = GameObject.Find("RU_SpriteText(Clone)").GetComponent<SpriteText>();
			Assert.Equal("ВВЕДИТЕ КОД ИГРУШКИ", copy.Text);
			// The copy takes its own spacing of 0.7, while the scan panel's info label keeps 1.
			Assert.Equal(0.7f, copy.characterSpacing);
			Assert.Equal(1f, Find("Text_ScanInfo").GetComponent<SpriteText>().characterSpacing);
		}
	}
}
