using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

[ExecuteInEditMode]
public class WWWPATH : MonoBehaviour
{
    public enum EnumBuildDevice
    {
        DEVICE_NONE,
        DEVICE_STANDALONE_WIN,
        DEVICE_WEBPLAYER,
        DEVICE_ANDROID,
        DEVICE_IPHONE,
    }
    private static WWWPATH s_instance = null;
    public EnumBuildDevice RuntimeBuildDevice;
    public enum WWW_MODE
    {
        FTP_OFF,
        FTP_ON,
        FTP_Emulation
        
    }
    public WWW_MODE wwwMODE;
	public bool CACHE = false;

    public string ProductName = string.Empty;
    public string url_ftp = string.Empty;
    public string url_emulation = string.Empty;
    public string XMLSecurityKey = "12345678901234567890123456789012";
    
    public string ROOT_FTP = string.Empty;
    public string PATH_FTP = string.Empty;

    public string ROOT_STREAM = string.Empty;
    public string PATH_STREAM = string.Empty;
    public string PATH_SAVE = string.Empty;

    public static string[] DeviceLocalPath = 
    {
        "not support platform",
        "assetbundles_standalonewindows/",
        "assetbundles_webplayer/",
        "assetbundles_android/",
        "assetbundles_iphone/"
    };


    public string GetDeviceLocalPath(EnumBuildDevice select)
    {
        int selectNum = (int)select;

        if (selectNum <= 0 || selectNum >= DeviceLocalPath.Length)
        {
            Debug.LogError("Out of Bound GetPlatforminfo:" + selectNum);
            return DeviceLocalPath[0];
        }
        return DeviceLocalPath[selectNum];
    }

    public static WWWPATH Instance
    {
        get
        {
            return s_instance;
        }
    }

    private void Awake()
    {
        if (s_instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        s_instance = (WWWPATH)GameObject.FindObjectOfType(typeof(WWWPATH));

        if (s_instance == null)
        {
            Debug.LogError("an instance of is need in the scene, but ther is none.");
        }

        DontDestroyOnLoad(s_instance.gameObject);

        SetPlatformPath();

        
    }

    //// download path convert to save path
    public static string ConvertSystemPath(string path)
    {
        string modString = "file://";
        int index = path.IndexOf(modString);

        if (index >= 0)
        {
            path = path.Remove(index, modString.Length);
        }
        return path;
    }

    public void SetTargetPlatform()
    {
        RuntimeBuildDevice = EnumBuildDevice.DEVICE_ANDROID;
    }
    
    public void SetPlatformPath()
    {
        SetTargetPlatform();

        string localPath = GetDeviceLocalPath(RuntimeBuildDevice);

        if (string.IsNullOrEmpty(localPath))
        {
            Debug.LogError("Do Not Support Platform:" + Application.platform);
        }

        ROOT_STREAM = "file://" + Application.streamingAssetsPath + "/";
        ROOT_FTP = "file://" + url_emulation + "/";

#if UNITY_ANDROID && !UNITY_EDITOR 
		ROOT_STREAM = Application.streamingAssetsPath + "/";
		ROOT_FTP    = url_emulation + "/";
#endif
        if (wwwMODE == WWW_MODE.FTP_ON)
        {
            ROOT_FTP = url_ftp;
        }

        PATH_FTP = ROOT_FTP + localPath;
        PATH_STREAM = ROOT_STREAM + localPath;
        PATH_SAVE = "file://" + Application.persistentDataPath + "/";


    }
    void OnApplicationQuit()
    {
        s_instance = null;
    }

    // Use this for initialization
    void Start()
    {
        ShowDebugIngo();
    }

    void ShowDebugIngo()
    {
        TextAsset version = Resources.Load("BuildVersion", typeof(TextAsset)) as TextAsset;
        

        if (version != null)
        {
			Debug.LogWarning("[GoFrameWork] Version:" + version.text );
        }
    }

    public static string Encrypt(string toEncrypt, string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            Debug.LogError("[GoFrameWorkd] Encrypt : Not Define SecurityKey");
            return null;
        }

        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();

        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Convert.ToBase64String(resultArray, 0, resultArray.Length);

    }

    public static string Decrypt(string toDecrypt, string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            Debug.LogError("[GoFrameWorkd] Encrypt : Not Define SecurityKey");
            return null;
        }

        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);
        byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        try
        {
            ICryptoTransform cTransform = rDel.CreateDecryptor();

            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);

            return UTF8Encoding.UTF8.GetString(resultArray);
        }
        catch (Exception e)
        {
            Debug.LogError("[ERROR]Decrypt Failed Check for Security Key:" + e.Message);
            return string.Empty;
        }
    }

}
