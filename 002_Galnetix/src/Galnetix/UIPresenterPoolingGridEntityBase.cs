/*
 * This is a grid cell presenter that PoolingGrid reuses for different list positions. The cell's
 * index is kept in a ReactiveProperty. OnActivate sets the index, and UniRx notifies only when the
 * value changes. OnRefresh forces a notification even for the same index. OnEntityInit, which
 * needs GridController set first, merges list changes with index changes, then calls
 * OnEntityChanged or OnEntityObsolete depending on whether the index still falls inside the list.
 */
using UniRx;
using System;
using MVP;
using UnityEngine;

namespace Galnetix
{
  public class UIPresenterPoolingGridEntityBase : UIPresenter, IPoolingGridObject
  {
    /// <summary>
    /// The explicit interface member exposes the component's GameObject to the grid.
    /// </summary>
    GameObject IPoolingGridObject.gameObject { get { return gameObject; } }

    public PoolingGrid GridController { get; set; }

    protected ReactiveProperty<int> _index = new ReactiveProperty<int>();

    public int Index {
      get { return _index.Value; }
      set { _index.Value = value; }
    }

    public void OnActivate(PoolingGrid controller, int index)
    {
      Index = index;
    }

    public void OnRefresh(PoolingGrid controller, int index)
    {
      // The notification is forced so that a refresh at an unchanged index still triggers the
      // handlers.
      _index.SetValueAndForceNotify(index);
    }

    public virtual void OnEntityInit()
    {
      GridController.ObserveListChanged().AsUnitObservable()
        .Merge(_index.AsUnitObservable())
        .ThrottleFrame(1)
        .Subscribe(a =>
      {
        // For example, a list of 5 with index 4 calls OnEntityChanged, while index 5 or a null
        // list calls OnEntityObsolete.
        if (GridController.List != null && GridController.List.Count > Index)
        {
          OnEntityChanged(Index);
        }
        else
        {
          OnEntityObsolete(Index);
        }
      }).DisposeLayoutWith(this);
    }

    public virtual void OnEntityChanged(int index)
    {
      // This is Unity's null check, which skips text setup on a destroyed component.
      if (this != null)
      {
        I18NFixture.SetupTMProUGUIText(this);
      }
    }

    public virtual void OnEntityObsolete(int index)
    {
    }
  }
}
