using UnityEngine;
using System.IO;

/// <summary>
/// Shares screenshots through the game's Android activity, as CustomHeyZap reaches it for ads.
/// </summary>
public class Custom_Sharing : MonoBehaviour
{
    private static Custom_Sharing m_instance;
    public static Custom_Sharing instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("Custom_Sharing").AddComponent<Custom_Sharing>();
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
    /// The score share runs when ScreenShot handles a custom read, after the last capture.
    /// </summary>
    public void customStart()
    {
        ScreenShot.customreadComplete = ShareScore;
    }

    void ShareScore()
    {
        string path = Path.Combine(Application.persistentDataPath, "ScoreShare.png");
        File.WriteAllBytes(path, ScreenShot.imageBytes);
        Share(path, "I scored " + GameData.currentScore + "!");
    }

    /// <summary>
    /// Shares the character capture ScreenShot has just written.
    /// </summary>
    public void DelayCharacterShare()
    {
        string path = Path.Combine(Application.persistentDataPath, "Screenshot" + ScreenShot.i + ".png");
        Share(path, "I unlocked a new character!");
    }

    /// <summary>
    /// The current activity is the game's own, which fronts the share sheet.
    /// </summary>
    void Share(string path, string text)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        ca.Call("shareImage", path, text);
    }
}
