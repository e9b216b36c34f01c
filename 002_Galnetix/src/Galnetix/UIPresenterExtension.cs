/*
 * These extension methods bind buttons and toggles on a UIPresenter to actions, coroutines, UI
 * transitions, modal windows, the shop and message dialogs. Each binding is registered with
 * DisposeLayoutWith, so it ends with the presenter's layout. Click streams come from
 * OnClickAsObservableUntilOn, and each click emits a disposable. The coroutine, modal and shop
 * helpers dispose that value only when the triggered work finishes, by completing, failing or
 * closing.
 */
using System;
using System.Collections;
using UniRx;
using MVP;

namespace Galnetix
{
  public static class UIPresenterExtension
  {
    /// <summary>
    /// A loader coroutine reports its result through onLoad or a failure through onException.
    /// </summary>
    public delegate IEnumerator DelegateUIPresenterLoad<TUIPresenter>(Action<TUIPresenter> onLoad, Action<Exception> onException) where TUIPresenter : UIPresenter;

    /// <summary>
    /// Unlike the parameterless UIPresenter.Close, this defaults poolingOnClose to true.
    /// </summary>
    public static void AddCloseButton(this UIPresenter target, UnityEngine.UI.Button button, bool runOutro = true, bool poolingOnClose = true)
    {
        button.OnClickAsObservableUntilOn(target).Subscribe(_ => target.Close(runOutro, poolingOnClose)).DisposeLayoutWith(target);
    }

    public static IDisposable AddOnClickEvent(this UIPresenter target, UnityEngine.UI.Button button, Action onClick)
    {
        // The subscription is registered with the layout and also returned, so a caller may end it
        // earlier.
        var returnable = button.OnClickAsObservableUntilOn(target).Subscribe(_ => onClick());
        returnable.DisposeLayoutWith(target);
        return returnable;
    }

	public static IDisposable AddOnClickEvent(this UIPresenter target, UIToggle toggle, Action onClick)
	{
		var returnable = toggle.OnClickAsObservableUntilOn(target).Subscribe(_ => onClick());
		returnable.DisposeLayoutWith(target);
		return returnable;
	}

    /// <summary>
    /// Each click starts a fresh coroutine from onClick. The click's disposable is disposed when
    /// the coroutine completes or throws. An exception is logged twice and handled in the inner
    /// subscription, so it does not end the click stream.
    /// </summary>
    public static IDisposable AddOnClickCoroutine(this UIPresenter target, UnityEngine.UI.Button button, Func<IEnumerator> onClick)
    {
        var returnable = button.OnClickAsObservableUntilOn(target).Do(disposable=>
        {
            onClick().ToObservable().Subscribe(_ =>
            {
            }, ex =>
            {
                UnityEngine.Debug.LogError(ex);
                UnityEngine.Debug.LogException(ex);
                disposable.Dispose();
            }, () =>
            {
                disposable.Dispose();
            });
        }).Subscribe();

        returnable.DisposeLayoutWith(target);

        return returnable;
    }

    /// <summary>
    /// HoldControl runs before the coroutine starts. UnholdControl runs in the onNext handler, so
    /// control is released only when the coroutine observable emits a value.
    /// </summary>
    public static void InvokeOnClickCoroutine(this UIPresenter target, Func<IEnumerator> onClick)
    {
        target.HoldControl();
        onClick().ToObservable().Subscribe(_ =>
        {
            // This is Unity's overloaded null check, so a presenter destroyed while the coroutine
            // ran is skipped.
            if (target != null)
            {
                target.UnholdControl();
            }
        });
    }

    /// <summary>
    /// This mirrors the button overload, but the subscription is not returned and lives only as
    /// long as the layout.
    /// </summary>
    public static void AddOnClickCoroutine(this UIPresenter target, UIToggle toggle, Func<IEnumerator> onClick)
    {
        toggle.OnClickAsObservableUntilOn(target).Do(holder =>
        {
            onClick().ToObservable().Subscribe(_ =>
            {
            }, ex =>
            {
                UnityEngine.Debug.LogError(ex);
                UnityEngine.Debug.LogException(ex);
                holder.Dispose();
            }, () =>
            {
                holder.Dispose();
            });
        }).Subscribe().DisposeLayoutWith(target);
    }

    /// <summary>
    /// The transition runs as an AddOnClickCoroutine job, so the click's disposable is held until
    /// TransitUI finishes.
    /// </summary>
    public static void AddUIJumpButton<TUIPresenterBefore, TUIPresenterNext>(this TUIPresenterBefore target, UnityEngine.UI.Button button, UIManager.UILayer layer = UIManager.UILayer.GROUND, string prefabPath = null, PresenterArgs args = null, bool runIntro = true, bool runOutro = true, Action<TUIPresenterNext> onLoad = null) where TUIPresenterBefore : UIPresenter where TUIPresenterNext : UIPresenter
    {
      target.AddOnClickCoroutine(button, () =>
      {
        return SceneTransitionManager.Instance.TransitUI<TUIPresenterBefore, TUIPresenterNext>(target, layer, prefabPath, args, runIntro, runOutro, onLoad);
      });
    }

    /// <summary>
    /// anchorPresenter is passed to TransitUI after the layer argument; the rest matches the
    /// overload above.
    /// </summary>
    public static void AddUIJumpButton<TUIPresenterBefore, TUIPresenterNext>(this TUIPresenterBefore target, UnityEngine.UI.Button button, MonoPresenter anchorPresenter, UIManager.UILayer layer = UIManager.UILayer.GROUND, string prefabPath = null, PresenterArgs args = null, bool runIntro = true, bool runOutro = true, Action<TUIPresenterNext> onLoad = null) where TUIPresenterBefore : UIPresenter where TUIPresenterNext : UIPresenter
    {
      target.AddOnClickCoroutine(button, () =>
      {
        return SceneTransitionManager.Instance.TransitUI<TUIPresenterBefore, TUIPresenterNext>(target, layer, anchorPresenter, prefabPath, args, runIntro, runOutro, onLoad);
      });
    }

    /// <summary>
    /// This is the same as AddUIJumpButton, except that it goes through TransitUIWithStarLoader.
    /// </summary>
    public static void AddUIJumpButtonWithStarLoader<TUIPresenterBefore, TUIPresenterNext>(this TUIPresenterBefore target, UnityEngine.UI.Button button, UIManager.UILayer layer = UIManager.UILayer.GROUND, string prefabPath = null, PresenterArgs args = null, bool runIntro = true, bool runOutro = true, Action<TUIPresenterNext> onLoad = null) where TUIPresenterBefore : UIPresenter where TUIPresenterNext : UIPresenter
    {
      target.AddOnClickCoroutine(button, () =>
      {
        return SceneTransitionManager.Instance.TransitUIWithStarLoader<TUIPresenterBefore, TUIPresenterNext>(target, layer, prefabPath, args, runIntro, runOutro, onLoad);
      });
    }

    public static void AddUIJumpButtonWithStarLoader<TUIPresenterBefore, TUIPresenterNext>(this TUIPresenterBefore target, UnityEngine.UI.Button button, MonoPresenter anchorPresenter, UIManager.UILayer layer = UIManager.UILayer.GROUND, string prefabPath = null, PresenterArgs args = null, bool runIntro = true, bool runOutro = true, Action<TUIPresenterNext> onLoad = null) where TUIPresenterBefore : UIPresenter where TUIPresenterNext : UIPresenter
    {
      target.AddOnClickCoroutine(button, () =>
      {
        return SceneTransitionManager.Instance.TransitUIWithStarLoader<TUIPresenterBefore, TUIPresenterNext>(target, layer, anchorPresenter, prefabPath, args, runIntro, runOutro, onLoad);
      });
    }

    public static void AddMessageButton(this UIPresenter target, UnityEngine.UI.Button button, string message)
    {
      // The result selector passes the click's disposable through once the notification is
      // accepted, and it is then disposed.
      button.OnClickAsObservableUntilOn(target)
        .SelectMany(_ => UIManager.Instance.ObserveNotificationAccepted(message), (holder, accepted) => holder)
        .Subscribe(disposable => disposable.Dispose())
      .DisposeLayoutWith(target);
    }

    public static void AddModalPopupButton<TUIPresenter>(
      this UIPresenter target,
      UnityEngine.UI.Button button,
      Action<TUIPresenter> onLoad = null,
      UIManager.UILayer layer = UIManager.UILayer.MODAL_WINDOW,
      string prefabPath = null,
      PresenterArgs args = null,
      bool runIntro = true) where TUIPresenter : UIPresenter
    {
      // This captures the disposable from the most recent click so the final Subscribe can dispose
      // it after the modal closes.
      IDisposable holderDisposer = null;
      // The chain runs click, then GetAsync opens the modal with target as its parent, then
      // onLoad, then the code waits for ObserveClose, then the click's disposable is disposed.
      button.OnClickAsObservableUntilOn(target)
        .Do(disposable => holderDisposer = disposable)
        .SelectMany(_ => UIManager.Instance.GetAsync<TUIPresenter>(layer, target, prefabPath, args, runIntro))
        .Do(modalWindow =>
        {
          if (onLoad != null)
          {
            onLoad.Invoke(modalWindow);
          }
        })
        .SelectMany(modalWindow => modalWindow.ObserveClose())
        .Subscribe(_ => holderDisposer.Dispose())
      .DisposeLayoutWith(target);
    }

    public static void AddShopPopupButton(
      this UIPresenter target,
      UnityEngine.UI.Button button,
      ShopPresenter.ShopViewType startType,
      Action onOpen = null,
      Action onClose = null)
    {
      IDisposable holderDisposer = null;
      // This follows the same pattern as AddModalPopupButton: the click's disposable is released
      // only when the shop launched by LaunchShopAndAwaitClose reports that it has closed.
      button.OnClickAsObservableUntilOn(target)
        .Do(disposable => holderDisposer = disposable)
        .SelectMany(_ => ShopPresenter.LaunchShopAndAwaitClose(startType, onOpen, onClose))
        .Subscribe(_ => holderDisposer.Dispose())
      .DisposeLayoutWith(target);
    }

    public static void MessageWindow(this UIPresenter self, string message, Action onClosed)
    {
      // A null callback is replaced with a no-op, so the subscriber can call it without checking.
      onClosed = onClosed ?? ((System.Action)(() => {}));
      UIManager.Instance.ObserveNotificationAccepted(message).Subscribe(_=> onClosed()).DisposeLayoutWith(self);
    }

    public static void ConfirmWindow(this UIPresenter self, string message, Action onConfirm, Action onDeny)
    {
      onConfirm = onConfirm ?? ((System.Action)(() => {}));
      onDeny = onDeny ?? ((System.Action)(() => {}));
      // A true result runs onConfirm and false runs onDeny; null callbacks were replaced with
      // no-ops above.
      UIManager.Instance.ObserveConfirm(message).Subscribe(isConfirmed =>
      {
        if(isConfirmed)
          onConfirm();
        else
          onDeny();
      }).DisposeLayoutWith(self);
    }
  }
}
