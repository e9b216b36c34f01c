/*
 * Generic singleton component that fills a dictionary of T records from an XML file and can write
 * the table back. Each "instance" element's attributes are copied into T's public fields by
 * position, and the record is keyed by its first field. OnLoadTable gets the text through WWW for
 * FTP and streaming paths, or through SaveXMLFile for the save path, which creates or rewrites the
 * local file. It then decrypts the text when security is on, parses it and stores the rows through
 * AutoLoadFieldInfo and AddTable. Writing works the other way: AutoSetAttribute turns each record
 * into an element, and WriteXMLFile saves it, plus an encrypted "_xxx" copy when security is on.
 * DownloadState goes READY, PAUSE, COMPLETE on success, or ERROR or FAILED when loading fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Reflection;
using System.Linq; 
using System.IO;
using System.Text;

public class XMLTable<TYPE, T> : XML_Hader where T : new()
{
	/// <summary>
	/// One static per closed generic type, so each TYPE/T pair keeps its own singleton.
	/// </summary>
	private static XMLTable<TYPE, T> s_instance;

	private WWWPATH wwwPath;

	//기본변수 셋팅
	string xpathVersion = "_ROOT/version[@xml]";

	/// <summary>
	/// Records keyed by the value of T's first public field; null until a load or AddTable creates
	/// it.
	/// </summary>
	private Dictionary<TYPE, T> m_xmlData;
	public string DebugText = string.Empty;
	public static XMLTable<TYPE, T> Instance
	{
		get
		{
			return s_instance;
		}
	}
	/// <summary>
	/// A later copy destroys its own GameObject; the first one stores whichever instance the scene
	/// search returns.
	/// </summary>
	void Awake()
	{
		if (s_instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		s_instance = (XMLTable<TYPE, T>)GameObject.FindObjectOfType(typeof(XMLTable<TYPE, T>));
	}
	void OnApplicationQuit()
	{
		s_instance = null;
	}
	public Dictionary<TYPE, T> GetTable
	{
		set
		{
			m_xmlData = value;
		}
		get
		{
			return m_xmlData;
		}

	}
	void OnDestroy()
	{
		Dispose();
	}
	/// <summary>
	/// Besides dropping the records, this puts DownloadState back to READY, which CompleteDownload
	/// requires before it will run again.
	/// </summary>
	void Dispose()
	{
		if( m_xmlData != null )
		{
			m_xmlData.Clear();
			m_xmlData = null;
		}
		DownloadState = DWONLOAD_STATE.READY;
	}
	public int GetCount()
	{
		if (m_xmlData == null)
			return 0;

		return m_xmlData.Count;
	}
	/// <summary>
	/// Runs only from READY: it sets PAUSE, waits a frame at a time while IsPauseDownloadState is
	/// true, then sets COMPLETE; a call in any other state exits at once.
	/// </summary>
	protected IEnumerator CompleteDownload()
	{
		if (DownloadState != DWONLOAD_STATE.READY)
			yield break;

		DownloadState = DWONLOAD_STATE.PAUSE;
		while( IsPauseDownloadState )
		{
			yield return null;
		}

		DownloadState = DWONLOAD_STATE.COMPLETE;
		yield break;
	}
	/// <summary>
	/// Returns data when stored; a null record or a key FindData already finds is logged and yields
	/// default(T), leaving the existing entry unchanged.
	/// </summary>
	T AddTable(TYPE key, T data)
	{
		if( data == null )
		{
			Debug.LogError("Failed AddTable");
			return default(T);
		}

		if (m_xmlData == null)
			m_xmlData = new Dictionary<TYPE, T>();

		if( FindData(key) == null)
		{
			m_xmlData.Add(key, data);
		}
		else
		{
			Debug.LogError(typeof(T).Name + ":Already Define Key :" + key);
			return default(T);
		}

		return data;
	}
	/// <summary>
	/// For a value-type T, default(T) is non-null and is returned as is; for a reference type,
	/// default is null, so a fresh new T() is built.
	/// </summary>
	T NewObject()
	{
		T data = default(T);
		if( data != null )
		{
			data = default(T);
			return data;
		}

		return new T();	//System::Activator
	}
	/// <summary>
	/// The cached component is looked up again on every call while it is still null; both a missing
	/// GoFrameWork object and a missing component give null.
	/// </summary>
	WWWPATH GetWWWPath()
	{
		if( wwwPath == null )
		{
			GameObject go = GameObject.Find("GoFrameWork");
			if( go == null )
			{
				Debug.LogError("Not Find GoFrameWork");
				return null;
			}

			wwwPath = go.GetComponent<WWWPATH>();
		}

		if( wwwPath == null )
			Debug.LogError("[GoFrameWork XML] Not Find Component:WWWPATH");

		return wwwPath;
	}
	/// <summary>
	/// The name is the lowercased object name plus ".xml"; for example "ItemTable" on FTP gives
	/// ROOT_FTP + "table/itemtable.xml", while names containing "idownloadmaster.xml" use PATH_FTP
	/// or PATH_STREAM without the "table/" folder.
	/// </summary>
	string GetFileName()
	{
		if( GetWWWPath() == null )
		{
			Debug.LogError("[GoFrameWork XML] Not Find Component:WWWPATH");
			return null;
		}

		string path = "table/";
		string name = this.name.ToLower() + ".xml";

		if ( path_type == PATH_TYPE.FTP )
		{
			if (name.Contains("idownloadmaster.xml"))
				return GetWWWPath().PATH_FTP + name;

			return GetWWWPath().ROOT_FTP + path + name;
		}
		else if( path_type == PATH_TYPE.STREAMING )
		{
			if (name.Contains("idownloadmaster.xml"))
				return GetWWWPath().PATH_STREAM + name;
			return GetWWWPath().ROOT_STREAM + path + name;
		}
		else if( path_type == PATH_TYPE.SAVE )
		{
			return GetWWWPath().PATH_SAVE + name;
		}

		Debug.LogError("Not Define Type:" + path_type);
		return null;
	}
	XmlWriterSettings GetXMLSetting()
	{
		XmlWriterSettings settings = new XmlWriterSettings();
		// Passing false leaves out the UTF-8 byte-order mark.
		settings.Encoding = new UTF8Encoding(false);
		settings.Indent = true;

		return settings;
	}
	/// <summary>
	/// Attributes are matched to fields by index, not by name, so they must appear in GetFields
	/// order. For example, fields (int id, string name) with id="3" name="Sword" give a record
	/// keyed 3. A Parse failure throws out of this method.
	/// </summary>
	bool AutoLoadFieldInfo(XmlAttributeCollection XmlAttr)
	{
		if( XmlAttr == null )
		{
			Debug.LogError("[GoFrameWork XML] Faild Pointer AutoLoadFieldInfo:" + GetFileName());
			return false;
		}

		Type t = typeof(T);
		FieldInfo[] infos = t.GetFields();

		T data;
		T tempT = default(T);
		if( tempT != null )
		{
			tempT = default(T);
			data = tempT;
		}
		else
			data = new T();

		object tempObject;
		tempObject = null;

		// Any field added to or removed from T without the XML changing lands here, and the whole
		// row is rejected.
		if (infos.Length != XmlAttr.Count)
		{
			Debug.LogError("[ERROR] Out of Bound AutoLoadFieldInfo, Changed Class Field:"
			               + infos.Length + "!=" + XmlAttr.Count + ":" + GetFileName());
			return false;
		}

		for (int i = 0; i < infos.Length; i++)
		{
			System.Type fieldtype = infos[i].FieldType;

			if ( fieldtype == typeof(string) )
			{
				infos[i].SetValue(data, XmlAttr[i].InnerText);
			}
			else if ( fieldtype == typeof(int) )
			{
				infos[i].SetValue(data, int.Parse(XmlAttr[i].InnerText));
			}
			else if ( fieldtype == typeof(uint) )
			{
				infos[i].SetValue(data, uint.Parse(XmlAttr[i].InnerText));
			}
			else if ( fieldtype == typeof(float) )
			{
				infos[i].SetValue(data, float.Parse(XmlAttr[i].InnerText));
			}
			else if ( fieldtype == typeof(byte) )
			{
				infos[i].SetValue(data, byte.Parse(XmlAttr[i].InnerText));
			}
			else if ( fieldtype == typeof(bool) )
			{
				infos[i].SetValue(data, bool.Parse(XmlAttr[i].InnerText));
			}
			else if ( fieldtype == typeof(short) )
			{
				infos[i].SetValue(data, short.Parse(XmlAttr[i].InnerText));
			}
			else
			{
				// The field keeps its default value; if this is field 0 the key is never captured
				// and the row fails below.
				Debug.LogError("Not Support Type:" + fieldtype.ToString());
				continue;
			}

			//m_Key is searched [0] index automatic. Caution:m_Key field must be [0] index and uniqe key
			if( tempObject == null && i == 0 )
				tempObject = infos[0].GetValue(data);
		}

		if( tempObject == null )
		{
			Debug.LogError("[GoFrameWork XML] Failed LoadTable");
			return false;
		}

		// AddTable's result is ignored, so a duplicate key still reports success here.
		AddTable((TYPE)tempObject, data);
		return true;
	}
	protected void AutoSetAttribute(System.Xml.XmlDocument xmlDoc, T data)
	{
		if( data == null || xmlDoc == null )
		{
			Debug.LogError("[GoFrameWork XML] Faild Pointer AutoSetAttribute:" + GetFileName());
			return;
		}

		Type t = typeof(T);
		FieldInfo[] infos = t.GetFields();

		XmlNode node = null;
		XmlElement rootnode = null;
		for (int i = 0; i < infos.Length; i++)
		{
			string name = infos[i].Name;

			// key is searched [0] index automatic. Caution:key field must be [0] index and uniqe key
			if (i == 0 )
			{
				string keyXPath = "_ROOT/instance[@" + name + "='" + infos[i].GetValue(data) + "']";
				node = xmlDoc.SelectSingleNode(keyXPath);
			}

			if (node != null)
			{
				node.Attributes[i].Value = infos[i].GetValue(data).ToString();
			}
			else
			{
				if( rootnode == null)
				{
					rootnode = xmlDoc.CreateElement("instance");
				}

				object defineid = infos[i].GetValue(data);
				if( defineid == null )
				{
					// The attribute is left out, so that element then has fewer attributes than T
					// has fields and AutoLoadFieldInfo rejects it on the next load.
					Debug.LogError("Not Define Valeu: (ex) string id = ???[" + infos[i] + "]");
				}
				else
				{
					rootnode.SetAttribute(name, defineid.ToString());
				}
			}
		}

		// root에 instance Node 추가
		if( rootnode != null )
			xmlDoc.DocumentElement.AppendChild(rootnode);
	}
	/// <summary>
	/// Returns the document's InnerXml, or with security on the encrypted text also written to path
	/// + "_xxx". It returns null when the document is null or the plain write throws, and an empty
	/// string when the encrypted write fails.
	/// </summary>
	string WriteXMLFile(string path, System.Xml.XmlDocument xmlDoc)
	{
		if( xmlDoc == null )
		{
			Debug.LogError("[GoFrameWorkd XML] Faild Point WriteXMLFile.xmlDoc");
			return null;
		}

		string treatString = xmlDoc.InnerXml;
		try
		{
			using (XmlWriter w = XmlWriter.Create(path, GetXMLSetting()))
			{
				if( w == null )
				{
					w.Close();
					Debug.LogError("[GoFrameWork XML]Failed Pointer w = XmlWriter.Create:" + GetFileName());
					return string.Empty;
				}

				// xml파일 생성
				if(xmlDoc != null)
					xmlDoc.Save(w);

				w.Close();
			}
		}
		catch
		{
			Debug.LogError("[GoFrameWork XML]Failed XmlWriter.Create:" + GetFileName());
			return null;
		}

		if( UsingSecurity )
		{
			treatString = WWWPATH.Encrypt(xmlDoc.InnerXml, GetWWWPath().XMLSecurityKey );
			try
			{
				System.IO.File.WriteAllText(path + "_xxx", treatString);
			}
			catch
			{
				Debug.LogError("[GoFrameWork XML] ERROR File.WriteAllText:" + path);
				return string.Empty;
			}
		}

		return treatString;
	}
	//파일이 없거나 format이 이상할 경우 xml를 Create한다.
	bool CreateXMLFileFormat(ref System.Xml.XmlDocument xmlDoc, string path)
	{
		//파일이 없을 경우(path) 조사.
		bool IsCreateXMLFile = false;
		// Returns true after building a new empty _ROOT document because the file, or its "_xxx"
		// copy under security, is missing. It returns false once the existing plain file has
		// loaded, and also false, with xmlDoc set to null, on failure, so callers must check
		// xmlDoc as well.
		string dirpath = Path.GetDirectoryName(path);

		if (!Directory.Exists(dirpath))
			Directory.CreateDirectory(dirpath);

		if (!File.Exists(path))
			IsCreateXMLFile = true;

		if (UsingSecurity && !File.Exists(path + "_xxx"))
		{
			IsCreateXMLFile = true;
		}

		//파일포멧 조사
		if (!IsCreateXMLFile)
		{
			try
			{
				xmlDoc = new System.Xml.XmlDocument();
				// A null resolver keeps the loader from fetching external DTDs or entities.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(path);
			}
			catch (System.Exception e)
			{
				xmlDoc = null;
				Debug.LogError("[GoFrameWork XML] CreateXMLFileFormat:" + e.Message);
				return false;
			}
		}
		else
		{
			// The skeleton is written to memory, with the declaration and an empty _ROOT, then
			// loaded back to get an XmlDocument with the UTF-8 declaration.
			using (System.IO.MemoryStream memStrm = new System.IO.MemoryStream())
			{
				System.Xml.XmlTextWriter xmlWriter = null;
				try
				{
					xmlWriter = new System.Xml.XmlTextWriter
						(memStrm, GetXMLSetting().Encoding);
				}
				catch (System.Exception e)
				{
					Debug.LogError("[GoFrameWork XML] CreateXMLFileFormat:" + e.Message);
					return false;
				}

				xmlWriter.Formatting = System.Xml.Formatting.Indented;
				xmlWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
				xmlWriter.WriteStartElement("_ROOT");
				xmlWriter.WriteEndElement();
				xmlWriter.Flush();

				//인코딩 형식을 UTF-8로 해줌
				try
				{
					xmlDoc = new System.Xml.XmlDocument();
					// The writer leaves the stream at its end; Load needs it rewound.
					memStrm.Position = 0;
					xmlDoc.Load(memStrm);
					memStrm.Dispose();
				}
				catch (System.Exception e)
				{
					xmlDoc = null;
					Debug.LogError("[GoFrameWork XML] CreateXMLFileFormat:" + e.Message);
					return false;
				}
			} 
		}

		return IsCreateXMLFile;
	}
	//자동생성파일
	string SaveXMLFile(bool bOverwritting)
	{
		// Only local save files can be created or rewritten; remote and streaming tables are
		// read-only here.
		if( path_type != PATH_TYPE.SAVE )
		{
			Debug.LogError("[ERROR] This PathType Not Support SaveXMLFile:"+ path_type );
			return null;
		}

		string path = WWWPATH.ConvertSystemPath( GetFileName() );
		string xmlread = string.Empty;

		bool IsCreateXMLFile = false;
		XmlDocument xmlDoc = null;
		IsCreateXMLFile = CreateXMLFileFormat(ref xmlDoc, path);

		if( xmlDoc == null )
		{
			Debug.LogError("[GoFrameWork XML] Faild CreateXMLFileFormat Null is xmlDoc:" + path);
			return null;
		}

		if( IsCreateXMLFile )
		{
			// A new file gets one default record, so every field of T appears once as an
			// attribute.
			T newdata = NewObject();
			AutoSetAttribute(xmlDoc, newdata);
			xmlread = WriteXMLFile(path, xmlDoc);
			Debug.LogWarning("[GoFrameWork XML] Create New XML File:"+ path);
		}
		else
		{
			if (bOverwritting)
			{
				// RemoveAll also strips the root's own attributes. The rows are then rebuilt from
				// m_xmlData, or replaced by one default record when the table is empty.
				xmlDoc.DocumentElement.RemoveAll();
				if (m_xmlData.Count == 0)
				{
					T data = NewObject();
					AutoSetAttribute(xmlDoc, data);
					xmlread = WriteXMLFile(path, xmlDoc);
					Debug.LogWarning("[GoFrameWork XML] Reset XML File:" + path);
				}
				else
				{
					foreach (TYPE key in m_xmlData.Keys)
					{
						T data = FindData(key);
						if (data != null)
							AutoSetAttribute(xmlDoc, data);
					}

					xmlread = WriteXMLFile(path, xmlDoc);
					Debug.LogWarning("[GoFrameWork XML] Save XML File:" + path);
				}
			}
			else
			{
				// Without overwriting, the file's current content is returned, encrypted under
				// security so that OnLoadTable's decrypt step sees the same form as downloaded
				// text.
				if( UsingSecurity )
				{
					xmlread = WWWPATH.Encrypt(xmlDoc.InnerXml, GetWWWPath().XMLSecurityKey );
				}
				else
				{
					xmlread = xmlDoc.InnerXml;
				}

				Debug.LogWarning("[GoFrameWork XML] Load XML File:" + path);
			}
		}

		if( xmlDoc != null )
		{
			xmlDoc.RemoveAll();
			xmlDoc = null;
		}

		return xmlread;
	}
	/// <summary>
	/// Compares the first attribute of _ROOT/version with PlayerPrefs "ftpVersion". When the stored
	/// value is empty or different, it stores the new value, sets the asset-table clean flag and
	/// returns true.
	/// </summary>
	private bool IsCleanCaching(XmlDocument xmlDoc)
	{
		if( xmlDoc == null )
			return false;

		XmlNode node = xmlDoc.SelectSingleNode(xpathVersion);
		if( node != null )
		{
			string ver = PlayerPrefs.GetString("ftpVersion");
			if (string.IsNullOrEmpty(ver) || node.Attributes[0].Value != ver)
			{
				Debug.LogWarning("[GoFrameWork XML] IsCleanCashing->PlayerPrefs ftpVersion:" + ver + " -XML Version:" + node.Attributes[0].Value);
				PlayerPrefs.SetString("ftpVersion", node.Attributes[0].Value);
				iDownloadMaster.IsCleanAssetsVersionTable = true;
				return true;
			}
		}

		return false;
	}

	#region Public Function
	public override void LoadTable()
	{
		StartCoroutine(OnLoadTable(false, false));
	}
	public override void LoadTable(bool bCashing)
	{
		StartCoroutine(OnLoadTable(bCashing, false));
	}
	//flush url vs cache
	protected IEnumerator OnLoadTable(bool bCashing, bool bResetTable)
	{
		//xml Table Load start
		Dispose();
		// Dispose has already set the state to READY; the empty dictionary makes FindData return
		// default rather than old rows while the load runs.
		m_xmlData = new Dictionary<TYPE, T>();

		string path = GetFileName();
		if (string.IsNullOrEmpty(path))
		{
			Debug.LogError("Not Define path");
			yield break;
		}

		if (UsingSecurity)
			path += "_xxx";	//extention

		string xmlread = null;
		if ( path_type == PATH_TYPE.SAVE )
		{
			if( bResetTable )
			{
				xmlread = SaveXMLFile(true);
			}
			else
			{
				xmlread = SaveXMLFile(false);
			}

			if (string.IsNullOrEmpty(xmlread))
			{
				Debug.LogError("[ERROR] Not Complete LoadXML:" + path);
				DownloadState = DWONLOAD_STATE.ERROR;
				yield break;
			}
		}
		else
		{
			// php로된 url일경우 cashing 초기화.
			//캐싱 초기화
			if( ! bCashing )
			{
				// A client-time query string makes each request URL differ, so only http(s) tables
				// skip cached responses when bCashing is false.
				if( ( path.Contains("http://") || path.Contains("https://")) )
				{
					path += "?nocache=" + iUtil.GetClientTime();
				}
			}

			WWW www = new WWW(path);
			// Cleared only after a successful download, so an error leaves this name set.
			iDownloadMaster.CurDownloadFileName = Path.GetFileName(path);	// 파일 이름만

			while (!www.isDone)
			{
				yield return null;
			}

			if (www.error != null)
			{
				Debug.LogError("[ERROR www] :" + www.error
					+ "(" + path + ")");
				www.Dispose();
				www = null;
				// FAILED marks a transfer error; content and parse problems below set ERROR
				// instead.
				DownloadState = DWONLOAD_STATE.FAILED;
				yield break;
			}

			iDownloadMaster.CurDownloadFileName = string.Empty;
			xmlread = www.text;

			www.Dispose();
			www = null;

		}

		if( UsingSecurity )
		{
			xmlread = WWWPATH.Decrypt(xmlread, GetWWWPath().XMLSecurityKey );
		}

		if (xmlread == null || string.IsNullOrEmpty(xmlread))
		{
			Debug.LogError("[ERROR]XML File Error:" + path);
			DownloadState = DWONLOAD_STATE.ERROR;
			yield break;
		}

		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
		xmlDoc.XmlResolver = null;
		try
		{
			xmlDoc.LoadXml(xmlread);
		}
		catch (System.Exception e)
		{
			Debug.LogError("[GoFrameWork XML] Failed LoadXML.LoadXml:" + e);
			DownloadState = DWONLOAD_STATE.ERROR;
			yield break;
		}

		XmlElement elmRoot = xmlDoc.DocumentElement;
		// Matches "instance" elements at any depth below the root, not only direct children.
		XmlNodeList elemList = elmRoot.GetElementsByTagName("instance");
		for (int i = 0; i < elemList.Count; i++)
		{
			// On the save path a bad row calls ResetTable. Its Dispose empties the table before
			// SaveXMLFile(true) runs, so the file is rewritten with one default record in the
			// current field layout.
			if( ! AutoLoadFieldInfo(elemList[i].Attributes) )
			{
				if( path_type != PATH_TYPE.SAVE )
				{
					Debug.LogError("[ERROR] Not Complete LoadXML:" + path);
					DownloadState = DWONLOAD_STATE.ERROR;
					yield break;
				}
				Debug.LogWarning("Fixed XML File, Overwritting New Format");
				ResetTable();
				yield break;
			}
		}

		// check version number
		if( path.Contains("idownloadmaster.xml") && IsCleanCaching(xmlDoc) )
		{
			Caching.CleanCache();
			Debug.LogError("[GoFrameWork XML] CleanCache");
		}

		if( xmlDoc != null )
		{
			xmlDoc.RemoveAll();
			xmlDoc = null;
		}

		// The state reaches COMPLETE only after this separate coroutine stops waiting on the
		// pause.
		StartCoroutine(CompleteDownload());
	    yield break;
	}
	/// <summary>
	/// Missing keys give default(T), so for a value-type T a missing key looks the same as a stored
	/// default record.
	/// </summary>
	public T FindData(TYPE key)
	{
		if( m_xmlData == null )
			return default(T);

		if(m_xmlData.ContainsKey(key))
		{
			return m_xmlData[key];
		}

		return default(T);
	}
	/// <summary>
	/// Keys are appended, so anything already in the caller's list is kept.
	/// </summary>
	public void FindAllKey(ref ArrayList keys)
	{
		if (m_xmlData == null)
			return;

		foreach (TYPE key in m_xmlData.Keys)
		{
			keys.Add(key);
		}
	}
	public void FindAllKey(ref List<TYPE> keys)
	{
		if (m_xmlData == null)
			return;

		foreach (TYPE key in m_xmlData.Keys)
		{
			keys.Add(key);
		}
	}
	/// <summary>
	/// The table is rebuilt as a new Dictionary from the sorted pairs, and LINQ throws here if no
	/// table has been created yet.
	/// </summary>
	public void OrderByKey()
		{
			m_xmlData = m_xmlData
				.OrderBy(p => p.Key)
				.ToDictionary(p => p.Key, p => p.Value);
		}
	public void OrderByKeyDescending()
		{
			m_xmlData = m_xmlData
				.OrderByDescending(p => p.Key)
				.ToDictionary(p => p.Key, p => p.Value);
		}
	public void OrderByValue<TSource>(Func<KeyValuePair<TYPE, T>, TSource> keySelector)
		{
			m_xmlData = m_xmlData
				.OrderBy(keySelector)
				.ToDictionary(p => p.Key, p => p.Value);
		}
	public void OrderByValueDescending<TSource>(Func<KeyValuePair<TYPE, T>, TSource> keySelector)
		{
			m_xmlData = m_xmlData
				.OrderByDescending(keySelector)
				.ToDictionary(p => p.Key, p => p.Value);
		}
	/// <summary>
	/// Only the keys of matching entries are returned; the dictionary built on the way is not kept.
	/// </summary>
	public List<TYPE> WhereValue(Func<KeyValuePair<TYPE, T>, bool> keySelector)
		{
			return m_xmlData
				.Where(keySelector)
				.ToDictionary(p => p.Key, p => p.Value)
				.Keys.ToList();
		}
	public void FindAllData(ref List<T> list)
	{
		if (m_xmlData == null)
			return;

		foreach (T data in m_xmlData.Values)
		{
			list.Add(data);
		}
	}
	public override void OnButtonCreateXML()
	{
	}
	/// <summary>
	/// Reloads with bResetTable set, so a save-path table rewrites its file from the in-memory
	/// rows, which the reload's Dispose has emptied.
	/// </summary>
	public void ResetTable()
	{
		StartCoroutine(OnLoadTable(false, true));
	}

	/// <summary>
	/// An existing key has its value replaced; a new key goes through AddTable. The table must
	/// already exist, since ContainsKey runs first.
	/// </summary>
	public void AddData( TYPE key, T data)
	{
		if (data == null)
		{
			Debug.LogError("[GoFrameWork XML] Failed Pointer SetData.data");
			return;
		}

		if (!m_xmlData.ContainsKey(key))
		{
			AddTable(key, data);
		}
		else
		{
			m_xmlData[key] = data;
		}
	}

	/// <summary>
	/// A key whose stored value is null is reported as a failure and stays in the table.
	/// </summary>
	public void CutData(TYPE key)
	{
		T data = FindData(key);
		if( data != null)
		{
			m_xmlData.Remove(key);
		}
		else
		{
			Debug.LogError("Failed CutData:" + key);
		}
	}
	/// <summary>
	/// Writes the in-memory rows over the save file's rows; non-save tables only log an error.
	/// </summary>
	public void SaveData()
	{
		SaveXMLFile(true);
	}
	#endregion
}
