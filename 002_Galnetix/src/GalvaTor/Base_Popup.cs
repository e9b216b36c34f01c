/*
 * Tracks whether a popup is open: Init and Open both run the base setup and set the flag that
 * Is_Being reports, while On_Close clears it and deactivates the GameObject.
 */
using UnityEngine;
using PririRix;
using GalvaTor;

namespace GalvaTor
{
	public class Base_Popup : Base_MonoBehaviour
	{
		private bool m_IsBeing;

		public Base_Popup ()
		:base()
		{
		}

		public bool Is_Being()
		{
			return m_IsBeing;
		}

		public override void Init( Transform parent)
		{
			base.Init( parent);
			m_IsBeing = true;
		}

		public virtual void Open( Transform parent)
		{
			base.Init( parent);
			m_IsBeing = true;
		}

		public virtual void On_Close()
		{
			m_IsBeing = false;
			m_GameObject.SetActive( false);
		}
	}
}
