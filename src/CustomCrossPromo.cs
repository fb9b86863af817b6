/*
 * Picks one cross-promotion image for an app that is not installed yet, shows it full screen and
 * opens its link on request. Awake restores the saved rotation state and measures the time since
 * the previous launch. initCrossPromo splits the static list strings, skips installed packages,
 * chooses an entry by priority key and show count, saves the new state in PlayerPrefs and starts
 * the download coroutine. NoClick or YesClick later closes the panel that coroutine opens.
 */
using UnityEngine;
using System.Collections;
using System;

using System.Collections.Generic;
using System.Linq;

public class CustomCrossPromo : MonoBehaviour
{
    /// <summary>
    /// Entries are separated by ';' or spaces, and entries at the same position across the five
    /// strings describe one promotion.
    /// </summary>
    public static string imagelinkString = string.Empty;
    public static string reDirectString = string.Empty;
    public static string frequencyString = string.Empty;
    public static string BundleidString = string.Empty;
    /// <summary>
    /// Each entry has an integer priority key, and higher keys are shown first. Two candidates may
    /// not share a key, because Dictionary.Add throws on a duplicate.
    /// </summary>
    public static string IndexString = string.Empty;
    public static int SelectedIndex;
    /// <summary>
    /// This is a priority key, not an array position: the key of the last entry whose show count
    /// ran out. The value -1 restarts the rotation from the highest key.
    /// </summary>
    public static int LastIndex = -1;
    public static int currentFrequency = 1;
    public TweenAlpha croospromoTweenAlpha;
    public UITexture promoTexture;
    public static string[] imagelinks;
    public static string[] reDirects;
    public static string[] frequencys;
    public static string[] Bundleids;
    public static string[] Indexs;
    private static CustomCrossPromo m_instance;

    public static CustomCrossPromo instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("CustomCrossPromo").AddComponent<CustomCrossPromo>();
            }

            return m_instance;
        }
    }

    DateTime currentDate;
    DateTime oldDate;
    /// <summary>
    /// Set once in Awake; if it exceeds 9 hours, initCrossPromo resets the rotation.
    /// </summary>
    TimeSpan difference;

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
        LastIndex = PlayerPrefs.GetInt("LastIndex",-1);
        currentFrequency = PlayerPrefs.GetInt("currentFrequency",1);
        currentDate = System.DateTime.Now;
	     // The last launch time is stored as the string of DateTime.ToBinary. With nothing saved
	     // the default is now, so the first launch gives a difference near zero. The stored value
	     // is rewritten only after the difference is taken.
	     long temp = Convert.ToInt64(PlayerPrefs.GetString("sysLastLogin", System.DateTime.Now.ToBinary().ToString()));
	     DateTime sysLastLogin = DateTime.FromBinary(temp);
	     difference = currentDate.Subtract(sysLastLogin);
         print("Difference: " + difference.TotalHours);
	     PlayerPrefs.SetString("sysLastLogin", System.DateTime.Now.ToBinary().ToString());
    }
    bool istoShow=false;
    /// <summary>
    /// Walks the installed-package list through the Java bridge and returns true at the first
    /// package name equal to the argument, false if none matches.
    /// </summary>
    bool checkPackageAppIsPresent(string package)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int length = installedPackages.Call<int>("size");
        for (int i = 0; i < length; i++)
        {
            AndroidJavaObject jo = installedPackages.Call<AndroidJavaObject>("get", i);
            string javaString = jo.Get<string>("packageName");
            if (javaString.CompareTo(package) == 0)
            {
                return true;
            }

        }

        return false;
    }
    public void initCrossPromo()
    {
        if(GameData.Ach_Premium==1)
        {
            return;
        }
        istoShow = false;
        // Removing empty entries keeps positions aligned when separators repeat. Bundleids and
        // Indexs need at least as many entries as imagelinks, or the loop below throws.
        imagelinks = imagelinkString.Split(new char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        reDirects = reDirectString.Split(new char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        frequencys = frequencyString.Split(new char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        Bundleids= BundleidString.Split(new char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        Indexs = IndexString.Split(new char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);

        Dictionary<int, int> SuitesDic = new Dictionary<int, int>();
        for(int i=0;i<imagelinks.Length;i++)
        {
             if(!checkPackageAppIsPresent(Bundleids[i]))
             {
                int requiredIndex=int.Parse(Indexs[i]);
                SuitesDic.Add(requiredIndex,i);
             }
        }
        Debug.Log(SuitesDic.Count+"");
        // Sorted in descending order, so myList[0] is the highest key among apps that are not
        // installed.
        List<int> myList = SuitesDic.Keys.ToList();
        myList.Sort();
        myList.Reverse();
        Debug.Log("list coundt is "+myList.Count);
        if(myList.Count==0)
        {
            return;
        }
        if(difference.TotalHours>9)
        {
            currentFrequency=1;
            LastIndex=-1;
            PlayerPrefs.SetInt("currentFrequency",1);
            PlayerPrefs.SetInt("LastIndex",-1);
        }
        if(myList.Count==1)
        {
            currentFrequency=1;
            istoShow = true;
            SelectedIndex=SuitesDic[myList[0]];
            PlayerPrefs.SetInt("LastIndex",myList[0]);
            PlayerPrefs.SetInt("currentFrequency",1);
        }
        else{

            // The loop takes the first key below LastIndex, which is the next lower priority, or
            // takes the highest key at once when LastIndex is -1. Example: keys 5, 3, 1, where key
            // 5's frequency is 2 and the saved count is 1. The count becomes 2 and is saved. After
            // the next Awake it becomes 3, which exceeds 2, so count 1 and LastIndex 5 are saved.
            // The run after that shows key 3.
            for(int i=0;i<myList.Count;i++)
            {
                Debug.Log("Lastindex vs "+LastIndex+"  "+myList[i]+i);
                if(LastIndex==-1)
                {
                    
                    istoShow = true;
                    SelectedIndex=SuitesDic[myList[0]];
                    currentFrequency++;
                    Debug.Log(currentFrequency+"current  vs "+int.Parse(frequencys[SelectedIndex]));
                    // Once the count passes that entry's frequency, its index is saved as
                    // LastIndex so the next run moves to a lower one, and the count is saved as
                    // 1; otherwise the raised count is saved.
                    if(currentFrequency>int.Parse(frequencys[SelectedIndex]))
                    {

                        PlayerPrefs.SetInt("currentFrequency",1);
                        PlayerPrefs.SetInt("LastIndex",myList[0]);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("currentFrequency",currentFrequency);
                    }

                    break;
                }
                else if(myList[i]<LastIndex)
                {

                    istoShow = true;
                    SelectedIndex=SuitesDic[myList[i]];
                    currentFrequency++;
                    Debug.Log("Inside here "+int.Parse(frequencys[SelectedIndex]));
                    if(currentFrequency>int.Parse(frequencys[SelectedIndex]))
                    {

                        PlayerPrefs.SetInt("currentFrequency",1);
                        PlayerPrefs.SetInt("LastIndex",myList[i]);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("currentFrequency",currentFrequency);
                    }
                    break;
                }

            }
            // When no key lies below LastIndex, the highest key is shown and the saved state is
            // cleared, so the next rotation starts from the top.
            if(!istoShow)
            {
                Debug.Log("none select");
                istoShow = true;
                SelectedIndex=SuitesDic[myList[0]];
                PlayerPrefs.SetInt("LastIndex",-1);
                PlayerPrefs.SetInt("currentFrequency",1);


            }

        }
        Debug.Log(reDirects.Length+"Lenght is"+SelectedIndex);
        Debug.Log("path"+reDirects[SelectedIndex]);
        // Started by name, so the coroutine's method name must stay in step with this string.
        StartCoroutine("startLoadingImage");

    }
    WWW www;
    /// <summary>
    /// Downloads the selected image into a 590 by 960 texture. On success it shows the image with a
    /// fade and calls CrossPromoPause; on error it destroys the unused texture. The request is
    /// disposed either way.
    /// </summary>
    IEnumerator startLoadingImage()
    {
        string path = imagelinks[SelectedIndex];
        www = new WWW(path);
        Texture2D tex_BitRadhix = new Texture2D(590, 960, TextureFormat.RGB24, false);
        yield return www;
        if (www.error == null)
        {
            www.LoadImageIntoTexture(tex_BitRadhix);
            promoTexture.mainTexture = tex_BitRadhix;
            NGUITools.SetActiveSelf(croospromoTweenAlpha.gameObject, true);
            croospromoTweenAlpha.PlayForward();
            NGUI_Manager._instance.CrossPromoPause();
        }
        else
        {
            Destroy(tex_BitRadhix);
        }
        www.Dispose();
    }

    /// <summary>
    /// Restores Time.timeScale to 1, detaches the texture and lets Unity unload assets that are no
    /// longer referenced.
    /// </summary>
    public void NoClick()
    {
        NGUITools.SetActiveSelf(croospromoTweenAlpha.gameObject, false);
        Time.timeScale = 1;
        promoTexture.mainTexture = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Opens the selected entry's redirect link, then closes the panel the same way NoClick does.
    /// </summary>
    public void YesClick()
    {
        Application.OpenURL(reDirects[SelectedIndex]);
        NGUITools.SetActiveSelf(croospromoTweenAlpha.gameObject, false);
        Time.timeScale = 1;
        promoTexture.mainTexture = null;
        Resources.UnloadUnusedAssets();
    }

}
