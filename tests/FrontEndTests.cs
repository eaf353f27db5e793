using UnityEngine.UI;
using Xunit;

// The front end as a player reaches it from the start.
[Collection("Game")]
public class FrontEndTests
{
	[Fact]
	public void Boot_plays_the_splash_and_opens_the_main_menu()
	{
		Play.From(TG_SceneNames.SPLASHSCENE);
		Play.Type("frames 400");
		Assert.Equal(TG_SceneNames.MAINMENU, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.True(Play.Get<Button>("newGameButton").interactable);
	}
}
