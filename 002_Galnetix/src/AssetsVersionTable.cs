using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif
using GokitUtil;

public class AssetsVersionTable : XMLTable<string, AssetBundleVersionData>
    {
        //-----------------------------------------------------------------------------------		

        public AssetsVersionTable()
        {
        }

        //-----------------------------------------------------------------------------------		

        // 모든 리스트 구하기
        public void FindAllKey(ref System.Collections.ArrayList keys, bool bIsFtp)
        {
            if (Instance.GetTable == null)
                return;

            foreach (string key in Instance.GetTable.Keys)
            {
                AssetBundleVersionData data = Instance.FindData(key);
                if (data.ftp == bIsFtp)
                {
					keys.Add(key);
				}
			}

			return;
        }

        public void FindAllData(ref List<AssetBundleVersionData> list, string[] exclude, bool bIsFtp)
        {
            if (Instance.GetTable == null)
                return;

            foreach (AssetBundleVersionData data in GetTable.Values)
            {
                bool bSkip = false;

                if (exclude != null)
                {
                    foreach (string ex in exclude)
                    {
                        if (data.FileName.Equals(ex))
                        {
                            bSkip = true;
                            break;
                        }
                    }
                    
                }

                if (bSkip == false &&  data.ftp == bIsFtp)
                {
                    list.Add(data);
                }
            }
        }
    }
