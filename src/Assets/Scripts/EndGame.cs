/*
 * Runs an Android install-integrity check through JNI calls on the current Unity activity. ComPare
 * builds an expected package name and an expected signing-certificate MD5 string. It reads the
 * actual package name and the MD5 of the first signature that PackageManager reports, and checks
 * whether READ_PHONE_STATE is among the requested permissions. Each helper looks up the activity
 * itself, so these calls only work in an Android player.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class EndGame
{

    /// <summary>
    /// Matches the given permission case-insensitively against the manifest's requested permissions
    /// and returns false for a null or empty list. Each entry is logged at error level as it is
    /// scanned.
    /// </summary>
    private static bool hasPermission(String permissionStr)
    {

        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass packagemanager = new AndroidJavaClass("android.content.pm.PackageManager");
        var packageName = currentActivity.Call<string>("getPackageName");
        var flag_permission = packagemanager.GetStatic<int>("GET_PERMISSIONS");
        var PackageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        var PackageInfo = PackageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, flag_permission);
        string[] requestedPermissions = PackageInfo.Get<string[]>("requestedPermissions");
        if (requestedPermissions != null && requestedPermissions.Length > 0)
        {
            for (int i = 0; i < requestedPermissions.Length; i++)
            {
                Debug.LogError("has permission " + requestedPermissions[i]);
                if (permissionStr.ToLower().Equals(requestedPermissions[i].ToLower()))
                {
                    return true;
                }
            }
        }
        return false;
    }


    private static string GetAndroidPackageName()
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass packagemanager = new AndroidJavaClass("android.content.pm.PackageManager");
        var packageName = currentActivity.Call<string>("getPackageName");
        return packageName;
    }


    /// <summary>
    /// Hex-encodes the 16-byte MD5 digest as lowercase two-digit pairs. For example, byte 0x0A
    /// becomes "0a": Convert.ToString in base 16 gives "a", and PadLeft restores the zero. The
    /// final PadLeft(32) leaves the 32-character result unchanged.
    /// </summary>
    private static string Md5Func(byte[] data)
    {
        MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
        byte[] hash = MD5.ComputeHash(data, 0, data.Length);
        MD5.Clear();
        String sTemp = string.Empty;
        for (int i = 0; i < hash.Length; i++)
        {
            sTemp += System.Convert.ToString(hash[i], 16).PadLeft(2, '0');
        }
        sTemp = sTemp.PadLeft(32, '0');
        return sTemp;
    }



    /// <summary>
    /// Returns null when no signatures are reported. ComPare then compares against an empty string,
    /// so the signature match fails.
    /// </summary>
    private static string GetSignatureMD5Hash()
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass packagemanager = new AndroidJavaClass("android.content.pm.PackageManager");
        var packageName = currentActivity.Call<string>("getPackageName");
        var flag_signatures = packagemanager.GetStatic<int>("GET_SIGNATURES");
        var PackageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        var PackageInfo = PackageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, flag_signatures);
        AndroidJavaObject[] signatures = PackageInfo.Get<AndroidJavaObject[]>("signatures");
        if (signatures != null && signatures.Length > 0)
        {
            var sig = signatures[0].Call<byte[]>("toByteArray");

            return Md5Func(sig);
        }
        return null;
    }



    public static bool ComPare()
    {  
        StringBuilder pkgNameSb = new StringBuilder();
        // The expected values are assembled piece by piece at run time. Both sides are lower-cased
        // before comparing, so the uppercase hex pieces match Md5Func's lowercase output.
        pkgNameSb.Append("com").Append(".freegame").Append(".idlecarcrusher");

        StringBuilder apkMd5s = new StringBuilder();
        apkMd5s.Append("EF").Append("DF").Append("18").Append("DE").Append("19")
            .Append("37").Append("7E").Append("C8").Append("17").Append("26")
            .Append("5C").Append("9D").Append("4E").Append("D5").Append("FD").Append("D0");

        string androidPkgName = GetAndroidPackageName();
        string androidApkMd5 = GetSignatureMD5Hash();
        bool hasPhonePermission = hasPermission("android.permission.READ_PHONE_STATE");

        bool privatekeyEquals =apkMd5s.ToString().ToLower().Equals(androidApkMd5 != null ? androidApkMd5.ToLower() : string.Empty);
        // The sense is inverted: safeApkName is true when the package name differs from the
        // expected one, and that case fails the check.
        bool safeApkName = !pkgNameSb.ToString().ToLower().Equals(androidPkgName != null ? androidPkgName.ToLower() : string.Empty);

        // Any one condition returns false: a signature mismatch, a package-name mismatch, or the
        // phone-state permission being requested. Only when none holds does ComPare return true.
        if (!privatekeyEquals||safeApkName|| hasPhonePermission)
        {
            return false;
        }

        return true;
    }
}
