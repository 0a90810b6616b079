// Stand-in for the Google Play Games plug-in (a sign-in service): signs in at once, keeps the
// achievement list that something adds to and the best score of each leaderboard, and prints
// what it does.
using System;
using System.Collections.Generic;

public enum GPGToastPlacement { Bottom }

/// <summary>state: 0 unlocked, 1 revealed, 2 hidden.</summary>
public class GPGAchievementMetadata
{
    public string achievementId;
    public int state;
}

public static class GPGManager
{
    public static event Action<string> authenticationSucceededEvent;
    public static event Action<string> authenticationFailedEvent;

    internal static void Reset()
    {
        authenticationSucceededEvent = null;
        authenticationFailedEvent = null;
    }

    internal static void SignedIn(string playerId)
    {
        authenticationSucceededEvent?.Invoke(playerId);
    }
}

public static class PlayGameServices
{
    public static List<GPGAchievementMetadata> achievements = new List<GPGAchievementMetadata>();
    public static Dictionary<string, long> scores = new Dictionary<string, long>();
    private static bool signedIn;

    internal static void Reset()
    {
        achievements.Clear();
        scores.Clear();
        signedIn = false;
        GPGManager.Reset();
    }

    public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
    {
        Console.WriteLine("Google Play Games: started");
    }

    /// <summary>
    /// The placement is ignored here, while the real plug-in uses it to place its notices.
    /// </summary>
    public static void setToastSettings(GPGToastPlacement placement)
    {
    }

    /// <summary>
    /// Sign-in succeeds within the call and raises the success event, with the id "player", before
    /// it returns; the real service signs in later.
    /// </summary>
    public static void authenticate()
    {
        signedIn = true;
        Console.WriteLine("Google Play Games: signed in");
        GPGManager.SignedIn("player");
    }

    public static bool isSignedIn()
    {
        return signedIn;
    }

    public static void showLeaderboards()
    {
        Console.WriteLine("Google Play Games: leaderboards shown");
    }

    public static void showAchievements()
    {
        Console.WriteLine("Google Play Games: achievements shown");
    }

    public static List<GPGAchievementMetadata> getAllAchievementMetadata()
    {
        return new List<GPGAchievementMetadata>(achievements);
    }

    public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
    {
        achievements.Find(a => a.achievementId == achievementId).state = 0;
        Console.WriteLine("Google Play Games: achievement " + achievementId + " unlocked");
    }

    public static void submitScore(string leaderboardId, long score)
    {
        scores[leaderboardId] = Math.Max(score, scores.GetValueOrDefault(leaderboardId));
        Console.WriteLine("Google Play Games: score " + score + " submitted to " + leaderboardId);
    }
}
