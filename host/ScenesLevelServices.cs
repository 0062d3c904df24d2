// The services and the small effects and helpers. The title holds the services (TapJoy, GameCenter, Flurry, OpenFeint:
// each kept once through scene loads), the TapJoy offer wall button, RunTime_Scripts with the back key and the profile
// slots. The level puts the effects on the objects that show them.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static partial void TitleServices(TitleScreen title, UIPanelManager panels)
	{
		Add<TapJoyController>(Obj("TapJoy")); Add<GameCenterController>(Obj("GameCenter"));
		Add<FlurryController>(Obj("Flurry")); Add<OpenFeintController>(Obj("OpenFeint"));
		Button("Button_TapJoy", Panel(panels, "Panel_Extras"), title, "TapJoyOfferWall");
		Obj("RunTime_Scripts", null, default, typeof(RunTime_Scripts), typeof(Quit));
		for (int n = 1; n <= 3; n++)
		{
			GameObject slot = Obj("Profile" + n, Panel(panels, "Panel_Main"));
			var p = Add<HelperProfile>(slot, h => { h.ProfileNumber = n; h.ProfileName = Text("Text_Profile" + n, slot); });
			Button("Button_Profile" + n, slot, p, "ProfileSelected");
		}
	}

	static partial void LevelServices(LevelParts l)
	{
		PetController pc = l.Pet;
		// The special attack's impact shakes the camera node; a melee swing shows the pet's trail.
		GameObject.Find("CameraNode").GetComponent<NoiseMovement>().NoiseAmount = 1;
		foreach (AnimationClip c in pc.SpecialAttackAnimation) c.AddEvent(new AnimationEvent(0.8f, "CameraShake", 0.4f));
		pc.MeleeAnimation[0].AddEvent(new AnimationEvent(0.1f, "TrailOn", 0));
		pc.NormalMode.GetComponent<AnimationEvents>().TrailFX[0] = Obj("Trail", pc.NormalMode, default, typeof(TrailRenderer), typeof(FadeOutTrail)).GetComponent<TrailRenderer>();
		Add<RandomColor>(pc.NormalMode, r => { r.ObjectRenderer = pc.NormalMode.renderer; r.PetControl = pc; });
		// The pet's shadow follows it over the ground.
		pc.ShadowObject.gameObject.AddComponent<ShadowFollow>();
		Add<RaycstShadow>(pc.ShadowObject.gameObject, s => s.layerMask = 1);

		// Pickups: coins spin, Akodomite floats out of step.
		Add<Rotate>(l.Pickup("Coin").gameObject, r => { r.Direction = Vector3.up; r.Speed = 90; });
		GameObject ako = l.Pickup("Akodomite").gameObject;
		Anim(ako, Clip("Float", 1, WrapMode.Loop));
		ako.AddComponent<AnimationDelay>();

		// The explosion plays its clip, whose event throws the sparks; its debris fades away.
		Transform Bit(string n) { GameObject b = Shape(n, null, Vector3.zero, Vector3.one * 0.2f); b.AddComponent<Rigidbody>(); return Prefab(b).transform; }
		GameObject boom = l.Explosion[0].gameObject;
		Add<FadeOutObject>(Bit("Debris").gameObject, f => boom.GetComponent<Explosion>().DeathObject = new[] { f.transform });
		boom.GetComponent<Explosion>().SparkFX = Bit("Spark");
		Anim(boom, Clip("Explode", 0.5f, WrapMode.Once, new AnimationEvent(0.1f, "MakeSparks")));
		boom.AddComponent<AnimationForcePlay>();

		// The tap pointer: its particles are capped in size and stop on release; its FX fades.
		Indicator pointer = l.Game.PointerMesh[0].GetComponent<Indicator>();
		GameObject sparkle = Obj("PointerParticles", pointer.gameObject, default, typeof(ParticleEmitter), typeof(MaxParticleSizeNew));
		sparkle.particleEmitter.maxSize = 30;
		pointer.particleEffect = new[] { Prefab(sparkle).particleEmitter };
		pointer.FX.gameObject.AddComponent<FadeOutObject>();

		// The GUI: the hero models shown on the panels blink, the load-out button keeps to the top of the screen, the
		// feedback word's size resets, sounds take the saved volumes, the pause panel shows the hero's icon and
		// takes screenshots.
		GameGUI g = l.GameGui;
		foreach (Transform h in g.CharacterPrefab) Add<MaterialSwap>(h.gameObject, m => { m.RenderObj = h.renderer; m.eyeTexture = Texs(2); });
		Add<ViewportPosition>(Panel(l.HudPanels, "Player_HUD").transform.Find("Button_LoadOut").gameObject, v => { v.guiCamera = l.GuiCam; v.viewportPosition = new Vector3(0.5f, 1, 0); v.type = BoundsType.TopCenter; });
		g.Text_FinishFeedback.gameObject.AddComponent<ResetSize>();
		AudioSource music = Sound("Music", l.Gui);
		Add<SoundVolume>(music.gameObject, s => s.AudioComp = music);
		foreach (GameObject s in new[] { g.VictorySound, g.LevelUpSound }) Add<SoundVolume>(s, v => { v.AudioComp = s.audio; v.Mode = AudioType.SFX; });
		GameObject pause = Panel(l.GamePanels, "Panel_Pause"), hero = pause.transform.Find("Button_CharacterSelect").gameObject;
		Add<HelperPlayerIcon>(hero, h => { h.IconMaterial = hero.renderer.material; h.IconTexture = Heroes.Select(n => Tex("Icon_" + n)).ToArray(); });
		GameObject shots = Obj("Screenshots", pause, default, typeof(UploadScreenshot));
		Button("Button_Screenshot", pause, Add<TakeScreenshot>(shots, t => t.target = shots), "ScreenShot");
		Button("Button_UploadScreenshot", pause, shots.GetComponent<UploadScreenshot>(), "UploadPNG");
	}
}
