/*
 * Runs a shop screen in the lobby: a header shows the user's lucci, cash, friendship coins and
 * clover as current/max, and one child shop view at a time sits under it. Show blocks overlapping
 * switches with isAnimation. _show removes the previous child, waits a quarter second, opens the
 * presenter that matches the ShopViewType, and clears the flag once that presenter has opened.
 * OnLayoutBeforeOpen binds the header labels to the user status record and wires the header and
 * back buttons to Show or Close, while OnLayoutBeforeClose removes the child before the base close
 * runs. LaunchShop is the static entry point: it shows a loader, opens this presenter, hides lobby
 * presenters for the main shop, then switches to the start view.
 */
using MVP;
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using ixtaro;

namespace Galnetix
{
    /// <summary>
    /// ショップシーン.
    /// </summary>
    public class ShopPresenter : UIPresenter<LobbyScene>
    {
        /// <summary>
        /// ショップの種類
        /// </summary>
        public enum ShopViewType
        {
            /// <summary>
            /// OnLayoutBeforeClose resets m_currentType to this value; _show has no case for it, so
            /// passing it throws ArgumentException.
            /// </summary>
            UNDEFINED = 0,
            MAIN,
            CASH_SHOP,
            CLOVER_SHOP,
            LUCCI_SHOP,
            ITEM_SHOP,
            LADDER_SHOP,
            VIP_SHOP,
        }

        /// <summary>
        /// ヘッダークローバーショップボタン
        /// </summary>
        [PlayAudioOnClick("ef_001")]
        [TransformPath("Header/HorizontalGroup/Clover/Layout/Button")]
        public Button headerCloverShopButton;

        /// <summary>
        /// ヘッダールーチショップボタン
        /// </summary>
        [PlayAudioOnClick("ef_001")]
        [TransformPath("Header/HorizontalGroup/Lucci/Layout/Button")]
        public Button headerLucciShopButton;

        /// <summary>
        /// ヘッダーキャッシュショップボタン
        /// </summary>
        [TransformPath("Header/HorizontalGroup/Cash/Layout/Button")]
        public Button headerCashShopButton;

        /// <summary>
        /// ヘッダーネームラベル
        /// </summary>
        [TransformPath("Header/HorizontalGroup/Title/Layout/label")]
        public TMPro.TextMeshProUGUI headerTitleLabel;

        /// <summary>
        /// ヘッダークローバーラベル
        /// </summary>
        [TransformPath("Header/HorizontalGroup/Clover/Layout/Value")]
        public TMPro.TextMeshProUGUI headerCloverLabel;

        /// <summary>
        /// ヘッダールーチラベル
        /// </summary>
        [TransformPath("Header/HorizontalGroup/Lucci/Layout/Value")]
        public TMPro.TextMeshProUGUI headerLucciLabel;

        /// <summary>
        /// ヘッダーフレンドシップコインラベル
        /// </summary>
        [TransformPath("Header/HorizontalGroup/FriendshipCoin/Layout/Value")]
        public TMPro.TextMeshProUGUI headerFriendshipCoinLabel;

        /// <summary>
        /// ヘッダーキャッシュラベル
        /// </summary>
        [TransformPath("Header/HorizontalGroup/Cash/Layout/Value")]
        public TMPro.TextMeshProUGUI headerCashLabel;

        /// <summary>
        /// バックワードボタン
        /// </summary>
        [PlayAudioOnClick("ef_002")]
        [TransformPath("Header/HorizontalGroup/Backward/Layout/Button")]
        public Button backwardButton;

        /// <summary>
        /// 一番最初に表示しているショップのタイプ
        /// </summary>
        public ShopViewType m_firstView { get; private set; }

        /// <summary>
        /// カレントビュー
        /// </summary>
        public MonoPresenter m_currentView { get; private set; }

        /// <summary>
        /// カレントショップ名
        /// </summary>
        public ShopViewType m_currentType { get; private set; }

        /// <summary>
        /// Show sets this flag before a switch starts, and _show clears it only once the new view
        /// reports it has opened; while it is true, Show returns null and the back button ignores
        /// clicks.
        /// </summary>
        bool isAnimation;

        /// <summary>
        /// Counts calls to _onClickPurchase and goes back to zero each time it reaches 10.
        /// </summary>
        int cheatCount;

        /// <summary>
        /// Sends a ShopBuy request for id only on every tenth call: calls 1 to 9 just release
        /// control, and call 10 resets the counter and sends the request.
        /// </summary>
        protected IEnumerator _onClickPurchase(int id)
        {
            ++cheatCount;
            if (cheatCount >= 10)
            {
                cheatCount = 0;
                // Observable.Create wraps the callback-style NetAPI.ShopBuy, passing OnNext and
                // OnError as its success and failure callbacks; First takes the first response,
                // and the coroutine waits for it.
                yield return Observable.Create<SCShopBuy>(ob =>
                    {
                        var network = NetAPI;
                        var request = new CSShopBuy();
                        request.id = id;
                        return network.ShopBuy(request, ob.OnNext, ob.OnError, true);
                    })
                    .First()
                    .StartAsCoroutine(ack =>
                    {
                        // On success control is released straight away.
                        UnholdControl();
                    }, ex =>
                    {
                        // The exception message is used as an I18N key, and control is released
                        // only when the message window is dismissed.
                        UI.MessageWindow(I18N.Get(ex.Message), () =>
                        {
                            UnholdControl();
                        }, null);
                    });
            }

            UnholdControl();
            yield break;
        }

        /// <summary>
        /// クローバー表示を変更する.
        /// </summary>
        /// <param name="current"></param>
        /// <param name="max"></param>
        private void SetClover(int current = 0, int max = 0)
        {
            // The label may be unbound, in which case the update is skipped instead of throwing.
            if (headerCloverLabel == null) return;
            // For example, current 3 and max 5 render as "3/5"; both default to 0, giving "0/0".
            headerCloverLabel.text = string.Format("{0}/{1}", current, max);
        }

        /// <summary>
        /// ショップ切り替え.
        /// </summary>
        /// <param name="shopView"></param>
        /// <param name="onLaunch"></param>
        /// <returns></returns>
        public Coroutine Show(ShopViewType shopView, Action onLaunch = null)
        {
            // アニメーションが再生中なら何もしない
            if (isAnimation)
            {
                return null;
            }

            // The flag is set before the coroutine starts, so a second call in the same frame is
            // already rejected.
            isAnimation = true;

            // Returning the Coroutine lets callers such as LaunchShop yield until the whole
            // switch, including the open, has finished.
            return MainThreadDispatcher.StartCoroutine(_show(shopView, onLaunch));
        }
        
        /// <summary>
        /// ショップ切り替え.
        /// </summary>
        /// <param name="shopView"></param>
        /// <param name="onLaunch"></param>
        /// <returns></returns>
        private IEnumerator _show(ShopViewType shopView, Action onLaunch = null)
        {
            // A null callback becomes a no-op, so the later null check always passes.
            onLaunch = onLaunch ?? new Action(() => { });
            // 最初の１回目の展開か？
            if (m_currentView == null)
            {
                // m_currentView is null only before the first switch or after a close, so the
                // first requested type is recorded here; the back button later uses it to choose
                // between closing and returning to MAIN.
                m_firstView = shopView;
            }
            else
            {
                // Removes the previous child and waits for that to finish; m_currentView is
                // cleared when removal emits.
                yield return UI.RemoveAsync(m_currentView, true, true)
                    .Do(_ =>
                    {
                        m_currentView = null;
                    })
                    .StartAsCoroutine();

                // Adds a quarter-second gap between removing the old view and requesting the new
                // one.
                yield return new WaitForSeconds(0.25f);
            }

            IObservable<MonoPresenter> launcher = null;
            switch (shopView)
            {
                case ShopViewType.MAIN:
                    // Only MAIN, LUCCI_SHOP, CLOVER_SHOP and ITEM_SHOP set the header title;
                    // CASH_SHOP, LADDER_SHOP and VIP_SHOP keep whatever title was last set.
                    headerTitleLabel.text = I18N.Get("SHOP");
                    // Each case casts its presenter to MonoPresenter, so all the cases can share
                    // one launcher variable.
                    launcher = UI.GetAsync<ShopMainPresenter>(UIManager.UILayer.MODAL_WINDOW, this)
                        .Select(presenter => (MonoPresenter)presenter);
                    break;
                case ShopViewType.CASH_SHOP:
                    launcher = UI.GetAsync<CashShopPresenter>(UIManager.UILayer.MODAL_WINDOW, this)
                        .Select(presenter => (MonoPresenter)presenter);
                    break;
                case ShopViewType.LUCCI_SHOP:
                    headerTitleLabel.text = I18N.Get("SHOP:LUCCI_SHOP");
                    // LUCCI_SHOP, CLOVER_SHOP and ITEM_SHOP all open the same PoolingShopPresenter
                    // type; in this method they differ only in the title and in m_currentType.
                    launcher = UI.GetAsync<PoolingShopPresenter>(UIManager.UILayer.MODAL_WINDOW, this)
                        .Select(presenter => (MonoPresenter)presenter);
                    break;
                case ShopViewType.CLOVER_SHOP:
                    headerTitleLabel.text = I18N.Get("SHOP:CLOVER_SHOP");
                    launcher = UI.GetAsync<PoolingShopPresenter>(UIManager.UILayer.MODAL_WINDOW, this)
                        .Select(presenter => (MonoPresenter)presenter);
                    break;
                case ShopViewType.ITEM_SHOP:
                    headerTitleLabel.text = I18N.Get("SHOP:ITEM_SHOP");
                    launcher = UI.GetAsync<PoolingShopPresenter>(UIManager.UILayer.MODAL_WINDOW, this)
                        .Select(presenter => (MonoPresenter)presenter);
                    break;
                case ShopViewType.LADDER_SHOP:
                    launcher = UI.GetAsync<LadderShopPresenter>(UIManager.UILayer.MODAL_WINDOW, this)
                        .Select(presenter => (MonoPresenter)presenter);
                    break;
                    case ShopViewType.VIP_SHOP:
                        launcher = UI.GetAsync<VIPShopPresenter>(UIManager.UILayer.MODAL_WINDOW,this)
                            .Select(presenter => (MonoPresenter)presenter);
                        break;
                default:
                    throw new ArgumentException("shopView");
            }

            // The type is recorded before the view has opened, so the header buttons already
            // compare against the new type while the switch is still running.
            m_currentType = shopView;

            // m_currentView is set as soon as the presenter is obtained; WaitForOpen holds the
            // result until it is open, then onLaunch runs and isAnimation is cleared, which allows
            // the next Show.
            yield return launcher.Do(presenter =>
            {
                m_currentView = presenter;

            })
                .WaitForOpen()
                .StartAsCoroutine(onResult: presenter =>
                {
                    if (onLaunch != null)
                    {
                        onLaunch.Invoke();
                    }
                    isAnimation = false;
                });
        }

        /// <summary>
        /// 表示時
        /// </summary>
        /// <param name="asInstant"></param>
        /// <returns></returns>
        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // The base open sequence runs to completion before any bindings are made.
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

            var userStatusRecord = ModelManager.Instance.UserStatusRecord;

            // Each subscription is tied to this presenter's layout through DisposeLayoutWith;
            // every handler checks for a null label before writing to it.
            userStatusRecord.lucci.Subscribe(val =>
            {
                if (headerLucciLabel != null)
                    headerLucciLabel.text = val.ToString();
            }).DisposeLayoutWith(this);

            userStatusRecord.cash.Subscribe(val =>
            {
                if (headerCashLabel != null)
                    headerCashLabel.text = val.ToString();
            }).DisposeLayoutWith(this);

            userStatusRecord.friend_coin.Subscribe(val =>
            {
                if (headerFriendshipCoinLabel != null)
                    headerFriendshipCoinLabel.text = val.ToString();
            }).DisposeLayoutWith(this);

            // Clover and max clover each redraw the pair by reading the other's current Value, so
            // a change to either keeps "current/max" consistent.
            userStatusRecord.clover.Subscribe(val =>
            {
                SetClover(val, userStatusRecord.max_clover.Value);
            }).DisposeLayoutWith(this);

            userStatusRecord.max_clover.Subscribe(val =>
            {
                SetClover(userStatusRecord.clover.Value, val);
            }).DisposeLayoutWith(this);

            // The controlHolder for a click is disposed at once when the clover shop is already
            // shown, and otherwise from Show's onLaunch, after the new view opens.
            this.headerCloverShopButton.OnClickAsObservableUntilOn(this)
                .Subscribe(controlHolder =>
                {
                    if (m_currentType == ShopViewType.CLOVER_SHOP)
                    {
                        controlHolder.Dispose();
                        return;
                    }

                    Show(ShopViewType.CLOVER_SHOP, () =>
                    {
                        controlHolder.Dispose();
                    });
                }).DisposeLayoutWith(this);

            this.headerLucciShopButton.OnClickAsObservableUntilOn(this)
                .Subscribe(controlHolder =>
                {
                    if (m_currentType == ShopViewType.LUCCI_SHOP)
                    {
                        controlHolder.Dispose();
                        return;
                    }

                    Show(ShopViewType.LUCCI_SHOP, () =>
                    {
                        controlHolder.Dispose();
                    });
                }).DisposeLayoutWith(this);

            // The back button ignores clicks while a switch is running and disposes the holder
            // right away.
            this.backwardButton.OnClickAsObservableUntilOn(this)
                .Subscribe(controlHolder =>
                {
                    if (isAnimation)
                    {
                        controlHolder.Dispose();
                        return;
                    }

                    // Closes the whole shop when the main view is showing or when the shop was
                    // opened directly on a sub-shop; otherwise it returns to MAIN. For example,
                    // first view MAIN and current LUCCI_SHOP calls Show(MAIN), while first view
                    // LUCCI_SHOP calls Close.
                    if (m_currentView is ShopMainPresenter || m_firstView != ShopViewType.MAIN)
                    {
                        Close();
                    }
                    else
                    {
                        Show(ShopViewType.MAIN, () => controlHolder.Dispose());
                    }
                }).DisposeLayoutWith(this);
        }

        /// <summary>
        /// Writes the current status values into the header once, without subscribing; LaunchShop
        /// calls it as soon as the presenter is obtained.
        /// </summary>
        public void TopInit()
        {
            var userStatusRecord = ModelManager.Instance.UserStatusRecord;
            if (headerLucciLabel != null)
                headerLucciLabel.text = $"{userStatusRecord.lucci.Value}";

            if (headerCashLabel != null)
                headerCashLabel.text = $"{userStatusRecord.cash.Value}";

            if (headerFriendshipCoinLabel != null)
                headerFriendshipCoinLabel.text = $"{userStatusRecord.friend_coin.Value}";

            SetClover(userStatusRecord.clover.Value, userStatusRecord.max_clover.Value);
        }

        /// <summary>
        /// 閉じる際
        /// </summary>
        /// <param name="asDestroyImmediate"></param>
        /// <returns></returns>
        public override IEnumerator OnLayoutBeforeClose(bool asInstant = false, bool asDestroyImmediate = false)
        {
            // The child view is removed and its close awaited before the base close runs.
            if (m_currentView != null)
            {
                yield return UI.RemoveAsync(m_currentView, true, true)
                    .WaitForClose()
                    .StartAsCoroutine();

                // When the shop closes from MAIN and the character stand is inactive, this
                // reactivates and refreshes the stand, then the lobby and rank presenters that
                // LaunchShop hid; lobby and rank are restored only inside the stand check.
                if (m_currentType == ShopViewType.MAIN)
                {
                    var standPresenter = UI.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND);
                    if (standPresenter != null && !standPresenter.gameObject.activeSelf)
                    {
                        standPresenter.gameObject.SetActive(true);
                        standPresenter.Refresh(true);
                        var lobbyPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND);
                        if (lobbyPresenter != null)
                        {
                            lobbyPresenter.gameObject.SetActive(true);
                        }

                        var rankPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<RankPresenter>(UIManager.UILayer.MODAL_WINDOW);
                        if (rankPresenter != null)
                        {
                            rankPresenter.gameObject.SetActive(true);
                        }
                    }
                }
                // Resetting the view lets the next open be treated as a first view again.
                m_currentView = null;
                m_currentType = ShopViewType.UNDEFINED;
            }
            
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));
        }

        /// <summary>
        /// Shows a CharacterLoaderPresenter while the shop presenter loads, removes it, then yields
        /// on Show, so onOpen receives the presenter after the start view has opened.
        /// </summary>
        public static IEnumerator LaunchShop(ShopViewType startType, Action<ShopPresenter> onOpen = null)
        {
            onOpen = onOpen ?? (presenter => { });

            CharacterLoaderPresenter characterLoader = null;
            ShopPresenter shopPresenter = null;
            yield return UI.GetAsync<CharacterLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW)
                .StartAsCoroutine(loader => characterLoader = loader);
            yield return UI.GetAsync<ShopPresenter>(UIManager.UILayer.MODAL_WINDOW).Do(presenter => presenter.TopInit())
                .StartAsCoroutine(presenter => shopPresenter = presenter);

            // Only a MAIN start hides the lobby, rank and character stand presenters; each is
            // skipped if it is not found.
            if (startType == ShopViewType.MAIN)
            {
                var lobbyPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND);
                if (lobbyPresenter != null)
                {
                    lobbyPresenter.gameObject.SetActive(false);
                }

                var rankPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<RankPresenter>(UIManager.UILayer.MODAL_WINDOW);
                if (rankPresenter != null)
                {
                    rankPresenter.gameObject.SetActive(false);
                }

                var standPresenter = UI.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND);
                if (standPresenter != null)
                {
                    standPresenter.gameObject.SetActive(false);
                }
            }

            // The loader is removed only after the shop presenter is ready and the lobby
            // presenters are hidden.
            UI.Remove(characterLoader, true);
            yield return shopPresenter.Show(startType);
            
            onOpen(shopPresenter);
        }

        /// <summary>
        /// Turns LaunchShop into an observable that signals when the launch coroutine finishes,
        /// after onOpen has run. Closing is reported only through onClose, from an ObserveClose
        /// subscription made in the open callback.
        /// </summary>
        public static IObservable<Unit> LaunchShopAndAwaitClose(
            ShopViewType startType,
            Action onOpen = null,
            Action onClose = null)
        {
            onOpen = onOpen ?? (() => { });
            onClose = onClose ?? (() => { });
            return LaunchShop(startType, presenter =>
            {
                onOpen();
                presenter.ObserveClose().Subscribe(_ =>
                {
                    onClose();
                });
            }).ToObservable();
        }
    }
}
