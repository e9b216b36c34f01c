/*
 * Loading presenter on the state-animator base that only logs each reported progress factor.
 */
namespace Galnetix
{
    using MVP;
    using System;
    using UniRx;
    using UnityEngine;

    public class CutLoaderPresenter : StateAnimatorPresenterBase, IProgress<float>
    {
        public void Report(float factor)
        {
            Debug.Log("Loading : " + factor);
        }
    }
}
