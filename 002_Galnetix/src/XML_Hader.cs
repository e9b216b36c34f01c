using UnityEngine;

/// <summary>
/// The common face of the XML tables (XMLTable): where a table is read from, whether it is
/// encrypted, and how far its loading has come. iDownloadMaster loads every active one that
/// UsingPredownload marks before it reports the tables ready.
/// </summary>
public abstract class XML_Hader : MonoBehaviour
{
	public enum PATH_TYPE
	{
		FTP,		// 서버에서 받는다.
		STREAMING,	// StreamingAssets에서 읽는다.
		SAVE,		// 기기에 저장된 파일.
	}

	public enum DWONLOAD_STATE
	{
		READY,
		DOWNLOAD,
		PAUSE,
		COMPLETE,
		ERROR,
		FAILED,
	}

	public PATH_TYPE path_type = PATH_TYPE.FTP;
	public bool UsingSecurity = false;
	public bool UsingPredownload = true;

	/// <summary>
	/// While set, a finished load waits in PAUSE before it reports COMPLETE.
	/// </summary>
	public bool IsPauseDownloadState = false;

	public DWONLOAD_STATE DownloadState = DWONLOAD_STATE.READY;

	public abstract void LoadTable();
	public abstract void LoadTable(bool bCashing);
	public abstract void OnButtonCreateXML();
}
