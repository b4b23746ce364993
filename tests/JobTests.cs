/*
 * Plays the menus, the options screen and a level through scripted taps, keys, axes and waits. It
 * then checks the scene, the shared StaticConstanc values, on-screen texts, the selected button,
 * and what reached PlayGamesPlatform, the ads and PlayerPrefs. Many tests set StaticConstanc
 * values before Start so that a run begins from known numbers. Steps such as "net off" and "ad
 * finished" change the network and the ad outcome partway through, so failures and retries happen
 * in order.
 */
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// One short test for each job in JOBS.md, played as the player plays it.
public class JobTests : Play
{
	[Fact]
	public void MainMenuPlayResetsTheRunAndLoadsALevel()
	{
		// These are values left over from an earlier run, and Play must overwrite every one of
		// them, including the game mode of 1.
		StaticConstanc.s_Score = 900;
		StaticConstanc.s_Bonus = 7;
		StaticConstanc.s_GameMode = 1;
		Start("MainMenu", "wait 0.5");
		Do(Tap(Button(0)), "wait 0.5");

		// The pattern matches only Level05 to Level14.
		Assert.Matches("^Level(0[5-9]|1[0-4])$", Scene);
		Assert.Equal(0, StaticConstanc.s_Score);
		Assert.Equal(1, StaticConstanc.s_Bonus);
		Assert.Equal(1, StaticConstanc.s_Puzzle);
		Assert.Equal(0, StaticConstanc.s_GameMode);
		Assert.Equal(60f, StaticConstanc.s_MaxTime);
	}

	[Fact]
	public void MainMenuQuitAsksAndOkQuits()
	{
		Start("MainMenu", "wait 0.5", "key Escape", "wait 0.3");
		Assert.Equal("Do you want to quit the game?", Text("m_PopUpQuit_Text"));
		// The prompt opens on m_Button[7], and one step right followed by Submit confirms it.
		Assert.Equal("m_Button[7]", Selected);

		Do("axis Horizontal 1", "button Submit", "wait 0.5");
		Assert.Equal("quit", Scene);
	}

	[Fact]
	public void MainMenuRetriesAFailedSignInThenShowsTheLeaderboard()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		Start("MainMenu", "wait 0.5");
		// With no network the menu's sign-in fails and asks to retry. The retry below succeeds
		// only because "net on" comes first.
		Assert.Equal("Cannot sign in. Try again?", Text("m_PopUpQuit_Text"));

		Do("net on", "axis Horizontal 1", "button Submit", "wait 0.5");
		Assert.True(GameConfig.Instance.Authenticated);

		Do("click 5", "wait 0.3", "click 4");
		Assert.True(Button(4).activeSelf);
		Assert.Contains("[Leaderboard]", m_Out.ToString());
	}

	[Fact]
	public void HowToPlayBackReturnsToTheMainMenu()
	{
		Start("MainMenuHowToPlay", "wait 0.5", "key Escape", "wait 0.5");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void OptionsVolumesAreSavedAndAppliedByTheMainMenu()
	{
		Start("MainMenuOptions", "wait 0.5", "axis Horizontal -1");
		// One step left on the music row leaves the music volume at 0.98.
		Assert.Equal(0.98f, StaticConstanc.s_VolumeMusic, 4);

		Do(Tap(Items("M_BarPress")[1]));
		Assert.Equal(0.5f, StaticConstanc.s_VolumeSound, 4);

		Do("key Escape", "wait 0.5");
		Assert.Equal("MainMenu", Scene);
		// Back on the menu, the saved music volume is applied to its m_Music source, and the prefs
		// file holds the sound volume.
		Assert.Equal(0.98f, Field<AudioSource>("m_Music").volume, 4);
		Assert.Contains("VolumeSound 0.5", File.ReadAllText(PlayerPrefs.s_FilePath));
	}

	[Fact]
	public void OptionsCreditsShowALineAtATimeAndBackClosesThem()
	{
		Start("MainMenuOptions", "wait 0.5", "click 3", "wait 3.5");
		// After 3.5 seconds three finished lines show, each ending in a newline.
		Assert.Equal("Game scripts\nMenus, options, how to play\nand the puzzle scenes\n", Text("m_TextGObjCredits"));

		Do("key Escape", "wait 0.1");
		Assert.False(Field("m_PopUpCredits").activeSelf);
		// Closing the credits gives the selection back to the row that opened them.
		Assert.Equal("m_Button[3]", Selected);
	}

	[Fact]
	public void OptionsSignInRowSignsOutAndIn()
	{
		Start("MainMenuOptions", "wait 0.5");
		Assert.Equal("Connected", Button(2).GetComponent<Text>().text);

		Do("click 2", "wait 0.1");
		Assert.Equal("Disconnected", Button(2).GetComponent<Text>().text);

		Do("net off", "click 2", "wait 0.3");
		// Signing in with the network off fails and raises the retry prompt.
		Assert.Equal("Cannot sign in. Try again?", Text("m_PopUpQuit_Text"));
		Assert.True(Field("m_PopUpQuit").activeSelf);

		// Under the popup the Back button takes no touch.
		Do(Tap(Button(4)), "wait 0.5");
		Assert.Equal("MainMenuOptions", Scene);

		Do("net on", "axis Horizontal 1", "button Submit", "wait 0.5");
		Assert.Equal("Connected", Button(2).GetComponent<Text>().text);
	}

	[Fact]
	public void ClassicButtonSetsTheSpeedModeAndLoadsALevel()
	{
		// One step down and Submit picks the AMATEUR speed mode with a 60-second clock.
		Start("MainMenuClassic", "wait 0.5", "axis Vertical -1", "button Submit", "wait 0.5");

		Assert.Matches("^Level", Scene);
		Assert.Equal((int)enumSpeedMode.AMATEUR, StaticConstanc.s_SpeedMode);
		Assert.Equal(60f, StaticConstanc.s_MaxTime);
	}

	[Fact]
	public void SolvingAPuzzleScoresCountsAndRaisesTheBonus()
	{
		Start("Level05", "wait 1.5");
		// The par comes from ObjectReal's private m_MiniMove, so a par of 4 should score 400.
		int iPar = Private<int>(Puzzle.GetComponent<ObjectReal>(), "m_MiniMove");
		Solve();
		Do("wait 0.1");

		Assert.Equal(100 * iPar, StaticConstanc.s_Score);
		Assert.Equal(2, StaticConstanc.s_Puzzle);
		Assert.Equal(2, StaticConstanc.s_Bonus);
		Assert.Equal("" + StaticConstanc.s_Score, Text("m_TextScore"));
		Assert.True(Field("m_FastTime").transform.localScale.x > 0f);
	}

	[Fact]
	public void PauseStopsTheObjectAndRestartLoadsAnotherLevel()
	{
		StaticConstanc.s_Score = 300;
		Start("Level05", "wait 1.5", "key Escape", "wait 0.1");
		Assert.Equal("m_Button[0]", Selected);
		Quaternion qBefore = Puzzle.transform.rotation;
		// A turn key pressed while the game is paused must leave the rotation unchanged.
		Do("key e", "wait 0.4");
		Assert.True(qBefore == Puzzle.transform.rotation);

		Do("axis Vertical -1", "button Submit", "wait 0.3");
		Assert.Equal("Do you want to restart the game?", Text("m_PopUpQuit_Text"));
		Do("axis Horizontal 1", "button Submit", "wait 0.1");
		// Restart leaves Level05 for one of Level06 to Level14 and clears the 300 points.
		Assert.Matches("^Level(0[6-9]|1[0-4])$", Scene);
		Assert.Equal(0, StaticConstanc.s_Score);
	}

	[Fact]
	public void TimeUpOffersAnAdAndAFinishedAdRefillsTheClock()
	{
		StaticConstanc.s_TimeGame = 0.5f;
		Start("Level05", "wait 1");
		// Half a second of clock brings up the time-up panel within a second, and the ad offer, on
		// m_Button[4], by 4.5 seconds.
		Assert.True(Field("m_TimeUp").activeSelf);

		Do("wait 3.5");
		Assert.True(Field("m_AllBtAd").activeSelf);
		Assert.Equal("m_Button[4]", Selected);

		Do("button Submit", "wait 0.1");
		Assert.True(Advertisement.isShowing);
		Do("ad finished", "wait 0.5");
		// A finished ad refills the clock to above 59 seconds and brings Button(3) back.
		Assert.True(StaticConstanc.s_TimeGame > 59f);
		Assert.True(Button(3).activeSelf);
	}

	[Fact]
	public void AchievementsAreReportedWhenSignedIn()
	{
		Start("MainMenu", "wait 0.5");
		StaticConstanc.s_Score = 100000;
		StaticConstanc.s_Bonus = 50;
		Host.Start("Level05");
		Do("wait 0.5");

		// A score of 100000 with a bonus of 50 earns exactly the novice and multiplier
		// achievements, in that order.
		Assert.Equal(new[] { StaticConstanc.s_GameIdAchievementNovice, StaticConstanc.s_GameIdAchievementMultiplier },
			PlayGamesPlatform.Instance.achievements);
	}

	[Fact]
	public void AHighScoreSavedSignedOutIsPostedAfterSignIn()
	{
		Start("MainMenuOptions", "wait 0.5", "click 2");
		StaticConstanc.s_Score = 500;
		StaticConstanc.s_TimeGame = 0.5f;
		Host.Start("Level05");
		Do("wait 5", "axis Vertical -1", "button Submit", "wait 0.5");
		Assert.Equal("MainMenu", Scene);
		// After click 2 signs the player out, the level keeps the 500 in player1HighScore and
		// posts nothing.
		Assert.Equal(500, PlayerPrefs.GetInt("player1HighScore", 0));
		Assert.Empty(PlayGamesPlatform.Instance.scores);

		Do("wait 0.5", "click 5");
		// Signing in from the menu posts the pending 500 and sets the stored value back to 0.
		Assert.Equal(new long[] { 500 }, PlayGamesPlatform.Instance.scores);
		Assert.Equal(0, PlayerPrefs.GetInt("player1HighScore", -1));
	}

	[Fact]
	public void PracticeClickMovesTheMarker()
	{
		Start("Practice", "click 7");
		Vector3 vPos = Field("m_Selection").transform.position;
		// Clicking 7 puts m_Selection at x -118, y 316.
		Assert.Equal(-118f, vPos.x, 3);
		Assert.Equal(316f, vPos.y, 3);
	}
}
