/*
 * Runs the screens and game modes. Start either goes straight into play after a restart or shows
 * mode selection with the three saved high scores. Each mode button writes exactly one of
 * LivesRemain, UnderMin, UmissUloose and Tutorial as "Selected" and the others as "NotSelected";
 * BallScript and LevelManager read these keys. Update polls BasketBallPlayer2.isGameOver and
 * TutorialComplete, clears each one, and shows the result window or the tutorial window. Pause
 * slows time instead of stopping it, and restart and menu reset the shared statics and load a
 * scene.
 */
using System.Collections;
using UnityEngine;

public class UIManager : tk2dUIBaseDemoController
{
    public Transform UI_Home;
    public Transform UI_Mode;
    public Transform UI_GameComplete;
    public Transform UI_Pause;
    public Transform UI_Play;
    public GameObject Tute_Window;

    public TextMesh textMiss;

    public TextMesh textUnder;

    public TextMesh textLives;

    /// <summary>
    /// Set by BallScript on the 20th tutorial basket and cleared in Start and after Update handles
    /// it.
    /// </summary>
    public static bool TutorialComplete = false;

    public Transform RealPlayer;
    static int Count = 0;

    void Awake()
    {
        
    }

    void Start()
    {
        TutorialComplete = false;
        Tute_Window.SetActive(false);
        Global.CAN_SWIPE = false;
        GameObject.Find("tk2dCamera0").GetComponent<AudioController>().playMainSound();
        // OnRestart stores "True" before reloading; it is overwritten with "false" here, so the
        // next ordinary load goes to mode selection.
        if (PlayerPrefs.GetString("isRestart") == "True")
        {
            BasketBallPlayer2.isGameOver = false;
            ShowWindow(UI_Play);
            HideWindow(UI_Home);
            PlayerPrefs.SetString("isRestart", "false");
            Global.CAN_SWIPE = true;
            if (PlayerPrefs.GetString("UnderMin") == "Selected")
            {
                // Restarts the 60-second clock from the current time, as OnUnderMin does for a
                // fresh start.
                LevelManager.timer = 60;
                LevelManager.t = Time.time;
            }
            if (RealPlayer.gameObject.CompareTag("BasketBallPlayer2"))
            {
                StartCoroutine(playerIdel());
            }
        }
        else
        {
            HideWindow(UI_Home);
            ShowWindow(UI_Mode);
            AdMob.ShowBanner();
            textMiss.text = (PlayerPrefs.GetInt("textMiss", 0)).ToString();
            textUnder.text = (PlayerPrefs.GetInt("textUnder", 0)).ToString();
            textLives.text = (PlayerPrefs.GetInt("textLives", 0)).ToString();
        }
        
        // Clears the mode choices only while clearModes is set, which is true on the first start
        // and after OnMenu, so a restart keeps the chosen mode.
        Global.OnStart();
    }
    IEnumerator playerIdel()
    {yield return new WaitForSeconds(.2f);
    RealPlayer.GetComponent<Animator>().SetBool("isIdle", true);}


    void Update()
    {
        if (PlayerPrefs.GetString("UnderMin") == "Selected")
        {
            // Looks up the child by name every frame and shows the countdown only in timed mode.
            UI_Play.FindChild("Time").gameObject.SetActive(true);

        }
        else
        {
            UI_Play.FindChild("Time").gameObject.SetActive(false);
        }

        // The flag is cleared first, so the result screen and the interstitial run once each time
        // the flag is set.
        if (BasketBallPlayer2.isGameOver)
        {
            BasketBallPlayer2.isGameOver = false;
            Debug.Log("gameover" + BasketBallPlayer2.isGameOver);
            // Count rises with each game end and wraps to 0 on the fourth, but only when
            // Remove_Adds is not 1.
            Count++;
            if (PlayerPrefs.GetInt("Remove_Adds") != 1)
            {
                if (Count == 4)
                {
                    Count = 0;
                }
            }
            GameObject.Find("tk2dCamera0").GetComponent<AudioController>().StopMainSound();
            HideWindow(UI_Play);
            HideWindow(UI_Pause);
            ShowWindow(UI_GameComplete);
            Global.CAN_SWIPE = false;
            AdMob.ShowInterstitial();
         
        }
        if (TutorialComplete)
        {
            TutorialComplete = false;
            Count++;
            if (PlayerPrefs.GetInt("Remove_Adds") != 1)
            {
                if (Count == 4)
                {
                    Count = 0;
                }
            }
            GameObject.Find("tk2dCamera0").GetComponent<AudioController>().StopMainSound();
            HideWindow(UI_Play);
            HideWindow(UI_Pause);
            Tute_Window.SetActive(true);
            Global.CAN_SWIPE = false;
            
            AdMob.ShowInterstitial();
        }

        // GetKey is true on every frame the key is held; the nested checks keep Escape from
        // pausing on the home or mode screens.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (!UI_Home.gameObject.activeSelf)
            {
                if (!UI_Mode.gameObject.activeSelf)
                {
                    OnPause();
                }
            }

        }
    }

    void OnPlay()
    {

    }

    /// <summary>
    /// The four mode handlers differ only in which key gets "Selected". The keys are plain strings
    /// compared in BallScript and LevelManager, so their spelling must match.
    /// </summary>
    void OnTutorial()
    {
        GameObject.Find("tk2dCamera0").GetComponent<AudioController>().playMainSound();
        PlayerPrefs.SetString("LivesRemain", "NotSelected");
        PlayerPrefs.SetString("UnderMin", "NotSelected");
        PlayerPrefs.SetString("UmissUloose", "NotSelected");
        PlayerPrefs.SetString("Tutorial", "Selected");
        RealPlayer.GetComponent<Animator>().SetBool("isIdle", true);
        HideWindow(UI_Mode);
        ShowWindow(UI_Play);
        Global.CAN_SWIPE = true;
        AdMob.HideBanner();
    }
    void OnUmissUloose()
    {
        GameObject.Find("tk2dCamera0").GetComponent<AudioController>().playMainSound();
        PlayerPrefs.SetString("LivesRemain", "NotSelected");
        PlayerPrefs.SetString("UnderMin", "NotSelected");
        PlayerPrefs.SetString("UmissUloose", "Selected");
        PlayerPrefs.SetString("Tutorial", "NotSelected");
        RealPlayer.GetComponent<Animator>().SetBool("isIdle", true);
        HideWindow(UI_Mode);
        ShowWindow(UI_Play);
        Global.CAN_SWIPE = true;
        AdMob.HideBanner();
    }
    void OnUnderMin()
    {
        GameObject.Find("tk2dCamera0").GetComponent<AudioController>().playMainSound();
        PlayerPrefs.SetString("LivesRemain", "NotSelected");
        PlayerPrefs.SetString("UnderMin", "Selected");
        PlayerPrefs.SetString("UmissUloose", "NotSelected");
        PlayerPrefs.SetString("Tutorial", "NotSelected");
        RealPlayer.GetComponent<Animator>().SetBool("isIdle", true);
        HideWindow(UI_Mode);
        ShowWindow(UI_Play);
        Global.CAN_SWIPE = true;
        // timer and t are statics read by LevelManager.Update, and t anchors the countdown at the
        // current Time.time.
        LevelManager.timer = 60;
        LevelManager.t = Time.time;
        AdMob.HideBanner();
    }
    void OnLivesRemain()
    {
        GameObject.Find("tk2dCamera0").GetComponent<AudioController>().playMainSound();
        PlayerPrefs.SetString("LivesRemain", "Selected");
        PlayerPrefs.SetString("UnderMin", "NotSelected");
        PlayerPrefs.SetString("UmissUloose", "NotSelected");
        PlayerPrefs.SetString("Tutorial", "NotSelected");
        RealPlayer.GetComponent<Animator>().SetBool("isIdle", true);
        HideWindow(UI_Mode);
        ShowWindow(UI_Play);
        Global.CAN_SWIPE = true;
        AdMob.HideBanner();
    }

    void OnBack()
    {
        GameObject.Find("tk2dCamera0").GetComponent<AudioController>().StopMainSound();
        Application.LoadLevel(1);
    }

    void OnPause()
    {
        // A time scale of 0.001 instead of 0 lets physics and timers crawl rather than stop: one
        // second of Time.time takes about 1000 real seconds.
        Time.timeScale = 0.001f;
        ShowWindow(UI_Pause);
        HideWindow(UI_Play);
        Global.CAN_SWIPE = false;
        AdMob.ShowBanner();
    }

    void OnRestart()
    {
        Time.timeScale = 1;
        Global.CAN_SWIPE = true;
        // These statics keep their values across scene loads, so they are reset by hand before
        // reloading.
        BallScript.BallLeft = 5;
        BasketBallPlayer2.isGameOver = false;
        BallScript.scoreCount = 0;
        // Read by Start after the reload to skip mode selection.
        PlayerPrefs.SetString("isRestart", "True");
        Application.LoadLevel("BasketBallNew");
        AdMob.HideBanner();
    }

    void OnContinue()
    {
        Time.timeScale = 1;
        Global.CAN_SWIPE = true;
        ShowWindow(UI_Play);
        HideWindow(UI_Pause);
        AdMob.HideBanner();
    }

    void OnMenu()
    {
        Global.CAN_SWIPE = true;
        // Makes Global.OnStart clear the mode choices the next time UIManager starts.
        Global.clearModes = true;
        Time.timeScale = 1;
        Application.LoadLevel(1);
        BallScript.BallLeft = 5;
        BasketBallPlayer2.isGameOver = false;
        BallScript.scoreCount = 0;
        AdMob.ShowBanner();
    }
}
