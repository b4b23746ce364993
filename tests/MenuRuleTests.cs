/*
 * Drives menus and a level through the Play helpers with scripted player commands, then asserts on
 * the selected button, the scene name, shared StaticConstanc values and on-screen objects.
 * Sign-out is triggered on the Play Games instance directly, to check how a button reacts when the
 * player is signed out partway through.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The selection, popup and touch rules of the menus and the pause menu.
public class MenuRuleTests : Play
{
	[Fact]
	public void MainMenuSelectionWrapsRepeatsAndCancelRestoresIt()
	{
		// After the opening wait, two upward steps are expected to leave m_Button[2] selected.
		Start("MainMenu", "wait 0.5", "axis Vertical 1", "axis Vertical 1");
		Assert.Equal("m_Button[2]", Selected);

		Do("wait 0.3", "axis Horizontal 1", "wait 0.3", "axis Vertical -1");
		Assert.Equal("m_Button[0]", Selected);

		Do("wait 0.3", "axis Vertical -1 0.5");
		Assert.Equal("m_Button[2]", Selected);

		// Escape then Submit must close the quit popup, keep the scene and give back the earlier
		// selection, so the popup's default choice is expected to be the one that cancels.
		Do("key Escape", "wait 0.3", "button Submit", "wait 0.3");
		Assert.Equal("m_Button[2]", Selected);
		Assert.False(Field("m_PopUpQuit").activeSelf);
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void GooglePlayPanelSlidesAndASignedOutButtonSignsInFirst()
	{
		Start("MainMenu", "wait 0.5", "click 5", "wait 0.3");
		float fBase = Button(5).transform.localPosition.y;
		Assert.Equal(fBase + 136f, Button(3).transform.localPosition.y, 0.01f);
		Assert.Equal(fBase + 73f, Button(4).transform.localPosition.y, 0.01f);

		// The player signs out in the Play Games UI while achievements are selected.
		Do("axis Vertical -1");
		// Signing out between selecting and submitting means Submit has to sign in again before
		// the achievements show; their output lands in m_Out.
		PlayGamesPlatform.Instance.SignOut();
		Do("button Submit", "wait 0.3");
		Assert.True(GameConfig.Instance.Authenticated);
		Assert.Contains("[Achievements]", m_Out.ToString());
		Assert.False(Button(3).activeSelf);

		Do("click 5", "wait 0.3", "click 5", "wait 0.3");
		Assert.False(Button(4).activeSelf);
	}

	[Fact]
	public void HowToPlayButtonActsOnSubmitRelease()
	{
		Start("MainMenuHowToPlay", "wait 0.5", "button Submit", "wait 0.5");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void OptionsVolumeStepsGrowWhileHeldAndClamp()
	{
		Start("MainMenuOptions", "wait 0.5", "axis Horizontal -1 0.7");
		// A 0.7 second hold to the left is expected to bring the music volume to 0.88, within
		// 0.001 for float rounding.
		Assert.Equal(0.88f, StaticConstanc.s_VolumeMusic, 0.001f);

		Do("axis Horizontal 1 1.5");
		Assert.Equal(1f, StaticConstanc.s_VolumeMusic);
		Assert.Equal(Options.POS_BUTTON_END, Button(0).transform.localPosition.x, 0.01f);

		Rect bar = Rect(Items("M_BarPress")[1]);
		// The swipe starts 200 pixels inside the second bar and ends at x 10, to its left, at the
		// same height. Invariant keeps a dot as the decimal separator whatever the culture.
		Do(System.FormattableString.Invariant($"swipe {bar.x + 200f} {bar.y + 10f} 10 {bar.y + 10f}"));
		Assert.Equal(0f, StaticConstanc.s_VolumeSound);
		Assert.Equal(Options.POS_BUTTON_START, Button(1).transform.localPosition.x, 0.01f);
	}

	[Fact]
	public void CreditsSplitOnPlusFadeAndEndOnTheirOwn()
	{
		Start("MainMenuOptions", "wait 0.5", "click 3", "wait 0.5");
		Text credits = Field("m_TextGObjCredits").GetComponent<Text>();
		Assert.Equal("Shadow puzzles\nTurn the object a quarter turn at a time\nuntil it matches its shadow\n", credits.text);
		Assert.Equal(0.5f, credits.color.a, 0.05f);

		Do("wait 27");
		Assert.False(Field("m_PopUpCredits").activeSelf);
		Assert.Equal("m_Button[3]", Selected);
		Assert.Equal("MainMenuOptions", Scene);
	}

	[Fact]
	public void ClassicTouchesMapByGameModeAndBackReturns()
	{
		// The game mode is set before Start so the menu already sees it when it loads.
		StaticConstanc.s_GameMode = (int)enumModeGame.TIMETRIAL;
		Start("MainMenuClassic", "wait 0.5", "axis Vertical 1");
		Assert.Equal("m_Button[3]", Selected);
		Do(Tap(Button(0)), "wait 0.5");
		Assert.Equal(15f, StaticConstanc.s_MaxTime);
		Assert.Equal((int)enumSpeedMode.BEGINNER, StaticConstanc.s_SpeedMode);
		Assert.Matches("^Level", Scene);

		StaticConstanc.s_GameMode = (int)enumModeGame.ARCADE;
		Host.Start("MainMenuClassic");
		Do("wait 0.5", Tap(Button(3)), "wait 0.5");
		Assert.Equal("MainMenu", Scene);

		Host.Start("MainMenuClassic");
		Do("wait 0.5", "key Escape", "wait 0.5");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void PausePopupCancelReturnsToThePauseMenuAndOkLeaves()
	{
		Start("Level05", "wait 1.5");
		Do(Tap(Button(3)), "wait 0.1", "axis Vertical 1");
		Assert.Equal("m_Button[2]", Selected);

		// Submit on m_Button[2] opens the quit popup with focus on m_Button[7], and a second
		// Submit there cancels back.
		Do("button Submit", "wait 0.3");
		Assert.Equal("Do you want to quit the game?", Text("m_PopUpQuit_Text"));
		Assert.Equal("m_Button[7]", Selected);
		Do("button Submit", "wait 0.3");
		Assert.Equal("m_Button[2]", Selected);
		Assert.False(Field("m_PopUpQuit").activeSelf);

		// Escape from the pause menu resumes play: pause mode clears and focus returns to
		// m_Button[3].
		Do("key Escape", "wait 0.1");
		Assert.Equal("m_Button[3]", Selected);
		Assert.False(StaticConstanc.s_PauseMode);

		Do("key Escape", "wait 0.1", "axis Vertical 1", "button Submit", "wait 0.3", "axis Horizontal 1", "button Submit", "wait 0.5");
		Assert.Equal("MainMenu", Scene);
	}
}
