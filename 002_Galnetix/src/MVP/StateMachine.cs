/*
 * Drives a presenter through states that are nested types of the presenter's class deriving from
 * State<TPresenter>. A shift runs the current state's exit sequence, then the new state's enter
 * sequence, with IsInTransition true meanwhile; on completion it watches the new state's
 * conditions and shifts again a frame after one names a state. The command variant pools command
 * args and buffers them for subscribers while a transition runs. Subscriptions go into one
 * CompositeDisposable released on Dispose.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using UniLinq;
using UniRx;

namespace MVP
{
	public abstract class StateMachine : DisposableBase
	{
		/// <summary>
		/// Shared counter across all machines; each constructor takes the next value, starting at
		/// 0.
		/// </summary>
		static int s_handle;

		public int handle;

		public abstract Type CurrentStateType{
			get;
		}

		public StateMachine ()
		{
			handle = s_handle++;
		}
	}

	public class StateMachine<TPresenter> : StateMachine
	{
		public readonly Dictionary<Type, State<TPresenter>> AvailableStates = new Dictionary<Type, State<TPresenter>>();

		public ReactiveProperty<int> _transitionSequence = new ReactiveProperty<int>(0);
        
		public State<TPresenter> CurrentState{get; private set;}

		public override Type CurrentStateType {
			get {
				return CurrentState != null ? CurrentState.GetType () : null;
			}
		}

		public TPresenter Presenter{get; private set;}

		public ReadOnlyReactiveProperty<bool> IsInTransition{get; private set;}

		ReactiveProperty<bool> _isInTransition;

		public IDisposable Observer{get; private set;}

		CompositeDisposable _disposables = new CompositeDisposable ();

		public StateMachine (TPresenter presenter)
		{
			this.Presenter = presenter;

			var stateBaseType = typeof(State<TPresenter>);
			// GetNestedTypes with no flags returns public nested types only, and each match is
			// built once through its parameterless constructor, so one state instance is reused on
			// every entry.
			var availableStates = presenter.GetType().GetNestedTypes().Where(a=>stateBaseType.IsAssignableFrom(a));
			foreach (var a in availableStates) {
				AvailableStates[a] = Activator.CreateInstance (a) as State<TPresenter>;
			}

			IsInTransition = new ReadOnlyReactiveProperty<bool> (_isInTransition = new ReactiveProperty<bool> (false));
		}

		public IObservable<Type> ObserveStateChanged ()
		{
			// Fires with the state type whenever IsInTransition turns false, which happens only
			// after CurrentState has been updated.
			return this.IsInTransition.Where (inTransition => !inTransition).Select (_ => CurrentStateType);
		}

		public IObservable<Type> ObserveStateChanging ()
		{
			return this.IsInTransition.Where (inTransition => inTransition).Select (_ => CurrentStateType);
		}

		/// <summary>
		/// Determines whether this instance is state of the specified stateType.
		/// it uses CurrentType and IsInTransition property both. So your state changes are very specific, you prefer to use this method.
		/// </summary>
		/// <returns><c>true</c> if app is current stateType otherwise, <c>false</c>.</returns>
		/// <param name="stateType">AppState.</param>
		public bool IsStateOf (Type stateType)
		{
			// CurrentState changes only when the enter sequence completes, so during a shift this
			// reports the old state's type but returns false.
			return CurrentStateType == stateType && !IsInTransition.Value;
		}

		public void AddDispose(IDisposable disposable)
		{
			_disposables.Add (disposable);
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);

			_disposables.Dispose ();
		}

		public void Start(Type state)
		{
			if(CurrentState != null){
				throw new InvalidOperationException ("Unable to call Start twice");
			}

			_setState (new StateShiftArgs (state));
		}

		public void Start(StateShiftArgs args)
		{
			if(CurrentState != null){
				throw new InvalidOperationException ("Unable to call Start twice");
			}

			_setState (args);
		}

		protected virtual void _setState(StateShiftArgs desc)
		{
			// A null target state means no shift and leaves everything untouched.
			if(desc.State == null){
				return;
			}
				
			State<TPresenter> newState;
			if(!AvailableStates.TryGetValue (desc.State, out newState)){
				throw new InvalidOperationException ("Unable to shift this state : " + desc.State.Name);
			}

			IObservable<Unit> seq;
			if (CurrentState != null) {
				seq = Observable.Concat (
					CurrentState.ExitSequence (Presenter),
					newState.EnterSequence (Presenter, CurrentState, desc)
				);
			}else {
				seq = newState.EnterSequence (Presenter, null, desc);
			}

			// Set before subscribing so that a sequence completing synchronously still produces
			// true, then false, for observers.
			_isInTransition.Value = true;
			_disposables.Add(seq.Subscribe(
				_ => {},
				ex => {
					Debug.LogError (ex);
					Debug.LogException (ex);
				},
				() => {
					// The previous state's condition watcher is dropped first so its conditions
					// cannot trigger a shift out of the new state.
					if(Observer != null){
						_disposables.Remove (Observer);
						Observer.Dispose ();
					}

					// Takes the first condition with a non-null State; if the conditions complete
					// without one, FirstOrDefault gives null, which the second Where drops. The
					// shift then waits one Update frame and runs on the main thread.
					Observer = newState.ObserveStateConditions (Presenter)
						.Where (cond => cond != null && cond.State != null)
						.FirstOrDefault()
						.Where (cond => cond != null)
						.DelayFrame (1, FrameCountType.Update)
						.ObserveOnMainThread ()
						.Subscribe (nextState => {
							_setState(nextState);
							// Once the nested shift finishes, bumps the counter exactly once,
							// which ExecuteAndAwaitTransitionBySequence waits on.
							_disposables.Add (IsInTransition.Where (inTransition => !inTransition).First ().Subscribe (_ => _transitionSequence.Value++));
						},
							ex => {
								Debug.LogException (ex);
							});
					_disposables.Add (Observer);

					CurrentState = newState;

					// Cleared last so subscribers to ObserveStateChanged already see the new
					// CurrentStateType.
					_isInTransition.Value = false;
				}
			));
		}
	}

	public class StateMachine<TPresenter, TCommand> : StateMachine<TPresenter>
	{
		public class CommandExecutionArgs : IDisposable
		{
			public TCommand command;
			public object[] args;

			public CommandExecutionArgs ()
			{
			}

			public bool IsDisposed{ get; private set; }

			public void Dispose ()
			{
				if (!IsDisposed) {
					// Returns the instance to the shared pool under key 0 so Create can reuse it.
					Singleton<HashPool<CommandExecutionArgs>>.Instance.Push (0, this);
				}
			}

			public static CommandExecutionArgs Create(TCommand command, params object[] args)
			{
				// Reuses a pooled instance or builds a new one when the pool is empty; both fields
				// are overwritten, so no earlier values remain.
				var ret = Singleton<HashPool<CommandExecutionArgs>>.Instance.Pop (0, () => new CommandExecutionArgs ());
				ret.command = command;
				ret.args = args;
				return ret;
			}
		}

		public StateMachine (TPresenter presenter) : base(presenter)
		{
		}

		Subject<CommandExecutionArgs> onCommandExecuted = new Subject<CommandExecutionArgs> ();

		public void Execute(TCommand command, params object[] args)
		{
			var cmdArgs = CommandExecutionArgs.Create (command, args);
			onCommandExecuted.OnNext (cmdArgs);
			// Args return to the pool right after dispatch unless buffered by a transition, so
			// subscribers must not keep them beyond their OnNext call.
			if (!IsInTransition.Value) {
				Singleton<HashPool<CommandExecutionArgs>>.Instance.Push (0, cmdArgs);
			}
		}

		public IObservable<Unit> ExecuteAndAwaitTransition(TCommand command, params object[] args)
		{
			Execute (command, args);
            
			// Checks from the next frame on, since a condition-driven shift starts at least a
			// frame after the command; if no shift occurs it completes as soon as IsInTransition
			// is false.
			return Observable.NextFrame (FrameCountType.Update)
				.SelectMany (_ => this.IsInTransition.Where (inTransition => !inTransition))
				.First ()
				.AsUnitObservable ();
		}

        public IObservable<Unit> ExecuteAndAwaitTransitionBySequence(TCommand command, params object[] args)
        {
            // Completes only after the counter passes its value from before the command, so it
            // waits for a condition-driven shift to end and never emits if none happens.
            var seqBefore = this._transitionSequence.Value;
            
            Execute(command, args);

            return this._transitionSequence
                .Where(s => s > seqBefore)
                .First()
                .AsUnitObservable();
        }

        public IObservable<CommandExecutionArgs> ObserveCommandExecuted()
		{
			// While a transition runs the stream is paused and commands are buffered, then
			// replayed once IsInTransition turns false; it starts unpaused unless created
			// mid-transition.
			return onCommandExecuted.PausableBuffered (this.IsInTransition.Select (isInTransition => !isInTransition), /*initialState*/!IsInTransition.Value);
		}
	}

	/// <summary>
	/// Carries the target state type and the arguments handed to its EnterSequence.
	/// </summary>
	public class StateShiftArgs
	{
		public StateShiftArgs(Type state, params object[] args)
		{
			this.State = state;
			this.Args = args;
		}

		public Type State {
			get;
			private set;
		}

		public object[] Args {
			get;
			private set;
		}
	}
}
