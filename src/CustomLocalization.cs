/*
 * Keeps one persistent object that sets Localization.language from the device language on Awake.
 * ChineseSimplified and ChineseTraditional map to the same names, and every other language falls
 * back to English.
 */
using UnityEngine;

public class CustomLocalization : MonoBehaviour 
{

	private static CustomLocalization m_instance;

	public static CustomLocalization instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GameObject("CustomLocalization").AddComponent<CustomLocalization>();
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

		else
		{
			if(this != m_instance)
				Destroy(this.gameObject);
		}
		DontDestroyOnLoad(gameObject);



		if(Application.systemLanguage ==  SystemLanguage.ChineseSimplified)
		{
			Localization.language = "ChineseSimplified";
		}else if(Application.systemLanguage ==  SystemLanguage.ChineseTraditional)
		{
			Localization.language = "ChineseTraditional";
		}else{
			Localization.language = "English";
		}

		Debug.Log ("Current languagne is "+Application.systemLanguage.ToString());
	}
}
