// Stand-in for the Android side's com.unity3d.player.UnityPlayer: the current activity (the game's own), whose
// package manager lists the installed apps (none unless a test adds some) and whose share sheet prints what is
// shared, and UnitySendMessage back into the game.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
	[JavaClass]
	public static class UnityPlayer
	{
		public static Activity currentActivity = new Activity();

		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) Debug.LogError("UnitySendMessage: object " + objectName + " not found!");
			else go.SendMessage(methodName, message);
		}

		public class Activity
		{
			public readonly PackageManager packageManager = new PackageManager();
			public PackageManager getPackageManager() { return packageManager; }
			public void shareImage(string path, string text) { Debug.Log("[android] share " + path + " \"" + text + "\""); }
		}

		public class PackageManager
		{
			/// <summary>The package names of the installed apps.</summary>
			public readonly List<string> installed = new List<string>();
			public PackageList getInstalledPackages(int flags) { return new PackageList(installed); }
		}

		public class PackageList
		{
			readonly List<string> names;
			internal PackageList(List<string> names) { this.names = names; }
			public int size() { return names.Count; }
			public PackageInfo get(int i) { return new PackageInfo { packageName = names[i] }; }
		}

		public class PackageInfo
		{
			public string packageName;
		}
	}
}
