/*
 * Popup that fills a ladder statistics sheet from the user status record each time it is enabled.
 * Awake records the progress bar's full width first. OnEnable then sets the localized captions,
 * the raw counts, a whole-number win rate and a kill-plus-save per death ratio. It also sets the
 * rank progress bar and the rank icons for the grade that matches the ladder score.
 */
using UnityEngine;
using UnityEngine.UI;
using ixtaro;

namespace Galnetix
{
	public class PresenterPopupUserLadderInformation : UIPresenter
	{
		#region TransformPath

		[TransformPath( "FixedText/Victory" )]
		public TMPro.TextMeshProUGUI m_Text_Victory;

		[TransformPath( "FixedText/Defeat" )]
		public TMPro.TextMeshProUGUI m_Text_Defeat;

		[TransformPath( "FixedText/Draw" )]
		public TMPro.TextMeshProUGUI m_Text_Draw;

		[TransformPath( "FixedText/BreakAway" )]
		public TMPro.TextMeshProUGUI m_Text_BreakAway;

		[TransformPath( "FixedText/WinningRate" )]
		public TMPro.TextMeshProUGUI m_Text_WinningRate;

		[TransformPath( "FixedText/Kill" )]
		public TMPro.TextMeshProUGUI m_Text_Kill;

		[TransformPath( "FixedText/Death" )]
		public TMPro.TextMeshProUGUI m_Text_Death;

		[TransformPath( "FixedText/Save" )]
		public TMPro.TextMeshProUGUI m_Text_Save;

		[TransformPath( "FixedText/KDS" )]
		public TMPro.TextMeshProUGUI m_Text_KDS;

		[TransformPath( "FixedText/NextLeague" )]
		public TMPro.TextMeshProUGUI m_Text_NextLeague;


		[TransformPath( "Rank/Text_Now" )]
		public TMPro.TextMeshProUGUI m_Text_RankTextNow;

		[TransformPath( "Rank/Text_Next" )]
		public TMPro.TextMeshProUGUI m_Text_RankTextNext;


		[TransformPath( "VictoryValue" )]
		public TMPro.TextMeshProUGUI m_Text_VictoryValue;

		[TransformPath( "DefeatValue" )]
		public TMPro.TextMeshProUGUI m_Text_DefeatValue;

		[TransformPath( "DrawValue" )]
		public TMPro.TextMeshProUGUI m_Text_DrawValue;

		[TransformPath( "BreakAwayValue" )]
		public TMPro.TextMeshProUGUI m_Text_BreakAwayValue;

		[TransformPath( "WinningRateValue" )]
		public TMPro.TextMeshProUGUI m_Text_WinningRateValue;

		[TransformPath( "KillValue" )]
		public TMPro.TextMeshProUGUI m_Text_KillValue;

		[TransformPath( "DeathValue" )]
		public TMPro.TextMeshProUGUI m_Text_DeathValue;

		[TransformPath( "SaveValue" )]
		public TMPro.TextMeshProUGUI m_Text_SaveValue;

		[TransformPath( "KDSValue" )]
		public TMPro.TextMeshProUGUI m_Text_KDSValue;


		[TransformPath( "Rank/ExpText" )]
		public TMPro.TextMeshProUGUI m_Text_RankExpText;

		[TransformPath( "Rank/ExpProgress" )]
		public Image m_Image_RankExpProgress;

		[TransformPath( "Rank/Image_Now" )]
		public UILadderRankIcon m_UILadderRankIcon_RankImageNow;

		[TransformPath( "Rank/Image_Next" )]
		public UILadderRankIcon m_UILadderRankIcon_RankImageNext;
		#endregion


		/// <summary>
		/// Full bar width from the scene, captured once so each OnEnable scales from it rather than
		/// from the last scaled width.
		/// </summary>
		Vector2 m_RankExpProgress_DefaultSize;


		#region Key
		private I18N_PresenterLocalize _I18N;

		/// <summary>
		/// 프리젠터 로컬라이징 관리자(로컬라이징)
		/// </summary>
		private I18N_PresenterLocalize m_I18N
		{
			get
			{
				// Created on first use, with the runtime class name as its scope.
				if (_I18N == null)
					_I18N = new I18N_PresenterLocalize( GetType().Name );
				return _I18N;
			}
		}
		#endregion


		#region UIPresenter
		void Awake()
		{
			// Awake runs before the first OnEnable, so the default width is read before any
			// scaling.
			Init_Image();
		}


		/// <summary>
		/// Runs on every enable, so the values are refreshed each time the popup reappears.
		/// </summary>
		protected void OnEnable()
		{
			var Models = MVP.Singleton<MVP.ModelManager>.Instance;

			m_Text_Victory.text = m_I18N.Get( "VICTORY" );
			m_Text_Defeat.text = m_I18N.Get( "DEFEAT" );
			m_Text_Draw.text = m_I18N.Get( "DRAW" );
			m_Text_BreakAway.text = m_I18N.Get( "BREAKAWAY" );
			m_Text_WinningRate.text = m_I18N.Get( "WINNINGRATE" );
			m_Text_Kill.text = m_I18N.Get( "KILL" );
			m_Text_Death.text = m_I18N.Get( "DEATH" );
			m_Text_Save.text = m_I18N.Get( "SAVE" );
			m_Text_KDS.text = m_I18N.Get( "KDS" );
			m_Text_NextLeague.text = m_I18N.Get( "NEXT_LEAGUE" );

			m_Text_RankTextNow.text = m_I18N.Get( "RANK_NOW" );
			m_Text_RankTextNext.text = m_I18N.Get( "RANK_NEXT" );


			m_Text_VictoryValue.text = Models.UserStatusRecord.ladder_win.Value.ToString();
			m_Text_DefeatValue.text = Models.UserStatusRecord.ladder_lose.Value.ToString();
			m_Text_DrawValue.text = Models.UserStatusRecord.ladder_draw.Value.ToString();
			m_Text_BreakAwayValue.text = Models.UserStatusRecord.ladder_out.Value.ToString();

			int victory = Models.UserStatusRecord.ladder_win.Value;
			int defeat = Models.UserStatusRecord.ladder_lose.Value;
			int draw = Models.UserStatusRecord.ladder_draw.Value;
			int breakaway = Models.UserStatusRecord.ladder_out.Value;
			// Zero wins gives 0 without dividing. For example, 3 wins, 1 loss, 0 draws and 0
			// breakaways gives 75, truncated toward zero.
			int winrate = (int)( victory != 0 ? (float)victory / ( victory + defeat + draw + breakaway ) * 100 : 0 );
			// D2 pads to two digits, so 5 shows as 05%.
			m_Text_WinningRateValue.text = string.Format( "{0:D2}%", winrate );


			int kills = Models.UserStatusRecord.pvp_kills.Value;
			int death = Models.UserStatusRecord.pvp_deaths.Value;
			int saves = Models.UserStatusRecord.pvp_saves.Value;
			m_Text_KillValue.text = kills.ToString();
			m_Text_DeathValue.text = death.ToString();
			m_Text_SaveValue.text = saves.ToString();

			// Rounds (kills + saves) / deaths to two decimals: 5 kills, 2 saves and 3 deaths gives
			// 2.33. Zero deaths shows the PERFECT string instead.
			m_Text_KDSValue.text = death != 0 ? ( Mathf.Round( ( ( (float)kills + saves ) / death ) * 100 ) / 100 ).ToString() : m_I18N.Get( "PERFECT" );


			// Picks the grade whose score range holds the current ladder score; progress is
			// measured from its min_score.
			LadderGradeMaster grade = LadderGradeMasterController.LookupByLadderScore( Models.LadderGradesMaster, Models.UserStatusRecord.ladder_score.Value );
			int current_exp = Models.UserStatusRecord.ladder_score.Value - grade.min_score;
			int goal_exp = grade.max_score - grade.min_score;

			// Shows the total score against the grade's max, for example 150 / 200.
			m_Text_RankExpText.text = Models.UserStatusRecord.ladder_score.Value + " / " + grade.max_score;


			Vector2 sizeDelta = m_Image_RankExpProgress.rectTransform.sizeDelta;
			// The width is the default width scaled by progress: min 100, max 200 and score 150
			// give 50/100, which is half the full width.
			sizeDelta.x = m_RankExpProgress_DefaultSize.x * ( ( (float)( current_exp ) / (float)goal_exp ) );
			m_Image_RankExpProgress.rectTransform.sizeDelta = sizeDelta;


			m_UILadderRankIcon_RankImageNow.SetLadderGrade( grade.id );
			// The next icon uses the following grade id.
			m_UILadderRankIcon_RankImageNext.SetLadderGrade( grade.id + 1 );
		}
		#endregion


		#region Init
		void Init_Image()
		{
			m_RankExpProgress_DefaultSize = m_Image_RankExpProgress.rectTransform.sizeDelta;
		}
		#endregion
	}
}
