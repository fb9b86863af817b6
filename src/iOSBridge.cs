/*
 * Each static method returns an empty string or false, or does nothing, so callers receive only
 * these fixed values.
 */
using UnityEngine;


public class iOSBridge : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{

	}

	public static string GetLanguage()
	{
		return string.Empty;
	}

	public static bool CheckBundle(string bundleID)
	{
		return false;
	}

	public static string HelloWorldString ()
	{
		return string.Empty;
	}

	public static void BuyRemoveadSuccess()
	{
	}

	public static void ShowPushPlatform()
	{
	}
	
}
