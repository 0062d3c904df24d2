using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void PlaysFromTheSplashIntoTheFirstLevel()
	{
		using (World.Play("SplashScreen"))
		{
			foreach (string line in new[] { "wait 4", "click Button_Play", "scroll Scroll_Characters 0.1", "click Button_Select",
				"wait 1.2", "click Button_World1", "click Button_Level1-1", "wait 1", "wait 3" })
				Assert.True(Host.Exec(line), line);
			Assert.Equal("Level_1-1", Application.loadedLevelName);
			Assert.Equal("Player_HUD", GameObject.Find("PanelManager_HUD").GetComponent<UIPanelManager>().CurrentPanel.name);
			Assert.Equal("1", GameObject.Find("Text_Level").GetComponent<SpriteText>().Text);
			Assert.Equal(1f, GameObject.Find("Slider_PlayerHealth").GetComponent<UISlider>().Value);
		}
	}
}
