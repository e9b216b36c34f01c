using UnityEngine;
using MVP;
using UnityEngine.UI;
using TMPro;
using UniRx;

namespace Galnetix
{
	/// <summary>Message modal window.</summary>
	/// <remarks>Message modal window provides 'Okay' button only. It functions message noticing like alert dialog.</remarks>
	public class MessageModalWindowPresenter : AnimatorPresenterBase
	{
		/// <summary>Prompt text view.</summary>
		[TransformPath("AniRoot/TextArea/Message")]
		public TextMeshProUGUI messageTextView;

		/// <summary>
		/// A single-button window. Unlike the confirm window, it has no click sound attribute.
		/// </summary>
		[TransformPath("AniRoot/OneButton/OneOk")]
		public Button		buttonView;

		[TransformPath("AniRoot/OneButton/OneOk/Nomal/Text")]
		public TextMeshProUGUI		buttonViewText;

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
		public UnityEngine.Events.UnityEvent OnClickButton
		{
			get
			{
				return buttonView.onClick;
			}
		}
	}
}
