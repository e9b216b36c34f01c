/*
 * Plain record holding an asset bundle's file name, type, ftp flag and version.
 */
using UnityEngine;

public class AssetBundleVersionData
{
    public string FileName;
    public string type;
    public bool ftp;
    public int Version;

	public AssetBundleVersionData()
	{
	}
}
