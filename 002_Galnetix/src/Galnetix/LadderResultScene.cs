/*
 * Once base initialization finishes, the ladder result scene loads LadderResultPresenter onto the
 * GROUND UI layer and waits for it before initialization ends. The required components add
 * network-error handling and the Escape quit prompt.
 */
using System.Collections;
using System.Collections.Generic;
using protocolib;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using MVP;
using Galnetix;
using ixtaro;

namespace Galnetix
{
    [RequireComponent(typeof(NetworkErrorReactor))]
    [RequireComponent(typeof(ApplicationQuitReactor))]
    public class LadderResultScene : SceneBase
    {
        public override System.Collections.IEnumerator OnSceneInitialize()
        {
            yield return MainThreadDispatcher.StartCoroutine(base.OnSceneInitialize());
            yield return MonoSingleton<UIManager>.Instance
                                              .GetAsync<LadderResultPresenter>(UIManager.UILayer.GROUND, this, null, null, false)
                                              .StartAsCoroutine();
        }
    }
}
