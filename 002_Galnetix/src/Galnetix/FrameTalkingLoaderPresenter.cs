/*
 * Loading presenter that turns progress into a localized status message in its text label, picking
 * one message per progress band.
 */
namespace Galnetix
{
    using MVP;
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class FrameTalkingLoaderPresenter : MonoPresenter, IProgress<float>
    {
        [TransformPath("Text")]
        public UnityEngine.UI.Text label;

        public void Report(float factor)
        {
            // Bands are checked from the top down, so each factor falls into the first threshold
            // it meets: 0.75 gets the 0.7 message, 0.97 gets the completion one, and anything
            // below 0.7, including negatives, gets the update check.
            if (factor >= 0.95)
            {
                this.label.text = I18N.Get("LOGIN:LOADING_COMPLETE!_WELCOME");
            }
            else if (factor >= 0.9)
            {
                this.label.text = I18N.Get("LOGIN:LOADING_THE_DATAS");
            }
            else if (factor >= 0.8)
            {
                this.label.text = I18N.Get("LOGIN:CONNECTING_TO_THE_SERVER");
            }
            else if (factor >= 0.7)
            {
                this.label.text = I18N.Get("LOGIN:PENDING_TO_CONNECT_THE_SERVER");
            }
            else
            {
                this.label.text = I18N.Get("LOGIN:CHECKING_THE_UPDATES");
            }
        }
    }
}
