using UnityEngine;
using UnityEngine.UI;
using MVP;
using UniRx;

using TMPro;

namespace Galnetix
{
	/// <summary>Confirm modal window.</summary>
	/// <remarks>
	/// Confirm modal window provides 'Okay' button and 'Cancel' button.
	/// </remarks>
	public class ConfirmModalWindowPresenter : AnimatorPresenterBase
	{
		/// <summary>Prompt text view.</summary>
		[TransformPath("AniRoot/TextArea/Message")]
		public TextMeshProUGUI messageTextView;

		/// <summary>
		/// Okay and Cancel play different click sounds.
		/// </summary>
		[PlayAudioOnClick("ef_001")]
		[TransformPath("AniRoot/TwoButton/TwoOk")]
		public Button		OkayButtonView;

		[TransformPath("AniRoot/TwoButton/TwoOk/Nomal/Text")]
		public TextMeshProUGUI		OkayButtonViewLabel;

		[PlayAudioOnClick("ef_002")]
		[TransformPath("AniRoot/TwoButton/TwoCancel")]
		public Button		CancelButtonView;

		[TransformPath("AniRoot/TwoButton/TwoCancel/Nomal/Text")]
		public TextMeshProUGUI		CancelButtonViewLabel;

		/// <summary>Gets or sets the message text.</summary>
		public string MessageText
		{
			get
			{
				return messageTextView.text;
			}

			set
			{
				messageTextView.text = value;
			}
		}

		/// <summary>Observable of okay button clicking.</summary>
		/// <value>The on click okay button.</value>
		public UnityEngine.Events.UnityEvent OnClickOkayButton
		{
			// Returns the button's own UnityEvent. Listeners added here stay on the button until
			// removed.
			get
			{
				return OkayButtonView.onClick;
			}
		}

		/// <summary>Observable of cancel button clicking.</summary>
		/// <value>The on click cancel button.</value>
		public UnityEngine.Events.UnityEvent OnClickCancelButton
		{
			get
			{
				return CancelButtonView.onClick;
			}
		}
	}
}
