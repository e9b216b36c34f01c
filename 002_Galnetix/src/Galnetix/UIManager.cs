/*
 * Manages the game's screen UI as two layers, parenting GROUND content under MainUIRoot and
 * MODAL_WINDOW content under ModalWindowRoot, and tracks each deployed component by its layer.
 * GetAsync is the common entry point: presenter types are popped from MVP.PresenterManager and
 * deployed through their own Deploy, which calls back into Deploy here, while other behaviours are
 * instantiated and deployed directly. Deploy and _unregisterBehaviour keep _floatingBehaviours and
 * _behavioursLayer in step and raise the deploy and undeploy events. RemoveAsync runs before-close
 * handlers, then unregisters the presenter and either destroys it or pushes it back to the pool.
 * The message, confirm, item and level-up popups are built on these calls, and Update switches
 * each root's cameras on or off from its child count.
 */
using System.Collections;
using System.Collections.Generic;
using MVP;
using UniLinq;
using UniRx;
using Unity.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Galnetix
{
    /// <summary>
    /// Lock overlays, the two-layer registry and camera switching all live on this one instance,
    /// which the popup helpers also reach through MonoSingleton&lt;UIManager&gt;.Instance.
    /// </summary>
    [SingletonPrefab("UIManager")]
    [RequireComponent(typeof(NetworkPendingReactor))]
    public class UIManager : MonoSingleton<UIManager>
    {
        /// <summary>
        /// Prefix of the PlayerPrefs key for the last level shown in the level-up popup;
        /// UserLevelUpCheck appends an underscore and the login id, so each login keeps its own
        /// value.
        /// </summary>
        private const string LAST_UPDATED_PLAYER_LEVEL_PREF_KEY = "last_updated_player_level";

        /// <summary>
        /// Parent of every MODAL_WINDOW deployment, lock overlay and notice popup; Awake collects
        /// its cameras.
        /// </summary>
        [TransformPath(new string[] { "UICameraPopup/CanvasPopup" })]
        public Transform ModalWindowRoot;

        /// <summary>
        /// Parent of every GROUND deployment; its child count also decides whether the modal
        /// cameras stay on.
        /// </summary>
        [TransformPath(new string[] { "UICamera/Canvas" })]
        public Transform MainUIRoot;

        /// <summary>
        /// Cameras on, under or above MainUIRoot, gathered once in Awake and toggled every frame in
        /// Update.
        /// </summary>
        private Camera[] mainUICameras;
        /// <summary>
        /// Cameras on, under or above ModalWindowRoot, gathered and toggled the same way.
        /// </summary>
        private Camera[] modalWindowCameras;
        /// <summary>
        /// Backing store for m_LockOverlays; it stays null until the first lock or unlock.
        /// </summary>
        private RectTransform[] _lockOverlays;

        /// <summary>
        /// Deployed components per layer. Deploy creates the set for a layer on first use, and
        /// _unregisterBehaviour removes entries from it.
        /// </summary>
        private Dictionary<UILayer, HashSet<MonoBehaviour>> _floatingBehaviours = new Dictionary<UILayer, HashSet<MonoBehaviour>>();
        /// <summary>
        /// Layer of each registered component, keyed by the component's instance id, not its
        /// GameObject's. An entry here is what lets _unregisterBehaviour succeed.
        /// </summary>
        private Dictionary<int, UILayer> _behavioursLayer = new Dictionary<int, UILayer>();
        /// <summary>
        /// GameObject instance ids that TruncateCurrentVisibles skips when allowDontRemoveReserved
        /// is true. Deploy and Undeploy clear an object's entry, so DontRemoveOnLoad has to be
        /// called after the object is deployed.
        /// </summary>
        private HashSet<int> _dontRemoveOnLoads = new HashSet<int>();

        /// <summary>
        /// Raised at the end of Deploy with the deployed component; the undeploy event below is
        /// raised before the component leaves the registry.
        /// </summary>
        public LayoutDeploymentUnityEvent m_onLayoutDeployCallback = new LayoutDeploymentUnityEvent();
        public LayoutDeploymentUnityEvent m_onLayoutUndeployCallback = new LayoutDeploymentUnityEvent();

        /// <summary>
        /// Runs onClosed each time the target's ObservableLayoutCloseTrigger reports a close. The
        /// subscription is added to the target, so it ends with the target's lifetime. A null
        /// target throws, and a null callback does nothing.
        /// </summary>
        public void EventForClosed(MonoBehaviour target, System.Action onClosed)
        {
            if (target == null)
            {
                throw new System.ArgumentNullException("target");
            }
            if (onClosed == null)
            {
                return;
            }

            target.AddOrGetComponent<ObservableLayoutCloseTrigger>()
                .OnCloseAsObservable()
                .Subscribe(_ => onClosed())
                .AddTo(target);
        }

        /// <summary>
        /// Path for types that are not MonoPresenter: the layout manager instantiates the type,
        /// optionally from prefabPath, and each result is deployed on the layer as it passes
        /// through.
        /// </summary>
        private System.IObservable<MonoBehaviour> _getMonoBehaviourAsync(System.Type type, UILayer layer = UILayer.GROUND, string prefabPath = null)
        {
            return Singleton<MVP.MonoBehaviourLayoutManager>.Instance.InstantiateAsync(type, prefabPath)
                .Do(presenter => MonoSingleton<UIManager>.Instance.Deploy(presenter, layer));
        }

        /// <summary>
        /// The subscription is handed to DisposeLayoutWith together with parent, while the overload
        /// below keeps no handle to it.
        /// </summary>
        public void MessageWindow(UIPresenter parent, string message, System.Action onClosed = null, string buttonText = null)
        {
            // A no-op default lets the subscriber call onClosed without a null check.
            onClosed = onClosed ?? (() => { });

            ObserveNotificationAccepted(message, buttonText: buttonText)
                .Subscribe(_ => onClosed())
                .DisposeLayoutWith(parent);
        }

        /// <summary>
        /// Same popup without a parent; errors from opening or closing the window are logged
        /// instead of being passed to the caller.
        /// </summary>
        public void MessageWindow(string message, System.Action onClosed = null, string buttonText = null)
        {
            onClosed = onClosed ?? (() => { });

            ObserveNotificationAccepted(message, buttonText: buttonText)
                .Subscribe(_ => onClosed(), (System.Exception ex) =>
                {
                    Debug.LogError(ex);
                    Debug.LogException(ex);
                });
        }

        /// <summary>
        /// Opens the treasure popup on the modal layer once the presenter is deployed.
        /// StartAsCoroutine drives the subscription, and the arguments pass straight to OpenPopup.
        /// </summary>
        public void GetTreasureWindow(TREASURE_BOX_TYPE _boxType, GetItemPopupData[] itemData, UnityAction _actionClosePopup = null, string _titleText = "", string _ribbonText = "")
        {
            this.GetAsync<TreasurePresenter>(UILayer.MODAL_WINDOW)
                .StartAsCoroutine(presenter => presenter.OpenPopup(_boxType, itemData, _actionClosePopup, _titleText, _ribbonText));
        }

        /// <summary>
        /// Same pattern as GetTreasureWindow, with a sound type for the item popup.
        /// </summary>
        public void GetItemWindow(GetItemPopupData[] itemData, UnityAction _actionClosePopup = null, string _titleText = "", string _ribbonText = "", GET_ITEM_SOUND_TYPE _soundType = GET_ITEM_SOUND_TYPE.NORMAL)
        {
            this.GetAsync<PopupGetItem>(UILayer.MODAL_WINDOW)
                .StartAsCoroutine(presenter => presenter.OpenPopup(itemData, _actionClosePopup, _titleText, _ribbonText, _soundType));
        }

        /// <summary>
        /// Shows a notice popup from the Resources prefab, placed 100 units above the modal root's
        /// origin. It is parented without Deploy, so it is not in the layer registry and GetLayer
        /// returns null for it, but TruncateCurrentVisibles still destroys it as a plain child.
        /// Null or empty text shows nothing.
        /// </summary>
        public void OpenNoticePopup(string noticeText, int viewTime)
        {
            if (string.IsNullOrEmpty(noticeText))
            {
                return;
            }

            GameObject popup = (GameObject)Object.Instantiate(Resources.Load("PopupNoticePrefab"));
            popup.transform.SetParent(ModalWindowRoot);
            popup.GetComponent<RectTransform>().localPosition = new Vector3(0f, 100f, 0f);
            PopupNoticePrefab notice = popup.GetComponent<PopupNoticePrefab>();
            notice.OpenPopup(noticeText, viewTime);
        }

        /// <summary>
        /// Emits one Unit and completes on the first OK click or once canceller is cancelled, which
        /// is polled every frame; after that the window is closed. The click sound plays only for a
        /// real click. buttonText defaults to the localized BUTTON_OK text.
        /// </summary>
        public System.IObservable<Unit> ObserveNotificationAccepted(string message, System.Threading.CancellationToken canceller = default, string buttonText = null)
        {
            buttonText = buttonText ?? I18N.Get("BUTTON_OK");

            return this.GetAsync<MessageModalWindowPresenter>(UILayer.MODAL_WINDOW)
                .Do(instance =>
                {
                    instance.MessageText = message;
                    instance.buttonViewText.text = buttonText;
                })
                .SelectMany(instance => instance.buttonView.OnClickAsObservable()
                    .Do(_ => SoundManager.Instance.PlaySound("ef_002"))
                    .Merge(Observable.EveryUpdate()
                        .Where(_ => canceller != null && canceller.IsCancellationRequested)
                        .AsUnitObservable())
                    .First()
                    .Do(_ => instance.Close()));
        }

        /// <summary>
        /// Works like ObserveNotificationAccepted, but also passes item ids and amounts to the
        /// window, and starts listening for the button only after WaitForOpen lets the instance
        /// through.
        /// </summary>
        public System.IObservable<Unit> ObserveItemListAccepted(string message, int[] itemListIds, int[] itemListamount, System.Threading.CancellationToken canceller = default, string buttonText = null)
        {
            buttonText = buttonText ?? I18N.Get("BUTTON_OK");

            return this.GetAsync<ItemListMessageModalWindowPresenter>(UILayer.MODAL_WINDOW)
                .Do(instance =>
                {
                    instance.MessageText = message;
                    instance.buttonViewText.text = buttonText;
                    instance.ItemAmount = itemListamount;
                    instance.ItemIDs = itemListIds;
                })
                .WaitForOpen()
                .SelectMany(instance => instance.buttonView.OnClickAsObservable()
                    .Do(_ => SoundManager.Instance.PlaySound("ef_002"))
                    .Merge(Observable.EveryUpdate()
                        .Where(_ => canceller != null && canceller.IsCancellationRequested)
                        .AsUnitObservable())
                    .First()
                    .Do(_ => instance.Close()));
        }

        /// <summary>
        /// onConfirm runs for the OK button; onDeny runs for cancel or for a cancelled token inside
        /// ObserveConfirm. The subscription goes to DisposeLayoutWith with parent.
        /// </summary>
        public void ConfirmWindow(UIPresenter parent, string message, System.Action onConfirm = null, System.Action onDeny = null, string confirmButtonText = null, string denyButtonText = null)
        {
            onConfirm = onConfirm ?? (() => { });
            onDeny = onDeny ?? (() => { });

            ObserveConfirm(message, confirmButtonText: confirmButtonText, denyButtonText: denyButtonText)
                .Subscribe(isConfirmed =>
                {
                    if (isConfirmed)
                    {
                        onConfirm();
                    }
                    else
                    {
                        onDeny();
                    }
                })
                .DisposeLayoutWith(parent);
        }

        /// <summary>
        /// Same as above without a parent; the subscription is not tied to any presenter.
        /// </summary>
        public void ConfirmWindow(string message, System.Action onConfirm = null, System.Action onDeny = null, string confirmButtonText = null, string denyButtonText = null)
        {
            onConfirm = onConfirm ?? (() => { });
            onDeny = onDeny ?? (() => { });

            ObserveConfirm(message, confirmButtonText: confirmButtonText, denyButtonText: denyButtonText)
                .Subscribe(isConfirmed =>
                {
                    if (isConfirmed)
                    {
                        onConfirm();
                    }
                    else
                    {
                        onDeny();
                    }
                });
        }

        /// <summary>
        /// Emits exactly one bool. Amb takes whichever source fires first: true for OK, false for
        /// cancel, or false once canceller is cancelled, which is polled every frame. The window is
        /// then removed with its outro and destroyed, and the decision is emitted only when
        /// RemoveAsync emits.
        /// </summary>
        public System.IObservable<bool> ObserveConfirm(string message, System.Threading.CancellationToken canceller = default, string confirmButtonText = null, string denyButtonText = null)
        {
            confirmButtonText = confirmButtonText ?? I18N.Get("BUTTON_OK");
            denyButtonText = denyButtonText ?? I18N.Get("BUTTON_CANCEL");

            return this.GetAsync<ConfirmModalWindowPresenter>(UILayer.MODAL_WINDOW)
                .Do(instance =>
                {
                    Debug.Log("Launching UIManager Confirmer Modal");
                    instance.OkayButtonViewLabel.text = confirmButtonText;
                    instance.CancelButtonViewLabel.text = denyButtonText;
                    instance.MessageText = message;
                })
                .SelectMany(instance => Observable.Amb(new System.IObservable<bool>[]
                    {
                        instance.OkayButtonView.OnClickAsObservable().Select(_ => true),
                        instance.CancelButtonView.OnClickAsObservable().Select(_ => false),
                        Observable.EveryUpdate()
                            .Where(_ => canceller != null && canceller.IsCancellationRequested)
                            .Select(_ => false)
                    })
                    .SelectMany(_ => RemoveAsync(instance, true, true), (isConfirmed, removed) => isConfirmed))
                .First();
        }

        /// <summary>
        /// Returns a sibling index for target, clamped against other layouts on its layer. The
        /// result is at least the highest index of any deployed layout whose type is in upperTypes,
        /// and at most the lowest index of any in lowerTypes. Listed types with nothing deployed
        /// are ignored. When target is in no layer, its current index is returned.
        /// </summary>
        public int GetSiblingIndexFromRoles(MonoBehaviour target, IEnumerable<System.Type> upperTypes = null, IEnumerable<System.Type> lowerTypes = null, bool isPrioritizeUpperTypeEffects = true)
        {
            UILayer? layer = GetLayer(target);

            if (layer.HasValue)
            {
                upperTypes = upperTypes ?? Enumerable.Empty<System.Type>();
                lowerTypes = lowerTypes ?? Enumerable.Empty<System.Type>();

                IEnumerable<System.Type> layoutTypes = EachLayout(layer.Value)
                    .Select(layout => layout.GetType())
                    .Distinct();

                // Highest and lowest sibling index for each deployed layout type; EachLayout is
                // walked again for every type.
                Dictionary<System.Type, int> maxIndexedMap = layoutTypes.ToDictionary(
                    layoutType => layoutType,
                    layoutType => EachLayout(layer.Value)
                        .Where(layout => layout.GetType() == layoutType)
                        .Select(layout => layout.transform.GetSiblingIndex())
                        .Max());

                Dictionary<System.Type, int> minIndexedMap = layoutTypes.ToDictionary(
                    layoutType => layoutType,
                    layoutType => EachLayout(layer.Value)
                        .Where(layout => layout.GetType() == layoutType)
                        .Select(layout => layout.transform.GetSiblingIndex())
                        .Min());

                int currentIndex = target.transform.GetSiblingIndex();

                IEnumerable<int> upperIndexes = upperTypes
                    .Where(seek => maxIndexedMap.ContainsKey(seek))
                    .Select(seek => maxIndexedMap[seek]);
                // -1 means no listed upper type is deployed, which skips that clamp below;
                // lowerIndex uses the same marker.
                int upperIndex = !upperIndexes.Any() ? -1 : upperIndexes.Max();

                IEnumerable<int> lowerIndexes = lowerTypes
                    .Where(seek => minIndexedMap.ContainsKey(seek))
                    .Select(seek => minIndexedMap[seek]);
                int lowerIndex = !lowerIndexes.Any() ? -1 : lowerIndexes.Min();

                int index = currentIndex;
                // When the two clamps conflict, the one applied second wins. Example: with current
                // 2, upperIndex 5 and lowerIndex 3, true gives max 5 then min 3 = 3, and false
                // gives min 2 then max 5 = 5.
                if (isPrioritizeUpperTypeEffects)
                {
                    if (upperIndex != -1)
                    {
                        index = Mathf.Max(upperIndex, index);
                    }
                    if (lowerIndex != -1)
                    {
                        index = Mathf.Min(lowerIndex, index);
                    }
                }
                else
                {
                    if (lowerIndex != -1)
                    {
                        index = Mathf.Min(lowerIndex, index);
                    }
                    if (upperIndex != -1)
                    {
                        index = Mathf.Max(upperIndex, index);
                    }
                }

                // Floors the result at 0.
                return Mathf.Max(0, index);
            }

            return target.transform.GetSiblingIndex();
        }

        /// <summary>
        /// Coroutine that yields until the star loader is deployed and WaitForOpen lets it through,
        /// then passes it to onLoad; a null onLoad becomes a no-op.
        /// </summary>
        public IEnumerator GetStarLoader(System.Action<StarLoaderPresenter> onLoad)
        {
            onLoad = onLoad ?? (obj => { });

            yield return this.GetAsync<StarLoaderPresenter>(UILayer.MODAL_WINDOW)
                .WaitForOpen()
                .StartAsCoroutine(loader => onLoad(loader));
        }

        /// <summary>
        /// Unlike GetStarLoader, onLoad receives the character loader without waiting on
        /// WaitForOpen.
        /// </summary>
        public IEnumerator GetCharacterLoader(System.Action<CharacterLoaderPresenter> onLoad)
        {
            onLoad = onLoad ?? (obj => { });

            yield return this.GetAsync<CharacterLoaderPresenter>(UILayer.MODAL_WINDOW)
                .StartAsCoroutine(loader => onLoad(loader));
        }

        /// <summary>
        /// Shows the level-up popup when the player's level has risen since the last level shown
        /// for this login. It returns early while a TencentLoginPresenter is on the modal layer,
        /// when not logged in, or when the tutorial forbids other popups. The pending subscription
        /// is handed to DisposeLayoutWith with target.
        /// </summary>
        public void UserLevelUpCheck(MonoBehaviour target)
        {
            if (this.GetFloatingPresenter<TencentLoginPresenter>(UILayer.MODAL_WINDOW) != null)
            {
                return;
            }
            if (!Singleton<MVP.ModelManager>.Instance.IsLogin.Value)
            {
                return;
            }
            if (UITutorial.Instance != null && !UITutorial.Instance.IsCanShowOtherPopup())
            {
                return;
            }

            ((System.IObservable<bool>)Singleton<MVP.SceneManager>.Instance.IsInTransition)
                .Where(isInTransition => !isInTransition)
                .Delay(System.TimeSpan.FromSeconds(1d))
                .First()
                .Subscribe(_ =>
                {
                    // This runs once, one second after IsInTransition first reads false. The key
                    // is per login id, and an unset key reads as 0.
                    string prefsHandle = LAST_UPDATED_PLAYER_LEVEL_PREF_KEY + "_" + MonoSingleton<MVP.NetworkManager>.Instance.loginId;
                    int lastUpdatedLevel = PlayerPrefs.GetInt(prefsHandle);
                    int currentPlayerLevel = Singleton<MVP.ModelManager>.Instance.UserStatusRecord.level.Value;

                    // Example: stored 3 and level 5 shows the popup for 3 to 5. Level 1 never
                    // shows it. The new level is stored only after the popup opens, so a popup
                    // that never opens is offered again on the next check.
                    if (lastUpdatedLevel < currentPlayerLevel && currentPlayerLevel > 1)
                    {
                        MonoSingleton<UIManager>.Instance.GetAsync<LevelUpPopUpPresenter>(UILayer.MODAL_WINDOW)
                            .Do(p => p.SetPlayerLevelIncreasement(lastUpdatedLevel, currentPlayerLevel))
                            .WaitForOpen()
                            .Subscribe(p => PlayerPrefs.SetInt(prefsHandle, currentPlayerLevel));
                    }
                })
                .DisposeLayoutWith(target);
        }

        /// <summary>
        /// Lazily yields the live set for layer, or nothing if the layer was never deployed to. The
        /// set must not change while a caller is still enumerating it.
        /// </summary>
        public IEnumerable<MonoBehaviour> EachLayout(UILayer layer)
        {
            if (!_floatingBehaviours.ContainsKey(layer))
            {
                yield break;
            }

            foreach (MonoBehaviour layout in _floatingBehaviours[layer])
            {
                yield return layout;
            }
        }

        /// <summary>
        /// Returns false both for a layer that was never deployed to and for a layout that is not
        /// in that layer.
        /// </summary>
        public bool IsLayoutOn(MonoBehaviour layout, UILayer layer)
        {
            if (!_floatingBehaviours.ContainsKey(layer))
            {
                return false;
            }

            return _floatingBehaviours[layer].Contains(layout);
        }

        /// <summary>
        /// Checks layers in enum order, MODAL_WINDOW then GROUND, and returns the first one holding
        /// layout; returns null when neither does.
        /// </summary>
        public UILayer? GetLayer(MonoBehaviour layout)
        {
            foreach (UILayer layer in System.Enum.GetValues(typeof(UILayer)))
            {
                if (IsLayoutOn(layout, layer))
                {
                    return layer;
                }
            }

            return null;
        }

        /// <summary>
        /// Withdraws the don't-remove mark for target's GameObject; a null target only logs a
        /// warning.
        /// </summary>
        public void RemoveOnLoad(MonoBehaviour target)
        {
            if (target == null)
            {
                Debug.LogWarning("[GalnetixUI:UIManager] RemoveOnLoad taking null target. this is logically weird. please check the logics");
                return;
            }

            int instanceId = target.gameObject.GetInstanceID();
            if (_dontRemoveOnLoads.Contains(instanceId))
            {
                _dontRemoveOnLoads.Remove(instanceId);
            }
        }

        /// <summary>
        /// Marks target's GameObject so TruncateCurrentVisibles keeps it; marking it twice has no
        /// further effect.
        /// </summary>
        public void DontRemoveOnLoad(MonoBehaviour target)
        {
            if (target == null)
            {
                Debug.LogWarning("[GalnetixUI:UIManager] DontRemoveOnLoad taking null target. this is logically weird. please check the logics");
                return;
            }

            Debug.Log("dont remove on load " + target.name);

            int instanceId = target.gameObject.GetInstanceID();
            if (!_dontRemoveOnLoads.Contains(instanceId))
            {
                _dontRemoveOnLoads.Add(instanceId);
            }
        }

        /// <summary>
        /// Clears the direct children of both roots, except objects with a Camera, the excepts,
        /// and, when allowDontRemoveReserved is true, objects marked by DontRemoveOnLoad. Passing
        /// false removes marked objects too.
        /// </summary>
        public void TruncateCurrentVisibles(IEnumerable<GameObject> excepts = null, bool allowDontRemoveReserved = true)
        {
            IEnumerable<GameObject> children = ModalWindowRoot.gameObject.Children()
                .Where(go => go.GetComponent<Camera>() == null)
                .Concat(MainUIRoot.gameObject.Children()
                    .Where(go => go.GetComponent<Camera>() == null));

            IEnumerable<GameObject> removables = allowDontRemoveReserved
                ? children.Where(go => !_dontRemoveOnLoads.Contains(go.GetInstanceID()))
                : children;

            IEnumerable<GameObject> targets = excepts == null
                ? removables
                : removables.Except(excepts);

            if (targets.Any())
            {
                // ToArray fixes the list first, because removing children changes the hierarchy
                // the lazy query reads.
                foreach (GameObject child in targets.ToArray())
                {
                    // Presenters go through Remove, which runs their before-close handlers and
                    // unregisters them; any other object is simply destroyed.
                    MonoPresenter presenter = child.GetComponent<MonoPresenter>();
                    if (presenter != null)
                    {
                        Debug.Log("[GalnetixUI] Truncating(Remove destroyImmediate) : " + child.name);
                        Remove(presenter, true);
                    }
                    else
                    {
                        Debug.Log("[GalnetixUI] Truncating(Destroy) : " + child.name);
                        Object.Destroy(child);
                    }
                }
            }
        }

        public void Awake()
        {
            // GetComponentsInChildren and GetComponentsInParent both include the root itself, so
            // without Distinct a camera on the root would be listed twice.
            mainUICameras = MainUIRoot.GetComponentsInChildren<Camera>()
                .Concat(MainUIRoot.GetComponentsInParent<Camera>())
                .Distinct()
                .ToArray();
            modalWindowCameras = ModalWindowRoot.GetComponentsInChildren<Camera>()
                .Concat(ModalWindowRoot.GetComponentsInParent<Camera>())
                .Distinct()
                .ToArray();
        }

        public void Update()
        {
            // Main cameras run only while MainUIRoot has more than one child; modal cameras run
            // while either root has more than one. Example: main 1 and modal 3 turns main off and
            // modal on; main 2 and modal 1 turns both on.
            int mainChildCount = MainUIRoot.childCount;
            int modalChildCount = ModalWindowRoot.childCount;

            foreach (Camera camera in mainUICameras)
            {
                camera.enabled = mainChildCount > 1;
            }
            foreach (Camera camera in modalWindowCameras)
            {
                camera.enabled = modalChildCount > 1 || mainChildCount > 1;
            }
        }

        /// <summary>
        /// Returns the first deployed component of type TPresenter on layer, or null. HashSet order
        /// is not defined, so with several matches any one of them may come back.
        /// </summary>
        public TPresenter GetFloatingPresenter<TPresenter>(UILayer layer) where TPresenter : MonoBehaviour
        {
            HashSet<MonoBehaviour> behaviours;
            if (_floatingBehaviours.TryGetValue(layer, out behaviours))
            {
                IEnumerable<MonoBehaviour> matches = behaviours.Where(p => p is TPresenter);
                if (matches.Any())
                {
                    return matches.First() as TPresenter;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Registers rootComponent on a layer. It reparents the component to the layer root without
        /// keeping world position, moves sibling-deploy handlers to first place, clears any
        /// don't-remove mark, adds the component to the layer's set, notifies the handlers under
        /// that root, records the layer by instance id and raises the deploy event. A null
        /// component throws.
        /// </summary>
        public void Deploy(MonoBehaviour rootComponent, UILayer layer)
        {
            if (rootComponent == null)
            {
                throw new System.ArgumentNullException("rootComponent");
            }

            switch (layer)
            {
                case UILayer.GROUND:
                    rootComponent.transform.SetParent(MainUIRoot, false);
                    break;
                case UILayer.MODAL_WINDOW:
                    rootComponent.transform.SetParent(ModalWindowRoot, false);
                    break;
            }

            if (rootComponent is ILayoutSiblingDeployHandler)
            {
                // Handlers go first among siblings, which puts them behind later siblings in UI
                // draw order.
                rootComponent.transform.SetAsFirstSibling();
            }

            RemoveOnLoad(rootComponent);

            HashSet<MonoBehaviour> behaviours = null;
            if (!_floatingBehaviours.TryGetValue(layer, out behaviours))
            {
                _floatingBehaviours[layer] = behaviours = new HashSet<MonoBehaviour>();
            }
            behaviours.Add(rootComponent);

            // A layer value outside these two cases is still registered, but no handlers are
            // notified, and the first switch has not reparented it.
            switch (layer)
            {
                case UILayer.GROUND:
                    // When the new layout is itself a handler it is notified too, because it is
                    // already under the root.
                    _invokeDeploySiblings(MainUIRoot, rootComponent);
                    break;
                case UILayer.MODAL_WINDOW:
                    _invokeDeploySiblings(ModalWindowRoot, rootComponent);
                    break;
            }

            _behavioursLayer[rootComponent.GetInstanceID()] = layer;
            m_onLayoutDeployCallback.Invoke(rootComponent);
        }

        /// <summary>
        /// Calls OnSiblingDeploy on every active component under root, at any depth, that
        /// implements ILayoutSiblingDeployHandler.
        /// </summary>
        private void _invokeDeploySiblings(Transform root, MonoBehaviour newLayout)
        {
            IEnumerable<MonoBehaviour> handlers = root.GetComponentsInChildren<MonoBehaviour>()
                .Where(comp => comp is ILayoutSiblingDeployHandler);

            if (handlers.Any())
            {
                foreach (MonoBehaviour handler in handlers)
                {
                    (handler as ILayoutSiblingDeployHandler).OnSiblingDeploy(newLayout);
                }
            }
        }

        /// <summary>
        /// Unregisters rootComponent and, by default, destroys its GameObject at the end of the
        /// frame. The undeploy event fires once either way: here for an unregistered component,
        /// otherwise inside _unregisterBehaviour. rootComponent must not be null.
        /// </summary>
        public void Undeploy(MonoBehaviour rootComponent, bool destroyImmediate = true)
        {
            if (!_behavioursLayer.ContainsKey(rootComponent.GetInstanceID()))
            {
                m_onLayoutUndeployCallback.Invoke(rootComponent);
            }
            RemoveOnLoad(rootComponent);

            if (!_unregisterBehaviour(rootComponent))
            {
                Debug.LogWarning("[UniMVP] UI Object : " + rootComponent.GetType().Name + "+(" + rootComponent.name + "/" + rootComponent.GetInstanceID() + ") is failed to undeploy from UIManager. this is not managed component of UIManager");
            }

            if (destroyImmediate)
            {
                Object.Destroy(rootComponent.gameObject);
            }
        }

        /// <summary>
        /// Typed wrapper; the result is cast with as, so a deployed object that is not a TPresenter
        /// arrives as null.
        /// </summary>
        public System.IObservable<TPresenter> GetAsync<TPresenter>(UILayer layer, MonoPresenter relatedPresenter = null, string prefabPath = null, PresenterArgs args = null, bool runIntro = true) where TPresenter : MonoBehaviour
        {
            return GetAsync(typeof(TPresenter), layer, relatedPresenter, prefabPath, args, runIntro)
                .Select(p => p as TPresenter);
        }

        /// <summary>
        /// MonoPresenter types use the pooled path, which honours relatedPresenter, args and
        /// runIntro; other types ignore those three arguments.
        /// </summary>
        public System.IObservable<MonoBehaviour> GetAsync(System.Type type, UILayer layer, MonoPresenter relatedPresenter = null, string prefabPath = null, PresenterArgs args = null, bool runIntro = true)
        {
            if (typeof(MonoPresenter).IsAssignableFrom(type))
            {
                return _getMonoPresenterAsync(type, layer, relatedPresenter, prefabPath, args, runIntro)
                    .Select<MonoPresenter, MonoBehaviour>(presenter => presenter);
            }

            return _getMonoBehaviourAsync(type, layer, prefabPath);
        }

        private System.IObservable<MonoPresenter> _getMonoPresenterAsync(System.Type type, UILayer layer, MonoPresenter relatedPresenter = null, string prefabPath = null, PresenterArgs args = null, bool runIntro = true)
        {
            // PresenterManager.Pop runs when this method is called, not when the result is
            // subscribed, because it is evaluated as the argument to Observable.Return. The
            // presenter's Deploy receives a callback that registers it here on the layer.
            return Observable.Return<MonoPresenter>(MonoSingleton<MVP.PresenterManager>.Instance.Pop(type, prefabPath), Scheduler.DefaultSchedulers.Iteration)
                .SelectMany(presenter => presenter.Deploy(() => Deploy(presenter, layer), relatedPresenter, args, runIntro)
                    .Catch((System.Exception ex) =>
                    {
                        // If deployment fails, the popped presenter is pushed back to the pool and
                        // the error is rethrown.
                        if (presenter != null)
                        {
                            MonoSingleton<MVP.PresenterManager>.Instance.Push(presenter);
                        }
                        throw ex;
                    })
                    .Select((MonoPresenter deployedPresenter) =>
                    {
                        // A null deployment result also returns the presenter to the pool, and
                        // null flows on to the caller.
                        if (deployedPresenter == null)
                        {
                            MonoSingleton<MVP.PresenterManager>.Instance.Push(presenter);
                            return null;
                        }
                        return deployedPresenter;
                    }));
        }

        /// <summary>
        /// Returns false and changes nothing when target was never deployed. Otherwise it raises
        /// the undeploy event first, drops target from both registries and broadcasts OnLayoutClose
        /// to its GameObject and children, with receivers optional.
        /// </summary>
        private bool _unregisterBehaviour(MonoBehaviour target)
        {
            UILayer layer;
            if (_behavioursLayer.TryGetValue(target.GetInstanceID(), out layer))
            {
                m_onLayoutUndeployCallback.Invoke(target);

                HashSet<MonoBehaviour> behaviours = null;
                // Creates the set if it is missing, so the lookup below always has a set to check.
                if (!_floatingBehaviours.TryGetValue(layer, out behaviours))
                {
                    _floatingBehaviours[layer] = behaviours = new HashSet<MonoBehaviour>();
                }

                _behavioursLayer.Remove(target.GetInstanceID());

                if (behaviours.Contains(target))
                {
                    behaviours.Remove(target);
                }

                target.BroadcastMessage("OnLayoutClose", SendMessageOptions.DontRequireReceiver);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fire-and-forget removal with outro; the caller cannot wait for it to finish.
        /// </summary>
        public void Remove(MonoPresenter presenter, bool destroyImmediate = true)
        {
            RemoveAsync(presenter, true, destroyImmediate).Subscribe();
        }

        /// <summary>
        /// Coroutine form that yields until RemoveAsync finishes.
        /// </summary>
        public IEnumerator RemoveCoroutine(MonoPresenter presenter, bool destroyImmediate = true)
        {
            yield return RemoveAsync(presenter, true, destroyImmediate).StartAsCoroutine();
        }

        /// <summary>
        /// Runs the before-close handlers and then _remove. Finally makes _remove run when the
        /// sequence completes, fails or is disposed, so nothing happens until the result is
        /// subscribed. A null presenter throws at once.
        /// </summary>
        public System.IObservable<MonoPresenter> RemoveAsync(MonoPresenter presenter, bool runOutro = true, bool asDestroyImmediate = true)
        {
            if (presenter == null)
            {
                throw new System.ArgumentNullException("presenter");
            }

            System.IObservable<MonoPresenter> source = null;
            IEnumerable<System.IObservable<Unit>> beforeCloses = _getLayoutCloseBefores(presenter)
                .Select(comp => comp.OnLayoutBeforeClose(!runOutro, asDestroyImmediate).ToObservable(false));

            if (beforeCloses.Any())
            {
                // Removal waits until every before-close handler of the presenter has finished.
                // OnLayoutBeforeClose gets the inverse of runOutro as its first argument.
                source = Observable.WhenAll(beforeCloses).Select(_ => presenter);
            }
            else
            {
                // With no handlers, the presenter is emitted on the iteration scheduler, so the
                // same Finally path still runs.
                source = Observable.Return<MonoPresenter>(presenter, Scheduler.DefaultSchedulers.Iteration);
            }

            return source.Finally(() => _remove(presenter, asDestroyImmediate));
        }

        private IEnumerable<ILayoutBeforeCloseHandler> _getLayoutCloseBefores(MonoBehaviour root)
        {
            // The presenter and everything below it get before-close calls.
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>()
                .Where(candidate => candidate is ILayoutBeforeCloseHandler))
            {
                yield return behaviour as ILayoutBeforeCloseHandler;
            }
        }

        /// <summary>
        /// Final removal step. A registered presenter is destroyed, or, with destroyImmediate
        /// false, pushed back to PresenterManager for a later Pop. An unregistered presenter is
        /// only logged and left in place, and a null one logs a warning.
        /// </summary>
        private void _remove(MonoPresenter presenter, bool destroyImmediate = true)
        {
            if (presenter == null)
            {
                Debug.LogWarning(new System.ArgumentNullException("presenter"));
                return;
            }

            if (_unregisterBehaviour(presenter))
            {
                if (destroyImmediate)
                {
                    Object.Destroy(presenter.gameObject);
                }
                else
                {
                    MonoSingleton<MVP.PresenterManager>.Instance.Push(presenter);
                }
            }
            else
            {
                Debug.LogWarning("[UniMVP] UI Object : " + presenter.GetType().Name + "+(" + presenter.name + "/" + presenter.GetInstanceID() + ") is failed to undeploy from UIManager. this is not managed component of UIManager");
            }
        }

        /// <summary>
        /// Two slots indexed by the UILayer value, MODAL_WINDOW 0 and GROUND 1; adding a UILayer
        /// member needs a larger array.
        /// </summary>
        private RectTransform[] m_LockOverlays
        {
            get
            {
                if (_lockOverlays == null)
                {
                    _lockOverlays = new RectTransform[2];
                }
                return _lockOverlays;
            }
        }

        /// <summary>
        /// Covers the layer with a stretched UILayerLock overlay, placed as the last child of the
        /// layer root so it sits above the children there now. A second lock on the same layer does
        /// nothing, and children added later through SetParent go after it.
        /// </summary>
        public void Lock_UILayer(UILayer layer)
        {
            int index = (int)layer;
            if (m_LockOverlays[index] != null)
            {
                return;
            }

            m_LockOverlays[index] = Object.Instantiate<RectTransform>(Resources.Load<GameObject>("UILayerLock").GetComponent<RectTransform>());
            Set_Layer(m_LockOverlays[index], layer);
            GalvaTor.Util.m_Instance.Set_RectTransform_Default_Stretch(m_LockOverlays[index]);
            m_LockOverlays[index].SetSiblingIndex(m_LockOverlays[index].parent.childCount - 1);
        }

        /// <summary>
        /// DestroyImmediate removes the overlay at once, so the slot and the root's child count are
        /// already clear for the next lock or Update. Unlocking a layer that is not locked does
        /// nothing.
        /// </summary>
        public void UnLock_UILayer(UILayer layer)
        {
            int index = (int)layer;
            if (m_LockOverlays[index] == null)
            {
                return;
            }

            Object.DestroyImmediate(m_LockOverlays[index].gameObject);
            m_LockOverlays[index] = null;
        }

        /// <summary>
        /// Only the two known layers get a parent; any other value leaves the overlay where it is.
        /// </summary>
        private void Set_Layer(RectTransform recttransform, UILayer layer)
        {
            switch (layer)
            {
                case UILayer.GROUND:
                    recttransform.SetParent(MainUIRoot, false);
                    break;
                case UILayer.MODAL_WINDOW:
                    recttransform.SetParent(ModalWindowRoot, false);
                    break;
            }
        }

        /// <summary>
        /// UnityEvent type carrying the deployed or undeployed component.
        /// </summary>
        public class LayoutDeploymentUnityEvent : UnityEvent<MonoBehaviour>
        {
        }

        /// <summary>
        /// The values double as indices into the lock overlay array.
        /// </summary>
        public enum UILayer
        {
            MODAL_WINDOW = 0,
            GROUND = 1,
        }
    }
}
