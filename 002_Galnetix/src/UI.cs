/*
 * Gives a button a click sound: if the object has a Button, it loads a clip into a new AudioSource
 * that stays silent until played, then plays it on every click.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Define
{
	public static class UI
	{
		public static void SoundButton( GameObject obj )
		{
			Button button = obj.GetComponent<Button>();
			if( button == null )
				return;
			
			AudioClip clip = Resources.Load( "Base/Audio/UI/popbox_007" ) as AudioClip;			
			// Each call adds another AudioSource and listener, so calling twice on one object
			// plays two sources per click.
			AudioSource audio = obj.AddComponent<AudioSource>();
			audio.clip = clip;
			audio.playOnAwake = false;
			audio.loop = false;

			var func = new UnityEngine.Events.UnityAction( delegate() { audio.Play(); });
			button.onClick.AddListener( func );
		}
	}
}
