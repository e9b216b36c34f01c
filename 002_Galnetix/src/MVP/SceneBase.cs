/*
 * Defines the scene side of a transition. SceneArgs names the level to load, SceneBase exposes
 * IsSceneInitialized and an overridable initialization coroutine, and ArgumentizedSceneBase passes
 * typed arguments into that coroutine. WaitForInitScene lets a caller hold a scene until
 * ObservableSceneInitializedTrigger reports it ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MVP
{
    using UniRx;

    public class SceneArgs : PresenterArgs
    {
        public string levelName;
        public bool asSkipUnload;
        public SceneArgs(string levelName, bool asSkipUnload = false)
        {
            this.levelName = levelName;
            this.asSkipUnload = asSkipUnload;
        }
    }
    public abstract class SceneBase : MonoPresenter, IScene
    {
        public ReactiveProperty<bool> IsSceneInitialized = new ReactiveProperty<bool>(false);

        protected SceneBase()
        {
        }

        public virtual IEnumerator OnSceneInitialize()
        {
            yield break;
        }

    }

    public static class SceneBaseExtension
    {
        /// <summary>
        /// Each emitted scene is re-emitted only after its trigger's first initialized event. A
        /// scene that is already initialized fires from the trigger's Start.
        /// </summary>
        public static IObservable<TScene> WaitForInitScene<TScene>(this IObservable<TScene> self) where TScene : SceneBase
        {
            return self
                .SelectMany(loader => loader.AddOrGetComponent<ObservableSceneInitializedTrigger>().OnSceneInitializedAsObservable().First(),
                            (ob, ev) => ob);

        }
    }


    public abstract class ArgumentizedSceneBase<TArgument> : SceneBase
        where TArgument : PresenterArgs
    {
        protected ArgumentizedSceneBase() : base()
        {
        }

        public TArgument Args
        {
            // Null when BareArgs is missing or is of another type.
            get { return this.BareArgs as TArgument; }
        }

        public override IEnumerator OnSceneInitialize()
        {
            // Runs the untyped step first, then the typed overload, waiting for each to finish.
            yield return MainThreadDispatcher.StartCoroutine(base.OnSceneInitialize());
            yield return MainThreadDispatcher.StartCoroutine(this.OnSceneInitialize(this.Args));
        }

        public virtual IEnumerator OnSceneInitialize(TArgument args)
        {
            yield break;
        }
    }

}
