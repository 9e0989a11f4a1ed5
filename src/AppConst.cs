/*
 * Holds global settings as constants and mutable statics, and builds file and URL paths from them
 * on each read. The path properties concatenate the current static values, so AppVersion, OS,
 * ConfigURI and AssetURI must be assigned before CachePath, ConfigPath or AssetPath are read.
 * While AppVersion is still empty, CachePath ends in "/cache//".
 */
using System;
using UnityEngine;

public class AppConst
{
    public static string CachePath
    {
        get
        {
            // Each app version gets its own cache folder: AppVersion "1.2" gives
            // persistentDataPath + "/cache/1.2/".
            return Application.persistentDataPath + "/cache/" + AppVersion + "/";
        }
    }

    public static string DataPath
    {
        get
        {
            return Application.persistentDataPath + "/data/";
        }
    }

    public static string SettingPath
    {
        get
        {
            return Application.streamingAssetsPath + "/Setting.xml";
        }
    }

    public static string ABZipPath
    {
        get
        {
            return Application.streamingAssetsPath + "/MicroMonsterLegends.zip";
        }
    }

    public static string ConfigPath
    {
        get
        {
            // ConfigURI needs its own trailing slash; with AppVersion "1.2" this yields ConfigURI
            // + "1.2/config.txt".
            return ConfigURI + AppVersion + "/config.txt";
        }
    }

    public static string AssetPath
    {
        get
        {
            // AssetURI also needs a trailing slash; with OS "android" the result ends in
            // "android/".
            return AssetURI + OS + "/";
        }
    }

    /// <summary>
    /// bundleMode whether we load assets from AssetBundle.
    /// </summary>
    public const bool BundleMode = true;
    /// <summary>
    /// timer interval.
    /// </summary>
    public const int TimerInterval = 1;
    /// <summary>
    /// game frame rate.
    /// </summary>
    public const int GameFrameRate = 60;
    /// <summary>
    /// application name.
    /// </summary>
    public const string AppName = "Pokemon";
    /// <summary>
    /// application prefix.
    /// </summary>
    public const string AppPrefix = "Pokemon_";
    /// <summary>
    /// config file version.
    /// </summary>
    public const string VerionName = "version.txt";
    /// <summary>
    /// config filel.
    /// </summary>
    public const string PatchName = "pversion.txt";
    /// <summary>
    /// asset file.
    /// </summary>
    public const string PatchAsset = "patch.ab";
    /// <summary>
    /// asset folder.
    /// </summary>
    public const string AssetRoot = "Assets/Pokemon/Assets/";
    /// <summary>
    /// verify asset.
    /// </summary>
    public static bool IsVerify = false;

    public static bool Is32Bit
    {
        get
        {
            // Pointer size gives process bitness: 4 bytes means 32-bit and 8 bytes means 64-bit.
            // Any other size is passed to Util.Log and treated as 32-bit by the final return.
            if(IntPtr.Size == 4)
            {
                Util.Log("System is 32 bit");
                return true;
            }
            else if(IntPtr.Size == 8)
            {
                Util.Log("System is 64 bit");
                return false;
            }
            else
            {
                Util.Log("System is unknow bit");
            }
            return true;
        }
    }

    public static string OS = "android";
    public static string Language = "en";
    public static string AppVersion = string.Empty;
    public static string AppID = string.Empty;
    public static string AppChannel = string.Empty;

    public static string ConfigURI = string.Empty;
    public static string AssetURI = string.Empty;
}
