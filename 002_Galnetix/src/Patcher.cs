/*
 * Scene component that starts the patch on Start and turns GoPatcher's state changes into UI: a
 * Yes/No prompt before patching, a progress bar while downloading, a retry prompt on failure and
 * an optional scene load when done. With m_UsingDebugMenu set, nothing starts on its own and OnGUI
 * draws buttons to clear the cache, patch, reload bundles into memory or move on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Gokit;

public class Patcher : GoPatcher
{
    public string NextScene = string.Empty;
    public bool gotoNextScene = false;
    private GoProgressBar progress;

    public bool m_UsingDebugMenu = false;
    bool m_CompletePatched = false;

    void OnEnable()
    {
        // Unity calls OnEnable before Start, so the handler is attached before the first state
        // arrives; OnDisable removes it so a disabled patcher gets no callbacks.
        this.onChangeState += OnChangeState;
    }

    void OnDisable()
    {
        this.onChangeState -= OnChangeState;
    }

    void Start()
    {
        if (m_UsingDebugMenu == true)
        {
            return;
        }
        StartPatch();
    }

    public void OnChangeState(PatchState state)
    {
        Debug.Log("GoPatcher State is " + state);
        switch (state)
        {

            case PatchState.Ready:
                {
                    m_CompletePatched = false;
                    GoMessageBox.Show(GoMessageBox.ButtonType.YesNo, "업데이트가 있습니다 Wi-Fi 연결을 확인하세요,패치를 진행할까요?", (result) =>
                    {
                        if (result == GoMessageBox.ClickResult.Yes)
                        {
                            // onNextAction holds DoPatch at this point, so this call starts the
                            // download; choosing No leaves the patch pending.
                            StartPatch();
                        }
                    });
                }
                break;
            case PatchState.Start:
                // Kept in the field so Update can feed download progress into it until Complete or
                // Failed hides it.
                progress = GoProgressBar.Show();
                break;

            case PatchState.Complete:
                if (progress)
                {
                    progress.Hide();
                    progress = null;
                }

                m_CompletePatched = true;
                Debug.Log("패치완료됨");

                // The debug flag check keeps the scene from loading on its own while the test
                // buttons are in use.
                if (gotoNextScene && !string.IsNullOrEmpty(NextScene) && m_UsingDebugMenu == false)
                {
                    StartCoroutine(LoadLevel(NextScene));
                }

                break;

            case PatchState.Failed:
                if (progress)
                {
                    progress.Hide();
                    progress = null;
                }

                GoMessageBox.Show(GoMessageBox.ButtonType.YesNo, "네트워크오류! 다시 시도할까요?", (result) =>
                {
                    if (result == GoMessageBox.ClickResult.Yes)
                    {
                        // StartPatch reruns whichever step onNextAction holds, either the config
                        // download or DoPatch.
                        StartPatch();
                    }
                });
                break;
        }

    }

    System.Collections.IEnumerator LoadLevel(string sceneName)
    {
        // A separate bar from the patch bar in the field; it tracks the scene load and is hidden
        // once isDone is set.
        GoProgressBar progress = GoProgressBar.Show();
        AsyncOperation async = Application.LoadLevelAsync(sceneName);
        if (async == null)
        {
            Debug.LogError("Failed LoadLevel:" + sceneName);
            yield break;
        }

        do
        {
            // LoadLevelAsync progress does not reach 1 before the scene activates, so any value
            // from 0.9 up is drawn as full.
            if (async.progress < 0.9f)
            {
                progress.UpdateLoadingProgress(sceneName, async.progress);
            }
            else
            {
                progress.UpdateLoadingProgress(sceneName, 1);
            }
            yield return new WaitForEndOfFrame();
        }
        while (!async.isDone);

        progress.Hide();
    }

    // 진행상항 패치로딩용 업데이트문
    void Update()
    {
        // The field is non-null only between Start and Complete or Failed, so this runs only while
        // a patch download is on screen.
        if (GetProgress() != null && progress != null)
        {
            progress.UpdateLoadingProgress(GetProgress().url, GetProgress().Progress);
        }
    }

    #region 테스트코드


    void OnGUI()
    {
        if (m_UsingDebugMenu == false)
        {
            return;
        }
        GokitUtil.GUIScreen.SetChangeGUIScreen();


        GUILayout.BeginVertical();

        // 캐시 지우기
        if (GUILayout.Button("Clean Cache", GUILayout.Height(30), GUILayout.Width(200)))
        {
            GoMessageBox.Show(GoMessageBox.ButtonType.YesNo, "캐시메모리를 삭제할까요?", (result) =>
            {
                if (result == GoMessageBox.ClickResult.Yes)
                {
                    Caching.CleanCache();
                    // Deleting all PlayerPrefs also removes the stored version code, so the next
                    // check reads -1 and patches again.
                    PlayerPrefs.DeleteAll();
                    Debug.LogWarning("Clean Cache");
                }
            });
        }

        GUILayout.Label("----------------------------------------------------");
        GUILayout.Space(10);

        if (m_CompletePatched == false)
        {
            if (GUILayout.Button("Start Patch", GUILayout.Height(50), GUILayout.Width(200)))
            {
                StartPatch();
            }
        }
        else
        {
            GUI.color = Color.yellow;
            
            if (DownloadManager.PatchToMemory)
                GUILayout.Label("Patched to Memory", GUILayout.MaxHeight(20));
			else
                GUILayout.Label("Patched to Dist", GUILayout.MaxHeight(20));
            GUI.color = Color.white;
            GUILayout.Space(10);

            if (GUILayout.Button("Goto Next Scene", GUILayout.Height(50), GUILayout.Width(200)))
            {
                // Clearing the debug flag stops OnGUI from drawing once the scene load begins.
                m_UsingDebugMenu = false;
                StartCoroutine(LoadLevel(NextScene));
            }

            if (GUILayout.Button("Install PatchToMemory", GUILayout.Height(50), GUILayout.Width(200)))
            {
                // Unloads first so the memory install starts with nothing loaded.
                UninstallPatchToMemory();
                DoPatchToMemory(m_ToMemoryList);

            }

            if (GUILayout.Button("Uninstall PatchToMemory", GUILayout.Height(50), GUILayout.Width(200)))
            {
                UninstallPatchToMemory();
            }

            if (GUILayout.Button("<- Back", GUILayout.Height(50), GUILayout.Width(200)))
            {
                // Only brings back the Start Patch button; nothing is unloaded.
                m_CompletePatched = false;
            }
        }


        GUILayout.EndVertical();
    }
    #endregion

}
