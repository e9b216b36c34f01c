/*
 * Ladder product entry whose own button (path ".") only shows a localized "under preparing" notice
 * when clicked; the click subscription is disposed along with this presenter through AddTo.
 */
using MVP;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Galnetix
{
	public class LadderProductEntityPresenter : MonoPresenter 
	{
		[TransformPath(new string[]{
			"."
		})] public Button mainButton;

		protected override void Start()
		{
			base.Start ();

			this.mainButton.OnClickAsObservable()
				.Subscribe(_ =>
					{
						MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted (I18N.Get ("UNDER_PREPARING")).Subscribe();
					}).AddTo(this);
		}
	}
}
