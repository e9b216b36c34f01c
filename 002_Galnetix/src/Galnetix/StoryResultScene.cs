/*
 * Shows the story result screen: after base initialization it loads StoryResultPresenter on the
 * ground layer with no parent presenter.
 */
using System.Collections;
using MVP;
using UniLinq;
using UniRx;
using UnityEngine;

namespace Galnetix
{
    [RequireComponent(typeof(ApplicationQuitReactor))]
    public class StoryResultScene : SceneBase
    {
        /// <summary>
        /// Scene内の初期化処理。親のシーンと同時にコールされる。
        /// </summary>
        public override IEnumerator OnSceneInitialize()
        {
            yield return MainThreadDispatcher.StartCoroutine(base.OnSceneInitialize());
            // The load is yielded, so initialization ends only after the result presenter has
            // loaded.
            yield
                return MonoSingleton<UIManager>.Instance.GetAsync<StoryResultPresenter>(UIManager.UILayer.GROUND)
                                               .StartAsCoroutine();
        }
    }
}
