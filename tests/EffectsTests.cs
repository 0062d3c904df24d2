using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests
{
	static void Exec(params string[] lines) { foreach (string l in lines) Assert.True(Host.Exec(l), l); }
	static bool Has(string name) => Engine.FindAny(name) != null;

	static System.IDisposable Level()
	{
		var server = World.Play("TitleScreen");
		Exec("wait 3");
		PlayerPrefs.SetFloat("MusicVolume", 0.4f);
		PlayerPrefs.SetFloat("SoundVolume", 0.5f);
		Exec("scene Level_1-1");
		return server;
	}

	[Fact]
	public void LevelEffectsPlayOnTheirObjects()
	{
		using (Level())
		{
			Assert.True(Has("SolidWhiteOutFX(Clone)"));
			Exec("wait 3");
			Assert.False(Has("SolidWhiteOutFX(Clone)"));
			Assert.Equal(0.4f, GameObject.Find("GUI").transform.Find("Music").audio.volume);
			Assert.Equal(new Vector3(0, 4.5f, -990), GameObject.Find("Button_LoadOut").transform.position);
			// Anchored on the left of the GUI camera's view, an object's left edge lies on the view's left edge.
			Camera gui = GameObject.Find("GUICamera").camera;
			ViewportPosition left = World.Make<ViewportPosition>("LeftAnchored", v => { v.gameObject.AddComponent<MeshRenderer>().size = new Vector3(2, 1, 1); v.guiCamera = gui; v.viewportPosition = new Vector3(0, 0.5f, 0); v.type = BoundsType.CenterLeft; });
			Assert.Equal(gui.ViewportToWorldPoint(Vector3.zero).x, left.renderer.bounds.min.x, 3);

			// A heal's hit text shows and goes; the crate breaks: the explosion throws debris and six sparks, gone later.
			Exec("key E", "wait 0.5");
			Assert.Equal("+1", GameObject.Find("TextHeal(Clone)").GetComponent<SpriteText>().Text);
			Transform coin = (Transform)Object.Instantiate(GameObject.Find("Crate").GetComponent<DestructableObject>().PickUp[0], new Vector3(-3, 1, 0), Quaternion.identity);
			Exec("tap Crate");
			for (int i = 0; i < 100 && !Has("Explosion(Clone)"); i++) Host.Run(0.1f);
			Exec("wait 0.3");
			Assert.Equal(6, Object.FindObjectsOfType(typeof(Rigidbody)).Count(r => r.name == "Spark(Clone)"));
			Assert.True(Has("Debris(Clone)"));
			// Off screen the coin stops turning and the pet's swing trail is removed; back on screen the coin turns again.
			Transform pet = GameObject.Find("Player").transform, shadow = GameObject.Find("Shadow").transform;
			GameObject.Find("NormalMode").SendMessage("TrailOn", 0);
			Exec("wait 0.1");
			pet.position += Vector3.right * 25; coin.position += Vector3.right * 30;
			Exec("wait 0.1");
			Quaternion turn = coin.rotation;
			Exec("wait 0.1");
			Assert.Equal(turn, coin.rotation);
			Assert.False(Has("Trail"));
			coin.position -= Vector3.right * 30;
			Exec("wait 0.1");
			Assert.NotEqual(turn, coin.rotation);
			Exec("wait 4");
			Assert.False(Has("Debris(Clone)") || Has("Spark(Clone)") || Has("Explosion(Clone)") || Has("TextHeal(Clone)"));
			Assert.Null(shadow.parent);
			Assert.Equal(new Vector3(pet.position.x, 0.01f, pet.position.z), shadow.position);

			// The special attack shakes the camera node, which settles back afterwards.
			Exec("key S", "wait 1", "click Button_Special", "wait 0.9");
			Assert.True(GameObject.Find("CameraNode").transform.position.magnitude > 0.01f);
			Exec("wait 2");
			Assert.True(GameObject.Find("CameraNode").transform.position.magnitude < 0.01f);

			// The pause panel shows the hero's icon and saves screenshots.
			Exec("click Button_Pause", "click Button_Screenshot", "click Button_UploadScreenshot", "wait 0.1");
			Assert.Equal("Icon_Shara", GameObject.Find("Button_CharacterSelect").renderer.material.mainTexture.name);
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "screenshot1.png")));
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "SavedScreen.png"))); // the app's own folder is read-only on a phone
		}
	}

	[Fact]
	public void PointerParticlesAreCappedAndStopWhenTheTouchLifts()
	{
		using (Level())
		{
			Exec("wait 3");
			Input.mousePosition = new Vector3(600, 300, 0);
			Input.Set(KeyCode.Mouse0, true);
			Host.Run(0.2f);
			Assert.Equal(0.15f, GameObject.Find("Player").audio.volume); // the pet's steps at the sound setting
			Host.Run(1.3f);
			ParticleEmitter sparkle = GameObject.Find("PointerParticles").particleEmitter;
			Input.Set(KeyCode.Mouse0, false);
			Host.Run(0.02f);
			Assert.False(sparkle.emit);
			// One emitted each frame, gone when its second of energy is spent; sizes 1 to 30 are capped at 20.
			Assert.InRange(sparkle.particleCount, 55, 61);
			Assert.Contains(sparkle.particles, p => p.size == 20);
			Assert.All(sparkle.particles, p => Assert.InRange(p.size, 1, 20));
			Assert.True(Has("PointerFX(Clone)"));
			Host.Run(1);
			Assert.False(Has("TargetIndicator(Clone)"));
			Host.Run(3);
			Assert.False(Has("PointerFX(Clone)"));
		}
	}

	[Fact]
	public void ProfilesContinueOnceMadeAndTheBackKeyQuitsOnAndroidOnly()
	{
		using (World.Play("TitleScreen"))
		{
			PlayerPrefs.SetString("PlayerName_1", "Ann");
			Exec("wait 3");
			Assert.Equal("Ann", GameObject.Find("Text_Profile1").GetComponent<SpriteText>().Text);
			Exec("click Button_Profile2");
			Assert.Equal(2, TitleScreen.profileNumber);
			Assert.Equal(1, PlayerPrefs.GetInt("PlayerContinue_2"));
			PlayerPrefs.SetInt("PlayerContinue_3", 5);
			Exec("click Button_Profile3");
			Assert.Equal(3, TitleScreen.profileNumber);
			Assert.Equal(5, PlayerPrefs.GetInt("PlayerContinue_3"));
			Exec("key Escape");
			Assert.True(Engine.QuitRequested);
		}
		using (World.Play("TitleScreen", false, "--platform", "IPhonePlayer"))
		{
			Exec("wait 3", "key Escape");
			Assert.False(Engine.QuitRequested);
		}
	}
}
