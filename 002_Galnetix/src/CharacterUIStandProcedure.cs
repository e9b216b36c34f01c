/*
 * This file spawns a character model from CharacterManager into a UI container and keeps it idling
 * with random standing motions. Begin starts a self-rescheduling loop: pick a motion, play it,
 * wait a frame plus half a second, and pick again. Disposing the procedure cancels the loop's
 * token. SpawnCharacterOnSpecifiedTransform wraps the whole lifetime in an observable: it fetches
 * and parents the model, optionally plays the start motion, starts an idle loop, and swaps head or
 * body parts when their item-id streams change, restarting the loop. On unsubscription it pushes
 * the model back to CharacterManager. SpawnCurrentMyCharacter applies this to the current
 * character record with its hat and wing items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using MVP;
using protocolib;
using Galnetix;
using UnityEngine.UI;
using UnityEngine.Events;
using ixtaro;

public class CharacterUIStandProcedure : DisposableBase
{
    /// <summary>
    /// This is the token of the source most recently created by Begin. Every callback in the loop
    /// checks it before doing more work.
    /// </summary>
    System.Threading.CancellationToken _cancelToken;
    CompositeDisposable _disposables = new CompositeDisposable();

    public CharacterUIStandProcedure()
    {

    }

    public void Begin(MPlayer character)
    {
        var cancellation = new System.Threading.CancellationTokenSource();
        this._cancelToken = cancellation.Token;
        // Registering Cancel in the composite means Dispose cancels the token. If Begin is called
        // more than once, each loop gets its own source, and Dispose cancels all of them.
        this._disposables.Add(Disposable.Create(cancellation.Cancel));

        // Duplicates weight the draw across the 9 entries: Stand 5/9, Stand_front 2/9, Stand_look
        // 1/9, Stand_smile 1/9.
        var randomList = new MCharacterAnimation.BodyMotion[]
        {
            MCharacterAnimation.BodyMotion.Stand,
            MCharacterAnimation.BodyMotion.Stand,
            MCharacterAnimation.BodyMotion.Stand,
            MCharacterAnimation.BodyMotion.Stand,
            MCharacterAnimation.BodyMotion.Stand,
            MCharacterAnimation.BodyMotion.Stand_front,
            MCharacterAnimation.BodyMotion.Stand_front,
            MCharacterAnimation.BodyMotion.Stand_look,
            MCharacterAnimation.BodyMotion.Stand_smile,
        };
        this._recursiveRandomPlayCharacterAnimation(character, randomList, this._cancelToken);
    }

    /// <summary>
    /// Disposing the composite runs cancellation.Cancel. Any callback still pending then returns
    /// without scheduling another pick.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!this._disposables.IsDisposed)
            this._disposables.Dispose();
    }

    /// <summary>
    /// This is not stack recursion. Each call returns before the next one is started from a later
    /// Rx callback, so a long idle does not deepen the stack.
    /// </summary>
    void _recursiveRandomPlayCharacterAnimation(MPlayer character, MCharacterAnimation.BodyMotion[] randomList, System.Threading.CancellationToken canceller)
    {
        // The integer Random.Range excludes its upper bound, giving indices 0 to 8.
        var randomNum = UnityEngine.Random.Range(0, randomList.Length);
        var animation = randomList[randomNum];

        // Stand_front is never played. Drawing it acts as a pause: nothing animates, and about
        // half a second later another motion is drawn.
        if (animation == MCharacterAnimation.BodyMotion.Stand_front)
        {
            if (canceller.IsCancellationRequested)
                return;

            // The subscription is not stored. Stopping the loop relies on the token checks before
            // and after the wait.
            Observable.NextFrame(FrameCountType.Update).Delay(TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
            {
                if (canceller.IsCancellationRequested)
                    return;

                _recursiveRandomPlayCharacterAnimation(character, randomList, canceller);
            });
        }
        else
        {
            // The next pick is scheduled from the callback passed to UIPlayAnimation.
            character.UIPlayAnimation(animation, (() =>
                {
                    // The token is checked both here and after the delay, because cancellation can
                    // arrive while the motion plays or while the wait runs.
                    if (canceller.IsCancellationRequested)
                        return;

                    Observable.NextFrame(FrameCountType.Update).Delay(TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
                        {
                            if (canceller.IsCancellationRequested)
                                return;

                            _recursiveRandomPlayCharacterAnimation(character, randomList, canceller);
                        });
                }));
        }
    }

    public static IObservable<MPlayer> SpawnCurrentMyCharacter(Transform container, bool requireStartMotion = false)
    {
        // The character id is cast to int. The record's hat and wing items become the initial head
        // and body parts, and their observables drive later swaps.
        ReactivePbCharacter character = ReactivePbCharacterController.Current(Singleton<ModelManager>.Instance.CharacterStatusRecords);
        return SpawnCharacterOnSpecifiedTransform(
            (int)character.char_id.Value, container, requireStartMotion,
            ReactivePbCharacterController.GetHatItemId(character), ReactivePbCharacterController.GetWingItemId(character),
            ReactivePbCharacterController.ObserveHatItemId(character), ReactivePbCharacterController.ObserveWingItemId(character),
            MCharacterAnimation.CharacterColor.plain
        );
    }

    /// <summary>
    /// Observable.Create makes this cold: each subscription fetches its own model instance, and
    /// disposing that subscription releases it. The item observables are optional. Without them the
    /// parts stay at the initial ids.
    /// </summary>
    public static IObservable<MPlayer> SpawnCharacterOnSpecifiedTransform(int characterId,
                                                                Transform container, bool requireStartMotion = false,
                                                                int headItemIdStartWith = 0, int bodyItemIdStartWith = 0,
                                                                IObservable<int> headItemIdObservable = null, IObservable<int> bodyItemIdObservable = null,
                                                                MCharacterAnimation.CharacterColor characterColor = MCharacterAnimation.CharacterColor.plain)
    {
        return Observable.Create<MPlayer>(observer =>
            {
                CompositeDisposable disposables = new CompositeDisposable();
                // This stays null until the model arrives. If the subscriber disposes before then,
                // the cleanup below pushes nothing back.
                MPlayer currentCharacterInstance = null;
                int currentHeadItemId = headItemIdStartWith;
                int currentBodyItemId = bodyItemIdStartWith;

                disposables.Add(Disposable.Create(() =>
                    {
                        if (currentCharacterInstance == null)
                            return;
                        // This guard prevents pushing the same instance back twice. Such an
                        // attempt is logged as an error instead.
                        if (Singleton<CharacterManager>.Instance.IsPushedCharacter(currentCharacterInstance))
                        {
                            Debug.LogError("CharacterUIStandProcedure trying push character that already pushed : " + currentCharacterInstance.GetInstanceID());
                            return;
                        }
                        else
                        {
                            Singleton<CharacterManager>.Instance.PushCharacter(currentCharacterInstance);
                        }
                    }));

                // GetCharacterAsync receives the body item id before the head item id.
                disposables.Add(Singleton<CharacterManager>.Instance.GetCharacterAsync(characterId, currentBodyItemId, currentHeadItemId)
                    .SelectMany(chara =>
                    {
                        currentCharacterInstance = chara;
                        // Passing false to SetParent keeps the model's local transform, so it
                        // takes its placement from the container.
                        chara.transform.SetParent(container, false);

                        // Only a non-plain color is applied. Plain leaves the model as loaded.
                        if (characterColor != MCharacterAnimation.CharacterColor.plain)
                            currentCharacterInstance.UIChangeColor(characterColor);

                        if (requireStartMotion)
                        {
                            // The subject emits once and completes when the start motion's
                            // callback runs. The model therefore reaches the subscriber only after
                            // that motion. The result selector (ob, ev) => ob passes on the model
                            // rather than the Unit.
                            var subj = new Subject<Unit>();
                            chara.UIPlayAnimation(MCharacterAnimation.BodyMotion.Start,
                                                (() =>
                                                    {
                                                        subj.OnNext(Unit.Default);
                                                        subj.OnCompleted();
                                                    }));
                            return subj;
                        }
                        else
                        {
                            return Observable.Return(Unit.Default);
                        }
                    }, (ob, ev) => ob)
                    .Subscribe(generatedCharacter =>
                    {
                        // The idle loop begins only after the start motion, or immediately when no
                        // start motion was requested.
                        CharacterUIStandProcedure charaAnimationProcedure = new CharacterUIStandProcedure();
                        charaAnimationProcedure.Begin(generatedCharacter);
                        disposables.Add(charaAnimationProcedure);

                        if (bodyItemIdObservable != null)
                        {
                            // The Where filter skips ids equal to the current part. Example:
                            // starting at body 5, an emitted 5 is ignored. An emitted 7 sets body
                            // 7 and restarts the idle loop.
                            disposables.Add(bodyItemIdObservable.Where(bodyItemId => currentBodyItemId != bodyItemId).Subscribe(bodyItemId =>
                                {
                                    currentBodyItemId = bodyItemId;

                                    if (generatedCharacter != null)
                                        MainThreadDispatcher.StartCoroutine(generatedCharacter.SetPartsBody(bodyItemId));

                                    // The old loop is disposed and removed before a new one
                                    // starts, so only one idle loop drives the model at a time.
                                    charaAnimationProcedure.Dispose();
                                    disposables.Remove(charaAnimationProcedure);

                                    charaAnimationProcedure = new CharacterUIStandProcedure();
                                    charaAnimationProcedure.Begin(generatedCharacter);
                                    disposables.Add(charaAnimationProcedure);
                                }));
                        }

                        if (headItemIdObservable != null)
                        {
                            disposables.Add(headItemIdObservable.Where(headItemId => currentHeadItemId != headItemId).Subscribe(headItemId =>
                                {
                                    currentHeadItemId = headItemId;

                                    if (generatedCharacter != null)
                                        MainThreadDispatcher.StartCoroutine(generatedCharacter.SetPartHead(headItemId));

                                    charaAnimationProcedure.Dispose();
                                    disposables.Remove(charaAnimationProcedure);

                                    charaAnimationProcedure = new CharacterUIStandProcedure();
                                    charaAnimationProcedure.Begin(generatedCharacter);
                                    disposables.Add(charaAnimationProcedure);
                                }));
                        }

                        // OnNext is called once and the observable never calls OnCompleted. The
                        // subscriber keeps the model until it disposes its subscription.
                        observer.OnNext(generatedCharacter);
                    }));

                return disposables;
            });
    }

}
