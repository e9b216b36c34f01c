/*
 * Declares a UIPresenter subclass that adds no members of its own.
 */
namespace Galnetix
{
    using MVP;
    using TMPro;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public class EmptyBlockerPresenter : UIPresenter
    {
    }
}
