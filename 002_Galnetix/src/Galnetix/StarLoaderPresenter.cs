/*
 * Loading presenter that plays a sound before deployment, forces asset unloading and a generation
 * 0 collection when opened, and only logs progress.
 */
namespace Galnetix
{
    using MVP;
    using System;
    using System.Collections;
    using TMPro;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public class StarLoaderPresenter : StateAnimatorPresenterBase, IProgress<float>, ILayoutOpenHandler
    {
        public override IEnumerator OnLayoutBeforeDeploy()
        {
            // The sound starts before the base deploy coroutine runs and is awaited.
            SoundManager.Instance.PlaySound("ef_004");
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());
        }

        public void OnLayoutOpen()
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect(0, System.GCCollectionMode.Forced);
        }

        #region ProgressBar
        public void Report(float factor)
        {
            Debug.Log("Loading : " + factor);
        }
        #endregion
    }
}
