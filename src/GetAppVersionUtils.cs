/*
 * Reads the installed Android app's versionName through JNI, stores it in ServerDefine.APP_VER,
 * and decides whether a store version is newer, which means an update is needed.
 */
using UnityEngine;
using bakumatsu.api;

public class GetAppVersionUtils : MonoBehaviour
{

    //Android
    public static string GetAppVersionName_Android()
    {
        AndroidJavaObject packageInfo = GetPackageInfo();
        string versionName = packageInfo.Get<string>("versionName");
        return versionName;
    }

    public static AndroidJavaObject GetPackageInfo()
    {
        // Walks from UnityPlayer's current activity to its PackageManager and asks it for this
        // package's info, which works only on an Android device.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", context.Call<string>("getPackageName"), 1);
        return packageInfo;
    }

    public static string GetAppVersion()
    {
        string versionBundle = GetAppVersionName_Android();
        // Each call also overwrites ServerDefine.APP_VER as a side effect.
        ServerDefine.APP_VER = versionBundle;
        return versionBundle;
    }

    public static bool CheckLatestVersion(string storeVersion_in)
    {
        int myVersionCompareInteger = ConvertCompareInteger(GetAppVersion());
        int storeVersionCompareInteger = ConvertCompareInteger(storeVersion_in);

        // Equal versions count as current; only a strictly higher store version asks for an
        // update.
        if (myVersionCompareInteger < storeVersionCompareInteger)
        {
            //アプリの更新が必要
            return true;
        }
        else
        {
            //アプリの更新は不要
            return false;
        }
    }

    public static bool CheckLatestVersion(string storeVersion_in, bool checkFlag)
    {
        // When the check is off, no JNI call is made and APP_VER is left unchanged.
        if (!checkFlag)
        {
            //最新版チェック無効
            return false;
        }
        return CheckLatestVersion(storeVersion_in);
    }

    private static int ConvertCompareInteger(string bundleVersion)
    {
        char[] charSplit = { '.' };
        // Needs at least three numeric parts: fewer throw at the index, non-numbers throw in
        // int.Parse, and parts after the third are ignored. Ordering holds only while minor and
        // patch stay below 1000.
        string[] parts = bundleVersion.Split(charSplit);

        // The minor and patch numbers are padded to three digits: "1.2.3" gives 1002003, and
        // "1.10.5" gives 1010005.
        return int.Parse(parts[0] + string.Format("{0:D3}", int.Parse(parts[1])) + string.Format("{0:D3}", int.Parse(parts[2])));
    }



}
