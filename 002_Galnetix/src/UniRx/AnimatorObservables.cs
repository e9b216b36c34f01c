/*
 * Adds an Animator extension that turns the current state info of one layer into an observable
 * stream sampled each frame.
 */
using System;
using UnityEngine;

namespace UniRx
{
	public static class AnimatorObservables
	{
		#region Animator

		/// <summary>
		/// 毎フレームAnimatorStateInfoを流す
		/// </summary>
		public static IObservable<AnimatorStateInfo> ObserveEveryState(this Animator self, int layer = 0)
		{
			// Emits on every Update, reading the state for the given layer, which defaults to 0.
			return Observable.EveryUpdate().Select(_ => self.GetCurrentAnimatorStateInfo(layer));
		}
		#endregion

	}
}
