/*
 * This is the base presenter for UI layouts. Just before a layout is deployed, it wires click
 * sounds, whose subscriptions end with the layout, and it sets up localized UI and TextMeshPro
 * text. Closing is handed to UIManager.RemoveAsync. The generic subclasses give typed access to
 * the related presenter and arguments by casting with "as", so a type mismatch yields null rather
 * than an exception.
 */
using System;
using System.Collections;
using UniRx;
using System.Runtime.CompilerServices;
using MVP;

namespace Galnetix
{
  public class UIPresenter : MonoPresenter, ILayoutBeforeDeployHandler, ILayoutClosableHandler
  {
    public static UIManager UI { get { return UIManager.Instance; } }
    public static SceneTransitionManager Scenes { get { return SceneTransitionManager.Instance; } }

    public virtual IEnumerator OnLayoutBeforeDeploy()
    {
      // DisposeLayoutWith ties the sound subscriptions to this layout, so a redeployed layout does
      // not pile up duplicates.
      PlayAudioOnClick.SetupButtons(this).DisposeLayoutWith(this);
      PlayAudioOnClick.SetupToggles(this).DisposeLayoutWith(this);
      I18NFixture.SetupUIText(this);
      I18NFixture.SetupTMProUGUIText(this);

      yield break;
    }

    public IObservable<Unit> ObserveClose()
    {
      return this.WaitForClose().AsUnitObservable();
    }

    public void Close()
    {
      // The parameterless form runs the outro and leaves poolingOnClose false.
      this.Close(true);
    }

    public virtual void Close(bool runOutro, bool poolingOnClose = false)
    {
      // RemoveAsync receives the negation of poolingOnClose; the call subscribes and returns
      // without waiting for the removal to finish.
      UI.RemoveAsync(this, runOutro, !poolingOnClose).Subscribe();
    }
  }

  public abstract class UIPresenter<TParent> : UIPresenter where TParent : MonoPresenter
  {
    /// <summary>
    /// This is null when RelatedPresenter is absent or is not a TParent.
    /// </summary>
    public TParent Parent { get { return this.RelatedPresenter as TParent; } }
  }

  public abstract class ArgumentizedUIPresenter<TArgument> : UIPresenter where TArgument : PresenterArgs
  {
    public TArgument Args { get { return this.BareArgs as TArgument; } }
  }

  public abstract class ArgumentizedUIPresenter<TParent, TArgument> : ArgumentizedUIPresenter<TArgument> where TParent : MonoPresenter where TArgument : PresenterArgs
  {
    public TParent Parent { get { return this.RelatedPresenter as TParent; } }
  }
}
