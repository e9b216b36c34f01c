/*
 * Same prompts and progress bar as Patcher, without the debug menu or scene change: it patches on
 * Start and, once complete, runs Test, which tries to load one prefab from Resources and logs
 * either result as an error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Gokit;

public class PatcherError : GoPatcher
{
    private GoProgressBar progress;

    void OnEnable()
    {
        this.onChangeState += OnChangeState;
    }

    void OnDisable()
    {
        this.onChangeState -= OnChangeState;
    }

    void Start()
    {
        // Runs on every Start; the Ready prompt then decides whether DoPatch follows.
        StartPatch();
    }

    public void OnChangeState(PatchState state)
    {
        switch (state)
        {

            case PatchState.Ready:
                {
                    
                    GoMessageBox.Show(GoMessageBox.ButtonType.YesNo, "업데이트가 있습니다 Wi-Fi 연결을 확인하세요,패치를 진행할까요?", (result) =>
                    {
                        if (result == GoMessageBox.ClickResult.Yes)
                        {
                            StartPatch();
                        }
                    });
                }
                break;
            case PatchState.Start:
                progress = GoProgressBar.Show();
                break;

            case PatchState.Complete:
                if (progress)
                {
                    progress.Hide();
                    progress = null;
                }

                Debug.Log("패치완료됨");

                // Runs after the progress bar is hidden, both after a fresh patch and when the
                // version is already current, since both paths end in Complete.
                Test();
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
        GoProgressBar progress = GoProgressBar.Show();
        AsyncOperation async = Application.LoadLevelAsync(sceneName);
        if (async == null)
        {
            Debug.LogError("Failed LoadLevel:" + sceneName);
            yield break;
        }

        do
        {
            // Any value from 0.9 up is drawn as full, since LoadLevelAsync progress does not reach
            // 1 before the scene activates.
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
        if (GetProgress() != null && progress != null)
        {
            progress.UpdateLoadingProgress(GetProgress().url, GetProgress().Progress);
        }
    }

    #region 테스트코드

    void Test()
    {
        // Resources.Load returns null when no asset exists at that path, which is the case logged
        // below.
        Object objectTest = Resources.Load("CharacterStandPresenter", typeof(Object));
        if (objectTest == null)
        {
            Debug.LogError("Faild Resources Load");
            return;
        }


        // LogError is used for the success message as well, so both outcomes show as errors in the
        // console.
        Debug.LogError("OK");
    }

    void TestDynamic()
    {
    }
    #endregion
}
