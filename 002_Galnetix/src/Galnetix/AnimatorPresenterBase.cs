using UnityEngine;
using System.Collections;
using System;
using MVP;
using UniRx;
using System.Linq;
using Unity.Linq;
using System.Collections.Generic;

namespace Galnetix
{

	/// <summary>
	/// Lifecycle of a show or hide transition. Animation events move the state through the
	/// OnAnimation methods below.
	/// </summary>
	public enum AnimatorPresenterState
	{
		INSTANTIATED = 0,
		SHOW_START,
		SHOW_DONE,
		HIDE_START,
		HIDE_DONE,
	}

	public class AnimatorPresenterBase : UIPresenter
	{
		[TransformPath(".")]
		public Animator				mainAnimator;

		private ReactiveProperty<AnimatorPresenterState>	_state;

		/// <summary>
		/// State is a read-only view over _state, so only this class can change the value.
		/// </summary>
		public AnimatorPresenterBase()
		{
			State = new ReadOnlyReactiveProperty<AnimatorPresenterState>(
				_state = new ReactiveProperty<AnimatorPresenterState>(AnimatorPresenterState.INSTANTIATED)
			);
		}

		/// <summary>Reactive property to observe and distinguish animator states.</summary>
		/// <remarks>This property delivers distinct states matched to each events on animator's.
		/// If you want to observe changes about animator animating, observe this reactive property.
		/// </remarks>
		public ReadOnlyReactiveProperty<AnimatorPresenterState> State { get; private set; }

		/// <summary>Enforces finish state. This is for presenter-control only.</summary>
		/// <remarks>It is not recommended to use this func to control animator presenter.
		/// Because it will cause mismatched state between animator and presenter.
		/// but, use this func for bypassing animation of animators. If it is helpfull for you.
		/// </remarks>
		public void EnforceFinishState()
		{
			// Sets SHOW_DONE regardless of the animator, which releases any wait for SHOW_DONE in
			// OnLayoutBeforeOpen.
			_state.Value = AnimatorPresenterState.SHOW_DONE;
		}

		/// <summary>
		/// Show sequence: the view is posed as hidden, one frame passes, then Show plays. The
		/// coroutine waits for SHOW_DONE when an enabled animator is present.
		/// </summary>
		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			if(mainAnimator != null && mainAnimator.enabled)
			{
				gameObject.SetActive(true);

				try
				{
					if(!mainAnimator.gameObject.activeInHierarchy)
					{
						Debug.LogError(
							mainAnimator.gameObject.Parents().Aggregate(string.Empty, (l,r)=>l+r.name+"("+r.activeSelf+") - ")
						);

						throw new System.InvalidProgramException(
							"Unable to play(show). animator is disabled on hierarchy. check parent's activation"
						);
					}

					if(!asInstant)
					{
						// Jumps near the end of Hide so the view starts from its hidden pose
						// rather than its last visible frame.
						mainAnimator.Play("Hide", 0, 0.98f);
					}
				}
				catch(Exception ex)
				{
					Debug.LogException(ex);
					// On failure the state is forced to SHOW_DONE, and the coroutine exits before
					// the base open step.
					_state.Value = AnimatorPresenterState.SHOW_DONE;
					yield break;
				}

				// avoid 'Animator.Play'ed state will be applied only at the next frame 'Update'
				yield return null;

				// An instant show jumps to the end of Show and finishes at once. Otherwise
				// SHOW_DONE arrives only through OnAnimationShowDone.
				if(asInstant)
				{
					mainAnimator.Play("Show", 0, 1f);
					_state.Value = AnimatorPresenterState.SHOW_DONE;
				}
				else
				{
					mainAnimator.Play("Show");
					_state.Value = AnimatorPresenterState.SHOW_START;
				}
			}

			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

			// Blocks until SHOW_DONE. For animated shows this depends on the Show clip firing its
			// done event.
			if(mainAnimator != null && mainAnimator.enabled)
				yield return State.Where(state => state == AnimatorPresenterState.SHOW_DONE).First().StartAsCoroutine();
		}

		/// <summary>
		/// Hide sequence, mirroring the show sequence. On any failure the state is forced to
		/// HIDE_DONE so the final wait ends.
		/// </summary>
		public override IEnumerator OnLayoutBeforeClose(bool asInstant, bool asDestroyImmediate = false)
		{
			if(mainAnimator != null && mainAnimator.enabled)
			{
				try
				{
					gameObject.SetActive(true);

					if(!mainAnimator.gameObject.activeSelf)
					{
						throw new System.InvalidProgramException(
							"Unable to play(hide) of " + name + ". animator is disabled."
						);
					}

					if(!mainAnimator.gameObject.activeInHierarchy)
					{
						Debug.LogError(
							mainAnimator.gameObject.Parents().Aggregate(string.Empty, (l, r)=>l+r.name+"("+r.activeSelf+") - ")
						);

						throw new System.InvalidProgramException(
							"Unable to play(hide) of " + name + ". animator is disabled on hierarchy. check parent's activation"
						);
					}

					// An instant hide ends at once, while an animated hide needs
					// OnAnimationHideDone to reach HIDE_DONE.
					if(asInstant)
					{
						mainAnimator.Play("Hide", 0, 1f);
						_state.Value = AnimatorPresenterState.HIDE_DONE;
					}
					else
					{
						mainAnimator.Play("Hide");
						_state.Value = AnimatorPresenterState.HIDE_START;
					}
				}
				catch(Exception ex)
				{
					Debug.LogException(ex);
					_state.Value = AnimatorPresenterState.HIDE_DONE;
				}
			}

			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));

			// Blocks until HIDE_DONE, which for animated hides comes from the Hide clip's done
			// event.
			if(mainAnimator != null && mainAnimator.enabled)
				yield return State.Where(state => state == AnimatorPresenterState.HIDE_DONE).First().StartAsCoroutine();
		}
		
		/// <summary>Observe recent pended animation is done and its canvas group alpha reach ZERO or UNIT.</summary>
		/// <returns>Observable delivers true for visibile. false for invisible.</returns>
		/// <remarks>If animammation is canceled, it is fired without delay.
		/// If close animation is queued, canvas group alpha will be reached to ZERO after animation done triggered.
		/// Open animation case is opposite.
		/// This framework flows can be changed over time of animation progressing.
		/// E.g. pend close animation and then request open.
		/// In this case, animation keep going, close animation request will be ignored.
		/// Thus, this observable result will be true not false although it pended close animation.
		/// </remarks>
		public IObservable<bool> ObserveVisibility()
		{
			// Recomputed on every state change. DistinctUntilChanged drops repeats, so only actual
			// flips are delivered.
			return State.Select(_ => IsVisible).DistinctUntilChanged();
		}
		
		/// <summary>Observe recent animmation is playing forward or backward.</summary>
		/// <returns>Observable delivers distinctes. true is playing. false is not playing.</returns>
		public IObservable<bool> ObserveInTransition()
		{
			return State.Select(_ => IsInTransition).DistinctUntilChanged();
		}

		/// <summary>Whether animator play state in forward direction or none.
		/// 'in visible' doesn't guarantee instace's gameObject especially canvasGroup.alpha is visible.
		/// Because animation can be canceled.
		/// If you need reliable one, see ObserveVisibility or ObserveInTransition, but 
		/// they are not quite real-time compare with this property.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				// HIDE_START counts as visible because the hide is still playing, while SHOW_START
				// does not.
				return State.Value == AnimatorPresenterState.SHOW_DONE
					|| State.Value == AnimatorPresenterState.HIDE_START
				;
			}
		}
		
		
		/// <summary>Whether animator play state is in transition or not.</summary>
		public bool IsInTransition
		{
			get
			{
				return State.Value == AnimatorPresenterState.HIDE_START
					|| State.Value == AnimatorPresenterState.SHOW_START
				;
			}
		}
		
		/// <summary>
		/// The four OnAnimation methods are the targets for animation events in the Show and Hide
		/// clips.
		/// </summary>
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
}
