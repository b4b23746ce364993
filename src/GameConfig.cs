/*
 * Wraps Google Play Games sign-in, leaderboard and achievement calls, and Unity Ads, reporting
 * status through public static fields that other code polls. A request made before sign-in sets a
 * static wait flag, and ProcessAuthentication, the callback given to
 * Social.localUser.Authenticate, replays pending requests once sign-in succeeds. A per-user high
 * score kept in PlayerPrefs is read at sign-in, reposted if above zero, and zeroed after a
 * successful report. Ad outcomes land in s_ShowAdResult and StaticConstanc.s_PlayAdFinish.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.Advertisements;
using GooglePlayGames.BasicApi;


public class GameConfig : MonoBehaviour
{
    static GameConfig sInstance = new GameConfig();

    public static GameConfig Instance
    {
        get
        {
            return sInstance;
        }
    }
    public static string s_Print = "Start";
    public static ShowResult s_ShowAdResult;

    public static bool s_WaitShowAchievement = false;
    public static bool s_WaitShowLeaderBoard = false;
    public static bool s_WaitPostAchievement = false;
    public static bool s_WaitPostLeaderBoarding = false;
    public static string s_WaitPostAchievement_Id = string.Empty;
    public static int s_WaitLeaderBoard_Score = 0;
    public static bool s_PostLeaderBoarding = false;
    public static string s_UserId = string.Empty;
    public static bool s_CheckSignin = false;

    /// <summary>
    /// Blocks a second Authenticate while one is still pending; ProcessAuthentication clears it.
    /// </summary>
    private bool mAuthenticating = false;

    public void Authenticate()
    {
        if (mAuthenticating)
        {
            return;
        }
        mAuthenticating = true;
        s_CheckSignin = true;
        // Makes Play Games the active Social platform, so the Social calls below and the cast in
        // SignOut go to it.
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    public void ShowLeaderboardUI()
    {
        if (Authenticated)
        {
            // The wait flag is cleared only when the UI is actually shown; when not signed in
            // nothing happens and a pending flag stays set for ProcessAuthentication.
            s_WaitShowLeaderBoard = false;
            Social.ShowLeaderboardUI();
        }
    }

    public void ShowAchievementsUI()
    {
        if (Authenticated)
        {
            s_WaitShowAchievement = false;
            Social.ShowAchievementsUI();
        }
    }

    public void PostToAchievement(string achievementId)
    {
        if (Authenticated)
        {
            s_WaitPostAchievement = false;
            // Progress 100.0 marks the achievement fully unlocked; the callback only logs the
            // outcome.
            PlayGamesPlatform.Instance.ReportProgress(achievementId, 100.0, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Achievement successful!");
                }
                else
                {
                    Debug.LogWarning("Failed to Achievement.");
                }
            });

        }
        else
        {
            // Only one pending id is kept, so a later call before sign-in overwrites it and just
            // the last achievement is replayed.
            s_WaitPostAchievement = true;
            s_WaitPostAchievement_Id = achievementId;
            s_Print = "Not reporting achievement, auth = " + Authenticated;
            Debug.LogWarning("Not reporting achievement, auth = " + Authenticated);
        }
    }

    public void PostToLeaderboard(int score)
    {
        // True while a report is in flight; cleared in the callback, or at once when not signed
        // in.
        s_PostLeaderBoarding = true;
        if (Authenticated)
        {
            s_WaitPostLeaderBoarding = false;
            Social.ReportScore(score, StaticConstanc.s_GameIdLeaderBoard, (bool success) =>
            {
                s_PostLeaderBoarding = false;
                if (success)
                {
                    // Zeroing the stored score means the next sign-in finds 0 and does not post it
                    // again.
                    PlayerPrefs.SetInt(s_UserId + "HighScore", 0);
                    Debug.Log("Leaderboard successful!");
                }
                else
                {
                    Debug.LogWarning("Failed to Leaderboard.");
                }
            });
        }
        else
        {
            // Unlike achievements, no wait state is set here; a score is only replayed at sign-in
            // from the PlayerPrefs value.
            Debug.LogWarning("Not reporting score, auth = " + Authenticated);
            s_PostLeaderBoarding = false;
        }
    }

    public void SignOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    public bool Authenticated
    {
        get { return PlayGamesPlatform.Instance.localUser.authenticated; }
    }

    private void ProcessAuthentication(bool success)
    {
        // Cleared before checking success so Authenticate can be retried after either outcome.
        mAuthenticating = false;
        s_CheckSignin = false;
        if (success)
        {
            Debug.Log("Login successful!");
            s_UserId = Social.Active.localUser.id;
            // The key joins the user id and "HighScore", e.g. id "abc" reads "abcHighScore"; 0
            // when nothing is stored.
            StaticConstanc.s_HighScore = PlayerPrefs.GetInt(s_UserId + "HighScore", 0);

            if (StaticConstanc.s_HighScore > 0)
            {
                s_WaitPostLeaderBoarding = true;
                s_WaitLeaderBoard_Score = StaticConstanc.s_HighScore;
            }

            // Pending UIs are shown before pending posts; each called method checks Authenticated
            // again.
            if (s_WaitShowAchievement)
            {
                ShowAchievementsUI();
            }

            if (s_WaitShowLeaderBoard)
            {
                ShowLeaderboardUI();
            }

            if (s_WaitPostAchievement)
            {
                PostToAchievement(s_WaitPostAchievement_Id);
            }

            if (s_WaitPostLeaderBoarding)
            {
                PostToLeaderboard(s_WaitLeaderBoard_Score);
            }

        }
        else
        {
            Debug.LogWarning("Failed to sign in with Google Play Games.");
        }
    }

    public bool bCheckInitAdvertisement()
    {
        return Advertisement.isInitialized;
    }

    public void vInitAdvertisement()
    {

        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            // The second argument false turns test mode off.
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
            s_Print = "Ad Initialize";
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }

    public bool bIsReadyAdvertisement()
    {
        return Advertisement.IsReady();
    }

    public void vShowAdvertisement()
    {
        // No placement id is passed; the outcome arrives in HandleShowResult.
        Advertisement.Show(null, new ShowOptions { resultCallback = HandleShowResult });
    }

    public void HandleShowResult(ShowResult result)
    {
        // Every outcome sets s_PlayAdFinish true, so code waiting on it resumes whether the ad
        // finished, was skipped or failed; s_ShowAdResult tells which.
        s_ShowAdResult = result;
        switch (result)
        {
            case ShowResult.Finished:
                s_Print = "The ad was successfully shown.";
                StaticConstanc.s_PlayAdFinish = true;
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                StaticConstanc.s_PlayAdFinish = true;
                s_Print = "The ad was skipped before reaching the end.";
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                StaticConstanc.s_PlayAdFinish = true;
                s_Print = "The ad failed to be shown.";
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
