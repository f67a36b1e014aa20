/*
 * Checks scene flow through the SceneManager singleton that Scenes wraps: the splash loader first,
 * then page navigation forward, back, by index and by name.
 */
using UnityEngine;
using Xunit;

public class SceneTests : GameTest {
	static SceneManager Scenes { get { return SceneManager.Instance; } }

	[Fact]
	public void StartShowsSplashThenMenuAndLaterLoadsGoStraightToMenu() {
		Host.LoadLevel(0);
		Assert.NotNull(Object.FindObjectOfType<LoadScene>());
		// Level 0 holds for about 2 s before level 1 loads. Level 1 opens on the splash page
		// (index 0), which gives way to the menu about 4 s later, and a later load of level 0
		// skips the splash.
		Host.Run(1.9f);
		Assert.Equal(0, Application.loadedLevel);
		Host.Run(0.2f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Null(Object.FindObjectOfType<LoadScene>());
		Assert.Equal(0, Scenes.CurrentSceneIndex());
		Assert.NotNull(Find("Splash"));
		Assert.Null(Find("Main_Menu"));

		Host.Run(4.1f);
		Assert.Equal(1, Scenes.CurrentSceneIndex());
		Assert.Null(Find("Splash"));
		Assert.NotNull(Find("Main_Menu"));

		Application.LoadLevel(0);
		Host.Run(2.2f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Scenes.CurrentSceneIndex());
		Assert.NotNull(Find("Main_Menu"));
		Assert.Null(Find("Splash"));
	}

	[Fact]
	public void NavigationGoesNextAndBackStaysAtTheEndsAndJumpsByIndexOrName() {
		StartGame();
		string[] order = { "Main_Menu", "Manual_Wash", "Automatic_Wash", "Paint_Character", "Showcase" };
		for (int i = 1; i < order.Length; i++) {
			Example.Play.Send(order[i - 1], "NavigateNextScene");
			Assert.Equal(i + 1, Scenes.CurrentSceneIndex());
			Assert.NotNull(Find(order[i]));
			Assert.Null(Find(order[i - 1]));
		}
		// NextScene on the last page (index 5) stays there.
		Assert.True(Scenes.IsLastScene());
		Scenes.NextScene();
		Assert.Equal(5, Scenes.CurrentSceneIndex());

		Example.Play.Send("Showcase", "NavigateBackScene");
		Assert.Equal(4, Scenes.CurrentSceneIndex());
		Assert.NotNull(Find("Paint_Character"));
		Assert.Null(Find("Showcase"));

		// BackScene from index 0 stays at 0 with no last scene. The name "Menu" maps to page 1.
		Scenes.NavigateToScene(0);
		Scenes.BackScene();
		Assert.Equal(0, Scenes.CurrentSceneIndex());
		Assert.Null(Scenes.LastScene());

		Scenes.NavigateToScene("Menu");
		Assert.Equal(1, Scenes.CurrentSceneIndex());
		Assert.NotNull(Find("Main_Menu"));
		Scenes.NavigateToScene(5);
		Assert.NotNull(Find("Showcase"));
		Assert.Null(Find("Main_Menu"));
		// None of these jumps logs an error.
		Assert.False(Said("Error"));
	}
}
