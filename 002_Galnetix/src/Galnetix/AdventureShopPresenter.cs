/*
 * Presenter for a shop screen whose header mirrors the user's currency counts and whose six item
 * buttons are wired when the layout opens. On open it runs the base step and binds each reactive
 * value in the user status record to its number image, with each subscription disposed with the
 * layout. It adds a close button only when the related presenter is not a ShopPresenter, and it
 * hooks each item button to a coroutine that receives the button's 1-based number.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using MVP;

namespace Galnetix
{
	public class AdventureShopPresenter : AnimatorPresenterBase
	{

		#region interface
		[TransformPath("TitleTable_Top/InfoBar_Clover/btnClover")]
		public Button headerCloverShopButton;

		[TransformPath("TitleTable_Top/InfoBar_Lujji/btnLucci")]
		public Button headerLucciShopButton;

		[TransformPath("TitleTable_Top/InfoBar_Cache/btnCash")]
		public Button headerCashShopButton;

		[TransformPath("TitleTable_Top/InfoBar_Clover/ValueBase")]
		public Image_Number cloverMaxImageNumber;
		
		[TransformPath("TitleTable_Top/InfoBar_Clover/Value")]
		public Image_Number cloverCurrentImageNumber;

		[TransformPath("TitleTable_Top/InfoBar_Cache/Value")]
		public Image_Number cashCurrentImageNumber;

		[TransformPath("TitleTable_Top/InfoBar_Lujji/Value")]
		public Image_Number lucciCurrentImageNumber;

		[TransformPath("TitleTable_Top/InfoBar_Friendship/Value")]
		public Image_Number friendshipPointImageNumber;

		[TransformPath("TitleTable_Top/btnClose")]
		public Button closeButton;

		/// <summary>
		/// Six entries are expected, because OnLayoutBeforeOpen indexes 0–5 without checking the
		/// length.
		/// </summary>
		public Button[] itemBtnList = new Button[6];
		#endregion




		public override IEnumerator OnLayoutBeforeOpen( bool asInstant )
		{
			yield return base.OnLayoutBeforeOpen( asInstant );

			#region View Sync
			{
				var userRecord = MVP.Singleton<MVP.ModelManager>.Instance.UserStatusRecord;

				userRecord.lucci.Subscribe( val => lucciCurrentImageNumber.m_Number = (int)val ).DisposeLayoutWith( this );
				userRecord.cash.Subscribe( val => cashCurrentImageNumber.m_Number = (int)val ).DisposeLayoutWith( this );
				userRecord.friend_coin.Subscribe( val => friendshipPointImageNumber.m_Number = (int)val ).DisposeLayoutWith( this );
				userRecord.clover.Subscribe( val => cloverCurrentImageNumber.m_Number = val ).DisposeLayoutWith( this );
				userRecord.max_clover.Subscribe( val => cloverMaxImageNumber.m_Number = val ).DisposeLayoutWith( this );

			}

			if ( ( RelatedPresenter as ShopPresenter ) == null ) {
				this.AddCloseButton( closeButton );
			}


			for( int i = 0; i < 6; i++ ) {
				// The copy is needed because the lambda captures the loop variable, not its value.
				// Without it every button would pass 7, the loop's final i plus one.
				int captured_i = i;
				this.AddOnClickCoroutine( itemBtnList[i], () =>SetBtnEvent( captured_i + 1 ) );
			}
			#endregion
			
		}

		/// <summary>
		/// Only logs the number, for example "Btn Number : 3" for the third button.
		/// </summary>
		IEnumerator SetBtnEvent( int num )
		{
			Debug.Log( "Btn Number : " + num );
			yield break;
		}

	}
}
