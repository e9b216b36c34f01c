// Stands in for the asset-bundle download library (DownloadManager), which no registry serves:
// the bundles are fetched with WWW from a bundle server whose root is a setting
// (GALNETIX_BUNDLE_SERVER); its file "bundles.txt" lists the built bundles, one name a line, and
// "version.txt" holds the bundle version. With no server set, there are no bundles and the
// client loads everything from Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DownloadManager : MonoBehaviour
{
    public static bool UseDebug = false;
    public static int Bundle_Version_Code = 0;
    public static bool PatchToMemory = false;

    public class BundleData
    {
        public string name;
    }

    private static DownloadManager s_instance;

    public static DownloadManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                var go = new GameObject("DownloadManager");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<DownloadManager>();
            }
            return s_instance;
        }
    }

    public bool ConfigLoaded { get; private set; }

    public BundleData[] BuiltBundles { get; private set; } = new BundleData[0];

    private readonly Dictionary<string, WWW> _downloads = new Dictionary<string, WWW>();
    private readonly Dictionary<string, WWW> _installed = new Dictionary<string, WWW>();

    private static string ServerRoot
    {
        get
        {
            var root = Environment.GetEnvironmentVariable("GALNETIX_BUNDLE_SERVER");
            return string.IsNullOrEmpty(root) ? null : root.TrimEnd('/') + "/";
        }
    }

    /// <summary>Reads the bundle list and version from the bundle server; ConfigLoaded tells whether it could.</summary>
    public IEnumerator Init()
    {
        if (ConfigLoaded) yield break;
        if (ServerRoot == null)
        {
            BuiltBundles = new BundleData[0];
            ConfigLoaded = true;
            yield break;
        }
        var list = new WWW(ServerRoot + "bundles.txt");
        var version = new WWW(ServerRoot + "version.txt");
        while (!list.isDone || !version.isDone) yield return null;
        if (list.error != null) yield break;
        BuiltBundles = list.text.Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0)
            .Select(line => new BundleData { name = line }).ToArray();
        int code;
        if (version.error == null && int.TryParse(version.text.Trim(), out code)) Bundle_Version_Code = code;
        ConfigLoaded = true;
    }

    /// <summary>Starts the bundle's download if it has not started, and waits until it ends.</summary>
    public IEnumerator WaitDownload(string url)
    {
        WWW www;
        if (!_downloads.TryGetValue(url, out www))
        {
            www = new WWW((ServerRoot ?? string.Empty) + url);
            _downloads[url] = www;
        }
        while (!www.isDone) yield return null;
    }

    /// <summary>The download's error; null once it has ended well.</summary>
    public string GetError(string url)
    {
        WWW www;
        if (!_downloads.TryGetValue(url, out www)) return _installed.ContainsKey(url) ? null : "not downloaded: " + url;
        return www.isDone ? www.error : "downloading: " + url;
    }

    /// <summary>The bundle's finished download, kept in memory or just ended; null if there is none.</summary>
    public WWW GetWWW(string url)
    {
        WWW www;
        if (_installed.TryGetValue(url, out www)) return www;
        if (_downloads.TryGetValue(url, out www) && www.isDone && www.error == null) return www;
        return null;
    }

    public void DisposeWWW(string url)
    {
        WWW www;
        if (_downloads.TryGetValue(url, out www))
        {
            _downloads.Remove(url);
            www.Dispose();
        }
    }

    public void StopAll()
    {
        foreach (var url in _downloads.Keys.ToArray()) DisposeWWW(url);
    }

    public float ProgressOfBundles(string[] urls)
    {
        if (urls == null || urls.Length == 0) return 1f;
        return urls.Average(url =>
        {
            WWW www;
            if (_installed.ContainsKey(url)) return 1f;
            return _downloads.TryGetValue(url, out www) ? www.progress : 0f;
        });
    }

    public void UnloadAssetBundleAll()
    {
        foreach (var www in _installed.Values)
        {
            var bundle = www.assetBundle;
            if (bundle != null) bundle.Unload(false);
        }
    }

    /// <summary>Keeps the finished download in memory, so that its bundle is loaded from there.</summary>
    public void Debug_InstallToMemory(string url)
    {
        WWW www;
        if (_downloads.TryGetValue(url, out www) && www.isDone && www.error == null)
        {
            _downloads.Remove(url);
            _installed[url] = www;
        }
    }

    public void Debug_UnInstallToMemory(string url)
    {
        WWW www;
        if (_installed.TryGetValue(url, out www))
        {
            _installed.Remove(url);
            www.Dispose();
        }
    }

    public void Debug_UnInstallToMemoryAll()
    {
        foreach (var url in _installed.Keys.ToArray()) Debug_UnInstallToMemory(url);
    }
}
