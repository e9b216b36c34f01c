/*
 * Ladder shop stall: after the base opening layout finishes, it requests eight product entries
 * from the UI manager and parents each one under productContents as it arrives. On close, after
 * the base close finishes, it asks the UI manager to remove every collected entry and empties the
 * list.
 */
using UnityEngine;
using System.Collections;
using MVP;
using System.Collections.Generic;
using System;
using UniRx;
using UnityEngine.UI;
using TMPro;
using ixtaro;

namespace Galnetix
{
	public class LadderShopPresenter : StallShopPresenterBase
	{
		[TransformPath(new string[]{"TitleTable_Top/MText_Title"})]
		[I18NFixture("SHOP:LADDER_SHOP")]
		public TextMeshProUGUI titleText;

		CompositeDisposable _disposables;
        [NonSerialized] List<LadderProductEntityPresenter> productButtons = new List<LadderProductEntityPresenter>();

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
			// A fresh container holds the eight load subscriptions made by this opening.
			_disposables = new CompositeDisposable();

            // Entries load asynchronously, so productButtons fills in arrival order rather than
            // loop order.
            for (int i=0; i<8; i++)
            {
				_disposables.Add (MonoSingleton<UIManager>.Instance
                	.GetAsync<LadderProductEntityPresenter>(UIManager.UILayer.GROUND)
                	.Subscribe(entity =>
                	{
                		entity.transform.SetParent(productContents, false);
                    	productButtons.Add(entity);
					}));
            }
        }
        public override IEnumerator OnLayoutBeforeClose(bool asInstant, bool asDestroyImmediate)
        {
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));

            foreach (var button in productButtons)
				MonoSingleton<UIManager>.Instance.RemoveAsync(button).Subscribe();

            // Clearing leaves the list empty for the next opening, which adds a new set of eight.
            productButtons.Clear();
        }
	}
}
