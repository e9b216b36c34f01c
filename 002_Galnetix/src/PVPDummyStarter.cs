/*
 * Debug IMGUI for PVP rooms that loads a game scene once the match starts. Start subscribes to
 * ModelManager's PVPGameState and loads nextScene on the first IN_THE_GAME value. OnGUI picks a
 * view from the current state: a login-id field for OUT_OF_GAME, and a room view for the three
 * room states. The room view finds the player's own slot and lists every slot with its status. It
 * posts ready, shopping, gacha, slot lock and start requests to NetworkManager on the main thread.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using MVP;
using ixtaro;

public class PVPDummyStarter : MonoBehaviour {
	public string nextScene = "MGameScene";

    public void Start()
    {
        // First completes after one matching value, so the scene loads at most once per Start even
        // if the state returns to IN_THE_GAME.
        Singleton<ModelManager>.Instance.PVPGameState
                        .Where(state => state == Galnetix.PVPGameState.IN_THE_GAME)
						.First()
						.Subscribe(_ => {
							Application.LoadLevel(nextScene);
						});
    }
		
    private void _renderInTheRoom()
    {
        var match = Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value;

        GUILayout.Label("Joining a pvp room");
        GUILayout.Label(match.type.Value.ToString());

        // The own slot is the first one flagged me; if there is none, selfSlot stays null and is
        // still passed to IsShopping and IsLeader below.
        var selfSlots = from slot in match.slots where slot.me.Value==true select slot;
        ReactiveMatchSlotInfo selfSlot = null;
        if (selfSlots.Any() == false)
        {
            GUILayout.Label("Unable to find self slot.");
        }
        else
        {
            selfSlot = selfSlots.First();
            // The label reads Make Not Ready only when ready is both true and specified; the
            // request is sent as an empty CSToggleMatchReady in either case.
            if (GUILayout.Button((selfSlot.ready.Value && selfSlot.readySpecified.Value) ? "Make Not Ready" : "Ready", GUILayout.Height(50)))
            {
                MainThreadDispatcher.Post(_ =>
                {
                    MonoSingleton<NetworkManager>.Instance.PVPToggleMatchReady(new CSToggleMatchReady(), null, null, false);
                }, null);
            }
        }

        if (GUILayout.Button(ReactiveMatchSlotInfoController.IsShopping(selfSlot) ? "Disable Shopping" : "Enable Shopping", GUILayout.Height(50)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                MonoSingleton<NetworkManager>.Instance.PVPToggleMatchShopping(new CSToggleMatchShopping(), null, null, true);
            }, null);
        }

        if (ModelManager.Instance.UserStatusRecord != null)
        {
            GUILayout.Label("Current Active Gacha Item : " + ModelManager.Instance.UserStatusRecord.ladder_active_gacha_id);
            GUILayout.Label("Current Buff Gacha Item : " + ModelManager.Instance.UserStatusRecord.ladder_buff_gacha_id);
        }

        // Gacha buttons appear only while the own slot is shopping; both buy from the ladder shop,
        // with active true for the active item and false for the buff item.
        if (ReactiveMatchSlotInfoController.IsShopping(selfSlot))
        {
            if (GUILayout.Button("Gacha Active Item", GUILayout.Height(50)))
            {
                MainThreadDispatcher.Post(_ =>
                {
                    MonoSingleton<NetworkManager>.Instance.GachaShopBuy(new CSGachaShopBuy { active = true, mode=Galnetix.ShopMaster.ShopType.ladder.ToString() }, 
                        (ack)=>
                        {
							Debug.Log("active gacha done");
                        },
                        (ex)=>
                        {
                            Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                            Debug.LogException(ex);
                        },
                        true);
                }, null);
            }
            if (GUILayout.Button("Gacha Buff Item", GUILayout.Height(50)))
            {
                MainThreadDispatcher.Post(_ =>
                {
                    MonoSingleton<NetworkManager>.Instance.GachaShopBuy(new CSGachaShopBuy { active = false, mode=Galnetix.ShopMaster.ShopType.ladder.ToString() }, 
                        (ack)=>
                        {
							Debug.Log("pvp buff gacha done");
                        },
                        (ex)=>
                        {
                            Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                            Debug.LogException(ex);
                        },
                        true);
                }, null);
            }
        }

        // slotIndex is the zero-based position used for the lock request, while the label uses
        // slotCount after the increment; the first slot sends 0 and is labelled Slot1.
        int slotCount = 0;
        foreach (var slot in match.slots)
        {
            int slotIndex = slotCount++;

            GUILayout.BeginHorizontal();
            string readyText = null;
            // Status precedence is empty, then ready, then unavailable when availability is
            // unspecified, else not ready; a slot with availability unspecified and ready true
            // reads (ready).
            if (slot.availableSpecified.Value && slot.available.Value)
            {
                readyText = " (empty)";
            }
            else if (slot.readySpecified.Value && slot.ready.Value)
            {
                readyText = " (ready)";
            }
            else if ( ! slot.availableSpecified.Value )
            {
                readyText = " (unavailable)";
            }
            else
            {
                readyText = " (not ready)";
            }

            var slotNickText = string.Empty;
            // The nickname is shown only for slots that IsAvailable rejects.
            if (!ReactiveMatchSlotInfoController.IsAvailable(slot))
            {
                slotNickText = string.Format(" (Name: {0})", slot.nickname.Value);
            }

            var extraText = string.Empty;
            if (ReactiveMatchSlotInfoController.IsLeader(slot))
            {
                extraText += " (Leader)";
            }
            if (ReactiveMatchSlotInfoController.IsShopping(slot))
            {
                extraText += " (Shopping)";
            }
            GUILayout.Label("Slot" + slotCount + slotNickText + extraText + ( slot.me.Value ? " (Me)" : string.Empty ) + readyText);
            // Lock buttons appear only for a leader, and only on slots that IsAvailable accepts.
            if (selfSlot != null && (selfSlot.leaderSpecified.Value && selfSlot.leader.Value) &&
                ReactiveMatchSlotInfoController.IsAvailable(slot))
            {
                if (GUILayout.Button(slot.locked.Value == false ? "Lock" : "Unlock", GUILayout.Height(50)))
                {
                    MainThreadDispatcher.Post(_ =>
                    {
                        // slotIndex is a per-iteration local, so each posted closure sends its own
                        // slot number.
                        MonoSingleton<NetworkManager>.Instance.PVPToggleMatchSlotAsync(new CSToggleMatchSlot { slot = (uint)slotIndex }).Subscribe();
                    }, null);
                }
            }

            GUILayout.EndHorizontal();
        }

        if (ReactiveMatchSlotInfoController.IsLeader(selfSlot) && GUILayout.Button("Start", GUILayout.Height(50)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                MonoSingleton<NetworkManager>.Instance.PVPMatchStart(new CSMatchStart(), null, null, true);
            }, null);
        }

        if (GUILayout.Button("Quit", GUILayout.Height(50)))
        {
            // Quit is sent directly rather than posted through MainThreadDispatcher.
            MonoSingleton<NetworkManager>.Instance.PVPQuitMatchAsync().Subscribe();
        }
    }

    /// <summary>
    /// Wraps ModelManager's GetAnyAutonick result in an observable that emits on the Immediate
    /// scheduler.
    /// </summary>
    IObservable<string> _getAnyNick()
    {
        return Observable.Return(ModelManager.Instance.GetAnyAutonick(), Scheduler.Immediate);
    }

    void _renderOutOfGame()
    {
        // The text field edits NetworkManager's loginId in place on every GUI pass.
        MonoSingleton<NetworkManager>.Instance.loginId = GUILayout.TextField(MonoSingleton<NetworkManager>.Instance.loginId, GUILayout.Height(100));
        if (GUILayout.Button("Quick Match start", GUILayout.Height(50)))
        {
            MainThreadDispatcher.Post(_=> {
            }, null);
        }
    }

    public void OnGUI()
    {
        switch (Singleton<ModelManager>.Instance.PVPGameState.Value)
        {
            case Galnetix.PVPGameState.OUT_OF_GAME:
                _renderOutOfGame();
                break;
            // A room made or joined is SETTING_ROOM or WAITING_ROOM to the match updates, IN_THE_ROOM
            // after a match.
            case Galnetix.PVPGameState.SETTING_ROOM:
            case Galnetix.PVPGameState.WAITING_ROOM:
            case Galnetix.PVPGameState.IN_THE_ROOM:
                _renderInTheRoom();
                break;
        }
            
    }
}
