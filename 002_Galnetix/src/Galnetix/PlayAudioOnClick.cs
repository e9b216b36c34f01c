/*
 * A marker attribute on a presenter's fields carries the name of a sound clip to play when that
 * control is clicked. SetupButtons and SetupToggles use reflection to find public instance members
 * of type Button, Button[], UIToggle or UIToggle[] that carry the attribute. For each one they
 * subscribe to clicks and play the clip through SoundManager, but only while the presenter's
 * IsControllerable is true. All subscriptions go into one CompositeDisposable that is returned.
 * Disposing it silences every control that was wired up. UIPresenter.OnLayoutBeforeDeploy ties
 * this disposable to the layout's lifetime.
 */
using System;
using System.Linq;
using System.Reflection;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using MVP;

namespace Galnetix
{
  public class PlayAudioOnClick : Attribute
  {
    /// <summary>
    /// The clip name is stored as given; nothing checks that the name is not empty or that the clip
    /// exists.
    /// </summary>
    public PlayAudioOnClick(string clipName)
    {
      ClipName = clipName;
    }

    public string ClipName { get; private set; }

    /// <summary>
    /// Only members of exactly Button or Button[] are matched, in two separate reflection lookups
    /// over public instance members.
    /// </summary>
    public static IDisposable SetupButtons( MonoPresenter presenter )
    {
      var results = new CompositeDisposable();

      var singleButtons = MemberInfos.LookupAttributedMembers<Button, PlayAudioOnClick>( presenter, BindingFlags.Instance | BindingFlags.Public );
      foreach ( var button in singleButtons )
      {
        if ( button.Attributes.Any() )
        {
          // Each attribute on a member adds its own subscription, so a button with two attributes
          // plays two clips on every click.
          foreach ( var attr in button.Attributes )
          {
            var clipName = attr.ClipName;
            // IsControllerable is read when each click happens, not when setup runs, so clicks
            // while control is held play no sound.
            results.Add( button.MemberValue.OnClickAsObservable().Where( _ => presenter.IsControllerable.Value ).Do( _ =>
           {
				SoundManager.Instance.PlaySound( clipName );
           } ).Subscribe() );
          }
        }
      }

      var arrayButtons = MemberInfos.LookupAttributedMembers<Button[], PlayAudioOnClick>( presenter, BindingFlags.Instance | BindingFlags.Public );
      foreach ( var buttons in arrayButtons )
      {
        if ( buttons.Attributes.Any() )
        {
          foreach ( var attr in buttons.Attributes )
          {
            var clipName = attr.ClipName;
            // Every element of the array gets one subscription per attribute; for example, 3
            // buttons with 2 attributes give 6 subscriptions.
            foreach ( var button in buttons.MemberValue )
            {
              results.Add( button.OnClickAsObservable().Where( _ => presenter.IsControllerable.Value ).Do( _ =>
              {
					SoundManager.Instance.PlaySound( clipName );
              } ).Subscribe() );
            }
          }
        }
      }

      // The composite is returned even when no member matched; disposing an empty one does
      // nothing.
      return results;
    }

    public static IDisposable SetupToggles( MonoPresenter presenter )
    {
      var results = new CompositeDisposable();

      var singleToggles = MemberInfos.LookupAttributedMembers<UIToggle, PlayAudioOnClick>( presenter, BindingFlags.Instance | BindingFlags.Public );
      // Unlike the button path, the toggle path skips the loop when the lookup returns null or an
      // empty result.
      if ( singleToggles != null && singleToggles.Any() )
      {
        foreach ( var toggle in singleToggles )
        {
          if ( toggle.Attributes.Any() )
          {
            foreach ( var attr in toggle.Attributes )
            {
              var clipName = attr.ClipName;
              results.Add( toggle.MemberValue.OnClickAsObservable().Where( _ => presenter.IsControllerable.Value ).Do( _ =>
              {
					SoundManager.Instance.PlaySound( clipName );
              } ).Subscribe() );
            }
          }
        }
      }

      var arrayToggles = MemberInfos.LookupAttributedMembers<UIToggle[], PlayAudioOnClick>( presenter, BindingFlags.Instance | BindingFlags.Public );
      if ( arrayToggles != null && arrayToggles.Any() )
      {
        foreach ( var toggles in arrayToggles )
        {
          if ( toggles.Attributes.Any() )
          {
            foreach ( var attr in toggles.Attributes )
            {
              var clipName = attr.ClipName;
              foreach ( var toggle in toggles.MemberValue )
              {
                results.Add( toggle.OnClickAsObservable().Where( _ => presenter.IsControllerable.Value ).Do( _ =>
                {
						SoundManager.Instance.PlaySound( clipName );
                } ).Subscribe() );
              }
            }
          }
        }
      }

      return results;
    }
  }
} // namespace Bnb
