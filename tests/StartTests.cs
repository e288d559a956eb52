/*
 * Boots from cleared PlayerPrefs and checks that the main menu shows Play and no exception.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void CleanStartReachesTheMainMenu()
	{
		PlayerPrefs.DeleteAll();
		Host.Boot();
		string screen = Host.Run("show");
		Assert.StartsWith("scene BrameroMainMenu", screen);
		Assert.Contains("text Play: Play", screen);
		Assert.DoesNotContain("exception", screen);
	}
}
