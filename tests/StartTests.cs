/*
 * Checks that the logo scene reaches Home behind one cover, that a second request mid-transition
 * is ignored, and that the cover then lifts away.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void LogoGoesHomeThroughTheCoverAndASecondRequestIsIgnored()
	{
		StandIn.RegisterScene("Logo", () => Make("LogoMain", typeof(LogoMain)));
		StandIn.RegisterScene("Home", BuildHome);
		StandIn.LoadScene("Logo");
		Run(3.1f);
		Assert.True(ApplicationData.isGo);
		Assert.Single(All<CanvasCover>());
		// Issued while isGo is still true, so no second cover should appear.
		ApplicationData.GoToScene("Option");
		Assert.Single(All<CanvasCover>());
		Run(1);
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
		Assert.False(ApplicationData.isGo);
		// On arrival the remaining cover is moving up.
		Assert.Equal("up", All<CanvasCover>()[0].upOrDown);
		Run(2);
		Assert.Empty(All<CanvasCover>());
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
	}
}
