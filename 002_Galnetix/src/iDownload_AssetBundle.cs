using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One asset bundle that iDownloadMaster fetches: download starts it, m_eStateDownload and
/// PROGRESS report it, GetStreamData and StreamInstantiate read assets out of it, and
/// DestroyObject unloads it and removes its object.
/// </summary>
public class iDownload_AssetBundle : MonoBehaviour
{
	public enum STATE
	{
		READY,
		DOWNLOADING,
		DOWNLOAD_COMPLETE,
		DOWNLOAD_FAILED,
		DESTROYING,
		DESTROY_COMPLETE,
	}

	public delegate void CALLBACK(iDownload_AssetBundle iDown, object callback);

	public STATE m_eStateDownload = STATE.READY;
	public bool UsingPacking;
	public bool ActiveProgress;
	public string RootSceneName;
	public CALLBACK OnCompleteDownload;
	public object callback;

	string m_FileName = string.Empty;
	WWW m_www;
	AssetBundle m_AssetBundle;

	public float PROGRESS
	{
		get
		{
			if (m_eStateDownload == STATE.DOWNLOAD_COMPLETE)
				return 1.0f;
			return m_www != null ? m_www.progress : 0.0f;
		}
	}

	public string GetFileName()
	{
		return m_FileName;
	}

	/// <summary>
	/// True until the download has ended either way, so a bundle that is added but not yet
	/// started counts as downloading.
	/// </summary>
	public bool IsDownloading()
	{
		return m_eStateDownload == STATE.READY || m_eStateDownload == STATE.DOWNLOADING;
	}

	/// <summary>
	/// The address of filename under root, each part of its path escaped: ("http://a/", "ui/my
	/// icon") gives "http://a/ui/my%20icon".
	/// </summary>
	public static string EscapePath(string root, string filename)
	{
		string[] parts = filename.Split('/');
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i] = Uri.EscapeDataString(parts[i]);
		}
		return root + string.Join("/", parts);
	}

	public void download(string path, string filename, bool bCache)
	{
		m_FileName = filename;
		StartCoroutine(Download(EscapePath(path, filename), bCache));
	}

	IEnumerator Download(string url, bool bCache)
	{
		m_eStateDownload = STATE.DOWNLOADING;

		m_www = iDownloadMaster.Instance.WWWLoad(url, m_FileName, bCache);
		if (m_www == null)
		{
			m_eStateDownload = STATE.DOWNLOAD_FAILED;
			yield break;
		}

		while (!m_www.isDone)
			yield return null;

		if (m_www.error != null)
		{
			Debug.LogError("[GoFrameWork] Download Error:" + m_www.error + "(" + url + ")");
			m_eStateDownload = STATE.DOWNLOAD_FAILED;
			yield break;
		}

		m_AssetBundle = m_www.assetBundle;
		m_eStateDownload = STATE.DOWNLOAD_COMPLETE;

		if (OnCompleteDownload != null)
			OnCompleteDownload(this, callback);
	}

	/// <summary>
	/// The asset called name in the bundle, or its main asset when name is null; null before the
	/// download completes.
	/// </summary>
	public T GetStreamData<T>(string name) where T : class
	{
		if (m_AssetBundle == null)
			return null;

		if (string.IsNullOrEmpty(name))
			return m_AssetBundle.mainAsset as T;

		return m_AssetBundle.LoadAsset(name, typeof(T)) as T;
	}

	public GameObject StreamInstantiate(string name)
	{
		GameObject prefab = GetStreamData<GameObject>(name);
		if (prefab == null)
			return null;

		return Instantiate(prefab);
	}

	public IEnumerator DestroyObject()
	{
		m_eStateDownload = STATE.DESTROYING;

		if (m_AssetBundle != null)
		{
			m_AssetBundle.Unload(false);
			m_AssetBundle = null;
		}
		if (m_www != null)
		{
			m_www.Dispose();
			m_www = null;
		}

		m_eStateDownload = STATE.DESTROY_COMPLETE;
		Destroy(gameObject);
		yield break;
	}
}
