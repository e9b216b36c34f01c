/*
 * Opens the progressive mission list. On first open, it caches the grid controller and binds it to
 * the model's records. On every open, it subscribes to count changes of those records, so that any
 * added or removed record marks the grid for refresh.
 */
using UnityEngine;
using System.Collections;
using MVP;

using Galnetix;
using UniRx;
using Unity.Linq;

namespace Galnetix
{
	[RequireComponent(typeof(ProgressiveMissionEntityGridController))]
	public class ProgressiveMissionListPresenter : UIPresenter<MissionsPresenter>
	{
		ProgressiveMissionEntityGridController _gridController;
		
		CompositeDisposable _disposable;
		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			if(_gridController == null)
			{
				_gridController = GetComponent<ProgressiveMissionEntityGridController>();
				
				// Bind Mission List Model.
				_gridController.List = MVP.Singleton<ModelManager>.Instance.ProgressiveMissionRecords;
			}
			
			_disposable = new CompositeDisposable();
			
			_disposable.Add(
				MVP.Singleton<ModelManager>.Instance.ProgressiveMissionRecords.ObserveCountChanged()
				.Subscribe(_=>_gridController.MarkAsRefresh())
			);
			
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
		}
	}
}
