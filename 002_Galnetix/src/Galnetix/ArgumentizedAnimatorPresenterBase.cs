using UnityEngine;
using MVP;
using UniRx;

namespace Galnetix
{
	/// <summary>Argumentized animator presenter base.</summary>
	/// <remarks>Work same with AnimatorPresenterBase class, but you can access 'parent' presenter instance and argument classe.
	/// which is specified as class type at the last generic parameter.
	/// This base class suppose to use at modal instance, which needs argument and parent presenters.
	/// </remarks>
	public abstract class ArgumentizedAnimatorPresenterBase<TArgument> : AnimatorPresenterBase
		where TArgument : PresenterArgs
	{
		protected ArgumentizedAnimatorPresenterBase() {}

		/// <summary>Args typed property.</summary>
		public TArgument Args { get { return BareArgs as TArgument; } }
	}

	/// <summary>
	/// Parent and Args are both cast with as, so each is null when the bound object is of another
	/// type.
	/// </summary>
	public abstract class ArgumentizedAnimatorPresenterBase<TParent, TArgument> : ArgumentizedAnimatorPresenterBase<TArgument>
		where TParent : MonoPresenter
		where TArgument : PresenterArgs
	{
		protected ArgumentizedAnimatorPresenterBase() {}

		/// <summary>Parent typed property.</summary>
		public TParent Parent { get { return RelatedPresenter as TParent; } }
	}
}
