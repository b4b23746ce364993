using UnityEngine;

public enum enumSpeedMode
{
	BEGINNER = 0,
	AMATEUR = 1,
	EXPERT = 2
}

public enum enumModeGame
{
	ARCADE = 0,
	TIMETRIAL = 1
}

/// <summary>
/// The game state that lives across scenes: the run, the settings carried between menus, and the
/// Google Play ids.
/// </summary>
public class StaticConstanc
{
	public const string s_GameIdLeaderBoard = "leaderboard_high_score";
	public const string s_GameIdAchievementNovice = "achievement_novice";
	public const string s_GameIdAchievementAdept = "achievement_adept";
	public const string s_GameIdAchievementVeteran = "achievement_veteran";
	public const string s_GameIdAchievementPerfectionist = "achievement_perfectionist";
	public const string s_GameIdAchievementMultiplier = "achievement_multiplier";
	public const string s_GameIdAchievementSuperMultiplier = "achievement_super_multiplier";

	// A puzzle's own time limit and the seconds a solved puzzle adds, by speed mode.
	public static readonly float[] TIME_CHANGE = { 10f, 7f, 5f };
	public static readonly float[] TIME_BONUS = { 5f, 4f, 3f };

	// The pending start-up sign-in request.
	public static bool s_StartGame = true;
	public static float s_VolumeMusic = 1f;
	public static float s_VolumeSound = 1f;
	public static float s_TimeMusic;
	public static int s_LastSelectMenu;

	public static int s_GameMode;
	public static int s_SpeedMode;
	public static int s_Score;
	public static int s_HighScore;
	public static int s_ShowScore;
	public static int s_Puzzle = 1;
	public static int s_Bonus = 1;
	public static float s_TimeGame = 60f;
	public static float s_MaxTime = 60f;
	public static int s_CountAnswer;
	public static int s_ComboAnswer;
	public static int s_CountReduct;
	public static int s_CountChangeMode;
	public static float s_BeginAnswer;
	public static float s_BeginShowScore;
	public static bool s_PauseMode;
	public static bool s_PlayAdFinish;
	public static bool[] s_AchievementPass = new bool[6];

	public static bool s_PlaySfxFail;
	public static bool s_PlayRotate;
	public static bool s_PlayMatch;
	public static bool s_PlayTransition;

	// The rectangle in screen pixels that a UI element covers.
	public static Rect GetScreenRect(RectTransform rectTransform)
	{
		Vector3 vPos = rectTransform.position;
		Vector3 vScale = rectTransform.lossyScale;
		Rect rect = rectTransform.rect;
		return new Rect(vPos.x + rect.x * vScale.x, vPos.y + rect.y * vScale.y, rect.width * vScale.x, rect.height * vScale.y);
	}

	public static bool IsInRect(Vector2 vPoint, Rect rect)
	{
		return vPoint.x >= rect.x && vPoint.x < rect.x + rect.width && vPoint.y >= rect.y && vPoint.y < rect.y + rect.height;
	}
}
