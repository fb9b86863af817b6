using UnityEngine;

/// <summary>
/// Where GameData.LoadSetting reads the settings: the file shipped with the game.
/// </summary>
public class Custom_ID
{
    public static string SettingPath_Android = "file://" + Application.streamingAssetsPath + "/Settings.txt";
    public static string SettingPath_iOS = "file://" + Application.streamingAssetsPath + "/Settings.txt";
}
