/*
 * Drives an Animator's "Show" bool to play show and hide animations for a UI presenter, and tracks
 * progress in a reactive state that the On-animation methods advance. Open and close each activate
 * the object, check that the animator can run, flip "Show", run the base class's layout coroutine,
 * and then wait until the matching done state arrives. Observers read that state as visibility or
 * in-transition streams. The generic subclasses add typed access to the related presenter and the
 * arguments.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Unity.Linq;

namespace Galnetix
{
    public class StateAnimatorPresenterBase : UIPresenter
    {
        /// <summary>
        /// A null or disabled animator makes open and close skip both the "Show" flag and the wait
        /// for a done state.
        /// </summary>
        [TransformPath(".")] public Animator mainAnimator;
        /// <summary>
        /// This is the only writable copy of the state; State wraps it read-only, so outside code
        /// can watch it but only this class's methods change it.
        /// </summary>
        private ReactiveProperty<AnimatorPresenterState> _state;

        public StateAnimatorPresenterBase()
        {
            // The state starts as INSTANTIATED, which IsVisible treats as visible because only
            // HIDE_DONE counts as hidden.
            State = new ReadOnlyReactiveProperty<AnimatorPresenterState>(_state = new ReactiveProperty<AnimatorPresenterState>(AnimatorPresenterState.INSTANTIATED));
        }

        public ReadOnlyReactiveProperty<AnimatorPresenterState> State { get; private set; }

        /// <summary>
        /// This sets SHOW_DONE directly, which releases an open coroutine that is waiting, even if
        /// the animation never reports completion.
        /// </summary>
        public void EnforceFinishState()
        {
            _state.Value = AnimatorPresenterState.SHOW_DONE;
        }

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant = false)
        {
            if (mainAnimator != null && mainAnimator.enabled)
            {
                // Activating this object first means the check below can fail only because of the
                // animator's own object or an inactive ancestor.
                gameObject.SetActive(true);

                if (!mainAnimator.gameObject.activeInHierarchy)
                {
                    // Logs each ancestor as "name(activeSelf) - " in sequence, so the inactive
                    // parent is visible in the log before the exception.
                    Debug.LogError(mainAnimator.gameObject.Parents().Aggregate(string.Empty, (l, r) => l + r.name + "(" + r.activeSelf + ") - "));
                    throw new System.InvalidProgramException("Unable to play(show) " + this.name + ". animator is disabled on hierarchy. check parent's activation this : " + this.name + " / current state : " + State.Value);
                }

                mainAnimator.SetBool("Show", true);
            }

            // The base open coroutine runs to completion before the wait for the animation begins.
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

            if (mainAnimator != null && mainAnimator.enabled)
                yield return State.Where(state => state == AnimatorPresenterState.SHOW_DONE).First().StartAsCoroutine();
        }

        public override IEnumerator OnLayoutBeforeClose(bool asInstant = false, bool asDestroyImmediate = false)
        {
            if (mainAnimator != null && mainAnimator.enabled)
            {
                gameObject.SetActive(true);

                // Close checks activeSelf separately so that an inactive animator object gets its
                // own message.
                if (!mainAnimator.gameObject.activeSelf)
                    throw new System.InvalidProgramException("Unable to play(hide) of " + base.name + ". animator is disabled.");

                if (!mainAnimator.gameObject.activeInHierarchy)
                {
                    Debug.LogError(mainAnimator.gameObject.Parents().Aggregate(string.Empty, (l, r) => l + r.name + "(" + r.activeSelf + ") - "));
                    throw new System.InvalidProgramException("Unable to play(hide) of " + base.name + ". animator is disabled on hierarchy. check parent's activation");
                }

                mainAnimator.SetBool("Show", false);
            }

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));

            if (mainAnimator != null && mainAnimator.enabled)
                yield return State.Where(state => state == AnimatorPresenterState.HIDE_DONE).First().StartAsCoroutine();
        }

        public IObservable<bool> ObserveVisibility()
        {
            // Example: INSTANTIATED, SHOW_START, SHOW_DONE, HIDE_START, HIDE_DONE yields false,
            // true, false, because repeated values are dropped.
            return State.Select(state => (state == AnimatorPresenterState.SHOW_DONE) || (state == AnimatorPresenterState.HIDE_START)).DistinctUntilChanged();
        }

        public IObservable<bool> ObserveInTransition()
        {
            return State.Select(state => (state == AnimatorPresenterState.HIDE_START) || (state == AnimatorPresenterState.SHOW_START)).DistinctUntilChanged();
        }

        public bool IsVisible
        {
            get
            {
                // This is looser than ObserveVisibility: INSTANTIATED and SHOW_START count as
                // visible here.
                return State.Value != AnimatorPresenterState.HIDE_DONE;
            }
        }

        public void OnAnimationShowStart()
        {
            _state.Value = AnimatorPresenterState.SHOW_START;
        }

        public void OnAnimationShowDone()
        {
            _state.Value = AnimatorPresenterState.SHOW_DONE;
        }

        public void OnAnimationHideStart()
        {
            _state.Value = AnimatorPresenterState.HIDE_START;
        }

        public void OnAnimationHideDone()
        {
            _state.Value = AnimatorPresenterState.HIDE_DONE;
        }
    }

    public abstract class StateAnimatorPresenterBase<TParent> : StateAnimatorPresenterBase
        where TParent : MVP.MonoPresenter
    {
        protected StateAnimatorPresenterBase() : base()
        {
        }

        public TParent Parent
        {
            // The as-cast gives null when the related presenter is not a TParent.
            get { return RelatedPresenter as TParent; }
        }
    }

    public abstract class ArgumentizedStateAnimatorPresenterBase<TArgument> : StateAnimatorPresenterBase
        where TArgument : MVP.PresenterArgs
    {
        protected ArgumentizedStateAnimatorPresenterBase() : base()
        {
        }

        public TArgument Args
        {
            // The as-cast gives null when the arguments are not a TArgument.
            get { return BareArgs as TArgument; }
        }
    }

    public abstract class ArgumentizedStateAnimatorPresenterBase<TParent, TArgument> : ArgumentizedStateAnimatorPresenterBase<TArgument>
        where TParent : MVP.MonoPresenter
        where TArgument : MVP.PresenterArgs
    {
        protected ArgumentizedStateAnimatorPresenterBase() : base()
        {
        }

        public TParent Parent
        {
            get { return RelatedPresenter as TParent; }
        }
    }
}
