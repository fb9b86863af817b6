using UnityEngine;
using System.Collections;
using System.IO;

public class GameData : MonoBehaviour {
	
	public static bool isMusic = true;
	public static bool isSound = true;
	public static bool isInitalGame = true;
	public static bool isinitStarted    = false;
	public static bool isSplashOver = false;
	public static bool isExtratoShow = false;
	public static bool isStarted = false;
	public static bool isHelpProgress = false;
	public static bool isScoreBeat = false;
	public static bool isScreenshotTaken = false;
	public static bool isTweetPosted = false;

	public static int normalHighScore = 0;
	public static int gameover_Count = 0;
	public static int video_Count = 0;
	public static int prize_Count = 0;

	public static float BonusWaitTime = 26;
	public static int BannerLife = 0;
	public static int Number_OF_Rows = 7;
	public static int charoffset = 150;
	public static int CurrentVersion = 2;
	public static int TutorialShown	 = 0;
	public static int currentBG_Index	 = 0;
	public static int CustomQualityLevel	 = 0;
	public static int currentColor    ;
	public static int currentPrice = 5;
	public static int gameCenterHighScore;
	public static int scoretoBeat;
	public static int currentScore;
	public static int BonuseSequence;
	public static int Current_iOSCAP;
	public static int Ach_Premium = 0;
	public static int SurPrizeGift = 0;
	public static int GraphicsSetting = 1;
	public static int ADMethod = 0;
	public static int iOS_ipad_CAP = 0;
	public static int iOS_ipadRatina_CAP = 0;
	public static int iOS_iphone4_CAP = 0;
	public static int iOS_iphone6_CAP = 0;
	public static int iOS_iphone5S_CAP = 0;
	public static int iOS_iphone5_CAP = 0;
	public static int isBelowiphone4 = 0;

	public static string LinkTestTemp = "";

	public static int MusicSetting = 1;
	public static int SoundSetting = 1;
	public static int ADBanner = 1;
	public static int ADCount = 3;
	public static int ADSeconds = 45;
	public static int ADVideoCount = 6;
	public static float ADTimer = 0;
	public static int Counter_AD = 0;
	public static int Set_DeviceZoom = 1;
	public static int Set_TrailEffect = 1;
	public static int Set_SurPrizePoint = 50;
	public static int Set_PrizeCount = 25;
	public static int Set_PrizePoint = 5;
	public static int Set_RewardPoint = 20;
	public static int Set_PurchaseFactor = 10;
	public static int DummyPillar = 0;
	public static int targetAdNumber = 0;
	public static int Set_GlobalSpeed = 100;
	public static int coinCount = 0;

	public static int Set_InGameCubeFrequency = 11;
	public static int android_Limit1 = 900;
	public static int android_Limit2 = 1300;
	public static int android_Limit3 = 2000;

	public static int android_Limit1_CAP = 13;
	public static int android_Limit2_CAP = 10;
	public static int android_Limit3_CAP = 8;
	public static int android_LowestCap = 13;

	void Awake(){
		shapeColors = new Color[1];
		shapeColors[0]= new Color(1,1,1);

		BGColors = new Color32[4];
		BGColors[0] = new Color32(56,131,255,255);
		BGColors[1] = new Color32(246,72,147,255);
		BGColors[2] = new Color32(160,95,255,255);
		BGColors[3] = new Color32(0,217,219,255);

		EncryptedPlayerPrefs.keys=new string[5]; // Make sure you add how ever many keys you want in the brackets
		EncryptedPlayerPrefs.keys[0]="KEY_PLACEHOLDER_0"; // Make sure you always start with 0 like this
		EncryptedPlayerPrefs.keys[1]="KEY_PLACEHOLDER_1"; // And always end one less then the bracket number
		EncryptedPlayerPrefs.keys[2]="KEY_PLACEHOLDER_2"; // So this will end with 4
		EncryptedPlayerPrefs.keys[3]="KEY_PLACEHOLDER_3";
		EncryptedPlayerPrefs.keys[4]="KEY_PLACEHOLDER_4";

		Read_Achievement_Data();

		CustomHeyZap.instance.CustomAwake();
		Custom_Sharing.instance.customStart();
	}

	void Start(){
		StartCoroutine("LoadSetting");
		GameLogic._instance.SetData();
		GameLogic._instance.SetAndroidQuality();
		GameLogic._instance.SetiOSQuality();
	}

		WWW www;
		string path;
	IEnumerator LoadSetting(){
		path = Custom_ID.SettingPath_Android;
		#if UNITY_ANDROID		
		path = Custom_ID.SettingPath_Android;
		#endif
		
		#if UNITY_IPHONE
		path  = Custom_ID.SettingPath_iOS;
		#endif

		www = new WWW(path);
		
		yield return www;

		path = System.IO.Path.Combine(Application.persistentDataPath, "Settings.txt");

		File.WriteAllBytes (path, www.bytes);

		StreamReader reader = new StreamReader(path);
		Debug.Log(path);
		while( !reader.EndOfStream ){
			string txt = reader.ReadLine();
			if(txt == "ADSeconds"){

				reader.ReadLine();
				ADSeconds = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "ADMethod"){
				
				reader.ReadLine();
				ADMethod = int.Parse(reader.ReadLine());
				Write_Achievement_Data();
			}else if(txt == "ADVideoCount"){
				
				reader.ReadLine();
				ADVideoCount = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "ADCount"){
				
				reader.ReadLine();
				ADCount = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "Set_RewardPoint"){
				
				reader.ReadLine();
				Set_RewardPoint = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "Set_PrizePoint"){
				
				reader.ReadLine();
				Set_PrizePoint = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "Set_PrizeCount"){
				
				reader.ReadLine();
				Set_PrizeCount = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "Set_SurPrizePoint"){
				
				reader.ReadLine();
				Set_SurPrizePoint = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "Set_DeviceZoom"){
				
				reader.ReadLine();
				Set_DeviceZoom = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "Set_TrailEffect"){
				
				reader.ReadLine();
				Set_TrailEffect = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "Set_GlobalSpeed"){
				
				reader.ReadLine();
				Set_GlobalSpeed = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "Set_InGameCubeFrequency"){
				
				reader.ReadLine();
				Set_InGameCubeFrequency = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "Set_PurchaseFactor"){
				
				reader.ReadLine();
				Set_PurchaseFactor = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "ADBanner"){
				
				reader.ReadLine();
				ADBanner = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "android_Limit1"){
				
				reader.ReadLine();
				android_Limit1 = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "android_Limit2"){
				
				reader.ReadLine();
				android_Limit2 = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "android_Limit3"){
				
				reader.ReadLine();
				android_Limit3 = int.Parse(reader.ReadLine());
				Write_Achievement_Data();
				Debug.Log ("android_Limit3"+android_Limit3);


			}else if(txt == "android_Limit1_CAP"){
				
				reader.ReadLine();
				android_Limit1_CAP = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "android_Limit2_CAP"){
				
				reader.ReadLine();
				android_Limit2_CAP = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "android_Limit3_CAP"){
				
				reader.ReadLine();
				android_Limit3_CAP = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "android_LowestCap"){
				
				reader.ReadLine();
				android_LowestCap = int.Parse(reader.ReadLine());
				Write_Achievement_Data();

			}else if(txt == "LinkTestTemp"){
				
				reader.ReadLine();
				LinkTestTemp = reader.ReadLine();
				Write_Achievement_Data();
			}else if(txt == "Banner"){
				
				reader.ReadLine();
				reader.ReadLine();
				reader.ReadLine();
				reader.ReadLine();
				reader.ReadLine();
				reader.ReadLine();
				reader.ReadLine();
				reader.ReadLine();
				reader.ReadLine();
			}
		}
		reader.Close();

		GameLogic._instance.SetData();
		GameLogic._instance.SetiOSQuality();
		GameLogic._instance.SetAndroidQuality();

		Write_Achievement_Data();

		yield return 0;

	}

	public static void ResetGameData(){
		isInitalGame    = true;
			isExtratoShow = false;

	}


	public enum CurrentiOSDevice{
		iphone6,
		iphone5S,
		iphone5,
		iphone4,
		ipad,
		ipadRatina
	};
	
	public static CurrentiOSDevice currentiOSDevice;
	
	public enum CurrentScreen{
		MainMenu,
		Setting,
		GamePlay,
		Helps,
		Character,
		Store
	};
	
	public static CurrentScreen currentScreen;
	
	public static Color32[] BGColors;
	

	public static Color[] shapeColors;

	public static void Read_Achievement_Data(){

		normalHighScore = EncryptedPlayerPrefs.GetInt ("normalHighScore", 0);
		normalHighScore = normalHighScore - 3;
		if(normalHighScore < 0){
			normalHighScore = 0;
		}

		coinCount = EncryptedPlayerPrefs.GetInt ("coinCount", 0);
		coinCount = coinCount - 3;
		if(coinCount < 0){
			coinCount = 0;
		}

		Ach_Premium = EncryptedPlayerPrefs.GetInt("Ach_Premium", 0);
		SurPrizeGift = EncryptedPlayerPrefs.GetInt("SurPrizeGift", 0);

		MusicSetting = PlayerPrefs.GetInt("MusicSetting", 1);
		SoundSetting = PlayerPrefs.GetInt("SoundSetting", 1);
		GraphicsSetting = PlayerPrefs.GetInt("GraphicsSetting", 1);
		BannerLife = PlayerPrefs.GetInt("BannerLife", 0);
		TutorialShown = PlayerPrefs.GetInt ("TutorialShown", 0);
		ADBanner = PlayerPrefs.GetInt ("ADBanner", 1);
		ADSeconds = PlayerPrefs.GetInt ("ADSeconds", 45);
		ADMethod = PlayerPrefs.GetInt("ADMethod", 0);
		ADVideoCount = PlayerPrefs.GetInt("ADVideoCount", 6);
		ADCount = 3;
		Set_DeviceZoom = PlayerPrefs.GetInt ("Set_DeviceZoom", 1);
		Set_TrailEffect = PlayerPrefs.GetInt ("Set_TrailEffect", 1);
		Set_RewardPoint = EncryptedPlayerPrefs.GetInt ("Set_RewardPoint", 20);
		Set_PrizePoint = EncryptedPlayerPrefs.GetInt ("Set_PrizePoint", 5);
		Set_PrizeCount = EncryptedPlayerPrefs.GetInt ("Set_PrizeCount", 25);
		Set_SurPrizePoint = EncryptedPlayerPrefs.GetInt ("Set_SurPrizePoint", 50);
		Set_GlobalSpeed = EncryptedPlayerPrefs.GetInt ("Set_GlobalSpeed", 100);
		Set_InGameCubeFrequency = EncryptedPlayerPrefs.GetInt ("Set_InGameCubeFrequency", 11);
		Set_PurchaseFactor = EncryptedPlayerPrefs.GetInt ("Set_PurchaseFactor", 10);
		android_Limit1 = PlayerPrefs.GetInt("android_Limit1", 900);
		android_Limit2 = PlayerPrefs.GetInt("android_Limit2", 1300);
		android_Limit3 = PlayerPrefs.GetInt("android_Limit3", 2000);
		
		android_Limit1_CAP = PlayerPrefs.GetInt("android_Limit1_CAP", 13);
		android_Limit2_CAP = PlayerPrefs.GetInt("android_Limit2_CAP", 10);
		android_Limit3_CAP = PlayerPrefs.GetInt("android_Limit3_CAP", 8);
		android_LowestCap = PlayerPrefs.GetInt("android_LowestCap", 13);
		
		
	}
	
	public static void Clear_Achievement_Data(){

		EncryptedPlayerPrefs.SetInt("normalHighScore",0);
		EncryptedPlayerPrefs.SetInt("coinCount",0);

		EncryptedPlayerPrefs.SetInt("Ach_Premium", 0);
		EncryptedPlayerPrefs.SetInt("SurPrizeGift", 0);

		PlayerPrefs.SetInt("MusicSetting", 1);
		PlayerPrefs.SetInt("SoundSetting", 1);
		PlayerPrefs.SetInt("GraphicsSetting", 1);
		PlayerPrefs.SetInt("ADSeconds", 45);
		PlayerPrefs.SetInt("ADBanner", 1);
		
		PlayerPrefs.SetInt("ADMethod",0);
		PlayerPrefs.SetInt("ADVideoCount",6);
		PlayerPrefs.SetInt("ADCount",7);
		
		PlayerPrefs.SetInt("Set_DeviceZoom",1);
		PlayerPrefs.SetInt("Set_TrailEffect",1);
		EncryptedPlayerPrefs.SetInt("Set_PrizePoint", 5);
		EncryptedPlayerPrefs.SetInt("Set_SurPrizePoint",50);
		EncryptedPlayerPrefs.SetInt("Set_PrizeCount",25);
		EncryptedPlayerPrefs.SetInt("Set_RewardPoint",20);
		EncryptedPlayerPrefs.SetInt("Set_GlobalSpeed",100);
		EncryptedPlayerPrefs.SetInt("Set_InGameCubeFrequency",11);
		EncryptedPlayerPrefs.SetInt("Set_PurchaseFactor",10);
		PlayerPrefs.SetInt("android_Limit1",900);
		PlayerPrefs.SetInt("android_Limit2",1300);
		PlayerPrefs.SetInt("android_Limit3",2000);
		
		PlayerPrefs.SetInt("android_Limit1_CAP",13);
		PlayerPrefs.SetInt("android_Limit2_CAP",10);
		PlayerPrefs.SetInt("android_Limit3_CAP",8);
		PlayerPrefs.SetInt("android_LowestCap",13);


		PlayerPrefs.SetInt("iOS_iphone6_CAP",0);
		PlayerPrefs.SetInt("iOS_iphone5S_CAP",0);
		PlayerPrefs.SetInt("iOS_iphone5_CAP",0);
		PlayerPrefs.SetInt("iOS_ipad_CAP",0);
		PlayerPrefs.SetInt("iOS_ipadRatina_CAP",0);
		PlayerPrefs.SetInt("iOS_iphone4_CAP",0);
	}
	
	public static void Write_Achievement_Data(){
		WriteFastData ();

		EncryptedPlayerPrefs.SetInt("Ach_Premium", Ach_Premium);
		EncryptedPlayerPrefs.SetInt("SurPrizeGift", SurPrizeGift);
		
		PlayerPrefs.SetInt("MusicSetting", MusicSetting);
		PlayerPrefs.SetInt("SoundSetting", SoundSetting);
		PlayerPrefs.SetInt("GraphicsSetting", GraphicsSetting);
		PlayerPrefs.SetInt("BannerLife",BannerLife);
		PlayerPrefs.SetInt("TutorialShown", TutorialShown);
		PlayerPrefs.SetInt("ADSeconds", ADSeconds);
		PlayerPrefs.SetInt("ADBanner", ADBanner);
		
		PlayerPrefs.SetInt("ADMethod",ADMethod);
		PlayerPrefs.SetInt("ADVideoCount",ADVideoCount);
		PlayerPrefs.SetInt("ADCount",ADCount);
		
		PlayerPrefs.SetInt("Set_DeviceZoom",Set_DeviceZoom);
		PlayerPrefs.SetInt("Set_TrailEffect",Set_TrailEffect);
		EncryptedPlayerPrefs.SetInt("Set_PrizePoint",Set_PrizePoint);
		EncryptedPlayerPrefs.SetInt("Set_PrizeCount",Set_PrizeCount);
		EncryptedPlayerPrefs.SetInt("Set_SurPrizePoint",Set_SurPrizePoint);
		EncryptedPlayerPrefs.SetInt("Set_RewardPoint",Set_RewardPoint);
		EncryptedPlayerPrefs.SetInt("Set_GlobalSpeed",Set_GlobalSpeed);
		EncryptedPlayerPrefs.SetInt("Set_InGameCubeFrequency",Set_InGameCubeFrequency);
		EncryptedPlayerPrefs.SetInt("Set_PurchaseFactor",Set_PurchaseFactor);
		PlayerPrefs.SetInt("android_Limit1",android_Limit1);
		PlayerPrefs.SetInt("android_Limit2",android_Limit2);
		PlayerPrefs.SetInt("android_Limit3",android_Limit3);
		
		PlayerPrefs.SetInt("android_Limit1_CAP",android_Limit1_CAP);
		PlayerPrefs.SetInt("android_Limit2_CAP",android_Limit2_CAP);
		PlayerPrefs.SetInt("android_Limit3_CAP",android_Limit3_CAP);
		PlayerPrefs.SetInt("android_LowestCap",android_LowestCap);
		

	}

	public static void WriteFastData(){

		EncryptedPlayerPrefs.SetInt("normalHighScore",normalHighScore + 3);
		EncryptedPlayerPrefs.SetInt("coinCount",coinCount + 3);
	}
}
