/*
 * Base MonoBehaviour for presenters. It tracks whether the presenter accepts input, and on destroy
 * it drops the asset references held by its listed components. Readiness is set by the layout open
 * and close callbacks, holds come from a pauser named by PauserHandle, and IsControllerable
 * combines the two. Scene presenters also start scene initialization from Start while the scene
 * manager's transition count is still zero.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;


using UniRx;

namespace MVP
{
    public class MonoPresenter : MonoBehaviour, ILayoutBeforeCloseHandler, ILayoutBeforeOpenHandler
    {
        public const float PERFORMANCE_THRESHOLD_SEC = 0.01f;

        [UnityEngine.HideInInspector]
        public UniRx.BoolReactiveProperty IsControlReady = new BoolReactiveProperty();

        /// <summary>
        /// Each array tagged with ReferenceBreak is cleared by OnDestroy.
        /// </summary>
        [ReferenceBreak(typeof(UnityEngine.UI.Image))]
        public UnityEngine.UI.Image[] imageComponents;
        [ReferenceBreak(typeof(UnityEngine.Animation))]
        public UnityEngine.Animation[] animationComponents;
        [ReferenceBreak(typeof(UnityEngine.Animator))]
        public UnityEngine.Animator[] animatorComponents;
        [ReferenceBreak(typeof(UnityEngine.SpriteRenderer))]
        public UnityEngine.SpriteRenderer[] spriteRendererComponents;

        private static bool _isApplicationQuitting = false;
        private IObservable<MonoPresenter> _loadCache, _unloadCache;

        public UniRx.CompositeDisposable
            subscriptions;

        private IDisposable subscriberDisposer;
        private IDisposable refreshDisposer;

        /// <summary>
        /// Field initializers have already created IsControlReady. This resets the named pauser's
        /// hold state. IsControllerable is ready &amp;&amp; !holding and starts from the current
        /// values, so opening gives true until HoldControl makes it false.
        /// </summary>
        public MonoPresenter()
        {
            IsHoldingControl.Value = IsControlReady.Value = false;

            IsControllerable = new ReadOnlyReactiveProperty<bool>(
                IsControlReady.CombineLatest(IsHoldingControl, (l, r) => l && !r),
                IsControlReady.Value && !IsHoldingControl.Value);
        }

        public static NetworkManager NetAPI { get { return NetworkManager.Instance; } }
        public static ModelManager Models { get { return ModelManager.Instance; } }

        /// <summary>
        /// IsHoldingControl fetches its property from StringPausers by this key on every access;
        /// the default is the runtime type name.
        /// </summary>
        public virtual string
            PauserHandle { get { return GetType().Name; } }

        [UnityEngine.HideInInspector]
        public UniRx.IReactiveProperty<bool> IsHoldingControl { get { return StringPausers.Get(PauserHandle); } }
        public UniRx.ReadOnlyReactiveProperty<bool> IsControllerable { get; private set; }

        public PresenterArgs BareArgs { get; set; }

        public int PoolingHash { get; set; }
        public bool MarkAsIgnoreIntro { get; set; }

        public MonoPresenter RelatedPresenter { get; set; }

        /// <summary>
        /// Only SceneBase instances act here, and only when the transition count is 0;
        /// OnSceneInitialize then runs as a coroutine on MainThreadDispatcher.
        /// </summary>
        protected virtual void Start()
        {
            if (this is SceneBase)
            {
                var scene = Singleton<SceneManager>.Instance;
                if (scene.SceneTransitionCount == 0)
                    MainThreadDispatcher.StartCoroutine((this as SceneBase).OnSceneInitialize());
            }
        }

        /// <summary>
        /// Clears the sprite, material, clip or controller on each listed component. Null arrays
        /// are skipped, and Unity's null check also skips destroyed entries.
        /// </summary>
        public virtual void OnDestroy()
        {
            if (imageComponents != null)
                foreach (var elem in imageComponents)
                {
                    if (elem != null)
                    {
                        elem.sprite = null;
                        elem.material = null;
                    }
                }

            if (animationComponents != null)
                foreach (var elem in animationComponents)
                {
                    if (elem != null)
                        elem.clip = null;
                }

            if (animatorComponents != null)
                foreach (var elem in animatorComponents)
                {
                    if (elem != null)
                        elem.runtimeAnimatorController = null;
                }

            if (spriteRendererComponents != null)
                foreach (var elem in spriteRendererComponents)
                {
                    if (elem != null)
                    {
                        elem.sprite = null;
                        elem.material = null;
                    }
                }
        }

        public void UnholdControl()
        {
            IsHoldingControl.Value = false;
        }

        public void HoldControl()
        {
            IsHoldingControl.Value = true;
        }

        void OnApplicationQuit() { _isApplicationQuitting = true; }

        /// <summary>
        /// Marking the presenter ready lets IsControllerable become true unless control is held.
        /// </summary>
        public virtual IEnumerator OnLayoutBeforeOpen(bool asInstant = false)
        {
            IsControlReady.Value = true;
            yield break;
        }

        /// <summary>
        /// Clearing readiness forces IsControllerable to false whatever the hold state.
        /// </summary>
        public virtual IEnumerator OnLayoutBeforeClose(bool asInstant = false, bool asDestroyImmediate = false)
        {
            IsControlReady.Value = false;
            yield break;
        }
    }
}
