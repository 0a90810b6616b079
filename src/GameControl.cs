/*
 * Runs the whole game session for a snowboarding game from one object that survives scene loads.
 * Awake settles the platform, screen size and graphics level, and Start trims the item arrays for
 * the edition, plays the splash and starts ads. Update is a per-frame state machine driven by
 * status (0 in menus, 1 playing, 2 mission ended) and the menu string, which MenuControl reads. It
 * turns menus and banner ads on or off, takes pause and quit input, and ends timed missions by
 * setting medals, best scores and unlocks. SaveScore and AddAchievements then report to
 * leaderboards and achievements, while the store callbacks move storeStatus between its string
 * states. Item state lives in int arrays where 0 is not owned, 1 is owned and 10 is equipped, and
 * GamePrefs saves it through SavePrefs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

[Serializable]
public class GameControl : MonoBehaviour
{
    public string version = "290";
    public string platform = "ios";
    public string adNetwork = "AdMob";
    public bool chartboost = true;
    public bool demo;
    public bool pro = true;
    public bool lite;
    public int expack1;
    /// <summary>
    /// Game phase: 0 in menus or paused, 1 while a mission is being played (the clock runs, pause
    /// keys are checked, score and pickups count), 2 after a timed mission ends (endCounter
    /// advances).
    /// </summary>
    public int status;
    /// <summary>
    /// Name of the screen currently shown; Update, NextWinMenu and the purchase handlers switch
    /// between screens by assigning this string.
    /// </summary>
    public string menu = "splash";
    public bool showFPS = true;
    public AudioClip soundBonus;
    public int activeMission;
    public string missionBrief = "Mission 1";
    public int missionScore;
    public int missionPickups;
    public int targetScore;
    public int targetPickups;
    /// <summary>
    /// Seconds since the mission ended or since the last NextWinMenu step, since each step resets
    /// it to 0.
    /// </summary>
    public float endCounter;
    public string endMessage;
    public bool endUnlocked;
    /// <summary>
    /// 0 for no medal, 1 gold, 2 silver, 3 bronze; lower is better, and star totals add 4 minus
    /// this value, so gold counts 3 stars.
    /// </summary>
    public int endMedal;
    public string endMedalTip;
    public bool endHighest;
    public int tokens;
    /// <summary>
    /// Per-mission lock state: 0 is locked, and a win sets the next entry to 1 if it was 0.
    /// </summary>
    public int[] missions;
    /// <summary>
    /// Per-board state: 0 not owned, 1 owned, 10 equipped; updateBoard keeps exactly one entry at
    /// 10 by resetting the old active index first.
    /// </summary>
    public int[] boards;
    public int[] outfits;
    /// <summary>
    /// Per-grab state: 1 owned, and (slot + 1) * 10, so 10, 20, 30 or 40, when assigned to one of
    /// the four grab slots; indices match grabNames.
    /// </summary>
    public int[] grabs;
    public int[] scores;
    public int[] medals;
    public string backMenu = "title";
    public int activeOutfit;
    public int activeBoard;
    public int activeIntro;
    /// <summary>
    /// Grab names by slot index 0 to 3, rebuilt from the grabs codes by initGrabs and written by
    /// updateGrab.
    /// </summary>
    public string[] activeGrabs;
    public int gameSlot;
    public bool jumpCamOff = true;
    public string[] outfitNames;
    public string[] grabNames;
    public string[] missionNames;
    public string[] bonusType;
    public int[] bonusID;
    public string[] introNames;
    public int[] boardPrices;
    public int[] outfitPrices;
    public int[] grabPrices;
    public string hintMessage = string.Empty;
    /// <summary>
    /// Decremented once every frame in Update with no lower bound; showHint sets it back to 60.
    /// </summary>
    public int hintCounter;
    public int bonusStartMultiplier = 1;
    public string bonusGrab = string.Empty;
    public string missionWord = "CRAZY";
    public bool showLetters;
    public bool allGold;
    public bool soundfxOff;
    public bool musicOff;
    public bool accelOff = true;
    /// <summary>
    /// In timed missions this counts down and is clamped at 0, which triggers the mission end;
    /// otherwise it counts up from wherever it was.
    /// </summary>
    public float gameClock;
    /// <summary>
    /// True for timed missions: score accumulates and the mission ends when gameClock reaches 0.
    /// When false, the score is the largest single value reported.
    /// </summary>
    public bool clock;
    public bool onlineScoresOn;
    public int totalScore;
    public int totalStars;
    public string rank = "(OFFLINE)";
    public bool noscores = true;
    public Texture2D[] bonusTextures;
    public bool iPhoneOS3 = true;
    public int iPhoneOS = 2;
    private float infoTimer;
    private MenuControl menuControl;
    private Boarder boarder;
    public bool adShowing;
    public bool adWanted;
    private bool hideRating;
    public bool showHintThisSession = true;
    public bool retinaDisplay;
    public int bestScore;
    /// <summary>
    /// Total seconds played across sessions, stored in PlayerPrefs and increased in startMission;
    /// AddAchievements measures the play-time goals against it.
    /// </summary>
    private int elapsedtime;
    private float lastsavetime;
    private float pauseElapsedTime;
    private string appID = "Snowboard";
    private string gamecenterID = "cs_";
    public bool inverted;
    private string lastLeaderboard = "1";
    public int myWidth = 480;
    public int myHeight = 320;
    public RemoteControl remoteControl;
    public bool remoteButtonPressed;
    public string returnMenu = "title";
    private float quitTimer;
    private bool unityPaused;
    public bool mac;
    public bool android;
    public bool iAds;
    public bool inappPurchase;
    /// <summary>
    /// Cleared on the first title visit in a session, so the promo message is sent only from the
    /// second title visit on.
    /// </summary>
    private bool firstTime = true;
    public bool tvOut;
    public string uisuffix = string.Empty;
    /// <summary>
    /// Realtime of the last Chartboost interstitial shown, used to keep at least one second between
    /// shows.
    /// </summary>
    private float chartboostTimer;
    /// <summary>
    /// Quality level index 0 to 2 (at most 1 without shadow support), kept in PlayerPrefs under
    /// "graphics".
    /// </summary>
    public int graphics = 2;
    /// <summary>
    /// Set by nextScene and read by OnLevelWasLoaded to decide whether an interstitial follows the
    /// scene change.
    /// </summary>
    private bool showWhenLoaded;
    /// <summary>
    /// Flips after each Google scoreboard request so calls alternate between leaderboards and
    /// achievements.
    /// </summary>
    private bool showLeaders = true;
    /// <summary>
    /// Store product IDs, parallel to elvoniaPrice: the price for elvoniaValidProducts[i] is
    /// elvoniaPrice[i].
    /// </summary>
    public string[] elvoniaValidProducts;
    public string[] elvoniaPrice;
    /// <summary>
    /// Store state string: "none", "contacting", "ready", "buying", "error" or "disabled"; BuyItem
    /// only acts from "ready".
    /// </summary>
    public string storeStatus = "none";
    public string loginState = "none";
    /// <summary>
    /// Achievement metadata cached by GetAchievements, and null until that first returns;
    /// UnlockAchievementID searches it.
    /// </summary>
    private System.Collections.Generic.List<GPGAchievementMetadata> _achievements;

    public virtual void Awake()
    {
        // Caps rendering at 60 frames per second.
        Application.targetFrameRate = 60;
        uisuffix = string.Empty;
        if (lite)
        {
            iAds = true;
            inappPurchase = false;
        }
        else
        {
            iAds = false;
        }
        // These assignments run after the lite branch above, so they decide the final platform and
        // ad flags for the rest of the session.
        mac = false;
        android = true;
        lite = false;
        iAds = false;
        inappPurchase = false;
        print("DEVICE: " + SystemInfo.deviceModel.ToLower());
        // After this only "amazon" or "google" remain, so the platform == "ios" checks later in
        // Awake are not taken.
        if (platform != "amazon")
        {
            platform = "google";
        }
        // The Amazon build swaps Chartboost for in-app purchase and starts the store item request
        // at once.
        if (platform == "amazon")
        {
            chartboost = false;
            inappPurchase = true;
            StartAmazonIAB();
        }
        // On Mac, a 1024x640 mode wins; otherwise the last 1024-wide mode with an aspect of at
        // least 1.6 is used (1024x768 at 1.33 is skipped, 1024x600 at 1.71 is taken). If neither
        // matched, myWidth is still its default 480 and the last listed resolution is used.
        if (mac && !Application.isEditor)
        {
            bool found1024x640 = false;
            Resolution[] supported = Screen.resolutions;
            for (int resCounter = 0; resCounter < supported.Length; resCounter++)
            {
                if (supported[resCounter].width == 1024)
                {
                    if (supported[resCounter].width == 1024 && supported[resCounter].height == 640)
                    {
                        found1024x640 = true;
                    }
                    else if ((float) supported[resCounter].width / (float) supported[resCounter].height >= 1.6f)
                    {
                        myWidth = supported[resCounter].width;
                        myHeight = supported[resCounter].height;
                    }
                }
            }
            if (found1024x640)
            {
                myWidth = 1024;
                myHeight = 640;
            }
            else
            {
                if (myWidth == 480)
                {
                    int lastOne = supported.Length - 1;
                    myWidth = supported[lastOne].width;
                    myHeight = supported[lastOne].height;
                }
            }
            Screen.SetResolution(myWidth, myHeight, true);
        }
        else
        {
            // Every other platform keeps the current screen size.
            myWidth = Screen.width;
            myHeight = Screen.height;
        }
        iPhoneOS3 = true;
        iPhoneOS = 4;
        if (pro)
        {
            appID = "SnowPro";
            gamecenterID = "cspro_";
        }
        if (lite)
        {
            appID = "SnowLite";
            gamecenterID = "cslite_";
        }
        // A height of at least 640 counts as a high-density display: 960x640 gives true and
        // 480x320 gives false.
        if (Screen.height >= 640)
        {
            retinaDisplay = true;
        }
        else
        {
            retinaDisplay = false;
        }
        loginState = "none";
        if (platform == "ios")
        {
            InitSocial();
        }
        // These settings are stored as "0" or "1" strings; any stored value other than "0" means
        // the feature is off.
        soundfxOff = PlayerPrefs.GetString("soundfxOff", "0") != "0";
        musicOff = PlayerPrefs.GetString("musicOff", "0") != "0";
        accelOff = PlayerPrefs.GetString("accelOff", "0") != "0";
        // The default level is 2, but on Amazon devices whose model string contains one of the
        // listed substrings it is 0. A level already stored in PlayerPrefs overrides either
        // default.
        int startGraphics = 2;
        if (platform == "amazon")
        {
            string device = SystemInfo.deviceModel.ToLower();
            if (device.IndexOf("kfsowi") != -1 || device.IndexOf("kfjwa") != -1 || device.IndexOf("kfjwi") != -1 || device.IndexOf("kftt") != -1 || device.IndexOf("kfot") != -1 || device.IndexOf("kindle fire") != -1)
            {
                startGraphics = 0;
            }
        }
        graphics = PlayerPrefs.GetInt("graphics", startGraphics);
        // Adding 0 applies the stored level, wraps it if it is above the device cap, and sets the
        // camera rendering path.
        UpdateGraphics(0);
    }

    /// <summary>
    /// Adds howMuch and wraps to 0 once the level passes the cap, so repeated calls with 1 cycle 0,
    /// 1, 2, 0 (or 0, 1, 0 without shadow support). The result is saved, applied as the quality
    /// level, and mapped to a rendering path on Camera.main, which must exist.
    /// </summary>
    public virtual void UpdateGraphics(int howMuch)
    {
        graphics += howMuch;
        int graphicsCap = 2;
        if (!SystemInfo.supportsShadows)
        {
            graphicsCap = 1;
        }
        if (graphics > graphicsCap)
        {
            graphics = 0;
        }
        PlayerPrefs.SetInt("graphics", graphics);
        QualitySettings.SetQualityLevel(graphics);
        switch (graphics)
        {
            case 0:
            {
                // Level 0 uses vertex-lit rendering; levels 1 and 2 both use forward rendering and
                // differ only in quality level.
                Camera.main.renderingPath = RenderingPath.VertexLit;
                break;
            }
            case 1:
            {
                Camera.main.renderingPath = RenderingPath.Forward;
                break;
            }
            case 2:
            {
                Camera.main.renderingPath = RenderingPath.Forward;
                break;
            }
        }
    }

    public virtual void SendEmail()
    {
    }

    public virtual IEnumerator Start()
    {
        // Keeps this controller alive across scene loads, so its fields carry game state from the
        // title into missions and back.
        DontDestroyOnLoad(this);
        // Restores accumulated play time and starts the session timer that startMission adds to
        // elapsedtime.
        elapsedtime = PlayerPrefs.GetInt("elapsedtime", 0);
        lastsavetime = Time.realtimeSinceStartup;
        expack1 = PlayerPrefs.GetInt("expack1", 0);
        // Owning the expansion turns off Chartboost, and the empty adNetwork makes ShowAd return
        // at once, so no banners appear.
        if (expack1 == 1)
        {
            chartboost = false;
            adNetwork = string.Empty;
        }
        // On Mac only the first 13 boards and outfits are kept; each Push loop and ToBuiltin call
        // copies the prefix into a new int array, so the source arrays must hold at least that
        // many entries.
        if (mac)
        {
            UnityScript.Lang.Array bpriceList = new UnityScript.Lang.Array();
            for (int a = 0; a < 13; a++)
            {
                bpriceList.Push(boards[a]);
            }
            boards = ((int[]) bpriceList.ToBuiltin(typeof(int)));
            UnityScript.Lang.Array opriceList = new UnityScript.Lang.Array();
            for (int b = 0; b < 13; b++)
            {
                opriceList.Push(outfits[b]);
            }
            outfits = ((int[]) opriceList.ToBuiltin(typeof(int)));
        }
        else
        {
            if (lite)
            {
                // The lite edition keeps 5 missions, 4 boards, 4 outfits and 8 grabs.
                UnityScript.Lang.Array missionList = new UnityScript.Lang.Array();
                for (int c = 0; c < 5; c++)
                {
                    missionList.Push(missions[c]);
                }
                missions = ((int[]) missionList.ToBuiltin(typeof(int)));
                UnityScript.Lang.Array bList = new UnityScript.Lang.Array();
                for (int d = 0; d < 4; d++)
                {
                    bList.Push(boards[d]);
                }
                boards = ((int[]) bList.ToBuiltin(typeof(int)));
                UnityScript.Lang.Array oList = new UnityScript.Lang.Array();
                for (int e = 0; e < 4; e++)
                {
                    oList.Push(outfits[e]);
                }
                outfits = ((int[]) oList.ToBuiltin(typeof(int)));
                UnityScript.Lang.Array gList = new UnityScript.Lang.Array();
                for (int f = 0; f < 8; f++)
                {
                    gList.Push(grabs[f]);
                }
                grabs = ((int[]) gList.ToBuiltin(typeof(int)));
            }
            else
            {
                if (pro)
                {
                    // Pro counts the expansion as owned, so the loop below unlocks items from
                    // index 13.
                    expack1 = 1;
                }
                else
                {
                    // Other editions drop the last board and outfit entry, for example 20 boards
                    // become 19.
                    UnityScript.Lang.Array bpriceList1 = new UnityScript.Lang.Array();
                    for (int g = 0; g < (((Array) boards).Length - 1); g++)
                    {
                        bpriceList1.Push(boards[g]);
                    }
                    boards = ((int[]) bpriceList1.ToBuiltin(typeof(int)));
                    UnityScript.Lang.Array opriceList1 = new UnityScript.Lang.Array();
                    for (int h = 0; h < (((Array) outfits).Length - 1); h++)
                    {
                        opriceList1.Push(outfits[h]);
                    }
                    outfits = ((int[]) opriceList1.ToBuiltin(typeof(int)));
                }
                if (expack1 == 1)
                {
                    // Marks every expansion item from index 13 as owned but leaves an equipped
                    // item at 10. The loop bound comes from boards, so outfits must be at least as
                    // long as boards.
                    for (int i = 13; i < ((Array) boards).Length; i++)
                    {
                        if (boards[i] != 10)
                        {
                            boards[i] = 1;
                        }
                        if (outfits[i] != 10)
                        {
                            outfits[i] = 1;
                        }
                    }
                }
            }
        }
        infoTimer = Time.time;
        // Update, WifiRemoteGUI and the pause handlers use the MenuControl found here.
        menuControl = ((MenuControl) UnityEngine.Object.FindObjectOfType(typeof(MenuControl)));
        remoteControl = ((RemoteControl) UnityEngine.Object.FindObjectOfType(typeof(RemoteControl)));
        // After half a second the splash switches to "splash2", and an edition-specific sound
        // plays through PlaySound.
        yield return new WaitForSeconds(0.5f);
        menu = "splash2";
        if (pro)
        {
            PlaySound(((AudioClip) Resources.Load("splash_pro")));
        }
        else
        {
            PlaySound(((AudioClip) Resources.Load("splash_normal")));
        }
        // Stars per mission are 4 minus the medal for any nonzero medal: medals {1, 3, 0} give 3 +
        // 1 + 0 = 4 stars.
        totalScore = 0;
        for (int j = 0; j < scores.Length; j++)
        {
            totalScore = totalScore + scores[j];
        }
        totalStars = 0;
        for (int k = 0; k < medals.Length; k++)
        {
            if (medals[k] != 0)
            {
                totalStars = totalStars + (4 - medals[k]);
            }
        }
        // The second splash lasts three seconds before fading to the title; ads start after that.
        yield return new WaitForSeconds(3);
        FadeInOut fader = ((FadeInOut) UnityEngine.Object.FindObjectOfType(typeof(FadeInOut)));
        fader.fadeOut("title");
        iAdInitialize();
        // Banners are only for editions that are neither demo nor pro, and only when AdMob is the
        // ad network.
        if (!(demo) && !(pro))
        {
            if (adNetwork == "AdMob")
            {
                AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
                ShowAd(true);
            }
        }
        if (chartboost)
        {
            StartCoroutine_Auto(InitChartboost());
        }
    }

    /// <summary>
    /// Pro never shows Chartboost; every Chartboost path calls this first.
    /// </summary>
    public virtual void CheckChartboostOK()
    {
        if (pro)
        {
            chartboost = false;
        }
    }

    /// <summary>
    /// Starts the Chartboost SDK with the ID for the current store, waits two seconds before
    /// caching the first interstitial, then starts Unity Ads.
    /// </summary>
    public virtual IEnumerator InitChartboost()
    {
        CheckChartboostOK();
        if (chartboost)
        {
            if (platform == "amazon")
            {
                ChartboostAndroid.init("YOUR_AMAZON_CHARTBOOST_APP_ID", "YOUR_AMAZON_CHARTBOOST_APP_SIGNATURE", true);
            }
            else
            {
                ChartboostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE", true);
            }
            yield return new WaitForSeconds(2);
            ChartboostAndroid.cacheInterstitial(null);
            Advertisement.Initialize("YOUR_UNITY_ADS_APP_ID", "YOUR_UNITY_ADS_ZONE_ID");
        }
    }

    /// <summary>
    /// Shows a Unity Ads video if one is available; otherwise shows a cached Chartboost
    /// interstitial, at most once per timeBetween seconds of real time. One second later it caches
    /// the next interstitial either way.
    /// </summary>
    public virtual IEnumerator ShowInterstitial()
    {
        print("Chartboost show called");
        CheckChartboostOK();
        float timeBetween = 1f;
        if (chartboost)
        {
            if (Advertisement.availableCount > 0)
            {
                print("Unity Cloud: Show ad");
                Advertisement.Show();
            }
            else
            {
                if (ChartboostAndroid.hasCachedInterstitial(null))
                {
                    if ((Time.realtimeSinceStartup - chartboostTimer) > timeBetween)
                    {
                        chartboostTimer = Time.realtimeSinceStartup;
                        ChartboostAndroid.showInterstitial(null);
                    }
                }
            }
            yield return new WaitForSeconds(1);
            ChartboostAndroid.cacheInterstitial(null);
        }
    }

    public virtual void TrackGamePlayed()
    {
        CheckChartboostOK();
        if (chartboost)
        {
        }
    }

    public virtual void MoreApps()
    {
        Application.OpenURL("http://elvonia.example/moreapps");
    }

    public virtual void ShowAlert(string alertTitle, string alertBody)
    {
    }

    /// <summary>
    /// Banner show and hide requests pass through only when the iAds flag is set; ShowAd then
    /// decides by ad network.
    /// </summary>
    public virtual void iAdShow()
    {
        if (!iAds)
        {
            return;
        }
        ShowAd(true);
    }

    public virtual void iAdHide()
    {
        if (!iAds)
        {
            return;
        }
        ShowAd(false);
    }

    /// <summary>
    /// Without iAds the banner is marked hidden so Update's ad reconciliation starts from a known
    /// state.
    /// </summary>
    public virtual void iAdInitialize()
    {
        if (!iAds)
        {
            adShowing = false;
            return;
        }
        Debug.Log("UNITY: attempting to initialize iAds....");
    }

    /// <summary>
    /// Native visibility callback: if the banner appeared when not wanted it is hidden, and if it
    /// vanished while wanted it is requested again.
    /// </summary>
    public virtual void AdViewDidChange(bool adDidShow)
    {
        Debug.Log(("Ad visibility changed to " + adDidShow));
        adShowing = adDidShow;
        if (!adWanted && adShowing)
        {
            ShowAd(false);
        }
        if (adWanted && !adShowing)
        {
            ShowAd(true);
        }
    }

    /// <summary>
    /// Only AdMob is handled. adShowing is set at once on each call, and Update calls this only
    /// when adShowing differs from adWanted, so the banner is created or hidden once per change.
    /// </summary>
    public virtual void ShowAd(bool adOn)
    {
        if (adNetwork != "AdMob")
        {
            return;
        }
        if (adOn)
        {
            print("Show AdMob Ad");
            AdMobAndroid.createBanner(AdMobAndroidAd.phone320x50, AdMobAdPlacement.TopRight);
            adShowing = true;
        }
        else
        {
            print("Hide AdMob Ad");
            AdMobAndroid.hideBanner(true);
            adShowing = false;
        }
    }

    /// <summary>
    /// During play, opening the remote's own menu pauses the game; otherwise the remote icon stays
    /// hidden. In menus the icon shows only on title, pause, options and brief, and MenuControl is
    /// turned off while the remote menu is open so the two menus don't both take input.
    /// </summary>
    public virtual void WifiRemoteGUI()
    {
        if (status == 1)
        {
            if (WifiRemote.menu != "none")
            {
                menu = "pause";
                status = 0;
            }
            else
            {
                WifiRemote.ShowIcon(false);
            }
            return;
        }
        if ((menu == "title" || menu == "pause") || menu == "options" || menu == "brief")
        {
            WifiRemote.ShowIcon(true);
        }
        else
        {
            WifiRemote.ShowIcon(false);
        }
        if (WifiRemote.menu == "none")
        {
            menuControl.enabled = true;
        }
        else
        {
            menuControl.enabled = false;
        }
    }

    public virtual void Update()
    {
        // When this device acts as a remote controller, menus, banners and the remote icon are
        // turned off and the rest of Update is skipped, including the clock and the mission-end
        // check.
        if (remoteControl)
        {
            if (remoteControl.status == "controller")
            {
                menuControl.enabled = false;
                if (adShowing)
                {
                    ShowAd(false);
                }
                WifiRemote.ShowIcon(false);
                return;
            }
            if (remoteControl.status == "screen")
            {
                // A sleepTimeout of -1 (SleepTimeout.NeverSleep) keeps the screen awake while it
                // is the display.
                Screen.sleepTimeout = -1;
            }
        }
        if (status == 1)
        {
            // On the first playing frame after the countdown, menus and banners are turned off and
            // the screen is kept awake.
            if (menu != "countdown" && menuControl.enabled)
            {
                adWanted = false;
                menuControl.enabled = false;
                Screen.sleepTimeout = -1;
            }
            if (clock)
            {
                gameClock -= Time.deltaTime;
                if (!(gameClock >= 0))
                {
                    gameClock = 0;
                }
            }
            else
            {
                gameClock += Time.deltaTime;
            }
            // Escape, Pause or the controller Start button pauses the game. returnMenu is set
            // after menu, so it holds "pause" and a cancelled quit returns to the pause screen.
            if (Input.GetKeyDown("escape") || Input.GetKeyDown(KeyCode.Pause) || eInput.Start)
            {
                status = 0;
                menu = "pause";
                returnMenu = menu;
                if (!(menuControl.enabled))
                {
                    menuControl.enabled = true;
                }
                menuControl.mogaReady = false;
                StartCoroutine_Auto(menuControl.ResetMenu());
            }
        }
        else
        {
            if (storeStatus == "none")
            {
            }
            else
            {
                // A "contacting" store settles on the next frame out of play: "error" if no valid
                // products are known, otherwise "ready".
                if (storeStatus == "contacting")
                {
                    if (((Array) elvoniaValidProducts).Length == 0)
                    {
                        storeStatus = "error";
                    }
                    else
                    {
                        storeStatus = "ready";
                    }
                }
            }
            // Returning from play re-enables menus and hands screen sleep back to the system
            // setting (-2).
            if (!(menuControl.enabled))
            {
                menuControl.enabled = true;
                Screen.sleepTimeout = -2;
            }
            // Banners are wanted on every menu screen except the countdown and both splash
            // screens.
            if ((menu == "countdown" || menu == "splash") || menu == "splash2")
            {
                adWanted = false;
            }
            else
            {
                adWanted = true;
            }
            // Controller back buttons, accepted only while menuControl.mogaReady is set, open the
            // quit prompt from title or pause and go back to returnMenu from the quit prompt. Each
            // change starts MenuControl.MogaWait.
            if (eInput.rightPadRight || eInput.Select || eInput.Start)
            {
                if (menuControl.mogaReady)
                {
                    if (menu == "title")
                    {
                        returnMenu = menu;
                        menu = "quit";
                        StartCoroutine_Auto(menuControl.MogaWait());
                    }
                    else
                    {
                        if (menu == "pause")
                        {
                            returnMenu = menu;
                            menu = "quit";
                            StartCoroutine_Auto(menuControl.MogaWait());
                        }
                        else if (menu == "quit")
                        {
                            menu = returnMenu;
                            StartCoroutine_Auto(menuControl.MogaWait());
                        }
                    }
                }
            }
        }
        WifiRemoteGUI();
        if (adWanted)
        {
            if (!(adShowing))
            {
                ShowAd(true);
            }
        }
        else if (adShowing)
        {
            ShowAd(false);
        }
        --hintCounter;
        if (status == 2)
        {
            endCounter += Time.deltaTime;
        }
        // A timed mission ends once the clock reaches 0 during play, but not while the rider is in
        // the air, grabbing or grinding, so a trick in progress finishes first. boarder is looked
        // up in startMission, so that must have run before play.
        if ((((((clock && (gameClock == 0)) && (status == 1)) && !(boarder.myAction == "inair")) && !(boarder.myAction == "grab")) && !(boarder.myAction == "grind")))
        {
            status = 2;
            endCounter = 0;
            menu = "win";
            endMessage = string.Empty;
            StartCoroutine_Auto(menuControl.GameEnd());
            // The result starts as a win and becomes a loss for each missed target, and each miss
            // adds its own lines. For a target of 5000 and a score of 3200 the message reads "You
            // need to score: 5000\n(you scored 3200)\n".
            if ((targetScore > 0) && (missionScore < targetScore))
            {
                menu = "lose";
                endMessage = (endMessage + ("You need to score: " + targetScore + "\n(you scored " + missionScore + ")\n"));
            }
            MissionControl missionControl = ((MissionControl) UnityEngine.Object.FindObjectOfType(typeof(MissionControl)));
            if ((targetPickups > 0) && (missionPickups < targetPickups))
            {
                menu = "lose";
                endMessage = (endMessage + ("You need " + targetPickups + " " + missionControl.pickupName + "\n(you had " + missionPickups + ")\n"));
            }
            if (menu == "win")
            {
                // A win adds the mission score to tokens. With gold 10000, silver 6000 and bronze
                // 3000, a score of 7000 gives endMedal 2 and the tip "Next Star at 10000"; below
                // 3000 the medal stays 0 with an empty tip.
                tokens += missionScore;
                endMessage = string.Empty;
                endMedalTip = string.Empty;
                endMedal = 0;
                if (missionScore >= missionControl.goldScore)
                {
                    endMedal = 1;
                }
                else
                {
                    if (missionScore >= missionControl.silverScore)
                    {
                        endMedal = 2;
                        endMedalTip = "Next Star at " + missionControl.goldScore;
                    }
                    else
                    {
                        if (missionScore >= missionControl.bronzeScore)
                        {
                            endMedal = 3;
                            endMedalTip = "Next Star at " + missionControl.silverScore;
                        }
                    }
                }
                endHighest = false;
                // The stored medal comes from the best score, not this run, so a weaker run never
                // lowers it; a best below bronze leaves the old medal value unchanged.
                if (scores[activeMission] < missionScore)
                {
                    scores[activeMission] = missionScore;
                    endHighest = true;
                }
                if (scores[activeMission] >= missionControl.goldScore)
                {
                    medals[activeMission] = 1;
                }
                else
                {
                    if (scores[activeMission] >= missionControl.silverScore)
                    {
                        medals[activeMission] = 2;
                    }
                    else
                    {
                        if (scores[activeMission] >= missionControl.bronzeScore)
                        {
                            medals[activeMission] = 3;
                        }
                    }
                }
                endUnlocked = false;
                // The next mission unlocks only if it exists and is still 0; endUnlocked tells
                // NextWinMenu whether to show the unlock screen.
                int nextMission = (activeMission + 1);
                if (nextMission < missions.Length)
                {
                    if (missions[nextMission] == 0)
                    {
                        endUnlocked = true;
                        missions[nextMission] = 1;
                    }
                }
                StartCoroutine_Auto(SaveScore());
            }
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Without in-app purchase the store is marked disabled. Otherwise the Amazon event handlers
    /// are subscribed and item data is requested for both SKUs; the results arrive through the
    /// handlers below.
    /// </summary>
    public virtual void StartAmazonIAB()
    {
        if (!inappPurchase)
        {
            storeStatus = "disabled";
            return;
        }
        AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
        AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
        AmazonIAPManager.purchaseFailedEvent += amazonPurchaseFailedEvent;
        AmazonIAPManager.purchaseSuccessfulEvent += amazonPurchaseSuccessfulEvent;
        AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
        string[] skus = new string[] { "points500k", "expack1" };
        AmazonIAP.initiateItemDataRequest(skus);
    }

    public virtual void itemDataRequestFailedEvent()
    {
        Debug.Log("itemDataRequestFailedEvent");
        storeStatus = "disabled";
    }

    public virtual void itemDataRequestFinishedEvent(System.Collections.Generic.List<string> unavailableSkus, System.Collections.Generic.List<AmazonItem> availableItems)
    {
        Debug.Log((("itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count) + ", avaiable items: " + availableItems.Count));
        // The store becomes ready however many SKUs are reported unavailable.
        storeStatus = "ready";
    }

    public virtual void amazonPurchaseFailedEvent(string reason)
    {
        print(("AMAZON: purchaseFailedEvent: " + reason));
        // Failures arriving while the store is "ready", not buying, are ignored. Otherwise
        // purchaseCancelled sets the menu, and storeStatus is then set to "error" in every case,
        // even though purchaseCancelled had set it to "ready" from "buying".
        if (storeStatus == "ready")
        {
            return;
        }
        purchaseCancelled(("AMAZON purchaseFailedEvent: " + reason));
        storeStatus = "error";
        menu = "specials";
    }

    public virtual void amazonPurchaseSuccessfulEvent(AmazonReceipt receipt)
    {
        Debug.Log(("purchaseSuccessfulEvent: " + receipt.sku));
        print(((("AMAZON: purchaseSuccessfulEvent: " + receipt.sku) + " ") + storeStatus));
        UnlockPurchase(receipt.sku);
        storeStatus = "ready";
    }

    public virtual void onSdkAvailableEvent(bool debugMode)
    {
        storeStatus = "ready";
    }

    /// <summary>
    /// Matches by substring, so any product ID that contains "expack1" or "points500k" unlocks that
    /// item. The expansion is saved, every item from index 13 is owned, item 13 is equipped and
    /// MenuControl's outfit selection follows activeOutfit.
    /// </summary>
    public virtual void UnlockPurchase(string productIdentifier)
    {
        if (productIdentifier.IndexOf("expack1") != -1)
        {
            expack1 = 1;
            PlayerPrefs.SetInt("expack1", expack1);
            for (int a = 13; a < ((Array) outfits).Length; a++)
            {
                outfits[a] = 1;
                boards[a] = 1;
            }
            updateOutfit(13);
            updateBoard(13);
            MenuControl control = ((MenuControl) UnityEngine.Object.FindObjectOfType(typeof(MenuControl)));
            if (control)
            {
                control.outfitID = activeOutfit;
            }
            menu = "outfits";
            PlaySound(((AudioClip) Resources.Load("FANFLUTE")));
        }
        if (productIdentifier.IndexOf("points500k") != -1)
        {
            tokens += 500000;
            SavePrefs();
            menu = "bonus";
            PlaySound(((AudioClip) Resources.Load("FANFLUTE")));
        }
    }

    /// <summary>
    /// Only a "ready" store starts a purchase, and moving to "buying" makes repeat calls do nothing
    /// until a result handler resets the status. Only the amazon platform sends a request here.
    /// </summary>
    public virtual void BuyItem(string itemID)
    {
        if (storeStatus == "ready")
        {
            storeStatus = "buying";
            if (platform == "amazon")
            {
                AmazonIAP.initiatePurchaseRequest(itemID);
            }
        }
    }

    public virtual string GetPrice(string itemID)
    {
        // An owned expansion shows "INSTALLED" whatever the store state; every other case without
        // a matching price shows "LOADING".
        if ((itemID == "expack1") && (expack1 != 0))
        {
            return "INSTALLED";
        }
        if (storeStatus == "ready")
        {
            if (((Array) elvoniaPrice).Length == 0)
            {
                return "LOADING";
            }
            for (int a = 0; a < ((Array) elvoniaValidProducts).Length; a++)
            {
                // Store product IDs are built as "com.elvonia." + appID + "." + itemID, for
                // example "com.elvonia.SnowPro.expack1". The price is taken from the same index
                // in elvoniaPrice.
                if (elvoniaValidProducts[a] == ("com.elvonia." + appID + "." + itemID))
                {
                    return elvoniaPrice[a];
                }
            }
            return "LOADING";
        }
        return "LOADING";
    }

    /// <summary>
    /// Failed and cancelled purchases follow the same rule: a purchase in progress returns the
    /// store to "ready", any other state becomes "error", and the specials screen is shown again.
    /// </summary>
    public virtual void purchaseFailed(string error)
    {
        if (storeStatus == "buying")
        {
            storeStatus = "ready";
        }
        else
        {
            storeStatus = "error";
        }
        menu = "specials";
    }

    public virtual void purchaseCancelled(string error)
    {
        if (storeStatus == "buying")
        {
            storeStatus = "ready";
        }
        else
        {
            storeStatus = "error";
        }
        menu = "specials";
    }

    /// <summary>
    /// The flag is keyed by the version string, so the rating screen appears at most once per
    /// version.
    /// </summary>
    public virtual void ShowRating()
    {
        if (PlayerPrefs.GetInt(("review" + version), 0) == 0)
        {
            menu = "rating";
            PlayerPrefs.SetInt(("review" + version), 1);
        }
    }

    /// <summary>
    /// awardID is not used; each call re-evaluates all achievement progress through
    /// AddAchievements.
    /// </summary>
    public virtual void UnlockAwards(int awardID)
    {
        AddAchievements();
    }

    /// <summary>
    /// On iOS this authenticates through Unity's Social API; on Google it subscribes to the auth
    /// events, starts Play Games Services with bottom toasts and begins sign-in, and the result
    /// arrives in the two event handlers.
    /// </summary>
    public virtual void InitSocial()
    {
        loginState = "none";
        if (platform == "ios")
        {
            Social.localUser.Authenticate(ProcessAuthentication);
        }
        if (platform == "google")
        {
            GPGManager.authenticationSucceededEvent += AuthenticationSucceededEvent;
            GPGManager.authenticationFailedEvent += AuthenticationFailedEvent;
            PlayGameServices.init("YOUR_CLIENT_ID.apps.googleusercontent.com", true, true, true);
            PlayGameServices.setToastSettings(GPGToastPlacement.Bottom);
            PlayGameServices.authenticate();
        }
    }

    public virtual void ProcessAuthentication(bool success)
    {
        if (success)
        {
            loginState = "in";
            Debug.Log("Authenticated, checking achievements");
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    public virtual void ProcessScore(bool result)
    {
        print(("GameCenter result: " + result));
    }

    /// <summary>
    /// When not signed in, this starts sign-in instead of showing anything, so the player taps
    /// again after the login succeeds.
    /// </summary>
    public virtual void ShowScoreboard()
    {
        if (loginState == "none")
        {
            InitSocial();
        }
        else if (loginState == "in")
        {
            if (platform == "ios")
            {
                Social.ShowLeaderboardUI();
            }
            if (platform == "google")
            {
                if (showLeaders)
                {
                    PlayGameServices.showLeaderboards();
                }
                else
                {
                    PlayGameServices.showAchievements();
                }
                showLeaders = !showLeaders;
            }
        }
    }

    public virtual void CheckGoogleLogin()
    {
        if (PlayGameServices.isSignedIn())
        {
            loginState = "in";
        }
        else
        {
            loginState = "none";
        }
    }

    /// <summary>
    /// After sign-in, GetAchievements runs every 5 seconds starting after 5 seconds, until it gets
    /// nonempty metadata.
    /// </summary>
    public virtual void AuthenticationSucceededEvent(string param)
    {
        loginState = "in";
        InvokeRepeating("GetAchievements", 5, 5);
    }

    public virtual void AuthenticationFailedEvent(string error)
    {
        loginState = "none";
    }

    /// <summary>
    /// Polling stops only once at least one achievement is returned; an empty list keeps the
    /// repeating invoke alive.
    /// </summary>
    public virtual void GetAchievements()
    {
        _achievements = PlayGameServices.getAllAchievementMetadata();
        int achievementsCount = _achievements.Count;
        if (achievementsCount == 0)
        {
            return;
        }
        CancelInvoke("GetAchievements");
    }

    /// <summary>
    /// Looks up the given ID in the cached metadata and unlocks it only when its state renders as
    /// the string "1"; with no cache yet nothing is unlocked.
    /// </summary>
    public virtual string UnlockAchievementID(string whichName)
    {
        string unlockMe = string.Empty;
        if (_achievements == null)
        {
            return unlockMe;
        }
        int achievementsCount = _achievements.Count;
        if (achievementsCount > 0)
        {
            for (int cnt = 0; cnt < achievementsCount; cnt++)
            {
                string testID = _achievements[cnt].achievementId;
                if (whichName == testID)
                {
                    print(("GOOGLE: check " + testID + " " + _achievements[cnt].state.ToString()));
                    if (_achievements[cnt].state.ToString() == "1")
                    {
                        unlockMe = _achievements[cnt].achievementId;
                        PlayGameServices.unlockAchievement(unlockMe, true);
                    }
                }
            }
        }
        return null;
    }

    public virtual IEnumerator SaveScore()
    {
        // Timed missions wait a second before saving, then totals are recomputed the same way as
        // in Start.
        if (clock)
        {
            yield return new WaitForSeconds(1.0f);
        }
        totalScore = 0;
        for (int a = 0; a < scores.Length; a++)
        {
            totalScore = totalScore + scores[a];
        }
        totalStars = 0;
        for (int a = 0; a < medals.Length; a++)
        {
            if (medals[a] != 0)
            {
                totalStars = totalStars + (4 - medals[a]);
            }
        }
        string slevelName = Application.loadedLevelName;
        // Free-play levels keep their own best score in PlayerPrefs under the level name plus
        // "Score", for example "grindScore", and only a higher score replaces it.
        if ((((slevelName == "freeroam") || (slevelName == "freesanta")) || (slevelName == "graveyard")) || (slevelName == "grind"))
        {
            if (missionScore > PlayerPrefs.GetInt((slevelName + "Score"), 0))
            {
                PlayerPrefs.SetInt((slevelName + "Score"), missionScore);
            }
        }
        // When signed in, a free-play level submits this run's score to its own leaderboard and
        // any other level submits totalScore; the token balance is always submitted too, then
        // achievements are re-evaluated.
        if (loginState == "in")
        {
            if (slevelName == "freeroam")
            {
                lastLeaderboard = "free_original";
                PlayGameServices.submitScore("CgkIiqzI3tocEAIQDA", missionScore);
            }
            else if (slevelName == "grind")
            {
                lastLeaderboard = "free_grind";
                PlayGameServices.submitScore("CgkIiqzI3tocEAIQDw", missionScore);
            }
            else if (slevelName == "graveyard")
            {
                lastLeaderboard = "free_graveyard";
                PlayGameServices.submitScore("CgkIiqzI3tocEAIQDg", missionScore);
            }
            else if (slevelName == "freesanta")
            {
                lastLeaderboard = "free_holidays";
                PlayGameServices.submitScore("CgkIiqzI3tocEAIQDQ", missionScore);
            }
            else
            {
                lastLeaderboard = "1";
                PlayGameServices.submitScore("CgkIiqzI3tocEAIQCw", totalScore);
            }
            PlayGameServices.submitScore("CgkIiqzI3tocEAIQEA", tokens);
            AddAchievements();
        }
    }

    public virtual void UnlockAchievementGoogle(string whichID)
    {
        UnlockAchievementID(whichID);
    }

    /// <summary>
    /// Each goal is value / target * 100, clamped to 0 to 100 and truncated; 12 stars against 30
    /// gives 40. iOS reports the partial percentage, while Google unlocks an achievement only once
    /// it reaches 100. Nothing is reported unless signed in.
    /// </summary>
    public virtual void AddAchievements()
    {
        if (loginState != "in")
        {
            return;
        }
        int percent = 0;
        float num = totalStars;
        // Lite has a single star goal of 15; other editions have goals of 30, 60 and 90 stars.
        if (lite)
        {
            percent = ((int) Mathf.Clamp(((num / 15) * 100), 0, 100));
            Social.ReportProgress((gamecenterID + "3star10"), percent, ProcessScore);
        }
        else
        {
            percent = ((int) Mathf.Clamp(((num / 30) * 100), 0, 100));
            if (platform == "ios")
            {
                Social.ReportProgress((gamecenterID + "3star10"), percent, ProcessScore);
            }
            else if (platform == "google" && percent >= 100)
            {
                UnlockAchievementGoogle("CgkIiqzI3tocEAIQAQ");
            }
            percent = ((int) Mathf.Clamp(((num / 60) * 100), 0, 100));
            if (platform == "ios")
            {
                Social.ReportProgress((gamecenterID + "3star20"), percent, ProcessScore);
            }
            else if (platform == "google" && percent >= 100)
            {
                UnlockAchievementGoogle("CgkIiqzI3tocEAIQAg");
            }
            percent = ((int) Mathf.Clamp(((num / 90) * 100), 0, 100));
            if (platform == "ios")
            {
                Social.ReportProgress((gamecenterID + "3star30"), percent, ProcessScore);
            }
            else if (platform == "google" && percent >= 100)
            {
                UnlockAchievementGoogle("CgkIiqzI3tocEAIQAw");
            }
        }
        // The play-time goals are 3600, 18000 and 36000 seconds of elapsedtime, that is 1, 5 and
        // 10 hours.
        percent = ((int) Mathf.Clamp(((elapsedtime / 3600f) * 100), 0, 100));
        if (platform == "ios")
        {
            Social.ReportProgress((gamecenterID + "time1"), percent, ProcessScore);
        }
        else if (platform == "google" && percent >= 100)
        {
            UnlockAchievementGoogle("CgkIiqzI3tocEAIQCA");
        }
        percent = ((int) Mathf.Clamp(((elapsedtime / 18000f) * 100), 0, 100));
        if (platform == "ios")
        {
            Social.ReportProgress((gamecenterID + "time2"), percent, ProcessScore);
        }
        else if (platform == "google" && percent >= 100)
        {
            UnlockAchievementGoogle("CgkIiqzI3tocEAIQCQ");
        }
        percent = ((int) Mathf.Clamp(((elapsedtime / 36000f) * 100), 0, 100));
        if (platform == "ios")
        {
            Social.ReportProgress((gamecenterID + "time3"), percent, ProcessScore);
        }
        else if (platform == "google" && percent >= 100)
        {
            UnlockAchievementGoogle("CgkIiqzI3tocEAIQCg");
        }
        // The token goal is 1,000,000, so 250,000 tokens reports 25.
        percent = ((int) Mathf.Clamp(((tokens / 1000000f) * 100), 0, 100));
        if (platform == "ios")
        {
            Social.ReportProgress((gamecenterID + "tokens"), percent, ProcessScore);
        }
        else if (platform == "google" && percent >= 100)
        {
            UnlockAchievementGoogle("CgkIiqzI3tocEAIQBw");
        }
        // Counts owned or equipped items (any value above 0), skipping board 0, outfit 0 and grabs
        // 0 to 3. For example 7 boards, 6 outfits and 2 grabs give 15, which is 100% of 10, 75% of
        // 20 and 50% of 30.
        num = 0;
        for (int a = 1; a < boards.Length; a++)
        {
            if (boards[a] > 0)
            {
                num += 1;
            }
        }
        for (int a = 1; a < outfits.Length; a++)
        {
            if (outfits[a] > 0)
            {
                num += 1;
            }
        }
        for (int a = 4; a < grabs.Length; a++)
        {
            if (grabs[a] > 0)
            {
                num += 1;
            }
        }
        percent = ((int) Mathf.Clamp(((num / 10) * 100), 0, 100));
        if (platform == "ios")
        {
            Social.ReportProgress((gamecenterID + "unlock10"), percent, ProcessScore);
        }
        else if (platform == "google" && percent >= 100)
        {
            UnlockAchievementGoogle("CgkIiqzI3tocEAIQBA");
        }
        if (!lite)
        {
            percent = ((int) Mathf.Clamp(((num / 20) * 100), 0, 100));
            if (platform == "ios")
            {
                Social.ReportProgress((gamecenterID + "unlock20"), percent, ProcessScore);
            }
            else if (platform == "google" && percent >= 100)
            {
                UnlockAchievementGoogle("CgkIiqzI3tocEAIQBQ");
            }
            percent = ((int) Mathf.Clamp(((num / 30) * 100), 0, 100));
            if (platform == "ios")
            {
                Social.ReportProgress((gamecenterID + "unlock30"), percent, ProcessScore);
            }
            else if (platform == "google" && percent >= 100)
            {
                UnlockAchievementGoogle("CgkIiqzI3tocEAIQBg");
            }
        }
    }

    /// <summary>
    /// On resume during play the game lands on the pause screen, with returnMenu set to "pause" as
    /// in Update's pause path.
    /// </summary>
    public virtual void OnApplicationPause(bool pauseState)
    {
        unityPaused = pauseState;
        if (!pauseState)
        {
            if (status == 1)
            {
                status = 0;
                menu = "pause";
                returnMenu = menu;
                if (!(menuControl.enabled))
                {
                    menuControl.enabled = true;
                }
            }
        }
    }

    public virtual void ToggleMusic()
    {
        musicOff = !musicOff;
        // Written as "1" when off and "0" when on, matching how Awake reads it back; the music is
        // the AudioSource on Camera.main.
        PlayerPrefs.SetString("musicOff", ((!musicOff) ? "0" : "1"));
        if (musicOff)
        {
            Camera.main.audio.Stop();
        }
        else
        {
            Camera.main.audio.Play();
        }
    }

    public virtual void ToggleSound()
    {
        soundfxOff = !soundfxOff;
        PlayerPrefs.SetString("soundfxOff", ((!soundfxOff) ? "0" : "1"));
    }

    /// <summary>
    /// Each sound gets a temporary object parented to the main camera, destroyed after the clip's
    /// length; nothing plays while sound effects are off.
    /// </summary>
    public virtual void PlaySound(AudioClip clip)
    {
        if (soundfxOff)
        {
            return;
        }
        GameObject audioBoard = new GameObject("One shot audio");
        audioBoard.transform.position = Camera.main.transform.position;
        audioBoard.transform.parent = Camera.main.transform;
        AudioSource audioSource = ((AudioSource) audioBoard.AddComponent(typeof(AudioSource)));
        audioSource.clip = clip;
        audioSource.Play();
        UnityEngine.Object.Destroy(audioBoard, clip.length);
    }

    public virtual void PlayAudioClipPitch(AudioClip clip, float volume, float pitch)
    {
        if (soundfxOff)
        {
            return;
        }
        GameObject audioBoard = new GameObject("One shot pitch audio");
        audioBoard.transform.position = Camera.main.transform.position;
        audioBoard.transform.parent = Camera.main.transform;
        AudioSource audioSource = ((AudioSource) audioBoard.AddComponent(typeof(AudioSource)));
        audioSource.clip = clip;
        audioSource.volume = volume;
        audioSource.pitch = pitch;
        audioSource.Play();
        UnityEngine.Object.Destroy(audioBoard, clip.length);
    }

    /// <summary>
    /// True only if every medal is 1 (gold); an empty medals array also gives true.
    /// </summary>
    public virtual bool checkGold()
    {
        bool hasGold = true;
        for (int a = 0; a < medals.Length; a++)
        {
            if (medals[a] != 1)
            {
                hasGold = false;
            }
        }
        return hasGold;
    }

    /// <summary>
    /// Steps win → winMedal → winHighest → winUnlocked → winFinal. Steps with nothing to show (no
    /// medal, no new best, nothing unlocked) are skipped by recursing, and shown steps play the
    /// bonus sound. With no medal, a new best and no unlock, one call lands on winHighest and the
    /// next reaches winFinal.
    /// </summary>
    public virtual void NextWinMenu()
    {
        if (menu == "win")
        {
            endCounter = 0;
            menu = "winMedal";
            if (endMedal == 0)
            {
                NextWinMenu();
            }
            else
            {
                PlaySound(soundBonus);
            }
        }
        else
        {
            if (menu == "winMedal")
            {
                endCounter = 0;
                menu = "winHighest";
                if (!endHighest)
                {
                    NextWinMenu();
                }
                else
                {
                    PlaySound(soundBonus);
                }
            }
            else
            {
                if (menu == "winHighest")
                {
                    endCounter = 0;
                    menu = "winUnlocked";
                    if (!endUnlocked)
                    {
                        NextWinMenu();
                    }
                    else
                    {
                        PlaySound(soundBonus);
                    }
                }
                else
                {
                    menu = "winFinal";
                }
            }
        }
    }

    public virtual void startMission()
    {
        status = 0;
        Time.timeScale = 1;
        UpdateGraphics(0);
        // Adds the rounded real time since the last save to the play-time total and persists it:
        // 125.6 seconds adds 126.
        elapsedtime = ((int) (elapsedtime + Mathf.Round((Time.realtimeSinceStartup - lastsavetime))));
        PlayerPrefs.SetInt("elapsedtime", elapsedtime);
        lastsavetime = Time.realtimeSinceStartup;
        if ((Application.loadedLevelName == "title"))
        {
            AudioListener.volume = 1;
            FadeInOut fader = ((FadeInOut) UnityEngine.Object.FindObjectOfType(typeof(FadeInOut)));
            fader.fadeIn();
            // The first time every medal is gold (not in lite), board 12, outfit 12 and grab 15
            // are unlocked and the gold bonus screen is shown.
            if ((!(allGold) && checkGold()) && !(lite))
            {
                allGold = true;
                menu = "goldbonus";
                updateBoard(12);
                updateOutfit(12);
                grabs[15] = 1;
                AddAchievements();
            }
            else
            {
                // launches counts from 0, so the first launch and every tenth after it can show
                // the expansion offer when the store is ready; lite shows its own offer every
                // fifth launch. A new calendar day then overrides the menu with the daily
                // 5000-token award.
                int launches = PlayerPrefs.GetInt("launches", 0);
                if (((inappPurchase && (expack1 == 0)) && (launches % 10 == 0)) && (storeStatus == "ready"))
                {
                    menu = "expackupsell";
                }
                else
                {
                    if (lite && (launches % 5 == 0))
                    {
                        menu = "liteupsell";
                    }
                    else
                    {
                        menu = backMenu;
                    }
                }
                PlayerPrefs.SetInt("launches", (launches + 1));
                // The day is compared as a local-time MM/dd/yyyy string, so any change of date
                // counts as a new day.
                string dateString = System.DateTime.Now.ToString("MM/dd/yyyy");
                if (PlayerPrefs.GetString("lastDayPlayed") != dateString)
                {
                    PlaySound(((AudioClip) Resources.Load("FANFLUTE")));
                    print(("Awarded tokens for today: " + dateString));
                    PlayerPrefs.SetString("lastDayPlayed", dateString);
                    tokens += 5000;
                    SavePrefs();
                    menu = "dailytokens";
                }
                if (firstTime)
                {
                    firstTime = false;
                }
                else
                {
                    gameObject.SendMessage("ShowPromo", SendMessageOptions.DontRequireReceiver);
                }
            }
            showIntro();
        }
        // The best score shown during play is the mission's stored score, or the PlayerPrefs best
        // for free-play levels, and updateScore raises it live.
        bestScore = scores[activeMission];
        string levelName = Application.loadedLevelName;
        if ((((levelName == "freeroam") || (levelName == "freesanta")) || (levelName == "graveyard")) || (levelName == "grind"))
        {
            bestScore = PlayerPrefs.GetInt((levelName + "Score"), 0);
        }
        missionScore = 0;
        missionPickups = 0;
        // Update's mission-end check reads the rider action from the Boarder found here.
        boarder = ((Boarder) UnityEngine.Object.FindObjectOfType(typeof(Boarder)));
        previewOutfit(activeOutfit);
        previewBoard(activeBoard);
        initGrabs();
    }

    /// <summary>
    /// Grants the expansion the same way as the store unlock, also turns off Chartboost and
    /// banners, and shows its own screen.
    /// </summary>
    public virtual void UnlockBonusExPack()
    {
        chartboost = false;
        adNetwork = string.Empty;
        expack1 = 1;
        PlayerPrefs.SetInt("expack1", expack1);
        for (int a = 13; a < ((Array) outfits).Length; a++)
        {
            outfits[a] = 1;
            boards[a] = 1;
        }
        updateOutfit(13);
        updateBoard(13);
        PlaySound(((AudioClip) Resources.Load("FANFLUTE")));
        menu = "appoftheday";
    }

    public virtual void PromoShowing()
    {
        print("Now showing the promo!");
        menu = "none";
    }

    /// <summary>
    /// prizeID is the number of tokens the promo awarded; they are saved at once and the menu
    /// returns to title.
    /// </summary>
    public virtual void PromoDone(int prizeID)
    {
        print(("Promo finished, and " + prizeID + " tokens awarded"));
        tokens += prizeID;
        SavePrefs();
        menu = "title";
        menuControl.mogaReady = false;
    }

    /// <summary>
    /// The current slot is written before gameSlot changes so its progress is kept, then the new
    /// slot is recorded and read in, and the rider's looks are refreshed from the loaded values.
    /// </summary>
    public virtual void loadSlot(int whichSlot)
    {
        GamePrefs gamePrefs = ((GamePrefs) UnityEngine.Object.FindObjectOfType(typeof(GamePrefs)));
        if (gamePrefs)
        {
            gamePrefs.WritePrefs();
            gameSlot = whichSlot;
            gamePrefs.WriteSlot();
            gamePrefs.ReadPrefs();
        }
        previewOutfit(activeOutfit);
        previewBoard(activeBoard);
        initGrabs();
    }

    public virtual void unpause()
    {
        status = 1;
        Time.timeScale = 1;
        menu = "pause";
    }

    /// <summary>
    /// Counted only during play. Timed missions add each value; untimed ones keep the largest
    /// single value, with the medal sound when a nonzero score is beaten. For example 400 sets 400
    /// silently, 900 plays the sound and sets 900, and 300 is ignored.
    /// </summary>
    public virtual void updateScore(int howMuch)
    {
        if (status != 1)
        {
            return;
        }
        if (clock)
        {
            missionScore += howMuch;
        }
        else
        {
            if (howMuch > missionScore)
            {
                if (missionScore > 0)
                {
                    PlaySound(((AudioClip) Resources.Load("medal", typeof(AudioClip))));
                }
                missionScore = howMuch;
            }
        }
        if (missionScore > bestScore)
        {
            bestScore = missionScore;
        }
    }

    public virtual void updatePickups(int howMuch)
    {
        if (status == 1)
        {
            missionPickups += howMuch;
        }
    }

    /// <summary>
    /// Writes the slot first, then the game data; without a GamePrefs object in the scene nothing
    /// is saved.
    /// </summary>
    public virtual void SavePrefs()
    {
        GamePrefs gamePrefs = ((GamePrefs) UnityEngine.Object.FindObjectOfType(typeof(GamePrefs)));
        if (gamePrefs)
        {
            gamePrefs.WriteSlot();
            gamePrefs.WritePrefs();
        }
    }

    public virtual void nextScene(string whichScene)
    {
        SavePrefs();
        string levelName = Application.loadedLevelName;
        showWhenLoaded = false;
        // An interstitial follows the load only when moving to a different scene that is not the
        // title.
        if ((whichScene != levelName) && (whichScene != "title"))
        {
            showWhenLoaded = true;
        }
        FadeInOut fader = ((FadeInOut) UnityEngine.Object.FindObjectOfType(typeof(FadeInOut)));
        if ((Application.loadedLevelName == "title"))
        {
            iAdHide();
            fader.fadeOut(whichScene);
        }
        else
        {
            fader.fadeOut(whichScene);
        }
    }

    public virtual void OnLevelWasLoaded(int level)
    {
        if (showWhenLoaded)
        {
            StartCoroutine_Auto(ShowInterstitial());
        }
    }

    /// <summary>
    /// The price is deducted from tokens before the outfit is equipped; the award ID passed on is
    /// offset from the outfit index.
    /// </summary>
    public virtual void buyOutfit(int whichID)
    {
        tokens -= outfitPrices[whichID];
        updateOutfit(whichID);
        SavePrefs();
        UnlockAwards((44 + whichID));
    }

    /// <summary>
    /// The previously equipped outfit drops back to owned (1) before the new one is set to 10, so
    /// exactly one entry stays equipped.
    /// </summary>
    public virtual void updateOutfit(int whichID)
    {
        outfits[activeOutfit] = 1;
        activeOutfit = whichID;
        outfits[activeOutfit] = 10;
        previewOutfit(activeOutfit);
        SavePrefs();
    }

    /// <summary>
    /// Loads the texture named "outfit" plus the index, for example "outfit3", onto the rider; the
    /// intro animation index follows the outfit and replays on the title screen.
    /// </summary>
    public virtual void previewOutfit(int whichID)
    {
        GameObject snowBoarder = GameObject.Find("SnowBoarder");
        snowBoarder.renderer.material.mainTexture = ((Texture2D) Resources.Load(("outfit" + whichID), typeof(Texture2D)));
        activeIntro = whichID;
        if ((Application.loadedLevelName == "title"))
        {
            showIntro();
        }
    }

    public virtual void showIntro()
    {
        GameObject crazyBoarder = GameObject.Find("CrazyBoarder");
        crazyBoarder.animation.CrossFade(introNames[activeIntro], 0.1f);
    }

    /// <summary>
    /// A bought grab is only owned (1); updateGrab assigns it to a slot.
    /// </summary>
    public virtual void buyGrab(int whichID)
    {
        tokens -= grabPrices[whichID];
        grabs[whichID] = 1;
        SavePrefs();
        UnlockAwards((53 + whichID));
    }

    public virtual void updateGrab(int whichID, int whichSlot)
    {
        // Any grab whose name is currently in this slot goes back to plain owned (1) before the
        // new one takes the slot. grabs and grabNames share indices.
        for (int cnt = 0; cnt < grabNames.Length; cnt++)
        {
            if (grabNames[cnt] == activeGrabs[whichSlot])
            {
                grabs[cnt] = 1;
            }
        }
        activeGrabs[whichSlot] = grabNames[whichID];
        // Slot 0 stores 10 and slot 3 stores 40, the codes initGrabs reads back.
        grabs[whichID] = ((whichSlot + 1) * 10);
        SavePrefs();
    }

    public virtual void showGrab(int whichID)
    {
        GameObject crazyBoarder = GameObject.Find("CrazyBoarder");
        crazyBoarder.animation.CrossFade(grabNames[whichID], 0.5f);
    }

    public virtual void showGrabByName(string whichName)
    {
        GameObject crazyBoarder = GameObject.Find("CrazyBoarder");
        crazyBoarder.animation.CrossFade(whichName, 0.5f);
    }

    public virtual void showHint()
    {
        hintCounter = 60;
    }

    /// <summary>
    /// Rebuilds the slot names from the grab codes; a slot with no matching grab keeps the name it
    /// already had.
    /// </summary>
    public virtual void initGrabs()
    {
        for (int cnt = 0; cnt < grabs.Length; cnt++)
        {
            if (grabs[cnt] == 10)
            {
                activeGrabs[0] = grabNames[cnt];
            }
            else
            {
                if (grabs[cnt] == 20)
                {
                    activeGrabs[1] = grabNames[cnt];
                }
                else
                {
                    if (grabs[cnt] == 30)
                    {
                        activeGrabs[2] = grabNames[cnt];
                    }
                    else
                    {
                        if (grabs[cnt] == 40)
                        {
                            activeGrabs[3] = grabNames[cnt];
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works like updateOutfit: the old board drops to 1 and the new one becomes 10 before the
    /// preview and save.
    /// </summary>
    public virtual void updateBoard(int whichID)
    {
        boards[activeBoard] = 1;
        activeBoard = whichID;
        boards[activeBoard] = 10;
        previewBoard(activeBoard);
        SavePrefs();
    }

    public virtual void previewBoard(int whichID)
    {
        GameObject board = GameObject.Find("Board");
        // The texture name is "board" plus the index, for example "board12" for the gold bonus
        // board.
        board.renderer.material.mainTexture = ((Texture2D) Resources.Load(("board" + whichID), typeof(Texture2D)));
    }

    public virtual void buyBoard(int whichID)
    {
        tokens -= boardPrices[whichID];
        updateBoard(whichID);
        SavePrefs();
        UnlockAwards((31 + whichID));
    }

    /// <summary>
    /// After GamePrefs resets the stored data, the equipped board, outfit and intro return to index
    /// 0 and the previews and grab slots are rebuilt.
    /// </summary>
    public virtual void resetAll()
    {
        GamePrefs gamePrefs = ((GamePrefs) UnityEngine.Object.FindObjectOfType(typeof(GamePrefs)));
        if (gamePrefs)
        {
            gamePrefs.ResetPrefs();
        }
        activeBoard = 0;
        activeOutfit = 0;
        activeIntro = 0;
        previewOutfit(activeOutfit);
        previewBoard(activeBoard);
        initGrabs();
    }

    public virtual void unlockAll()
    {
        GamePrefs gamePrefs = ((GamePrefs) UnityEngine.Object.FindObjectOfType(typeof(GamePrefs)));
        if (gamePrefs)
        {
            gamePrefs.UnlockPrefs();
        }
    }

    public virtual void Main()
    {
    }
}
