/*
 * Drives an asset-bundle patch as a small state machine on a MonoBehaviour. StartPatch runs
 * whatever step onNextAction holds, first DownloadConfigFile, which fetches the config and
 * compares its bundle version code with the one stored in PlayerPrefs. When they differ,
 * onNextAction becomes DoPatch and listeners get Ready, so a second StartPatch call starts the
 * download; with no listener the download starts at once. Subclasses hear about progress and
 * results only through onChangeState, and the new version code is written to PlayerPrefs only
 * after a successful download.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Gokit;

namespace Gokit
{
    public class GoPatcher : MonoBehaviour 
    {
        private const string bundleKey = "BundleVersionCode";
        /// <summary>
        /// Carries the config's version code from IsOldVersion, which sets it, to
        /// SaveBundleVersion, which persists it; -1 means no check has set it yet.
        /// </summary>
        private static int lastBundleVersion = -1;

        public enum PatchState
        {
            Ready, // 패치체크
            Start, // 패치진행
            Complete, // 패치 끝
            Failed, // 패치실패
        }
        public delegate void ChangeState(PatchState state);
        public event ChangeState onChangeState = null;

        private delegate void NextAction();
        /// <summary>
        /// Next step StartPatch will run; null makes StartPatch begin again from the config
        /// download.
        /// </summary>
        private event NextAction onNextAction = null;

        private bool completeAll = false;
        public bool CompleteAll() { return completeAll; }

        public List<string> m_ToMemoryList = null;

        // 번들버전 저장
        static void SaveBundleVersion()
        {
            // Skips saving when IsOldVersion has not run or found the config unloaded, since a
            // stored -1 would differ from the config code and count as old on the next check.
            if (lastBundleVersion != -1)
            {
                PlayerPrefs.SetInt(bundleKey, lastBundleVersion);
                if (DownloadManager.UseDebug)
                    Debug.Log("[Patch] Save Bundle_Version_Code = " + lastBundleVersion);
            }
            else
            {
                Debug.LogError("Failed SaveBundleVersion -1");
            }
        }

        // 클린셋팅 유무 판단
        public static bool IsCleanCashing
        {
            // A config version code of 0 asks for a cache wipe; once a patch succeeds, 0 is saved,
            // so on the next run stored 0 equals config 0 and the wipe does not repeat.
            get
            {
                // 환경설정값
                return DownloadManager.Bundle_Version_Code == 0;
            }
        }

        public static bool IsOldVersion
        {
            get
            {
                // 환경설정값 불러오지 않았다면?
                if (DownloadManager.Instance.ConfigLoaded == false)
                {
                    Debug.LogError("Cannot Load DownloadConfigFile");
                    return false; // 완료 처리; 
                }
                // Reset first so a missing key reads as -1, which differs from any non-negative
                // config code and so counts as old, as on a fresh install.
                lastBundleVersion = -1;
                // 로컬값 읽어옴
                if (PlayerPrefs.HasKey(bundleKey))
                {
                    lastBundleVersion = PlayerPrefs.GetInt(bundleKey);
                }

                if (DownloadManager.UseDebug)
                    Debug.Log("CheckVersion: " + lastBundleVersion + "," + DownloadManager.Bundle_Version_Code);
                
                
                    // 로컬값 환경설정값 같지 않다면
                if (lastBundleVersion != DownloadManager.Bundle_Version_Code)
                {
                    // The getter has a side effect: with stored 3 and config 4 it leaves 4 here
                    // for SaveBundleVersion and returns true.
                    lastBundleVersion = DownloadManager.Bundle_Version_Code;
                    return true; // 다운로드 처리
                }
                
                return false;
            }
        }

        private void DownloadConfigFile()
        {
            StartCoroutine(GoResources.DownloadConfigFile((completed) =>
            {
                if (completed)
                {
                    // Set before branching so that a Ready listener calling StartPatch, or a retry
                    // after a failed download, runs DoPatch without fetching the config again.
                    onNextAction = DoPatch;

                    // IsOldVersion returns false when the config is not loaded, so that case takes
                    // the up-to-date path below.
                    if (IsOldVersion)
                    {
                        // 캐시클리어 체킹
                        if (IsCleanCashing)
                        {
                            // 캐시정리
                            Debug.LogWarning("Cleanup Cashing");
                            Caching.CleanCache();
                        }

                        if (onChangeState != null)
                            onChangeState(PatchState.Ready);
                        else // 배틀 유틸에서는 수동으로 버튼이 없기 때문에 바로 실행하는 코드 추가함
							DoPatch();
                    
                    }
                    else
                    {
                        if (GoResources.PatchToMemory)
                        {
                            DoPatchToMemory(m_ToMemoryList);
                        }
                        else
                        {
							completeAll = true;
							if (onChangeState != null)
								onChangeState(PatchState.Complete);
                        }
                    }
                }
                else
                {
                    // onNextAction still holds DownloadConfigFile here, so a retry through
                    // StartPatch fetches the config again.
                    if (onChangeState != null)
                        onChangeState(PatchState.Failed);
                    else
                        Debug.LogError("Failed DownloadConfigFile");
                }
            }));
        }


        /// <summary>
        /// 패치
        /// </summary>
        private void DoPatch()
        {
            if (onChangeState != null)
                onChangeState(PatchState.Start);
			
            // Cleared for the length of the download so CompleteAll reports false until a success
            // path sets it.
            completeAll = false;
            StartCoroutine(GoResources.downloader(false, null, (completed) =>
            {
                if (completed)
                {
                    // Only a successful download persists the new code; on failure the old stored
                    // code keeps IsOldVersion true on the next run.
                    SaveBundleVersion();

                    if (GoResources.PatchToMemory)
                    {
                        DoPatchToMemory(m_ToMemoryList);
                    }
                    else
                    {
						completeAll = true;
						// Cleared so a later StartPatch starts over from the config download.
						onNextAction = null;
						if (onChangeState != null)
							onChangeState(PatchState.Complete);
                    }
                }
                else
                {
                    if (onChangeState != null)
                        onChangeState(PatchState.Failed);
                    else
                        Debug.LogError("Failed DoPatch");
                }
            }));
        }


        public void DoPatchToMemory(List<string> patchList)
        {
            // Uses the same downloader as DoPatch but with true and the given list; on success it
            // ends in Complete just as the disk path does.
            StartCoroutine(GoResources.downloader(true, patchList, (completed) =>
            {
                if (completed)
                {
                    completeAll = true;
                    onNextAction = null;
                    if (onChangeState != null)
                        onChangeState(PatchState.Complete);
                }
                else
                {
                    Debug.LogError("Failed Install to Memory");
                    if (onChangeState != null)
                        onChangeState(PatchState.Failed);
                    // Pauses the editor on failure.
                    Debug.Break();
                }
            }));
        }

        public void UninstallPatchToMemory()
        {
            // Bundles are unloaded before unused assets are released, so the second call can free
            // what the bundles held.
            GoResources.UnloadAssetBundleAll();
            GoResources.UnloadUnusedAssets();
        }

        public DownloadProgress GetProgress()
        {
            // Callers in this document check the result for null before reading it.
            return GoResources.downloadProgress;
        }


        public void StartPatch()
        {
            // A null step means no config has been fetched yet or the last patch finished, so the
            // sequence restarts at the config download.
            if (onNextAction == null)
                onNextAction = DownloadConfigFile;

            if (onNextAction != null)
                onNextAction();
        }

    }
}
