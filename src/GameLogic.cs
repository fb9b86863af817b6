/*
 * Runs the round loop of a hopping game as one persistent MonoBehaviour singleton: Update cycles a
 * shared highlight colour every frame, counts ad time, and, only while a round is running, drives
 * the bonus eligibility and bonus powerup timers. StartGame and RestartGame open a round, and
 * GameOver closes it: it resets the bonus state, fires the collision listeners, and picks an
 * interstitial, an extra button or the plain menu. It then chains delayed Invoke steps that end
 * with DealyEnable reopening input. The static flags in GameData, ElementManager and
 * PlayerControll are the shared state, and the HeyZap_* callbacks feed back into the same counters
 * and Invoke chain.
 */
using UnityEngine;


public class GameLogic : MonoBehaviour {

    /// <summary>
    /// Cached across instances and created once in Start, so later Start calls reuse the same Java
    /// class handle.
    /// </summary>
    private static UnityEngine.AndroidJavaClass jc_U3dPlugin;
    private const string SDK_JAVA_CLASS = "gp.Alvara.RoundHop.UnityPlayerActivity";

    public delegate void _OnRestart();
    /// <summary>
    /// Static multicast hook fired at the start of StartGame and of RestartGame; subscribers reset
    /// their own state for a new round.
    /// </summary>
    public static _OnRestart _onRestart;

    /// <summary>
    /// While true, Update adds frame time to GameData.ADTimer; GameOver, the rewarded-video
    /// callback and the video-stopped callback all set it back to true.
    /// </summary>
    public bool isStartAdsTimer = true;

    public delegate void _DoCollision();
    public static _DoCollision doCollision;

    public delegate void _DoCollisionMatch();
    public static _DoCollisionMatch doCollisionMatch;

    public delegate void _ReverseCollison();
    public static _ReverseCollison reverseCollison;

    public delegate void _OnRenderScaleChange();
    public static _OnRenderScaleChange onRenderScaleChange;

    public delegate void _OnRenderScaleChangeNormal();
    public static _OnRenderScaleChangeNormal onRenderScaleChangeNormal;

    /// <summary>
    /// Seconds spent on the current colour pair; it rolls over once past 0.4 s and drives the Lerp
    /// factor in Update.
    /// </summary>
    float _hotSpot_Timer = 0f;
    int _hotSpotIndex = 0;
    UnityEngine.Material hotspotMat;

    private float move_Timer = 0f;
    private float ads_Timer = 0f;
    public static int RadialGradientIndex = 0;
    private int currentRandomDir = 1;

    public static int BlackSetIndex = 0;

    /// <summary>
    /// Counts up in Update until it passes GameData.BonusWaitTime, which makes the bonus eligible.
    /// StartGame seeds it at 10, so with a wait time of 14 eligibility comes about 4 s into a
    /// round.
    /// </summary>
    public static float bonus_Eligible_Timer = 0f;
    /// <summary>
    /// Remaining seconds of an active bonus powerup; GameOver puts it back to 4.
    /// </summary>
    public static float bonus_Time = 4f;
    public static bool isNGUIGameover = false;
    float scoreTimer = 0;
    static GameLogic m_instance;
    /// <summary>
    /// Lazy accessor: if no instance registered yet it builds a new GameObject with this component,
    /// whose Awake then finds m_instance already set to itself.
    /// </summary>
    public static GameLogic _instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("GameLogic").AddComponent<GameLogic>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Keeps the first instance as the singleton and destroys any later copy's GameObject, so scene
    /// reloads do not duplicate the static event handling.
    /// </summary>
    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Needs NGUI_Manager to be ready, because hotspotMat is read from it here and written every
    /// frame in Update.
    /// </summary>
    void Start()
    {
        
        Application.targetFrameRate = 60;
        hotspotMat = NGUI_Manager._instance._3d.hotspotMat;

        if (jc_U3dPlugin == null)
        {
            jc_U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
        }
        jc_U3dPlugin.CallStatic("ShowHT");
    }

   
    public static int rowprogresscount = 0;
    public static int progresscount = 0;
    public static int levelProgresscount = 0;
    public static int jumpCount = 0;
    public static int currentRow = 0;
    public static int rowRandomCounter = 0;
    public static int nextrowRandomCounter = 0;
    public static float bonusSliderFactor = 0;
    public static float bonuseSlider_TempValue = 0f;

    void Update()
    {

        // Advances the colour index every 0.4 s, wrapping to 0 at the end of GameData.BGColors, so
        // with 5 colours the index runs 0,1,2,3,4,0.
        _hotSpot_Timer += Time.deltaTime;
        if (_hotSpot_Timer > 0.4f)
        {
            _hotSpotIndex++;
            if (_hotSpotIndex == GameData.BGColors.Length)
            {
                _hotSpotIndex = 0;
            }
            _hotSpot_Timer = 0f;
        }

        // The blend target is always the next colour in the ring, so the last colour blends toward
        // the first.
        int nextColIndex = _hotSpotIndex + 1;
        if (nextColIndex == GameData.BGColors.Length)
        {
            nextColIndex = 0;
        }

        // The factor is twice the elapsed time, which Color.Lerp clamps to 0..1. At 0.2 s it is
        // 0.4, and since the timer rolls over just past 0.4 s the blend reaches about 0.8 before
        // the pair shifts.
        hotspotMat.color = Color.Lerp(GameData.BGColors[_hotSpotIndex], GameData.BGColors[nextColIndex], _hotSpot_Timer * 2);

        if (GameData.isScoreBeat)
        {
            NGUI_Manager._instance.gameover.bestscore_Label.color = hotspotMat.color;
            NGUI_Manager._instance.gameover.HighScore.color = hotspotMat.color;

        }

        // A tap on the menu, before a round starts, zeroes ads_Timer.
        if (Input.GetMouseButtonDown(0))
        {
            if (GameData.isStarted == false)
            {
                if (isStartAdsTimer == true)
                {
                    ads_Timer = 0;
                }
            }
        }

        // ADTimer keeps growing across rounds and menus; GameOver compares its whole seconds
        // against GameData.ADSeconds, and an interstitial or reward resets it.
        if (isStartAdsTimer)
        {
            GameData.ADTimer += Time.deltaTime;
        }

        // Everything below runs only during a round, so the bonus timers freeze while in the menu.
        if (GameData.isStarted == false)
        {
            return;
        }

        #region Bonus Eligible

        // Eligibility flips on once, when the timer passes the wait time; GameOver clears the flag
        // and the timer together.
        if (ElementManager.isBonusEligible == false)
        {
            bonus_Eligible_Timer += Time.deltaTime;
            if (bonus_Eligible_Timer > GameData.BonusWaitTime)
            {
                ElementManager.isBonusEligible = true;
            }
        }
        ElementManager._instance.starINSprite.color = hotspotMat.color;
        ElementManager._instance.starOUTSprite.color = hotspotMat.color;

        // The shield takes the cycling hotspot colour with an alpha argument of 100 while the
        // powerup lasts.
        if (ElementManager.isBonusPowerup)
        {
            PlayerControll._instance.shield.color = RDGlobal.Color_Alpha(hotspotMat.color, 100);
        }
        if (ElementManager.isBonusPowerup)
        {
            // Counts the powerup down from 4 s. At zero it parks the value at 100 before stopping
            // the powerup, so the countdown cannot reach zero again until GameOver restores 4.
            bonus_Time -= Time.deltaTime;
            if (bonus_Time <= 0)
            {
                bonus_Time = 100f;
                ElementManager._instance.StopBonusPowerup();
            }
        }



        #endregion

        if (GameData.isStarted)
        {
            if (Input.GetKey(KeyCode.Z))
            {
                ElementManager._instance.MakeBonusPowerup();
            }
        }

        if (GameData.isScoreBeat)
        {
            NGUI_Manager._instance.gameover.bestscore_Label.color = hotspotMat.color;
            NGUI_Manager._instance.gameover.HighScore.color = hotspotMat.color;
        }

    }

    public void StartAdsTimer()
    {
        isStartAdsTimer = true;
    }

    public void StopAdsTimer()
    {
        isStartAdsTimer = false;
    }

    public void SetiOSQuality()
    {
        Debug.Log("ipad cap is " + GameData.iOS_ipadRatina_CAP);
    }

    /// <summary>
    /// Picks a quality level from the screen's longer side and the hardware, with later checks
    /// overriding earlier ones. For example, 4 cores, 2048 MB and a 1920 px side end at
    /// android_Limit3_CAP, unless the saved graphics setting is 0, which forces the lowest cap
    /// last.
    /// </summary>
    public void SetAndroidQuality()
    {
        int height = Screen.height;
        int width = Screen.width;
        // Using the larger dimension makes the result the same in portrait and landscape; 720x1280
        // compares 1280 against the limits.
        width = Mathf.Max(height, width);



        // Thresholds are checked in ascending order, so the first limit the width falls under
        // wins; a width at or above android_Limit3 leaves CustomQualityLevel unchanged here.
        if (width < GameData.android_Limit1)
        {
            Debug.Log("Inside Limite " + GameData.android_Limit1);
            GameData.CustomQualityLevel = GameData.android_Limit1_CAP;
        }
        else if (width < GameData.android_Limit2)
        {
            Debug.Log("Inside Limite " + GameData.android_Limit2);
            GameData.CustomQualityLevel = GameData.android_Limit2_CAP;
        }
        else if (width < GameData.android_Limit3)
        {
            Debug.Log("Inside Limite " + GameData.android_Limit3);
            GameData.CustomQualityLevel = GameData.android_Limit3_CAP;
        }


        //Lowend Device set
        if (SystemInfo.processorCount <= 2 || SystemInfo.systemMemorySize <= 800)
        {
            // Two or fewer cores or at most 800 MB of memory force the lowest cap and hide the
            // quality toggle.
            GameData.CustomQualityLevel = GameData.android_LowestCap;
            NGUITools.SetActiveSelf(NGUI_Manager._instance.optimization.GraphicsQualityButton, false);
        }

        Debug.Log("Memory size is " + SystemInfo.systemMemorySize);
        Debug.Log("PCount is " + SystemInfo.processorCount);
        Debug.Log("width is " + width);

        // The high-end rule runs after the low-end one; the two cannot both match, since 4 or more
        // cores excludes 2 or fewer.
        if (SystemInfo.processorCount >= 4 && SystemInfo.systemMemorySize >= 1500 && width > 1600) //For Galaxy Tab 10.1
        {
            GameData.CustomQualityLevel = GameData.android_Limit3_CAP;
            NGUITools.SetActiveSelf(NGUI_Manager._instance.optimization.GraphicsQualityButton, false);
            
        }
        
        // A saved graphics setting of 0 is applied last, so it overrides both hardware rules.
        if (GameData.GraphicsSetting == 0)
        {
            GameData.CustomQualityLevel = GameData.android_LowestCap;
            
        }

        MyCustomQualitySet();

    }


    /// <summary>
    /// Only levels 3 and 4 change anything: they hide every object in AndroidSetMinus. Levels 0 to
    /// 2, and any other value, leave the scene as it is.
    /// </summary>
    void MyCustomQualitySet()
    {
        Debug.Log("Chossing quality " + GameData.CustomQualityLevel);
        string[] names = QualitySettings.names;

        if (GameData.CustomQualityLevel == 0)
        {

        }
        else if (GameData.CustomQualityLevel == 1)
        {

        }
        else if (GameData.CustomQualityLevel == 2)
        {

        }
        else if (GameData.CustomQualityLevel == 3)
        {
            for (int i = 0; i < NGUI_Manager._instance.optimization.AndroidSetMinus.Length; i++)
            {
                NGUITools.SetActiveSelf(NGUI_Manager._instance.optimization.AndroidSetMinus[i], false);
            }
        }
        else if (GameData.CustomQualityLevel == 4)
        {
            for (int i = 0; i < NGUI_Manager._instance.optimization.AndroidSetMinus.Length; i++)
            {
                NGUITools.SetActiveSelf(NGUI_Manager._instance.optimization.AndroidSetMinus[i], false);
            }
        }
    }

    void SetCameraSize()
    {
    }

    /// <summary>
    /// Loads saved settings into the UI at startup: music and sound toggles, the ad-removal button,
    /// coins, the score to beat, reward labels and the quality checkmarks.
    /// </summary>
    public void SetData()
    {
        // Scales the bonus wait by the global speed percentage, so a 10 s wait at speed 80 becomes
        // 8 s; each call multiplies again.
        GameData.BonusWaitTime *= GameData.Set_GlobalSpeed / 100f;
        NGUI_Manager._instance.mainMenu.CircleMat.color = new Color32(255, 255, 255, 255);

        SetCameraSize();

        // Only a stored value of 1 turns music on; any other value is treated as off. The
        // AudioManager call afterwards applies the flag just set.
        if (GameData.MusicSetting == 1)
        {
            GameData.isMusic = true;
            NGUITools.SetActiveSelf(NGUI_Manager._instance.setting.MusicOn, true);
            NGUITools.SetActiveSelf(NGUI_Manager._instance.setting.MusicOff, false);
        }
        else
        {
            GameData.isMusic = false;
            NGUITools.SetActiveSelf(NGUI_Manager._instance.setting.MusicOn, false);
            NGUITools.SetActiveSelf(NGUI_Manager._instance.setting.MusicOff, true);
        }
        AudioManager._instance.MusicChange();

        if (GameData.SoundSetting == 1)
        {
            GameData.isSound = true;
            NGUITools.SetActiveSelf(NGUI_Manager._instance.setting.soundOn, true);
            NGUITools.SetActiveSelf(NGUI_Manager._instance.setting.soundOff, false);
        }
        else
        {
            GameData.isSound = false;
            NGUITools.SetActiveSelf(NGUI_Manager._instance.setting.soundOn, false);
            NGUITools.SetActiveSelf(NGUI_Manager._instance.setting.soundOff, true);
        }
        AudioManager._instance.SoundChange();

        if (GameData.Ach_Premium == 1)
        {
            NGUITools.SetActiveSelf(NGUI_Manager._instance.setting.RemoveAd, false);
        }

        // A coin count above 500000 is reset to 0 and saved immediately.
        if (GameData.coinCount > 500000)
        {
            GameData.coinCount = 0;
            GameData.Write_Achievement_Data();
        }

        NGUI_Manager._instance.gameplay.coin.text = GameData.coinCount.ToString();

        GetScoretoBeat();
        NGUI_Manager._instance.gameover.HighScore.text = GameData.scoretoBeat.ToString();

        #region Set Reward Labels
        NGUI_Manager._instance.gameplay.earn_Rewardlbl1.text = "+" + GameData.Set_RewardPoint.ToString();
        NGUI_Manager._instance.gameplay.earn_Rewardlbl2.text = "+" + GameData.Set_RewardPoint.ToString();
        NGUI_Manager._instance.gameplay.gift_Rewardlbl1.text = "+" + GameData.Set_PrizePoint.ToString();
        #endregion

        if (GameData.GraphicsSetting == 0)
        {
            NGUITools.SetActiveSelf(NGUI_Manager._instance.optimization.GQ_DefaultCheckmark, false);
            NGUITools.SetActiveSelf(NGUI_Manager._instance.optimization.GQ_LowCheckmark, true);
        }
        else
        {
            NGUITools.SetActiveSelf(NGUI_Manager._instance.optimization.GQ_DefaultCheckmark, true);
            NGUITools.SetActiveSelf(NGUI_Manager._instance.optimization.GQ_LowCheckmark, false);
        }
    }

    /// <summary>
    /// Overwrites the stored best with the current score unconditionally, so the caller must check
    /// that the score is higher first.
    /// </summary>
    public void SaveHighScore()
    {
        GameData.normalHighScore = GameData.currentScore;
        NGUI_Manager._instance.gameover.HighScore.text = GameData.currentScore.ToString();
        GameData.WriteFastData();
    }

    /// <summary>
    /// Clears the previous round's elements, hides the extra buttons and the character preview, and
    /// restores the panel and circle alpha that ExtraButtoniTween dims.
    /// </summary>
    public void ResetGameSetup()
    {
        ElementManager._instance.DisableAll();
        NGUITools.SetActiveSelf(NGUI_Manager._instance.iTweenObj.ExtraButtonSet, false);

        NGUI_Manager._instance.mainMenu.RoundHopPanel.alpha = 1;
        NGUI_Manager._instance.mainMenu.CircleMat.color = new Color32(255, 255, 255, 255);
        NGUI_Manager._instance.previewCharacters.window.SetActive(false);

    }

    /// <summary>
    /// Starts a round from the menu: it zeroes the score, plays the menu-out tweens, shows the
    /// tutorial on first play, fires _onRestart, and then sets isStarted so Update begins running
    /// the round logic.
    /// </summary>
    public void StartGame()
    {
        ads_Timer = 0;
        // Starting at 10 rather than 0 shortens the first bonus wait by 10 seconds.
        bonus_Eligible_Timer = 10f;
        GameData.currentScore = 0;
        NGUI_Manager._instance.gameplay.score.text = GameData.currentScore.ToString();
        NGUI_Manager._instance.mainMenu.bottomMenuTween.PlayForward();
        NGUI_Manager._instance.mainMenu.gameTitleTween.PlayForward();
        NGUI_Manager._instance.mainMenu.scoreTween.PlayForward();

        AudioManager._instance.Play_Effect_PlayBtnSound();

        // With the tutorial not yet shown, the score label is hidden and the instruction button
        // fades from 0 to 1 alpha.
        if (GameData.TutorialShown == 0)
        {
            NGUI_Manager._instance.gameplay.score.enabled = false;

            NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.instructionButton, true);
            NGUI_Manager._instance.gameplay.instructionTweenAlpha.from = 0;
            NGUI_Manager._instance.gameplay.instructionTweenAlpha.to = 1;
            NGUI_Manager._instance.gameplay.instructionTweenAlpha.ResetToBeginning();
            NGUI_Manager._instance.gameplay.instructionTweenAlpha.PlayForward();
        }

        // Listeners run before ResetGameSetup and before GameData.ResetGameData, so anything they
        // set in that state can be overwritten by the reset.
        if (_onRestart != null)
        {
            _onRestart();
        }

        ResetGameSetup();
        GameData.isStarted = true;
        GameData.isScreenshotTaken = false;
        GameData.currentScreen = GameData.CurrentScreen.GamePlay;
        GameData.ResetGameData();

        NGUI_Manager._instance.gameplay.score.text = "0";
        GameData.isScoreBeat = false;
        // The target is the best score as it stood at round start; isScoreBeat starts false and
        // the colour flashing in Update waits for it to turn true.
        GameData.scoretoBeat = GameData.normalHighScore;

        CustomHeyZap.instance.HideHeyZapBanner();

    }

    public void Character_ForceExit()
    {
        Characters_cls.instance.ForceExit();
    }

    public void GetScoretoBeat()
    {
        GameData.scoretoBeat = GameData.normalHighScore;



    }

    public void TakeScreenShot()
    {
        ScreenShot.isRead = true;
    }

    /// <summary>
    /// RestartGame fires _onRestart itself and then starts the round as the Play button does, whose
    /// StartGame fires it again, so every listener runs twice on a restart.
    /// </summary>
    public void RestartGame()
    {
        if (_onRestart != null)
        {
            _onRestart();
        }

        // Drops any captured image and a pending TakeScreenShot invoke, so a screenshot from the
        // last round cannot fire into the new one.
        ScreenShot.imageBytes = null;
        CancelInvoke("TakeScreenShot");

        PlayerControll._instance.StartGame();
    }

    public void HideExtraButtons()
    {
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.instructionButton, false);
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.VideoEarnButton, false);
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.RewardButton, false);
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.CharacterUnlockButton, false);
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.PrizeBtn, false);
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.PrizeEarnBtn, false);
    }

    /// <summary>
    /// Advances GameData.currentBG_Index cyclically and leaves only that gradient active; with 4
    /// gradients the index runs 0,1,2,3,0.
    /// </summary>
    public void RandomizeBGTex()
    {
        int randomIndex = Random.Range(0, NGUI_Manager._instance.mainMenu.bg_Gradient.Length);
        GameData.currentBG_Index++;

        if (GameData.currentBG_Index == NGUI_Manager._instance.mainMenu.bg_Gradient.Length)
        {
            GameData.currentBG_Index = 0;
        }

        randomIndex = GameData.currentBG_Index;
        for (int i = 0; i < NGUI_Manager._instance.mainMenu.bg_Gradient.Length; i++)
        {
            NGUITools.SetActiveSelf(NGUI_Manager._instance.mainMenu.bg_Gradient[i], false);
        }
        NGUITools.SetActiveSelf(NGUI_Manager._instance.mainMenu.bg_Gradient[randomIndex], true);
    }
    public void GenerateBlackSet()
    {
    }

    public void ResetGame()
    {

    }

    /// <summary>
    /// Shows the collision effect at the character and fires doCollisionMatch, which has no null
    /// check, so a listener must be subscribed before this runs.
    /// </summary>
    public void PlayCollisonEffect()
    {
        NGUITools.SetActiveSelf(NGUI_Manager._instance.effects.ngui_Collison_Effect, true);
        doCollisionMatch();
        NGUI_Manager._instance.effects.ngui_Collison_Effect.transform.position = PlayerControll._instance.CharacterParent.transform.position;
    }

    /// <summary>
    /// Last step of each game-over chain; it runs 0.01 s after DealyGameOver3, so a new start is
    /// allowed only after the stuck element is reborn.
    /// </summary>
    void DealyEnable()
    {
        PlayerControll.isStartAvaiable = true;
    }

    /// <summary>
    /// Requires RoundElement.currentStuckElement to be set by the time the delayed chain reaches
    /// this call.
    /// </summary>
    public void DealyGameOver3()
    {
        RoundElement.currentStuckElement.ReBirth();
    }

    public void DealyGameover2()
    {
        NGUI_Manager._instance.mainMenu.bottomMenuTween.PlayReverse();
    }

    /// <summary>
    /// Runs 0.75 s after GameOver: it replays the character fade tween and fires reverseCollison,
    /// which also needs a subscriber.
    /// </summary>
    public void DealyGameOver()
    {
        PlayerControll._instance.charcterTweenAlpha.ResetToBeginning();
        PlayerControll._instance.charcterTweenAlpha.PlayForward();
        reverseCollison();
    }


    /// <summary>
    /// Ends a round. It cycles the menu background, stops the player and the bonus, and plays the
    /// hit effect and camera shake. It then updates counters and saves, and chooses what follows:
    /// an interstitial after 2.1 s, an extra button, or the plain menu chain.
    /// </summary>
    public void GameOver()
    {
        // Steps through the radial gradients with wraparound; with 3 of them the index goes 2,
        // then 3, which wraps to 0.
        RadialGradientIndex++;
        if (RadialGradientIndex == NGUI_Manager._instance.mainMenu.RadialGradient.Length)
        {
            RadialGradientIndex = 0;
        }

        for (int i = 0; i < NGUI_Manager._instance.mainMenu.RadialGradient.Length; i++)
        {
            NGUI_Manager._instance.mainMenu.RadialGradient[i].SetActive(false);
        }
        NGUI_Manager._instance.mainMenu.RadialGradient[RadialGradientIndex].SetActive(true);

        PlayerControll._instance.playerMotion.enabled = false;
        PlayerControll._instance.bonusTrailParticle.SetActive(false);

        // Cancels the element manager's pending invokes so no spawns from the ended round fire in
        // the menu.
        ElementManager._instance.CancelAllInvoke();

        ElementManager.isBonusEligible = false;
        ElementManager.isBonusPowerup = false;
        // Restores both bonus timers to their fresh values so the next round starts its bonus
        // logic from scratch.
        bonus_Eligible_Timer = 0;
        bonus_Time = 4;



        NGUI_Manager._instance.mainMenu.gameTitleTween.PlayReverse();
        NGUI_Manager._instance.mainMenu.scoreTween.PlayReverse();
        Invoke("DealyGameOver", 0.75f);

        // Stops the selected character's leg tweens and zeroes their rotation, so the legs do not
        // freeze mid-swing.
        PlayerControll._instance.characters[Characters_cls.currentSelected].Leg1Tween.enabled = false;
        PlayerControll._instance.characters[Characters_cls.currentSelected].Leg2Tween.enabled = false;
        PlayerControll._instance.characters[Characters_cls.currentSelected].Leg1Tween.transform.localRotation = Quaternion.identity;
        PlayerControll._instance.characters[Characters_cls.currentSelected].Leg2Tween.transform.localRotation = Quaternion.identity;


        NGUITools.SetActiveSelf(NGUI_Manager._instance.effects.ngui_Collison_Effect, true);
        doCollision();
        NGUI_Manager._instance.effects.ngui_Collison_Effect.transform.position = PlayerControll._instance.CharacterParent.transform.position;


        // Cleared before the counters and checks below, so Update stops the round logic on the
        // next frame.
        GameData.isStarted = false;

        iTween.ShakeRotation(NGUI_Manager._instance.gameplay.Maincam.gameObject, new Vector3(0.0f, 0.0f, 4.0f), 0.6f);
        iTween.ShakePosition(NGUI_Manager._instance.gameplay.Maincam.gameObject, new Vector3(Random.Range(0.02f, 0.06f), Random.Range(0.02f, 0.06f), 0.0f), 0.3f);

        GameData.isHelpProgress = false;
        Characters_cls.instance.CheckForUnlock();
        GameData.currentScreen = GameData.CurrentScreen.MainMenu;

        GameData.Write_Achievement_Data();
        GameData.gameover_Count++;
        GameData.video_Count++;
        GameData.prize_Count++;
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.RewardButton, false);
        NGUI_Manager._instance.ResetNotification();

        GameData.isinitStarted = false;
        GameData.isStarted = false;

        if (GameData.isScoreBeat)
        {
            AudioManager._instance.Play_Effect_NewRecord();
        }

        DelayNGUIGameover();

        bool ADShowing = false;

        // Counter_AD counts game overs since the last interstitial or reward; both HeyZap
        // callbacks that reset it set it to 0.
        GameData.Counter_AD++;
        bool collision = false;


        // Method 1 spaces interstitials by time, and any other value spaces them by game-over
        // count. Premium players never get one, and the ad must report as available.
        if (GameData.ADMethod == 1)
        {
            // The cast truncates, so an ADTimer of 30.9 counts as 30 and must be above ADSeconds.
            if ((int)GameData.ADTimer > GameData.ADSeconds && CustomHeyZap.instance.isHeyZapInterstitalAvaialble() == true && GameData.Ach_Premium != 1)
            {
                ADShowing = true;
                Invoke("ShowDealyAd", 2.1f);
                collision = true;
            }
        }
        else
        {
            if (GameData.Counter_AD >= GameData.ADCount && CustomHeyZap.instance.isHeyZapInterstitalAvaialble() == true && GameData.Ach_Premium != 1)
            {
                ADShowing = true;
                Invoke("ShowDealyAd", 2.1f);
                collision = true;
            }
        }


       
        // Extra buttons follow a priority: rewarded video, then character unlock, then prize. Only
        // the first that applies is shown, after hiding the others.
        if (GameData.video_Count >= GameData.ADVideoCount && CustomHeyZap.instance.isHeyZapRewardedVideoAvaialble() == true)
        {
            GameData.video_Count = 0;
            HideExtraButtons();
            NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.VideoEarnButton, true);

            if (ADShowing == false)
            {
                // With no interstitial pending, ExtraButtoniTween fires at 0.75 s and MenuiTween
                // at 1.0 s, whose own delays put the menu steps at 1.5, 1.8 and 1.81 s.
                Invoke("MenuiTween", 1.0f);

                Invoke("ExtraButtoniTween", 0.75f);

            }
            else
            {
                // While an interstitial is pending, the button is only flagged, and
                // HeyZap_InterstitialFinished brings it in after the ad closes.
                GameData.isExtratoShow = true;
            }
        }
        else if (Characters_cls.instance.isUnlockAvailable() == true)
        {
            HideExtraButtons();
            NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.CharacterUnlockButton, true);
            if (ADShowing == false)
            {
                Invoke("MenuiTween", 1.0f);

                Invoke("ExtraButtoniTween", 0.75f);

            }
            else
            {
                GameData.isExtratoShow = true;
            }
        }
        else if (GameData.prize_Count >= GameData.Set_PrizeCount || (GameData.SurPrizeGift == 0 && GameData.gameover_Count >= 2))
        {
            // Random.Range with ints excludes the upper bound, so this is 0 or 1, an even chance
            // of the base prize or 5 more.
            int randomPrice = Random.Range(0, 2);
            if (randomPrice == 0)
            {
                GameData.currentPrice = GameData.Set_PrizePoint;
            }
            else
            {
                GameData.currentPrice = GameData.Set_PrizePoint + 5;
            }
            NGUI_Manager._instance.gameplay.gift_Rewardlbl1.text = "+" + GameData.currentPrice.ToString();
            HideExtraButtons();
            NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.PrizeBtn, true);
            if (ADShowing == false)
            {
                Invoke("MenuiTween", 1.0f);

                Invoke("ExtraButtoniTween", 0.75f);

            }
            else
            {
                GameData.isExtratoShow = true;
            }
        }
        else if (ADShowing == false)
        {
            // Plain menu path with no ad and no extra button: the same three steps as MenuiTween,
            // on a fixed schedule of 1.27, 1.72 and 1.73 s.
            Invoke("DealyGameover2", 1.27f);
            Invoke("DealyGameOver3", 1.72f);
            Invoke("DealyEnable", 1.73f);


        }

        // Ad time counting resumes after every game over.
        isStartAdsTimer = true;

        ads_Timer = 0;




        // A banner shows only for non-premium players with banners enabled, and only when no
        // interstitial was scheduled this game over.
        if (GameData.Ach_Premium != 1 && GameData.ADBanner != 0)
        {
            if (collision == false)
            {
                CustomHeyZap.instance.ShowHeyZapBanner();
            }
        }

    }

    void DelayNGUIGameover()
    {
        NGUI_Manager._instance.GameOver();
    }

    /// <summary>
    /// Plays a ping, dims the title panel and the circle to near-transparent, and starts the
    /// extra-button tween; ResetGameSetup restores the alpha.
    /// </summary>
    void ExtraButtoniTween()
    {
        Debug.Log("Callign Extra button");
        AudioManager._instance.Play_Effect_ReceivePing();
        NGUI_Manager._instance.mainMenu.RoundHopPanel.alpha = 0.04f;
        NGUI_Manager._instance.mainMenu.CircleMat.color = new Color32(255, 255, 255, 10);
        NGUI_Manager._instance.intitialExtraButtonTween();

    }

    /// <summary>
    /// Schedules the menu return relative to when it runs: bottom menu back at +0.5 s, rebirth at
    /// +0.8 s, input reopened at +0.81 s.
    /// </summary>
    void MenuiTween()
    {
        Invoke("DealyGameover2", 0.5f);


        Invoke("DealyGameOver3", 0.8f);
        Invoke("DealyEnable", 0.81f);
    }

    /// <summary>
    /// Unlocks a random character via Characters_cls and shows it in the preview window. It then
    /// activates only the in-game model at Characters_cls.currentSelected and rebuilds the player
    /// body.
    /// </summary>
    public void GiveUnlockRandom()
    {
        AudioManager._instance.Play_Effect_CharacterUnlock();
        NGUI_Manager._instance._3d.RewardParticleSys.gameObject.SetActive(true);
        NGUI_Manager._instance._3d.RewardParticleSys.transform.position = new Vector3(0.1f, 5, 0);

        NGUI_Manager._instance._3d.RewardParticleSys.Play(true);
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.CharacterUnlockButton, false);

        // The returned index picks the preview object, so it must be in range of
        // previewCharacters.characters.
        int index = Characters_cls.instance.FindRandomCharacter();
        NGUI_Manager._instance.previewCharacters.window.SetActive(true);
        for (int i = 0; i < NGUI_Manager._instance.previewCharacters.characters.Length; i++)
        {
            NGUI_Manager._instance.previewCharacters.characters[i].SetActive(false);
        }

        NGUI_Manager._instance.previewCharacters.characters[index].SetActive(true);

        NGUI_Manager._instance.gameplay.characterbtnTweenScale.enabled = true;
        NGUI_Manager._instance.gameplay.characterbtnTweenColor.enabled = true;




        // All in-game models are hidden first, so exactly one stays active afterwards.
        for (int i = 0; i < Characters_cls.instance.characters_InGame.Length; i++)
        {
            NGUITools.SetActiveSelf(Characters_cls.instance.characters_InGame[i].gameObject, false);
        }

        NGUITools.SetActiveSelf(Characters_cls.instance.characters_InGame[Characters_cls.currentSelected].gameObject, true);

        PlayerControll._instance.SetCharacterBody();
    }

    /// <summary>
    /// Ignored during a round. Otherwise it adds the price picked at game over to the coins, resets
    /// the prize counter and marks the surprise gift as taken, so the second-game-over rule stops
    /// applying.
    /// </summary>
    public void GivePrize()
    {

        if (GameData.isStarted == true)
        {
            return;
        }

        GameData.prize_Count = 0;
        AudioManager._instance.Play_Effect_VideoSuccess();
        GameData.coinCount += GameData.currentPrice;
        GameData.SurPrizeGift = 1;
        Characters_cls.instance.CheckForUnlock();
        GameData.Write_Achievement_Data();
        NGUI_Manager._instance.gameplay.coin.text = GameData.coinCount.ToString();
        NGUI_Manager._instance.gameplay.coinTween.ResetToBeginning();
        NGUI_Manager._instance.gameplay.coinTween.PlayForward();
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.PrizeEarnBtn, true);
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.PrizeBtn, false);

        NGUI_Manager._instance._3d.RewardParticleSysCharacter.gameObject.SetActive(true);
        NGUI_Manager._instance._3d.RewardParticleSysCharacter.transform.position = Vector3.zero;

        NGUI_Manager._instance._3d.RewardParticleSysCharacter.Play(true);
    }

    /// <summary>
    /// Rewarded-video payout, ignored while a round runs. It adds Set_RewardPoint coins, and zeroes
    /// both interstitial counters, so the next interstitial waits a full cycle again.
    /// </summary>
    public void HeyZap_GiveReward(string str)
    {

        if (GameData.isStarted == true)
        {
            return;
        }
        AudioManager._instance.ResumeGameClip();
        AudioManager._instance.Play_Effect_VideoSuccess();
        GameData.Counter_AD = 0;
        GameData.ADTimer = 0f;
        GameData.coinCount += GameData.Set_RewardPoint;
        Characters_cls.instance.CheckForUnlock();
        GameData.Write_Achievement_Data();
        NGUI_Manager._instance.gameplay.coin.text = GameData.coinCount.ToString();
        NGUI_Manager._instance.gameplay.coinTween.ResetToBeginning();
        NGUI_Manager._instance.gameplay.coinTween.PlayForward();
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.RewardButton, true);
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.VideoEarnButton, false);

        NGUI_Manager._instance._3d.RewardParticleSysCharacter.gameObject.SetActive(true);
        NGUI_Manager._instance._3d.RewardParticleSysCharacter.transform.position = Vector3.zero;

        NGUI_Manager._instance._3d.RewardParticleSysCharacter.Play(true);
        isStartAdsTimer = true;
    }

    /// <summary>
    /// Defers the finish handling by 0.1 s instead of running it inside the ad callback.
    /// </summary>
    public void Delay_show_InterstitialFinished()
    {
        Invoke("HeyZap_InterstitialFinished", 0.1f);
    }

    /// <summary>
    /// After an interstitial, a flagged extra button comes in at 0.02 s with the menu at 1.0 s;
    /// otherwise the buttons are hidden and the menu chain starts right away.
    /// </summary>
    public void HeyZap_InterstitialFinished()
    {
        if (GameData.isExtratoShow == true)
        {
            Invoke("MenuiTween", 1.0f);
            Invoke("ExtraButtoniTween", 0.02f);
        }

        else
        {
            HideExtraButtons();
            MenuiTween();
        }
    }

    public void HeyZap_VideoStarted()
    {

    }

    /// <summary>
    /// Hides the video button and resumes game audio and ad timing when a video stops.
    /// </summary>
    public void HeyZap_VideoStopped()
    {
        NGUITools.SetActiveSelf(NGUI_Manager._instance.gameplay.VideoEarnButton, false);
        AudioManager._instance.ResumeGameClip();
        isStartAdsTimer = true;

    }


    /// <summary>
    /// Audio pauses while the ad plays audio and resumes in HeyZap_AudioFinished.
    /// </summary>
    public void HeyZap_AudioStarted()
    {
        AudioManager._instance.PauseGameClip();
    }

    public void HeyZap_AudioFinished()
    {
        AudioManager._instance.ResumeGameClip();
    }

    /// <summary>
    /// Zeroes both interstitial counters as soon as an ad shows, so the time and count spacing
    /// restart from then.
    /// </summary>
    public void Heyzap_Showing_Interstital()
    {
        GameData.Counter_AD = 0;
        GameData.ADTimer = 0f;
    }

    /// <summary>
    /// Premium status is checked again when the 2.1 s delay expires.
    /// </summary>
    public void ShowDealyAd()
    {
        Debug.Log("Shwoing ad now");
        if (GameData.Ach_Premium != 1)
        {
            CustomHeyZap.instance.ShowHeyZapInterstital();
        }

    }

}
