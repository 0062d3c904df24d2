/*
 * Keeps one persistent Unity component that drives a facade for leaderboards, achievements,
 * dashboards and notifications. Awake keeps a single instance across scene loads, and Start
 * creates the shared static facade and calls Init, so the static helpers depend on Start having
 * run. OnGUI draws test buttons that each call one facade method, two of which read Java lists
 * through Android interop. The static helpers do nothing in the editor.
 */
using UnityEngine;

/// controller script to implement OpenFeint features
public class OpenFeintController : MonoBehaviour {
    private const string appName = "Roboto";
    private const string key = "YOUR_OPENFEINT_PRODUCT_KEY";
    private const string secret = "YOUR_OPENFEINT_PRODUCT_SECRET";
    private const string id = "YOUR_OPENFEINT_APP_ID";
    private static OpenFeintFacade openFeint;
    private static OpenFeintController instance;

    /// <summary>
    /// The first instance to wake becomes the shared one; any later copy destroys its whole game
    /// object.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(this);
        } else {
            Destroy(gameObject);
        }
    }

    private void Start() {
        openFeint = new OpenFeintFacade();
        Init();
    }

    private void OnGUI() {
        // While GUI.enabled the label prompts to initialize; otherwise it reports logged in,
        // initializing, or missing login data, checked in that order.
        if (GUI.Button(new Rect(10, 10, 300, 80), !GUI.enabled ? (openFeint.isUserLoggedIn () ? "OpenFeint Initialized" : openFeint.isInitialized () ? "Initializing...":"Error: Provide OpenFeint login data"):"Initialize OpenFeint")) {
            openFeint.Init (appName, key, secret, id, 1);
        }
        if (GUI.Button(new Rect(10, 110, 300, 80), "Open OpenFeint Dashboard")) {
            openFeint.OpenDashboard ();
        }
        if (GUI.Button(new Rect(10, 210, 300, 80), "In Game Notification")) {
            openFeint.InGameNotification ("Notification", string.Empty);
        }
        if (GUI.Button(new Rect(410, 10, 300, 80), "Open OpenFeint Leaderboard")) {
            openFeint.LaunchDashboardWithLeaderboardID ("696166");
        }
        
        if (GUI.Button(new Rect(410, 110, 300, 80), "Open OpenFeint Leaderboards")) {
            openFeint.LaunchLeaderboards ();
        }
        if (GUI.Button(new Rect(410, 210, 300, 80), "Open OpenFeint Achievements")) {
            openFeint.LaunchAchievements ();
        }
        if (GUI.Button(new Rect(410, 310, 300, 80), "UnlockAchievement")) {
            openFeint.UnlockAchievement (1053142);
        }
        if (GUI.Button(new Rect(10, 310, 300, 80), "GetHighScores")) {
            AndroidJavaObject leaderboardList = openFeint.GetHighScoresFromLeaderBoardId("696166");
            // Reads only element 0, and only when the list is non-null and its size is above zero.
            if(leaderboardList!=null) {
                int size = leaderboardList.Call<int>("size");
                if (size > 0) {
                    AndroidJavaObject score = leaderboardList.Call<AndroidJavaObject>("get", 0);
                    long scoreValue = score.Get<long>("score");
                    openFeint.InGameNotification("Highest score:" + scoreValue, string.Empty);
                }
            }
        }
        if (GUI.Button(new Rect(10, 410, 300, 80), "IsAchievementUnlocked")) {
            openFeint.InGameNotification("Achievement 915212 unlocked " + openFeint.IsAchievementUnlocked("915212"), string.Empty);
        }
        if (GUI.Button(new Rect(410, 410, 300, 80), "GetAchievements")) {
            AndroidJavaObject achievements = openFeint.GetAchievements();
            if (achievements != null) {
                int size = achievements.Call<int>("size");
                int locked=0;
                int unlocked=0;
                // Tallies each element by its isUnlocked field; for example, five achievements
                // with two unlocked give 3 locked and 2 unlocked.
                for (int i = 0; i < size; i++) {
                    AndroidJavaObject achievement = achievements.Call<AndroidJavaObject>("get", i);
                    bool isUnlocked=achievement.Get<bool>("isUnlocked");
                    if (isUnlocked) {
                        unlocked++;
                    } else {
                        locked++;
                    }
                }
                openFeint.InGameNotification("You have " + locked + " locked and " + unlocked + " unlocked achivements", string.Empty);
            }
        }
    }

    public static void Init () {
		// Runs only on device, and only while the facade reports neither logged in nor
		// initialized, so repeated calls do not initialize twice.
		if(!Application.isEditor && !openFeint.isUserLoggedIn() && !openFeint.isInitialized()){
			Debug.Log("---- INIT OpenFeint ----");
			openFeint.Init (appName, key, secret, id, 1);
		}
    }

    public static void ReportScore (int score, string leaderboard) {
        // Scores are submitted only on device with a logged-in user; otherwise the call is
        // silently dropped.
        if (!Application.isEditor && openFeint.isUserLoggedIn()){
			openFeint.SubmitScore (leaderboard, score);
		}
    }

    public static void ViewDashboard () {
        if (!Application.isEditor){
			openFeint.OpenDashboard ();
        }
    }
}
