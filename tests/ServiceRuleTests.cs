/*
 * Covers the rewarded ad's outcomes, GameConfig's replay after sign-in and its per-user high
 * score, and the rectangles StaticConstanc.IsInRect tests touches against. TimeUp leaves a level
 * with its ad offer open, so a test can pick the outcome with "ad skipped", "ad failed" or "ad
 * finished", or by cutting the network.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The rules around the services: the rewarded ad's outcomes, GameConfig's replay after sign-in and
// its per-user high score, and the screen rectangles that touches are tested against.
public class ServiceRuleTests : Play
{
	// Plays a level until its clock runs out and the ad is offered.
	static void TimeUp()
	{
		StaticConstanc.s_TimeGame = 0.5f;
		Host.Start("Level05");
		// Half a second of clock and a five-second wait are enough for the time-up panel and then
		// the ad offer to appear.
		Do("wait 5");
	}

	[Fact]
	public void ASkippedOrFailedAdGoesBackToTheMenu()
	{
		TimeUp();
		Do("button Submit", "wait 0.1", "ad skipped", "wait 0.5");
		Assert.Equal("MainMenu", Scene);

		// This is cleared so the second time-up offers the ad again, as the first did.
		StaticConstanc.s_PlayAdFinish = false;
		TimeUp();
		Do("button Submit", "wait 0.1", "ad failed", "wait 0.3", "key Escape", "axis Horizontal 1");
		Assert.Equal("The ad failed to be shown.", Text("m_PopUpQuit_Text"));
		// After a failure only m_Button[6] remains, so a step right keeps it selected.
		Assert.False(Button(7).activeSelf);
		Assert.Equal("m_Button[6]", Selected);
		Do("button Submit", "wait 0.5");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void NoNetworkOrThirtySecondsWithoutAnAdShowTheFailure()
	{
		TimeUp();
		Do("net off", "button Submit", "wait 0.1");
		Assert.Equal("The ad failed to be shown.", Text("m_PopUpQuit_Text"));

		StaticConstanc.s_PlayAdFinish = false;
		TimeUp();
		// With the network on but no ad outcome, nothing shows at 29 seconds and the failure
		// prompt is up by 30.5.
		Do("net on", "button Submit", "wait 29");
		Assert.False(Field("m_PopUpQuit").activeSelf);
		Do("wait 1.5");
		Assert.Equal("The ad failed to be shown.", Text("m_PopUpQuit_Text"));
	}

	[Fact]
	public void AfterAWatchedAdTheNextTimeUpLeavesOnATouchAndPosts()
	{
		Start("MainMenu", "wait 0.5");
		StaticConstanc.s_Score = 800;
		TimeUp();
		Do("button Submit", "wait 0.1", "ad finished", "wait 0.5");
		StaticConstanc.s_TimeGame = 0.1f;
		// With the ad already watched, a touch just after the next time-up leaves the level
		// running. A touch three seconds later ends the run, posts 800 and records it as
		// s_HighScore.
		Do("wait 1", "touch 640 360", "wait 0.5");
		Assert.False(Field("m_AllBtAd").activeSelf);
		Assert.Matches("^Level", Scene);

		Do("wait 3", "touch 640 360", "wait 0.5");
		Assert.Equal("MainMenu", Scene);
		Assert.Equal(new long[] { 800 }, PlayGamesPlatform.Instance.scores);
		Assert.Equal(800, StaticConstanc.s_HighScore);
	}

	[Fact]
	public void QueuedRequestsReplayInOrderAfterSignIn()
	{
		// Signed out, Achievements and Leaderboard (their On Click) fail to sign in and stay queued.
		Application.internetReachability = NetworkReachability.NotReachable;
		Start("MainMenu", "wait 0.5", "button Back", "wait 0.3");
		foreach (int num in new[] { 3, 4 })
		{
			Script<MainMenu>().MaineMenuClick(num);
			Do("wait 0.3", "button Back", "wait 0.3");
		}
		StaticConstanc.s_Score = 100000;
		Host.Start("Level05");
		Do("wait 0.5");
		// Both keys hold a score, but only the per-user player1HighScore value, 700, gets posted.
		PlayerPrefs.SetInt("player1HighScore", 700);
		PlayerPrefs.SetInt("HighScore", 900);

		Host.Start("MainMenu");
		Do("wait 0.5", "net on", "click 5");
		Assert.Equal("[Achievements] \n[Leaderboard] \n", m_Out.ToString());
		Assert.Equal(new[] { StaticConstanc.s_GameIdAchievementNovice }, PlayGamesPlatform.Instance.achievements);
		Assert.Equal(new long[] { 700 }, PlayGamesPlatform.Instance.scores);
	}

	[Fact]
	public void AFailedPostLeavesTheHighScorePending()
	{
		Start("MainMenu", "wait 0.5", "net off");
		PlayerPrefs.SetInt("player1HighScore", 700);
		GameConfig.Instance.PostToLeaderboard(700);
		Assert.Equal(700, PlayerPrefs.GetInt("player1HighScore", 0));
		// After a failed post the pending score stays and s_PostLeaderBoarding is false.
		Assert.False(GameConfig.s_PostLeaderBoarding);
		Assert.Empty(PlayGamesPlatform.Instance.scores);
	}

	[Fact]
	public void ScreenRectanglesFollowTheParentsScaleAndLeaveOutTheFarEdges()
	{
		Start("MainMenu", "wait 0.5");
		// While its popup is closed the button's rectangle has zero width.
		Assert.Equal(0f, Rect(Button(6)).width);

		Do("key Escape", "wait 0.3");
		Rect ok = Rect(Button(6));
		// The OK button spans x 560 to 720 and y 165 to 215. Its near corner counts as inside,
		// while points on the far edges at x 720 or y 215 count as outside.
		Assert.Equal(new[] { 560f, 165f, 160f, 50f }, new[] { ok.x, ok.y, ok.width, ok.height });
		Assert.True(StaticConstanc.IsInRect(new Vector2(560f, 165f), ok));
		Assert.False(StaticConstanc.IsInRect(new Vector2(720f, 190f), ok));
		Assert.False(StaticConstanc.IsInRect(new Vector2(600f, 215f), ok));
	}
}
