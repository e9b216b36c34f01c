using UnityEngine;
using MVP;
using UniRx;

namespace Galnetix
{
	/// <summary>
	/// Parent is cast with as, so it is null when the related presenter is not a TParent.
	/// </summary>
	public class AnimatorPresenterBase<TParent> : AnimatorPresenterBase
		where TParent : MonoPresenter
	{
		public AnimatorPresenterBase() {}

		/// <summary>Parent presenter of this instance.</summary>
		/// <value>Currently binded MonoPresenter.</value>
		public TParent Parent { get { return RelatedPresenter as TParent; } }
	}
}
