/*
 * Launches the game once, then checks that the loader is gone and that the home screen is fully
 * shown, unblocked and in English, with analytics started and audio not paused. A tap on the info
 * button must then play a sound.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void LaunchGoesFromTheLoaderToTheHomeScreen()
	{
		Launch();

		Assert.Null(Object.FindObjectOfType<LoaderBase>());
		Assert.Equal(GameState.Home, Game.currentState);
		Assert.Equal(1f, Ui.homeUI.Alpha);
		Assert.Equal(0f, Ui.fader.Alpha);
		Assert.False(Ui.IsBlocked);
		Assert.NotEmpty(Game.blockHolder.blocks);
		Assert.Equal(GameLanguage.English, Game.Language);
		Assert.True(Logged("[GameAnalytics] Initialize"));
		Assert.False(AudioListener.pause);

		Tap("homeUI/infoButton");
		Assert.True(Game.soundManager.GetComponent<AudioSource>().isPlaying);
	}
}
