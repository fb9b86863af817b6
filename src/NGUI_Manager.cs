using UnityEngine;

/// <summary>
/// Holds the scene's UI and 3D references, grouped by screen, and the screen updates the game
/// logic asks for. Every field is filled in by the scene.
/// </summary>
public class NGUI_Manager : MonoBehaviour
{
    [System.Serializable]
    public class _3DSet
    {
        public Material hotspotMat;
        public ParticleSystem circleParticleSys;
        public ParticleSystem bonusParticleSys;
        public ParticleSystem RewardParticleSys;
        public ParticleSystem RewardParticleSysCharacter;
        public ParallaxLayer set1;
        public ParallaxLayer set2;
        public ParallaxLayer Par_set1;
        public ParallaxLayer Par_set2;
    }

    [System.Serializable]
    public class EffectsSet
    {
        public GameObject ngui_Collison_Effect;
        // Full-screen sprites, each with a TweenAlpha on the same object.
        public UISprite cameraFade;
        public TweenAlpha cameraFadeTween;
        public UISprite backgroundFlash;
        public TweenAlpha backgroundFlashTween;
    }

    [System.Serializable]
    public class GameOverSet
    {
        public UILabel bestscore_Label;
        public UILabel HighScore;
    }

    [System.Serializable]
    public class GamePlaySet
    {
        public UILabel score;
        public UILabel coin;
        public UILabel earn_Rewardlbl1;
        public UILabel earn_Rewardlbl2;
        public UILabel gift_Rewardlbl1;
        public UITweener coinTween;
        public GameObject instructionButton;
        public TweenAlpha instructionTweenAlpha;
        public Camera Maincam;
        public GameObject RewardButton;
        public GameObject VideoEarnButton;
        public GameObject CharacterUnlockButton;
        public GameObject PrizeBtn;
        public GameObject PrizeEarnBtn;
        public UITweener characterbtnTweenScale;
        public UITweener characterbtnTweenColor;
    }

    [System.Serializable]
    public class ITweenSet
    {
        public GameObject ExtraButtonSet;
    }

    [System.Serializable]
    public class MainMenuSet
    {
        public UISlider progresslider;
        public Material CircleMat;
        public UIPanel RoundHopPanel;
        public UITweener bottomMenuTween;
        public UITweener gameTitleTween;
        public UITweener scoreTween;
        public GameObject[] RadialGradient;
        public GameObject[] bg_Gradient;
    }

    [System.Serializable]
    public class OptimizationSet
    {
        public GameObject GraphicsQualityButton;
        public GameObject[] AndroidSetMinus;
        public GameObject GQ_DefaultCheckmark;
        public GameObject GQ_LowCheckmark;
    }

    [System.Serializable]
    public class PreviewCharactersSet
    {
        public GameObject window;
        public GameObject[] characters;
    }

    [System.Serializable]
    public class SettingSet
    {
        public GameObject MusicOn;
        public GameObject MusicOff;
        public GameObject soundOn;
        public GameObject soundOff;
        public GameObject RemoveAd;
    }

    [System.Serializable]
    public class WindowsSet
    {
        public GameObject progress_Window;
    }

    public _3DSet _3d = new _3DSet();
    public EffectsSet effects = new EffectsSet();
    public GameOverSet gameover = new GameOverSet();
    public GamePlaySet gameplay = new GamePlaySet();
    public ITweenSet iTweenObj = new ITweenSet();
    public MainMenuSet mainMenu = new MainMenuSet();
    public OptimizationSet optimization = new OptimizationSet();
    public PreviewCharactersSet previewCharacters = new PreviewCharactersSet();
    public SettingSet setting = new SettingSet();
    public WindowsSet windows = new WindowsSet();

    static NGUI_Manager m_instance;
    public static NGUI_Manager _instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("NGUI_Manager").AddComponent<NGUI_Manager>();
            }
            return m_instance;
        }
    }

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
    /// Each point past the score to beat is saved as the best score at once.
    /// </summary>
    public void ScoreUpdate(int score)
    {
        gameplay.score.text = score.ToString();
        if (score > GameData.scoretoBeat)
        {
            GameData.isScoreBeat = true;
            GameLogic._instance.SaveHighScore();
        }
    }

    public void CoinUpdate()
    {
        gameplay.coin.text = GameData.coinCount.ToString();
    }

    /// <summary>
    /// Tints the full-screen fade sprite and takes its alpha from `from` to `to` over duration,
    /// then back to `from`, so a fade from 0 leaves the screen clear.
    /// </summary>
    public void DoCameraFade(float duration, Color color, float from, float to)
    {
        PlayFade(effects.cameraFade, effects.cameraFadeTween, duration, color, from, to);
        CancelInvoke("CameraFadeBack");
        Invoke("CameraFadeBack", duration);
    }

    public void DoBackgroundFlash(float duration, Color color, float from, float to)
    {
        PlayFade(effects.backgroundFlash, effects.backgroundFlashTween, duration, color, from, to);
        CancelInvoke("BackgroundFlashBack");
        Invoke("BackgroundFlashBack", duration);
    }

    void PlayFade(UISprite sprite, TweenAlpha tween, float duration, Color color, float from, float to)
    {
        sprite.color = color;
        tween.from = from;
        tween.to = to;
        tween.duration = duration;
        // Forward first: ResetToBeginning starts from the end of the last direction played, and
        // the previous fade ended reversed.
        tween.PlayForward();
        tween.ResetToBeginning();
    }

    void CameraFadeBack()
    {
        effects.cameraFadeTween.PlayReverse();
    }

    void BackgroundFlashBack()
    {
        effects.backgroundFlashTween.PlayReverse();
    }

    /// <summary>
    /// The capture is scheduled on GameLogic so that RestartGame can cancel it.
    /// </summary>
    public void GameOver()
    {
        gameover.HighScore.text = GameData.normalHighScore.ToString();
        GameLogic._instance.Invoke("TakeScreenShot", 1f);
    }

    public void ResetNotification()
    {
        NGUITools.SetActiveSelf(gameplay.PrizeEarnBtn, false);
    }

    public void intitialExtraButtonTween()
    {
        NGUITools.SetActiveSelf(iTweenObj.ExtraButtonSet, true);
    }

    /// <summary>
    /// CustomCrossPromo's NoClick and YesClick set the time scale back to 1.
    /// </summary>
    public void CrossPromoPause()
    {
        Time.timeScale = 0;
    }
}
