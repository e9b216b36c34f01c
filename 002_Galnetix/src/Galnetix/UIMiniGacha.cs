/*
 * Plays a slot-style roll on an Image. Each step shows the next sprite, plays a sound and waits
 * for its phase's delay, with phases getting slower. Each step's sprite is pushed to the observer
 * and progress is optionally reported, and the roll ends on lastSprite. The default phases give
 * 15+5+2 = 22 steps over 15×0.1 + 5×0.25 + 2×0.5 = 3.75 seconds.
 */
using System.Collections;
using UniLinq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Galnetix
{
	public class UIMiniGacha : MonoBehaviour
	{
		public Image target;

		public struct GachaPlayPhase
		{
			public float delay;
			public int count;

			public GachaPlayPhase(float delay, int count)
			{
				this.delay = delay;
				this.count = count;
			}
		}
		
		/// <summary>
		/// Each phase shows count sprites with delay seconds after each one.
		/// </summary>
		public GachaPlayPhase[] DEFAULT_DIRECTION_PHASE = new GachaPlayPhase[]{
			new GachaPlayPhase(0.1f, 15),
			new GachaPlayPhase(0.25f, 5),
			new GachaPlayPhase(0.5f, 2)
		};
		
		public System.IObservable<Sprite> PlayGachaRoll(Sprite lastSprite, int[] rollItemId)
		{
			var rollSprites =
					rollItemId.Select(item_id => MVP.MonoSingleton<MItemSpriteManager>.Instance.GetSpriteByItemId(item_id))
								.ToArray();

			// Item ids are mapped to sprites through the sprite manager; the roll uses the target
			// field, the default phases and no progress reporting.
			return PlayGachaRoll(target, rollSprites, lastSprite, DEFAULT_DIRECTION_PHASE, null);
		}

		public System.IObservable<Sprite> PlayGachaRoll(Image target, Sprite[] rollSprites, Sprite lastSprite, GachaPlayPhase[] directionPhase = null, System.IProgress<float> progressNotifier = null)
		{
			// A null phase array falls back to the default phases.
			directionPhase = directionPhase ?? DEFAULT_DIRECTION_PHASE;
			return Observable.FromCoroutine<Sprite>(ob => _playGachaRoll(ob, target, rollSprites, lastSprite, directionPhase, progressNotifier));
		}

		IEnumerator _playGachaRoll(System.IObserver<Sprite> observer, Image target, Sprite[] rollSprites, Sprite lastSprite, GachaPlayPhase[] directionPhase, System.IProgress<float> progressNotifier = null)
		{
			int iSprite = 0;
			int maxSprite = rollSprites.Length;

			int sum = directionPhase.Sum(phase => phase.count);
			int proceed = 0;

			foreach (var phase in directionPhase)
			{
				//時間計算
				for (int i = 0; i < phase.count; i++)
				{
					// The index is advanced before use and wraps around, so with 3 sprites the
					// order is 1, 2, 0, 1, … and index 0 is not shown first.
					iSprite = ++iSprite % maxSprite;
					target.sprite = rollSprites[iSprite];
					target.SetNativeSize();
					observer.OnNext(target.sprite);
					SoundManager.Instance.PlaySound("ef_002");
					yield return new WaitForSeconds(phase.delay);

					//プログレス制御
					if (progressNotifier != null)
					{
						proceed++;
						// Progress is reported after each step's wait, as steps done over all
						// steps, so the last step reports 22/22 = 1.
						progressNotifier.Report((float)proceed / sum);
					}
				}
			}

			SoundManager.Instance.PlaySound("ef_003");
			// The final sprite is set without SetNativeSize, unlike the roll steps and SetSprite.
			target.sprite = lastSprite;
			observer.OnNext(target.sprite);
			observer.OnCompleted();
		}

		public void SetSprite(Sprite sprite)
		{
			target.sprite = sprite;
			target.SetNativeSize();
		}
	}
}
