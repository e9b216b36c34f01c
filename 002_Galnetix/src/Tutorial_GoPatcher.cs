/*
 * Drives a GoPatcher through its states with UI: a message box asks whether to start or retry, a
 * progress bar follows the download, and on completion the next scene can be loaded. The handler
 * is attached in OnEnable and detached in OnDisable, so state changes are only handled while the
 * component is enabled.
 */
using UnityEngine;
using System.Collections;
using Gokit;

public class Tutorial_GoPatcher : GoPatcher
{
    public  string NextScene = string.Empty;
    public  bool gotoNextScene = false;
    private GoProgressBar progress;

    void OnEnable()
    {
        onChangeState += OnChangeState;
    }

    void OnDisable()
    {
        onChangeState -= OnChangeState;
    }

    void Start()
    {
        StartPatch();
    }

    public void OnChangeState(GoPatcher.PatchState state)
    {
        // Ready asks the player to confirm before patching, and StartPatch only runs on Yes.
        if (state == GoPatcher.PatchState.Ready)
        {
            GoMessageBox.Show(GoMessageBox.ButtonType.YesNo, "업데이트가 있습니다 Wi-Fi 연결을 확인하세요,패치를 진행할까요?", (result) =>
            {
                if (result == GoMessageBox.ClickResult.Yes) 
                {
                    StartPatch();
                }
            });
        }
        else if (state == GoPatcher.PatchState.Start)
        {
            // The bar is kept in a field so Update can feed it and Complete or Failed can hide it.
            progress = GoProgressBar.Show();
        }
        else if (state == GoPatcher.PatchState.Complete)
        {
            if (progress)
            {
                progress.Hide();
                progress = null;
            }

            Debug.Log("패치완료됨");

            // The next scene loads only when gotoNextScene is set and NextScene is non-empty.
            if (gotoNextScene && !string.IsNullOrEmpty(NextScene)) StartCoroutine(LoadLevel(NextScene));
        }
        else if (state == GoPatcher.PatchState.Failed)
        {
            if (progress)
            {
                progress.Hide();
                progress = null;
            }

            GoMessageBox.Show(GoMessageBox.ButtonType.YesNo, "네트워크오류! 다시 시도할까요?", (result) =>
            {
                if (result == GoMessageBox.ClickResult.Yes)
                {   
					StartPatch();
                }
            });
        }
    }

    /// <summary>
    /// Shows its own progress bar, separate from the patch bar field. Values from 0.9 up are shown
    /// as 1, e.g. 0.45 shows as 0.45 and 0.9 shows as full.
    /// </summary>
    IEnumerator LoadLevel(string sceneName)
    {
        GoProgressBar progress = GoProgressBar.Show();

        AsyncOperation async = Application.LoadLevelAsync(sceneName);

        if (async == null)
        {
            Debug.LogError("Failed LoadLevel:" + sceneName);
            yield break;
        }

        do
        {
            if (async.progress < 0.9f)
            {
                progress.UpdateLoadingProgress(sceneName, async.progress);
            }
            else
            {
                progress.UpdateLoadingProgress(sceneName, 1f);
            }

            yield return new WaitForEndOfFrame();
        } while (!async.isDone);

        progress.Hide();
    }

    /// <summary>
    /// Each frame, copies the patcher's current url and progress to the bar while both exist.
    /// </summary>
    void Update()
    {
        if( GetProgress() != null ) 
        {
            if (progress != null)
                progress.UpdateLoadingProgress(GetProgress().url, GetProgress().Progress);
        }
    }
}
