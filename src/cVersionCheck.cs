/*
 * Reads the app's version name and version code from the Android package manager through Unity's
 * Java bridge, and compares the version name with a dotted version string. CheckVersion splits
 * both strings on dots, parses each part as an integer and compares part by part from the left,
 * returning one of three constants; CheckLatestVersion reduces that to whether the given string is
 * higher. GetPackageInfo is the shared step that walks from the Unity player's current activity to
 * the package info object.
 */
using UnityEngine;



/// <summary>
/// App情報のチェック
/// </summary>
public class cVersionCheck
{
    /// <summary>
    /// Results of CheckVersion: OLD when the installed version is higher, NOW when equal or
    /// undecidable, NEW when the compared version is higher.
    /// </summary>
    public const int VERSION_OLD = -1;
    public const int VERSION_NOW = 0;
    public const int VERSION_NEW = 1;
    






    /// <summary>
    /// バージョン番号を取得する
    /// </summary>
    /// <returns></returns>
    static public string GetAppShortVersion()
    {
        string app_ver = "0.0.0";

        app_ver = GetAppShortVersionName_Android();

        return app_ver;
    }





    /// <summary>
    /// バージョン番号を取得する
    /// </summary>
    /// <returns></returns>
    static public string GetAppVersion()
    {
        //ビルドバージョンを取得
        string app_ver = "0";

        app_ver = GetAppVersionName_Android();

        return app_ver;
    }






    /// <summary>
    /// 現在のバージョンと、引数のバージョンを比べます
    /// </summary>
    /// <param name="check_version"> 比較する文字列　*ドットで区切る形式で指定 (1.3.1)  </param>
    /// <returns>現バージョンが指定したバージョンの場合はfalse</returns>
    static public bool CheckLatestVersion(string check_version)
    {
        // True only when check_version is higher than the installed version name; equal, lower or
        // unreadable input gives false.
        return ((CheckVersion(check_version) == VERSION_NEW) ? true : false);
    }





    /// <summary>
    /// 現在のバージョンと、引数のバージョンを比べます
    /// </summary>
    /// <param name="check_version"> 比較する文字列　*ドットで区切る形式で指定 (1.3.1)  </param>
    /// <returns>-1：端末側のバージョンが新しい 0:同じ 1；端末側のバージョンが古い</returns>
    static public int CheckVersion(string check_version)
    {
        string[] current = ConvertCompareInteger(GetAppShortVersion());
        string[] check = ConvertCompareInteger(check_version);

        // A null or empty string on either side gives VERSION_NOW after a warning, so a failed
        // lookup reads as the same version.
        if (current == null || check == null)
        {
            Debug.LogWarning("[cVersionCheck] バージョン情報の取得に失敗しました。");
            return VERSION_NOW;
        }

        // Only the parts both strings have are compared, so "1.3" against "1.3.1" gives
        // VERSION_NOW.
        for (int index = 0, max = Mathf.Min(current.Length, check.Length);
            index < max; index++)
        {
            int current_version = 0, check_ver = 0;

            // A part that does not parse, such as "3b", counts as 0 because TryParse sets the out
            // value to 0 on failure.
            int.TryParse(current[index], out current_version);
            int.TryParse(check[index], out check_ver);

            // The first differing part decides: installed "1.3.1" against "1.10.0" compares 3 with
            // 10 as integers and gives VERSION_NEW, where a plain text comparison would rank "3"
            // above "10".
            if (check_ver > current_version)
            {
                //最新のバージョンが存在している場合
                return VERSION_NEW;
            }
            else if (current_version > check_ver)
            {
                //手持ちのバージョンが新しい場合
                return VERSION_OLD;
            }
            else
            {
                //バージョンが同じ場合
                //次のセクションのチェックへ
            }
        }

        return VERSION_NOW;
    }


    /// <summary>
    /// バージョン文字列をドットで分割する
    /// </summary>
    /// <returns></returns>
    static public string[] ConvertCompareInteger(string bundleVersion)
    {
        if (string.IsNullOrEmpty(bundleVersion))
        {
            return null;
        }

        return bundleVersion.Split('.');
    }




    /// <summary>
    /// アプリのVer情報
    /// </summary> 
    /// <returns></returns> 
    static private string GetAppShortVersionName_Android()
    {
        AndroidJavaObject pInfo = GetPackageInfo();

        // The versionName string is what CheckVersion splits on dots.
        string app_ver = pInfo.Get<string>("versionName");

        return app_ver;
    }





    /// <summary>
    /// アプリのBuildVer情報
    /// </summary>
    /// <returns></returns>
    static private string GetAppVersionName_Android()
    {
        AndroidJavaObject pInfo = GetPackageInfo();

        // versionCode is read as an int field of the package info and returned as its decimal
        // text.
        string app_ver = pInfo.Get<int>("versionCode").ToString();

        return app_ver;
    }


    /// <summary>
    /// Unityで使うAndroid詳細情報JavaClass生成
    /// </summary>
    /// <returns>Android詳細情報</returns>
    static public AndroidJavaObject GetPackageInfo()
    {
        // Walks from UnityPlayer.currentActivity to its application context and package manager,
        // then asks for the PackageInfo of this app's own package name with the GET_ACTIVITIES
        // flag.
        AndroidJavaClass cUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = cUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaObject pM = context.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject pInfo = pM.Call<AndroidJavaObject>("getPackageInfo", context.Call<string>("getPackageName"), pM.GetStatic<int>("GET_ACTIVITIES"));

        return pInfo;
    }





    /// <summary>
    /// Androidのversionを取得
    /// </summary>
    /// <returns>Version</returns>
    static public int GetAndroidAPILevel()
    {
        // SDK_INT is the static API level field of android.os.Build.VERSION.
        AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION");

        return version.GetStatic<int>("SDK_INT");
    }





}
