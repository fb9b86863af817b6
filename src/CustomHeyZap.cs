/*
 * Wraps a Java class's static methods for showing and hiding banner, interstitial and
 * rewarded-video ads, and creates that class lazily in each method on first use. GameData flags
 * gate the calls: Ach_Premium equal to 1 blocks banners and interstitials, and ADBanner equal to 0
 * blocks banners. The instance getter together with Awake keeps a single object alive across scene
 * loads.
 */
using UnityEngine;
public class CustomHeyZap : MonoBehaviour
{
    public static bool isBannerLoaded = false;
    private static CustomHeyZap m_instance;
    private const string SDK_JAVA_CLASS = "gp.Alvara.RoundHop.UnityPlayerActivity";
    private static AndroidJavaClass jc_U3dPlugin;

    public static CustomHeyZap instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("CustomHeyZap").AddComponent<CustomHeyZap>();
            }

            return m_instance;
        }
    }

    void ShowSuite()
    {
        if (GameData.Set_TrailEffect == 23)
        {
        }
    }
    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }

        else
        {
            if (this != m_instance)
                Destroy(this.gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Hides the banner when the player has premium or banners are switched off.
    /// </summary>
    public void CustomAwake()
    {
        if (GameData.Ach_Premium == 1 || GameData.ADBanner == 0)
        {
            HideHeyZapBanner();
        }
    }
    public bool isHeyZapRewardedVideoAvaialble()
    {
        if (jc_U3dPlugin == null)
        {
            jc_U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
        }
        return jc_U3dPlugin.CallStatic<bool>("mediaAvaialble");
    }
    public bool isHeyZapInterstitalAvaialble()
    {
        if (jc_U3dPlugin == null)
        {
            jc_U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
        }
        return jc_U3dPlugin.CallStatic<bool>("interstitalAvaialble");
    }

    public void fetchHeyZapRewardedVideo()
    {
        if (GameData.ADVideoCount == 777)
        {
            return;
        }
    }


    public void fetchInterstitalAD()
    {
        if (GameData.ADSeconds == 777)
        {
            return;
        }
    }

    public void fetchBanner()
    {
    }

    /// <summary>
    /// Does nothing while GameData.isStarted is true, and also when no video is available.
    /// Otherwise it pauses game audio, hides the extra buttons and stops the ads timer. It then
    /// schedules resumeGameClip by name 20 seconds later to bring the audio back.
    /// </summary>
    public void ShowHeyZapRewarededVideoAd()
    {
        if (GameData.isStarted)
        {
            return;
        }
        Debug.Log("Inside showing heyzap");
        if (isHeyZapRewardedVideoAvaialble())
        {
            AudioManager._instance.PauseGameClip();
            GameLogic._instance.HideExtraButtons();
            GameLogic._instance.isStartAdsTimer = false;
            Invoke("resumeGameClip", 20);


            if (jc_U3dPlugin == null)
            {
                jc_U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
            }
            jc_U3dPlugin.CallStatic("showMedia");

        }
    }
    public void resumeGameClip()
    {
        AudioManager._instance.ResumeGameClip();
    }
    public void ShowHeyZapInterstital()
    {
        // The ad timer and counter are reset before the premium check, so they restart even when
        // no interstitial is shown.
        GameData.ADTimer = 0f;
        GameData.Counter_AD = 0;
        if (GameData.Ach_Premium == 1 || GameData.ADSeconds == 77)
            return;
        // BannerLife is set to 1 and saved the first time this runs.
        if (GameData.BannerLife == 0)
        {
            GameData.BannerLife = 1;
            GameData.WriteFastData();
        }
        GameLogic._instance.Delay_show_InterstitialFinished();

        if (jc_U3dPlugin == null)
        {
            jc_U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
        }
        jc_U3dPlugin.CallStatic("showInterstitial");
    }

    /// <summary>
    /// Uses the same gating as ShowHeyZapInterstital, but skips the counter reset and the
    /// BannerLife and GameLogic bookkeeping.
    /// </summary>
    public void ShowHeyZapTimeInterstital()
    {
        if (GameData.Ach_Premium == 1 || GameData.ADSeconds == 77)
            return;

        if (jc_U3dPlugin == null)
        {
            jc_U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
        }
        jc_U3dPlugin.CallStatic("showInterstitial");
    }

    public void ShowHeyZapBanner()
    {
        if (GameData.Ach_Premium == 1 || GameData.ADBanner == 0)
            return;
        if (GameData.isBelowiphone4 == 1)
            return;

        if (jc_U3dPlugin == null)
        {
            jc_U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
        }
        jc_U3dPlugin.CallStatic("showBanner");
    }

    /// <summary>
    /// Hides the banner regardless of any GameData flag.
    /// </summary>
    public void HideHeyZapBanner()
    {
        if (jc_U3dPlugin == null)
        {
            jc_U3dPlugin = new AndroidJavaClass(SDK_JAVA_CLASS);
        }
        jc_U3dPlugin.CallStatic("hideBanner");
    }

}
