/*
 * A 12-coin MessageAward in a fresh world must leave the 40 saved coins unchanged and create no
 * Messenger.
 */
using UnityEngine;
using Xunit;

public class CoreTests
{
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
}
