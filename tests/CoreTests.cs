using UnityEngine;
using Xunit;

public class CoreTests
{
	static TitleScreen Title()
	{
		PlayerPrefs.SetInt("Level_1-1", 1);
		return World.Make<TitleScreen>("Title", t =>
		{
			t.BlurryBG = new GameObject("BlurryBG");
			t.PanelManager_Title = new GameObject("PanelManager").AddComponent<UIPanelManager>();
		});
	}

	[Fact]
	public void AwardToAListeningTitleAddsToTheSavedTotal()
	{
		World.Fresh();
		PlayerPrefs.SetInt("Coins", 40);
		Title();
		World.Run(0.1f);
		new MessageAward(12, Award.Coin, "", "");
		World.Run(0.02f);
		Assert.Equal(52, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void MessageWithoutABusIsDropped()
	{
		World.Fresh();
		PlayerPrefs.SetInt("Coins", 40);
		new MessageAward(12, Award.Coin, "", "");
		World.Run(0.02f);
		Assert.Equal(40, PlayerPrefs.GetInt("Coins"));
		Assert.Null(GameObject.Find("Messenger"));
	}

	[Fact]
	public void ListenerWithoutTheHandlerIsSkippedQuietly()
	{
		World.Fresh();
		PlayerPrefs.SetInt("Akodomite", 5);
		var other = World.Make<SpawnPoint>("Spawn");
		Messenger.use.Listen("gameplay", other);
		Title();
		World.Run(0.1f);
		World.Log.Clear();
		new MessageAward(3, Award.Akodomite, "", "");
		World.Run(0.02f);
		Assert.Equal(8, PlayerPrefs.GetInt("Akodomite"));
		Assert.DoesNotContain(World.Log, l => l.Contains("receiver") || l.Contains("Exception"));
	}

	[Fact]
	public void SelectedHeroIsTheOneThePetWakesAs()
	{
		World.Fresh();
		var heroes = World.Make<CharactersController>("Characters", c =>
		{
			c.CharacterSlider = new GameObject("Scroll").AddComponent<UIScrollList>();
			c.Indicators = new Renderer[6];
			for (int i = 0; i < 6; i++) c.Indicators[i] = new GameObject("Indicator" + i).AddComponent<Renderer>();
			c.IndicatorImage = new[] { new Texture2D(1, 1), new Texture2D(1, 1) };
		});
		heroes.CharacterSlider.ScrollPosition = 0.45f;
		World.Run(0.1f);
		heroes.SendMessage("CharacterSelected");
		Assert.Equal(2, PlayerPrefs.GetInt("Character"));
		// PetTarget reads the main camera when first touched.
		World.Make<Camera>("Main Camera", c => c.tag = "MainCamera");
		World.Make<PetController>("Player", p => p.gameObject.AddComponent<CharacterController>());
		Assert.Equal("Stig", PetController.CharacterName);
	}
}
