/*
 * This component keeps a short pending blocker presenter and a long pending character loader
 * presenter, each paired with a loading flag that starts at true.
 */
using UniRx;
using UnityEngine;
using Galnetix;
using MVP;

public class NetworkPendingReactor : MonoBehaviour
{

#region members
    private EmptyBlockerPresenter _shortPendingUI;
    private CharacterLoaderPresenter _longPendingUI;

    private BoolReactiveProperty _isLoadingNetworkShortPendingUI = new BoolReactiveProperty(true);
    private BoolReactiveProperty _isLoadingNetworkLongPendingUI = new BoolReactiveProperty(true);
#endregion

    public void Start()
    {
    }
}
