/*
 * Gates click streams of a Button or UIToggle with a bool pauser; the pauser's value read when
 * this is called, not at subscription, sets the starting state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace MVP
{
    public static class UnityUIComponentExtensionsEx
    {
        public static IObservable<Unit> OnClickAsObservableUntil(this Button button, IReadOnlyReactiveProperty<bool> pauser)
        {
            return button.OnClickAsObservable().Pausable(pauser, pauser.Value);
        }

        public static IObservable<Unit> OnClickAsObservableUntil(this UIToggle button, IReadOnlyReactiveProperty<bool> pauser)
        {
            return button.OnClickAsObservable().Pausable(pauser, pauser.Value);
        }
    }
}
