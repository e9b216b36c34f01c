/*
 * Keeps one scene-wide table of asset bundle downloads, each held by a child GameObject with an
 * iDownload_AssetBundle component. Start waits for WWWPATH, builds the table and an
 * AssetsVersionTable, and runs PreDownloadXML, whose result goes into the static preDownloadXMLAll
 * that loaders poll before they go on. AddDownloadTalbe maps a name to a packed folder entry or a
 * single file entry in the version table, registers it, and runs downloads one at a time behind
 * the IsDownloadComplete and IsCuttingComplete flags. Load, LoadAssets and InstantiateAssets build
 * on it, Cut and CutInBundlesScene remove entries, BackgroundDownload pre-caches bundles, and
 * LateUpdate recomputes foreground progress into static fields.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
public class iDownloadMaster : MonoBehaviour
{
	/// <summary>
	/// Set by Awake and cleared in OnApplicationQuit.
	/// </summary>
	static iDownloadMaster	s_instance = null;
	static public iDownloadMaster Instance {
		get {
			return s_instance;
		}
	}
	/// <summary>
	/// BackgroundDownload exits at once unless this is true. Nothing in this class sets it.
	/// </summary>
	static public bool IsCleanAssetsVersionTable = false;
	/// <summary>
	/// ResultDownloadTable writes this. LoadAssets, InstantiateAssets and BackgroundDownload wait
	/// until it reads COMPLETE.
	/// </summary>
	static public iDownloadMaster.PreDownloadXMLState	preDownloadXMLAll = iDownloadMaster.PreDownloadXMLState.BEGIN;
	/// <summary>
	/// Sets the attempts per bundle in BackgroundDownload and per XML header in PreDownloadXML.
	/// With 0, neither loop makes any attempt.
	/// </summary>
	static public int	RetryDownloadCount = 10;
	//------------------------------
	private AssetsVersionTable	assetsVersionTable;
	public bool UsingDistributedFTP;

	/// <summary>
	/// Keys are the name given to AddDownloadTalbe, or its directory for packed bundles.
	/// GetDownloadTable lowercases its argument before lookup, so an entry is found again only if
	/// it was added in lower case.
	/// </summary>
	private Dictionary	<string , iDownload_AssetBundle>	DownloadTable;
	/// <summary>
	/// Each new entry copies this flag into its ActiveProgress. Only downloads added between
	/// BegingProgress and EndProgress count toward fAccumProgress_Front.
	/// </summary>
	private bool	bActiveProgress	=	false;
	public bool	AutoDestroyBundles	=	true;
	private float	fProgress		=	0;
	public float	GetProgress()	{
		return	fProgress;
	}
	public bool IsActiveProgress() {
		return bActiveProgress;
	}
	
	/// <summary>
	/// The first instance is kept. A later duplicate destroys its own GameObject.
	/// </summary>
	void	Awake()
	{
		if (s_instance != null && Instance != this) {
			Destroy (gameObject);
			return;
		}
		s_instance = (iDownloadMaster)FindObjectOfType (typeof(iDownloadMaster));
		if (s_instance == null) {
			Debug.LogError ("an instance of is need in the scene, but ther is none.");
		}
	}
	
	/// <summary>
	/// DownloadTable stays null until WWWPATH exists. In that window GetDownloadTable returns null
	/// and AddDownloadTalbe logs and exits.
	/// </summary>
	IEnumerator Start ()
	{
		while (!WWWPATH.Instance) {
			yield return null;
		}
		
		Progress_Size = new Vector2 (440, 10);
		// Centres the bar horizontally, 20 units above the bottom. For example, a width of 960
		// gives x = 480 - 220 = 260.
		Progress_Pos = new Vector2(iUtil.Instance.MAX_SCREENSIZE.x * 0.5f - Progress_Size.x * 0.5f, iUtil.Instance.MAX_SCREENSIZE.y - 20);
		
		DownloadTable = new Dictionary<string, iDownload_AssetBundle>();
		assetsVersionTable = gameObject.AddComponent (typeof(AssetsVersionTable)) as AssetsVersionTable;
		if (WWWPATH.Instance.wwwMODE == WWWPATH.WWW_MODE.FTP_OFF) {
			assetsVersionTable.path_type = XML_Hader.PATH_TYPE.STREAMING;
		}
		
		if (assetsVersionTable == null)
			Debug.LogError("[GoFrameWork] Faild Pointer assetsVersionTable");
		
		StartCoroutine(PreDownloadXML (gameObject, new fpResultDownloadTable (ResultDownloadTable), false));
	}
	void	OnApplicationQuit ()
	{
		s_instance = null;
	}
	
	/// <summary>
	/// Must be paired with EndProgress. A second Begin without an End is logged and ignored.
	/// </summary>
	public	void	BegingProgress()	{
		if (bActiveProgress) {
			Debug.LogError("[GoFrameWork] Already Define BeginProgress");
			return;
		}
		
		bActiveProgress = true;
		fProgress = 0.0f;
	}
	public	void	EndProgress()	{
		if (!bActiveProgress) {
			Debug.LogError("[GoFrameWork] Not Define BeginProgress");
			return;
		}
		
		bActiveProgress = false;
	}
	
	/// <summary>
	/// The directory part of a name is the packed bundle name. For example, "ui/icons/a" gives
	/// "ui/icons".
	/// </summary>
	private string ConverPackingPath (string filename)
	{
		return Path.GetDirectoryName (filename);
	}
	
	/// <summary>
	/// The packed folder entry is checked before the exact file name. Returns null until Start has
	/// built the table.
	/// </summary>
	public iDownload_AssetBundle GetDownloadTable (string filename)
	{
		if (DownloadTable == null) {
			return null;
		}
		
		filename = filename.ToLower ();
		
		var strPacking = ConverPackingPath (filename);
		if (DownloadTable.ContainsKey (strPacking))
			return DownloadTable [strPacking];
		else if (DownloadTable.ContainsKey (filename))
			return DownloadTable [filename];
		
		return null;
	}

	/// <summary>
	/// Waits until no foreground download is running. If the entry is missing, it calls Add and
	/// polls until the state is complete, failed or destroyed, and yields the asset only on
	/// complete. An entry found at once is read without a state check. The lookup right after Add
	/// succeeds because StartCoroutine runs AddDownloadTalbe up to its first yield, which comes
	/// after DownloadTable.Add.
	/// </summary>
	public IEnumerator<T> Load<T> (GameObject caller, string filename, string contents) where T : class
	{
		// Intermediate values are null. Callers read Current after enumeration ends.
		while (!IsDownloadComplete)
			yield return null as T;
		
		var iDown = GetDownloadTable (filename);
		if(iDown == null) {
			Add (caller, filename, null, null);
			iDown = GetDownloadTable (filename);
			if (iDown == null) {
				Debug.LogError ("[GoFrameWork] Faild GetDownloadTable ():" + filename);
				yield break;
			}
			
			while (iDown.m_eStateDownload != iDownload_AssetBundle.STATE.DOWNLOAD_COMPLETE
			       && iDown.m_eStateDownload != iDownload_AssetBundle.STATE.DOWNLOAD_FAILED
			       && iDown.m_eStateDownload != iDownload_AssetBundle.STATE.DESTROY_COMPLETE) {
				yield return null as T;
			}
			if (iDown.m_eStateDownload != iDownload_AssetBundle.STATE.DOWNLOAD_COMPLETE)
				yield break;
		}
		
		yield return iDown.GetStreamData<T> (filename);
	}
	
	/// <summary>
	/// Matches the "(scene)" prefix that AddDownloadTalbe gives entries created for a caller. It
	/// does nothing when AutoDestroyBundles is off.
	/// </summary>
	public	IEnumerator CutInBundlesScene(string sceneName)
	{
		if(!AutoDestroyBundles)
			yield break;
		
		foreach(Transform child in transform)
		{
			if(child.name.Contains("(" + sceneName + ")"))
			{
				iDownload_AssetBundle iDown = child.GetComponent<iDownload_AssetBundle>();
				if(iDown != null)
				{
					StartCoroutine(iDown.DestroyObject());
					DownloadTable.Remove(iDown.GetFileName());
				}
			}
		}
	}
	
	public	void	Cut(string filename)
	{
		StartCoroutine(_Cut(filename));
	}
	
	/// <summary>
	/// AddDownloadTalbe waits on this flag, so a new fetch does not overlap a bundle that is being
	/// torn down.
	/// </summary>
	private	bool	IsCuttingComplete	=	true;
	/// <summary>
	/// Moves to the packed key when the version table has the directory. It then removes the entry
	/// and waits until its destruction reports DESTROY_COMPLETE.
	/// </summary>
	IEnumerator	_Cut(string filename)
	{
		if(DownloadTable == null)
			yield break;
		
		filename = filename.ToLower();
		
		var Result = GetDownloadTable(filename);
		if(Result == null)
		{
			Debug.LogError("[GoFrameWork] Not Find DownloadTable:" + filename);
			yield break;
		}
		
		//Packing 파일 있으면 Packing 으로...
		var strPacking = ConverPackingPath(filename);
		if(assetsVersionTable.FindData(strPacking) != null)
			filename = strPacking;
		
		var iDown = DownloadTable[filename];
		if(iDown == null)
		{
			Debug.LogError("[GoFrameWork] Faild Pointer iDownloadMaster:_Cut");
			yield break;
		}
		
		/********** Cut Asset Bundle **********/
		// Packing된 Asset은 Cut 시키지 않는다.
		if(iDown.UsingPacking && iDown.m_eStateDownload != iDownload_AssetBundle.STATE.DOWNLOAD_FAILED)
			yield break;
		
		// The entry is removed before destruction so that new lookups stop finding it.
		DownloadTable.Remove(filename);
		IsCuttingComplete = false;
		
		StartCoroutine(iDown.DestroyObject());

		while( iDown.m_eStateDownload !=  iDownload_AssetBundle.STATE.DESTROY_COMPLETE) {
			yield return new WaitForSeconds(iUtil.yieldTime);
		}
		
		IsCuttingComplete = true;
	}
	
	public	void	Add(GameObject caller, string filename, iDownload_AssetBundle.CALLBACK OnCompleteDownload, object callback)
	{
		StartCoroutine (AddDownloadTalbe (caller, filename, OnCompleteDownload, callback));
	}
	
	/// <summary>
	/// False while one AddDownloadTalbe is downloading. It works as a one-at-a-time gate for
	/// foreground downloads and for Load.
	/// </summary>
	public	bool	IsDownloadComplete	=	true;
	/// <summary>
	/// The key BackgroundDownload is fetching. AddDownloadTalbe waits while it equals its own name.
	/// </summary>
	private	string	CurBackgroundLoading_FileName	=	string.Empty;
	public	IEnumerator AddDownloadTalbe(GameObject caller, string filename, iDownload_AssetBundle.CALLBACK OnCompleteDownload, object callback)
	{
		if(DownloadTable == null || WWWPATH.Instance == null)
		{
			Debug.LogError("[GoFrameWork] Failed Pointer");
			yield break;
		}
		
		var iDown = GetDownloadTable(filename);
		// An existing entry is never downloaded again. The caller waits for it and its callback
		// gets the shared entry.
		if(iDown != null)
		{
			while(iDown.IsDownloading())
				yield return null;
			
			if(OnCompleteDownload != null) {
				OnCompleteDownload(iDown, callback);
			}
			
			yield break;
		}	

		// Assetbundle 명으로 Packing 체크한다. ( URI로 체크하면 Asset 상위폴더를 Packing 명으로 체크)
		bool UsingPacking = false;
		
		var strPacking = ConverPackingPath(filename);
		AssetBundleVersionData BundleData = null;
		
		// For example, "ui/icons/a" becomes the entry "ui/icons" with UsingPacking when the table
		// lists that folder.
		BundleData = assetsVersionTable.FindData(strPacking);
		if(BundleData != null) {
			filename = strPacking;
			UsingPacking = true;
		}
		else {
			BundleData = assetsVersionTable.FindData(filename);
			if(BundleData == null) {
				Debug.LogError("[GoFrameWork] Not Find Data AssetsVersionTable:" + filename);
				// Pauses the editor so the missing table entry is noticed.
				Debug.Break();
				yield break;
			}
		}
			
		// For example, a caller under scene "Lobby" loading "ui/icons" over FTP with caching ends
		// up named "(Lobby)ui/icons[FTP][CACHE]".
		var callerRootSceneName = string.Empty;
		var strName = string.Empty;
		if(caller != null)
		{
			callerRootSceneName = iSceneMaster.FindRootSceneName(caller.transform);
			strName += "(" + callerRootSceneName + ")";
		}
		else
			strName += ">>";
		strName +=	filename;
		GameObject	go = new GameObject(strName);
		go.transform.parent = transform;
		iDown	=	go.AddComponent<iDownload_AssetBundle>();
		iDown.UsingPacking	=	UsingPacking;
		iDown.ActiveProgress = bActiveProgress;
		iDown.RootSceneName = callerRootSceneName;
		iDown.OnCompleteDownload = OnCompleteDownload;
		iDown.callback = callback;
		// The entry is registered before any waiting. Concurrent requests for the same name take
		// the existing-entry branch and wait on IsDownloading.
		DownloadTable.Add(filename, iDown);
		
		while(!IsDownloadComplete) {
			yield return new WaitForSeconds(iUtil.yieldTime);
		}
		
		while(!IsCuttingComplete) {
			yield return new WaitForSeconds(iUtil.yieldTime);
		}
		
		if (CurBackgroundLoading_FileName != string.Empty) {
			while(CurBackgroundLoading_FileName == filename) {
				Debug.LogWarning ("[GoFrameWork] Same Download BackgroundLoading:" + CurBackgroundLoading_FileName + "==" + filename);
				yield return new WaitForSeconds (iUtil.yieldTime);
			}
		}

		IsDownloadComplete = false;
		// BundleData.ftp chooses between the streaming path without cache and the FTP path with
		// WWWPATH.CACHE.
		if(BundleData.ftp == false) {
			if (File.Exists(WWWPATH.Instance.PATH_STREAM))
			{
				Debug.LogError("Not Find File Path:" + WWWPATH.Instance.PATH_STREAM);
				yield break;
			}
			iDown.download(WWWPATH.Instance.PATH_STREAM, filename, false);
			go.name += "[STREAM]";
		}
		else {
			iDown.download(WWWPATH.Instance.PATH_FTP, filename, WWWPATH.Instance.CACHE);
			go.name += "[FTP]";
			if(WWWPATH.Instance.CACHE) {
				go.name += "[CACHE]";
			}
		}
		
		//Wait Download
		while(iDown.IsDownloading()) {
			yield return new WaitForSeconds(iUtil.yieldTime);
		}
		
		// Reopens the gate before handling failure, so waiting requests can go on even if this one
		// failed.
		IsDownloadComplete = true;

		if (iDown.m_eStateDownload == iDownload_AssetBundle.STATE.DOWNLOAD_FAILED) {
			if (!string.IsNullOrEmpty (iDown.RootSceneName)) {
				Debug.LogError ("[GoFrameWork] Can not Download into Scene Bundle:" + iDown.RootSceneName + "->" + iDown.GetFileName ());
			} else {
				Debug.LogError ("[GoFrameWork] Can not Download to File:" + iDown.GetFileName ());
			}
			// The Cut goes through even for a packed bundle, because _Cut spares packed entries
			// only when they did not fail.
			Cut (filename);
			IsFaildDownloadFile = true;
		}
	}
	
	//www Class Load 인터페이스로 http://와 file:// 발신자 Cache 권한 지정
	public WWW WWWLoad (string path, string fileName, bool bCache)
	{
		if (bCache == true) {
			var data = assetsVersionTable.FindData (fileName);
			if (data == null) {
				Debug.LogError ("[GoFrameWork] Not Find AssetsVersionTable:" + fileName);
				return null;
			}
			return WWW.LoadFromCacheOrDownload (path, data.Version);
		}
		return new WWW (path);
	}
	
	/// <summary>
	/// Recomputes progress once a frame, after all Update calls.
	/// </summary>
	void LateUpdate ()
	{
		if (this == null) {
			return;
		}
		
		UpdateActiveProgress ();
	}
	
	private void	ResultDownloadTable(PreDownloadXMLState state)
	{
		preDownloadXMLAll = state;
	}
	
	/// <summary>
	/// OnGUIDownloadFileInfo displays this. IsFaildDownloadFile is set on a failed bundle or XML
	/// download and is never reset here.
	/// </summary>
	static public string	CurDownloadFileName = string.Empty;
	static public bool		IsFaildDownloadFile = false;
	
	/// <summary>
	/// This and the other OnGUI helpers call GUI, so they must be called during an OnGUI pass.
	/// </summary>
	void	OnGUIDownloadFileInfo ()
	{
		GUI.color = Color.white;
		
		GUI.Label(new Rect(Progress_Pos.x, Progress_Pos.y - 30, Progress_Size.x, 30), "Download to .. " + CurDownloadFileName);
	}
	
	public void OnGUIQuitApplication ()
	{
		GUI.color = Color.red;
		if (GUI.Button (new Rect(Progress_Pos.x, Progress_Pos.y - 20, Progress_Size.x, 50), "Click to Quit Application...")) {
			Application.Quit();
		}

		GUI.color = Color.white;
	}
	
	public	Texture2D	Progress_EmptyTex;
	public	Texture2D	Progress_FullTex;
	
	static	public	Vector2	Progress_Size		= Vector2.zero;
	static	public	Vector2 Progress_Pos		= Vector2.zero;

	/// <summary>
	/// The inner group clips the full texture to fBarValue of the width. For example, 0.25 of 440
	/// shows 110 units.
	/// </summary>
	void	OnGUIProgress (float fBarValue)
	{
		GUI.BeginGroup (new Rect(Progress_Pos.x, Progress_Pos.y, Progress_Size.x, Progress_Size.y));
		
		GUI.DrawTexture (new Rect(0, 0, Progress_Size.x, Progress_Size.y), Progress_EmptyTex);
		
		GUI.BeginGroup (new Rect(0, 0, Progress_Size.x * fBarValue, Progress_Size.y));
		GUI.color = Color.white;
		GUI.DrawTexture (new Rect(0, 0, Progress_Size.x, Progress_Size.y), Progress_FullTex);
		GUI.EndGroup ();
		
		GUI.EndGroup ();
	}
	
	/// <summary>
	/// A value of -1 means there is no progress to show. UpdateActiveProgress sets the front value
	/// and BackgroundDownload sets the background value.
	/// </summary>
	static public	float	fAccumProgress_Front		=	-1.0f;
	static public	float	fAccumProgress_Background	=	-1.0f;
	
	/// <summary>
	/// Fetches every version-table entry not in exclude through WWW, only to fill the cache, and
	/// never registers it in DownloadTable. Entries already in the table count as done.
	/// </summary>
	public IEnumerator BackgroundDownload(string[] exclude)
	{
		while(preDownloadXMLAll != PreDownloadXMLState.COMPLETE) {
			yield return null;
		}
		
		if (!IsCleanAssetsVersionTable) {
			yield break;
		}
		
		CurBackgroundLoading_FileName = string.Empty;
				
		// Get Files
		List<AssetBundleVersionData> list = new List<AssetBundleVersionData>();
		assetsVersionTable.FindAllData(ref list, exclude, true);

		int CountDownloading	=	list.Count;
		int CountDownloaded = 0;

		if (CountDownloading <= 0) {
			Debug.LogError ("[GoFrameWork] Out of Bound CountDownloading:" + CountDownloading);
			yield break;
		}
		
		fAccumProgress_Background = 0.0f;
		Debug.LogWarning ("[GoFrameWork] Start BackgroundDownload:" + CountDownloading);
		foreach(AssetBundleVersionData data in list)
		{
			int RetryCount = RetryDownloadCount;	//fail시 재다운로드
			while (RetryCount != 0) {
				var key = data.FileName;
				if(this.GetDownloadTable(key) != null) {
					CountDownloaded ++;
					break;
				}
				
				string path = iDownload_AssetBundle.EscapePath(WWWPATH.Instance.PATH_FTP, key);
				// Check anything we need to
				while(!Caching.ready)
					yield return null;
				
				WWW www = WWWLoad(path, key, WWWPATH.Instance.CACHE);
				
				CurBackgroundLoading_FileName = key;		
				float wwwTimer = 0.0f;
				float oldProgress = 0.0f;
				while(!www.isDone) {
					// For example, 3 of 10 done and the current file at 0.5 gives (3 + 0.5) / 10 =
					// 0.35.
					fAccumProgress_Background = (CountDownloaded + www.progress) / CountDownloading;

					// The timer resets whenever progress moves. Ten seconds with no change
					// abandons the attempt.
					if(wwwTimer > 10.0f) {
						Debug.LogError("Disconnect Networkd or Change Networkd (Wi-fi,3G):" + path);
						www = null;
						break;
					}
					
					if(oldProgress == www.progress)
						wwwTimer += Time.deltaTime;
					else
						wwwTimer = 0.0f;
					
					oldProgress = www.progress;
					
					yield return null;
				}
				
				if(www != null) {
					if(www.error == null)
					{
						CurBackgroundLoading_FileName = string.Empty;
						Debug.Log ("[GoFrameWork] Complete BackgroundDownload:" + key);
						CountDownloaded ++;

						fAccumProgress_Background = 1.0f;

						www.Dispose();
						www = null;
						break;
					}
				}

				// A failed attempt waits one second. After RetryDownloadCount attempts the file is
				// skipped without counting as downloaded.
				yield return new WaitForSeconds (1.0f);
				RetryCount--;
				if (RetryCount > 0) {
					Debug.LogWarning("[GoFrameWork] Retry BackgroundDownload:" + key + ":" + path);
				} else {
					if(www != null)
						Debug.LogError("[GoFrameWork] Failed BackgroundDownload:" + www.error);
					else
						Debug.LogError("[GoFrameWork] Failed BackgroundDownload:" + path);
					break;
				}
			}	
		}
		
		CurBackgroundLoading_FileName = string.Empty;

		fAccumProgress_Background = -1.0f;
	
		Debug.LogWarning("[GoFrameWork] End BackgroundDownload");
	}
	
	/// <summary>
	/// Two passes. The first counts ActiveProgress entries, and the second sets (earlier entries +
	/// current PROGRESS) / count for each. For example, two active entries at 1.0 and 0.4 end at (1
	/// + 0.4) / 2 = 0.7. Completed entries drop ActiveProgress after they are counted, which
	/// shrinks the count the next frame.
	/// </summary>
	private void UpdateActiveProgress() {
		if (DownloadTable == null) {
			return;
		}
		
		fAccumProgress_Front = -1.0f;
		var ActiveDownload = 0;
		var CurDownload = 0;
		foreach(var TableKey in DownloadTable.Keys)
		{
			var iDown = DownloadTable[TableKey];
			if(iDown != null)
			{
				if(iDown.ActiveProgress)
				{
					ActiveDownload ++;
				}
			}
		}
		if(ActiveDownload == 0)
			return;
		
		fAccumProgress_Front = 0.0f;
		foreach(var TableKey in DownloadTable.Keys)
		{
			var iDown = DownloadTable[TableKey];
			if(iDown != null)
			{
				if(iDown.ActiveProgress)
				{
					fAccumProgress_Front = (CurDownload + iDown.PROGRESS) / ActiveDownload;		
					CurDownload ++;
					
					if(iDown.m_eStateDownload == iDownload_AssetBundle.STATE.DOWNLOAD_COMPLETE)
						iDown.ActiveProgress = false;
				}
			}	
		}
	}
	
	
	////////////////////////////////////
	public enum	PreDownloadXMLState {
		/// <summary>
		/// BEGIN holds until PreDownloadXML reports. RETRY comes after each failed attempt.
		/// </summary>
		BEGIN = 0,
		COMPLETE,
		RETRY,
		ERROR
	}
	public 	delegate void fpResultDownloadTable(PreDownloadXMLState state);
	
	/// <summary>
	/// A static lock, so only one PreDownloadXML runs at a time. Later callers wait their turn.
	/// </summary>
	static bool IsRun = false;
	/// <summary>
	/// For each active XML_Hader with UsingPredownload that is not yet complete, LoadTable is
	/// called up to RetryDownloadCount times, waiting through DOWNLOAD and PAUSE. ERROR ends the
	/// run at once. After all headers it can wait for the network, then reports COMPLETE.
	/// </summary>
	static public	IEnumerator PreDownloadXML (GameObject go, fpResultDownloadTable callback, bool bCheckNetwork)
	{
		while (IsRun) {
			yield return null;
		}
		IsRun = true;
		
		var haders = go.GetComponentsInChildren<XML_Hader> ();
		foreach (var hader in haders) {
			if (iUtil.GetActive (hader.gameObject) && hader.UsingPredownload) {
				if (hader.DownloadState != XML_Hader.DWONLOAD_STATE.COMPLETE) {
					for (int i = 0; i < RetryDownloadCount; i++) {
						hader.LoadTable ();
						while (hader.DownloadState == XML_Hader.DWONLOAD_STATE.DOWNLOAD) {
							yield return null;
						}
						
						while (hader.DownloadState == XML_Hader.DWONLOAD_STATE.PAUSE) {
							yield return null;
						}
						
						if (hader.DownloadState == XML_Hader.DWONLOAD_STATE.COMPLETE)
							break;

						// 파일 하나만 다운로드 실패 해도 웹 플레이어 로딩 실패로 간주하고, 
						// 바로 리턴 하도록 수정.
						if (hader.DownloadState == XML_Hader.DWONLOAD_STATE.ERROR) {
							IsFaildDownloadFile = true;
							IsRun = false;
							callback (PreDownloadXMLState.ERROR);
							yield break;
						}

						// With 10 retries, i = 9 is the last attempt, which reports ERROR instead
						// of retrying.
						if (i >= RetryDownloadCount - 1) {
							IsFaildDownloadFile = true;
							IsRun = false;
							callback (PreDownloadXMLState.ERROR);
							yield break;
						}
						yield return new WaitForSeconds (1.0f);
						// RETRY is sent after the one-second pause and before the next LoadTable.
						callback(PreDownloadXMLState.RETRY);
					}
				}
			}
		}
		if (bCheckNetwork) {
			while (!iNetworkCommon.IsConnected ()) {
				yield return new WaitForSeconds (iUtil.yieldTime);
			}
		}

		callback (PreDownloadXMLState.COMPLETE);
		IsRun = false;
	}
	
	/// <summary>
	/// Runs AddDownloadTalbe inline by stepping MoveNext and forwarding its yields, so the caller's
	/// coroutine waits for the download. rootPath is lowercased first, so the registered key
	/// matches what GetDownloadTable looks up. result is called only on success with a non-null
	/// asset.
	/// </summary>
	public IEnumerator LoadAssets (System.Action<UnityEngine.Object> result, string rootPath, string localPath = null)
	{
		while (preDownloadXMLAll != PreDownloadXMLState.COMPLETE)
			yield return null;
		rootPath = rootPath.ToLower ();
		if (localPath != null) {
			localPath = localPath.ToLower ();
		}
		
		var addRoutine = AddDownloadTalbe (null, rootPath, null, null);
		while (addRoutine.MoveNext ())
			yield return addRoutine.Current;
		var iDown = Instance.GetDownloadTable (rootPath);
		if (iDown != null && iDown.m_eStateDownload == iDownload_AssetBundle.STATE.DOWNLOAD_COMPLETE) {
			var obj = iDown.GetStreamData<UnityEngine.Object> (localPath);
			if (obj != null) {
				result (obj);
			}
		} else {
			Debug.LogError ("Faild LoadModel");
		}
	}

	/// <summary>
	/// Same flow as LoadAssets, but it instantiates the asset through StreamInstantiate.
	/// </summary>
	public IEnumerator InstantiateAssets (System.Action<GameObject> result, string rootPath, string localPath = null)
	{
		while (preDownloadXMLAll != PreDownloadXMLState.COMPLETE)
			yield return null;
		rootPath = rootPath.ToLower ();
		if (localPath != null) {
			localPath = localPath.ToLower ();
		}
		
		var addRoutine = AddDownloadTalbe (null, rootPath, null, null);
		while (addRoutine.MoveNext ())
			yield return addRoutine.Current;
		var iDown = Instance.GetDownloadTable (rootPath);
		if (iDown != null && iDown.m_eStateDownload == iDownload_AssetBundle.STATE.DOWNLOAD_COMPLETE) {
			var go = iDown.StreamInstantiate (localPath);
			if (go != null) {
				result (go);
			}
		} else {
			Debug.LogError ("Faild LoadModel");
		}
	}
}
