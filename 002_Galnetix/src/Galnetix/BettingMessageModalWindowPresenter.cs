/*
 * Modal window on the animator presenter that binds a close button, four rank objects and a value
 * label by transform path.
 */
using UnityEngine;
using MVP;
using UnityEngine.UI;
using TMPro;
using UniRx;

namespace Galnetix
{
	public class BettingMessageModalWindowPresenter : AnimatorPresenterBase
	{		
		[TransformPath("Close_Button")]
		public Button m_Colse_Button;

		[TransformPath(
			"AniRoot/Rank1",
			"AniRoot/Rank2",
			"AniRoot/Rank3",
			"AniRoot/Rank4"
		)]
		public GameObject[] m_Rank;

		[TransformPath("AniRoot/Value")]
		public TextMeshProUGUI m_Value;
	}
}
