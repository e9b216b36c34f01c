/*
 * Shows one chapter island on the story world map as locked or unlocked and as focused or not. On
 * layout it gathers the island's sprite renderers, then re-runs UpdateLayout whenever HasFocus or
 * IsLocked changes. IsLocked is derived from the model's chapter availability for this mapset,
 * combined with a mapset ceiling.
 */
using UnityEngine;
using System.Collections;
using MVP;
using UniLinq;
using UniRx;
using GalvaTor;

namespace Galnetix
{
	public class StoryWorldMapIslandPresenter : MonoPresenter
	{
		#region fields
		public Map_Mapset mapset;
		[TransformPath("Locked")] public GameObject lockedGroup;
		[TransformPath("Island/Animation")] public Animator islandAnimation;

		SpriteRenderer[] spriteRenderers;

		public BoolReactiveProperty HasFocus = new BoolReactiveProperty(false);
		public BoolReactiveProperty IsLocked = new BoolReactiveProperty(true);
		#endregion

		public StoryWorldMapIslandPresenter()
		{
		}

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			// Inactive children are included. The renderers must be collected before the
			// subscriptions below, because a reactive property pushes its current value at
			// subscribe time and so calls UpdateLayout at once.
			this.spriteRenderers = this.islandAnimation.GetComponentsInChildren<SpriteRenderer>(true);

			this.HasFocus.Subscribe((_) => {
				this.UpdateLayout();
			}).DisposeLayoutWith(this);
			this.IsLocked.Subscribe((_) => {
				this.UpdateLayout();
			}).DisposeLayoutWith(this);

			ModelManager.Instance.AdventureModeChapterAvailable.ObserveTouchWithCurrent(this.mapset).Select((pair) => {
				return pair.Value;
			}).Subscribe((isAvailable) => {
				// unlock by stage measure
				isAvailable = isAvailable && this.mapset <= ModelManager.Instance.GetMapset(2020200);
				// Without a locked group, IsLocked keeps its initial true, so the island stays
				// grey and unanimated whatever its focus.
				if (this.lockedGroup != null) {
					this.IsLocked.Value = !isAvailable;
				}
			}).DisposeLayoutWith(this);

			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
		}

		public void UpdateLayout()
		{
			if (this.lockedGroup != null) {
				this.lockedGroup.SetActive(this.IsLocked.Value);
			}

			// Only a focused, unlocked island animates in white. Every other combination stops the
			// animator and tints all sprites gray.
			if (!this.HasFocus.Value || this.IsLocked.Value)
			{
				this.islandAnimation.enabled = false;
				foreach (var sr in this.spriteRenderers)
				{
					sr.color = Color.gray;
				}
			}
			else
			{
				this.islandAnimation.enabled = true;
				foreach (var sr in this.spriteRenderers)
				{
					sr.color = Color.white;
				}
			}
		}
	}
}
