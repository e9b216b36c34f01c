/*
 * Runs one scene change as a coroutine wrapped in an observable. It switches to the "Cleaner"
 * level, clears the presenter pool, loads the requested level, finds that level's single
 * SceneBase, hands it the SceneArgs and runs its initialization before emitting it. When a
 * progress sink is given, CompositeProgress merges the per-stage AsyncOperation progress into one
 * reported value. IsLoaded turns true once the new scene is emitted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MVP
{
    using UniRx;
    using UnityEngine;

    public class SceneTransition : DisposableBase
    {
        protected ReactiveProperty<bool> _isLoaded;

        protected CompositeDisposable _disposables = new CompositeDisposable();

        public SceneTransition()
        {
            IsLoaded = new ReadOnlyReactiveProperty<bool>(_isLoaded = new ReactiveProperty<bool>(false));
        }

        public ReadOnlyReactiveProperty<bool> IsLoaded { get; private set; }

        public virtual IObservable<SceneBase> Start(SceneBase sceneBefore, SceneArgs args, IProgress<float> progressNotifier, Type autoCreatedSceneType = null)
        {
            // First completes the sequence after the single scene value, and Do sets IsLoaded on
            // that value.
            return Observable.FromCoroutine<SceneBase>(observer => TransitionSequence(sceneBefore, args, observer, progressNotifier, autoCreatedSceneType))
                .Do(_ => _isLoaded.Value = true)
                .First();
        }

        protected virtual IEnumerator TransitionSequence(SceneBase sceneBefore, SceneArgs args, IObserver<SceneBase> observer, IProgress<float> progressNotifier, Type autoCreatedSceneType = null)
        {
            CompositeProgress<SceneTransitionProcess> progress = null;
            ReactiveProgressiveNotifyReceiver unloadProgress = null;
            ReactiveProgressiveNotifyReceiver loadCleanupProgress = null;
            ReactiveProgressiveNotifyReceiver loadProgress = null;
            ReactiveProgressiveNotifyReceiver initProgress = null;

            if (progressNotifier != null) {
                // The enum constructor gives every SceneTransitionProcess value weight 1, so each
                // stage contributes 1/N of the total, where N is the number of enum values.
                progress = new CompositeProgress<SceneTransitionProcess>();
                unloadProgress = new ReactiveProgressiveNotifyReceiver();
                loadCleanupProgress = new ReactiveProgressiveNotifyReceiver();
                loadProgress = new ReactiveProgressiveNotifyReceiver();
                unloadProgress.Factor.Subscribe(factor => progress.Set(SceneTransitionProcess.UNLOAD_PREVIOUS_SCENE, factor));
                loadProgress.Factor.Subscribe(factor => progress.Set(SceneTransitionProcess.LOAD_SCENE, factor));
                loadCleanupProgress.Factor.Subscribe(factor => progress.Set(SceneTransitionProcess.LOAD_CLEANUP_SCENE, factor));
                // Each stage report flows from the stage receiver to CompositeProgress.Set and
                // then to progressNotifier.Report.
                progress.Factor.Subscribe(totalFactor => progressNotifier.Report(totalFactor));
            }

            IEnumerable<string> oldScenePresenterPrefabs = null;
            if (sceneBefore != null) {
                oldScenePresenterPrefabs = MonoSingleton<PresenterManager>.Instance.GetRequiredPresenterPrefabs(sceneBefore.GetType()).Distinct();
            }

            // 현재 씬의 게임오브젝트를 전부 소각한다.
            // 메모리 정리를 위해 빈 씬으로 전환한다.
            SceneManager.Instance.onExitScene.Invoke();
            // Loading a single level replaces the current one, so the old scene's objects, except
            // those marked DontDestroyOnLoad, are gone before the target level loads.
            var asyncLoadClenaer = Application.LoadLevelAsync("Cleaner");
            // A null operation is treated as a missing level, and the sequence throws.
            if (asyncLoadClenaer == null) {
                // Application.CanLoadLevelAsync() of iOS is always true.
                // it may can't determinate there is a scene certainly.
                throw new InvalidProgramException("level : " + args.levelName + " is not exists!");
            }

            // Polls once per frame and forwards progress only when a sink was given.
            while (asyncLoadClenaer.isDone == false) {
                if (loadCleanupProgress != null) {
                    loadCleanupProgress.Report(asyncLoadClenaer.progress);
                }
                yield return null;
            }

            // The pool is truncated between the two loads, after the cleaner level has replaced
            // the old scene.
            MonoSingleton<PresenterManager>.Instance.TruncatePool();
            var asyncLoad = Application.LoadLevelAsync(args.levelName);
            if (asyncLoad == null) {
                // Application.CanLoadLevelAsync() of iOS is always true.
                // it may can't determinate there is a scene certainly.
                throw new InvalidProgramException("level : " + args.levelName + " is not exists!");
            }


            while (asyncLoad.isDone == false) {
                if (loadProgress != null) {
                    loadProgress.Report(asyncLoad.progress);
                }
                yield return null;
            }

  
            // Collects every component implementing IScene in the loaded scene; exactly one is
            // required.
            var scenes = GameObject.FindObjectsOfType<Component>()
                .Where(comp => comp is IScene)
                .Cast<IScene>();

            if (!scenes.Any()) {
                // When none is found, autoCreatedSceneType is added to a new GameObject if it
                // implements IScene; otherwise the transition throws.
                if (autoCreatedSceneType != null) {
                    if (typeof(IScene).IsAssignableFrom(autoCreatedSceneType)) {
                        Debug.LogWarning("[UniMVP] IScene is not exists. generating " + autoCreatedSceneType.Name);
                        scenes = new IScene[] { new GameObject("Scene (AutoGenerated)").AddComponent(autoCreatedSceneType) as IScene }.AsSafeEnumerable();
                    }
                    else {
                        throw new InvalidProgramException("IScene required on the scene. and unable to generate type : " + autoCreatedSceneType.Name + ". this is not an IScene.");
                    }
                }
                else {
                    throw new InvalidProgramException("IScene required on the scene");
                }
            }

            if (scenes.Count() > 1)
                throw new InvalidProgramException("IScene couldn't be multiple on a scene");

            // The IScene must also be a SceneBase, because the arguments and the initialization
            // flag live there.
            var newScene = scenes.First() as SceneBase;
            if (newScene == null)
                throw new InvalidProgramException("Scene component that attached gameobject that named [Scene] is required on each Scene");

            newScene.BareArgs = args;


            // 다음 씬의 OnSceneInitialize 를 호출합니다.
            yield return MainThreadDispatcher.StartCoroutine(newScene.OnSceneInitialize());
            // The flag and the message come after OnSceneInitialize finishes. The message reaches
            // OnSceneInitialized on components of the scene's GameObject, such as
            // ObservableSceneInitializedTrigger.
            newScene.IsSceneInitialized.Value = true;
            newScene.SendMessage("OnSceneInitialized", SendMessageOptions.DontRequireReceiver);
            if (progressNotifier != null) {
                // Reports 1 directly to the caller's sink, so completion shows as full even if a
                // stage stopped short of 1.
                progressNotifier.Report(1f);
            }
            observer.OnNext(newScene);
            observer.OnCompleted();

            if (progress != null)
                progress.Dispose();
        }
    }

}
