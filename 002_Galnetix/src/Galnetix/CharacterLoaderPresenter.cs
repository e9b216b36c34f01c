/*
 * Loading presenter that only writes each reported progress factor to the Unity log.
 */
namespace Galnetix
{
    using MVP;
    using System;
    using UniRx;
    using UnityEngine;

    public class CharacterLoaderPresenter : MonoPresenter, IProgress<float>
    {
        public void Report(float factor)
        {
            Debug.Log("Loading : " + factor);
        }
    }
}
