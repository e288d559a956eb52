using System.Linq;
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

	[Fact]
	public void EachPausePrintsTheNotificationsItSchedules()
	{
		PlayerPrefs.DeleteAll();
		Host.Boot();
		BrameroLifeController.CurCountLife1 = 4;
		Host.Run("pause");
		string screen = Host.Run("pause");
		Assert.Equal(4, screen.Split('\n').Count(l => l.StartsWith("notification ")));
		Assert.Matches(@" in 1[78]\d\d s$", screen);
	}
}
