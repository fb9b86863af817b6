using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The playable characters: prices, colours and which are unlocked. Unlocks are kept in
/// PlayerPrefs as "CharacterUnlocked" + index = 1; character 0 is always unlocked.
/// </summary>
public class Characters_cls : MonoBehaviour
{
    // One entry a character; character 0 is free. Climax.MakeClimax charges char_price[2].
    public static int[] char_price = { 0, 100, 100, 100 };
    // Tints the collision debris (ParticleForce) for the selected character.
    public static Color[] char_color = {
        new Color32(0, 0, 0, 255),
        new Color32(246, 72, 147, 255),
        new Color32(160, 95, 255, 255),
        new Color32(0, 217, 219, 255)
    };
    public static int currentSelected = 0;

    // The in-game characters, the same objects as PlayerControll.characters.
    public BlackDot[] characters_InGame;
    // Shown on the menu while an unlock can be bought.
    public GameObject unlockBadge;
    public GameObject characterWindow;

    private static Characters_cls m_instance;
    public static Characters_cls instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("Characters_cls").AddComponent<Characters_cls>();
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

    bool isUnlocked(int index)
    {
        return index == 0 || PlayerPrefs.GetInt("CharacterUnlocked" + index, 0) == 1;
    }

    /// <summary>
    /// True while a character is still locked and the coins cover the unlock price.
    /// </summary>
    public bool isUnlockAvailable()
    {
        if (GameData.coinCount < char_price[2])
        {
            return false;
        }
        for (int i = 0; i < char_price.Length; i++)
        {
            if (!isUnlocked(i))
            {
                return true;
            }
        }
        return false;
    }

    public void CheckForUnlock()
    {
        NGUITools.SetActiveSelf(unlockBadge, isUnlockAvailable());
    }

    /// <summary>
    /// Unlocks one locked character at random and saves it. With none left locked it returns 0 and
    /// saves nothing.
    /// </summary>
    public int FindRandomCharacter()
    {
        List<int> locked = new List<int>();
        for (int i = 0; i < char_price.Length; i++)
        {
            if (!isUnlocked(i))
            {
                locked.Add(i);
            }
        }
        if (locked.Count == 0)
        {
            return 0;
        }
        int index = locked[Random.Range(0, locked.Count)];
        PlayerPrefs.SetInt("CharacterUnlocked" + index, 1);
        return index;
    }

    public void ForceExit()
    {
        NGUITools.SetActiveSelf(characterWindow, false);
        GameData.currentScreen = GameData.CurrentScreen.MainMenu;
    }
}
