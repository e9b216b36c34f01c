/*
 * Lets the player edit map set, stage, controller skin, controller follow and short-touch
 * settings, keeping the edits in private fields until Apply. LoadData copies Global into those
 * fields. Init wires the arrow buttons and switch groups to change them, and Open reloads them and
 * pushes them into the widgets. Close reloads from Global, which drops the edits. Apply writes the
 * fields to Global and reloads the controller, and it reloads the scene only when the map set or
 * stage changed.
 */
using UnityEngine;
using UnityEngine.UI;


namespace GalvaTor
{
	public class Popup_ControllOption : Base_Popup
	{
		/// <summary>
		/// Working copies of the Global settings; none of them reach Global until Apply runs.
		/// </summary>
		Map_Mapset _Mapset;
		/// <summary>
		/// The arrow buttons keep this in the range 1 to 20.
		/// </summary>
		int _Stage;
		int _Skin;
		int _ControllerFollow;
		int _ShortTouchMoveCriteria;
		int _ShortTouchDistance;
		/// <summary>
		/// This holds a switch index, not the stored value: Apply writes index*0.05+0.05 to Global,
		/// so index 0 becomes 0.05 and index 3 becomes 0.2.
		/// </summary>
		int _ShortTouchReactionSpeed;

		public Popup_ControllOption()
		{
		}
		public override void Init(Transform parent)
		{
			base.Init(parent);

			name = "ControllOption";
			Util.m_Instance.Set_RectTransform_Default_Stretch(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Rect(m_RectTransform, 0f, 0f, 0f, 0f);

			// The fields must hold the Global values before any handler below reads or changes
			// them.
			LoadData();

			m_Childs["OptionList/Map/Chapter/Left"].m_Button.onClick.AddListener(delegate() 
			{
				// This steps through the enum order, treating Floopy as the first map set and
				// Patrit as the last, so stepping below Floopy wraps round to Patrit.
				_Mapset--;
				if(_Mapset < Map_Mapset.Floopy)
				{
					_Mapset = Map_Mapset.Patrit;
				}
				m_Childs["OptionList/Map/Chapter/Name/Text"].m_TextMeshProUGUI.text = _Mapset.ToString();
			});
			m_Childs["OptionList/Map/Chapter/Right"].m_Button.onClick.AddListener(delegate() 
			{
				// This mirrors Left: stepping past Patrit wraps round to Floopy.
				_Mapset++;
				if(_Mapset > Map_Mapset.Patrit)
				{
					_Mapset = Map_Mapset.Floopy;
				}
				m_Childs["OptionList/Map/Chapter/Name/Text"].m_TextMeshProUGUI.text = _Mapset.ToString();
			});

			m_Childs["OptionList/Map/Stage/Left"].m_Button.onClick.AddListener(delegate() 
			{
				Debug.Log("스테이지 --" + _Stage);
				// Stages cycle from 1 to 20: Left at 1 gives 0, which wraps to 20.
				_Stage--;
				if(_Stage < 1)
				{
					_Stage = 20;
				}
				m_Childs["OptionList/Map/Stage/Name/Text"].m_TextMeshProUGUI.text = _Stage.ToString();
			});
			m_Childs["OptionList/Map/Stage/Right"].m_Button.onClick.AddListener(delegate() 
			{
				Debug.Log("스테이지 ++" + _Stage);
				// Right at 20 gives 21, which wraps to 1.
				_Stage++;
				if(_Stage > 20)
				{
					_Stage = 1;
				}
				m_Childs["OptionList/Map/Stage/Name/Text"].m_TextMeshProUGUI.text = _Stage.ToString();
			});

			m_Childs["OptionList/Skin"].m_Switch_Group.Set_OnChangeSelectIndex(delegate(int index) 
			{
				_Skin = index;
			});
			m_Childs["OptionList/ControllerFollow"].m_Switch_Group.Set_OnChangeSelectIndex(delegate(int index) 
			{
				_ControllerFollow = index;
			});
			m_Childs["OptionList/ShortTouchMoveCriteria"].m_Switch_Group.Set_OnChangeSelectIndex(delegate(int index) 
			{
				// The distance and reaction-speed rows are visible only while the criteria index
				// is non-zero; Open applies the same rule when it shows the popup.
				_ShortTouchMoveCriteria = index;
				m_Childs["OptionList/ShortTouchDistance"].m_GameObject.SetActive(_ShortTouchMoveCriteria != 0);
				m_Childs["OptionList/ShortTouchReactionSpeed"].m_GameObject.SetActive(_ShortTouchMoveCriteria != 0);
			});
			m_Childs["OptionList/ShortTouchDistance"].m_Switch_Group.Set_OnChangeSelectIndex(delegate(int index) 
			{
				_ShortTouchDistance = index;
			});
			m_Childs["OptionList/ShortTouchReactionSpeed"].m_Switch_Group.Set_OnChangeSelectIndex(delegate(int index) 
			{
				_ShortTouchReactionSpeed = index;
			});

			m_Childs["Close"].m_Button.onClick.AddListener(delegate() 
			{
				// Reloading from Global throws away the unapplied edits, so the fields again match
				// the saved settings.
				LoadData();
				On_Close();
			});
			m_Childs["Apply"].m_Button.onClick.AddListener(delegate() 
			{
				Global.g_Skin = _Skin;
				Global.g_ControllerFollow = _ControllerFollow;
				Global.g_ShortTouchMoveCriteria = _ShortTouchMoveCriteria;
				Global.g_ShortTouchDistance = _ShortTouchDistance;
				// This turns the switch index into the stored value, e.g. index 2 gives
				// 2*0.05+0.05 = 0.15.
				Global.g_ShortTouchReactionSpeed = (_ShortTouchReactionSpeed * 0.05f) + 0.05f;

				GameUIManager.Instance.m_Controller.Reload();

				On_Close();
				// A scene load happens only when the map set or the stage differs from Global;
				// control-only changes take effect through the controller reload above.
				if(Global.g_Mapset != _Mapset || Global.g_Stage != _Stage)
				{
					Global.g_Mapset = _Mapset;
					Global.g_Stage = _Stage;
					Application.LoadLevel("MScriptTestScene");
				}
			});
		}
		public override void Open(Transform parent)
		{
			base.Open(parent);

			Util.m_Instance.Set_RectTransform_Default_Stretch(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Rect(m_RectTransform, 0f, 0f, 0f, 0f);

			// This refreshes the working copies on each opening, so edits left over from an
			// earlier, unapplied session don't show.
			LoadData();

			// The arrow handlers set these labels only when clicked, so Open sets their starting
			// text.
			m_Childs["OptionList/Map/Chapter/Name/Text"].m_TextMeshProUGUI.text = _Mapset.ToString();
			m_Childs["OptionList/Map/Stage/Name/Text"].m_TextMeshProUGUI.text = _Stage.ToString();

			m_Childs["OptionList/Skin"].m_Switch_Group.Set_SelectIndex(_Skin);
			m_Childs["OptionList/ControllerFollow"].m_Switch_Group.Set_SelectIndex(_ControllerFollow);
			m_Childs["OptionList/ShortTouchMoveCriteria"].m_Switch_Group.Set_SelectIndex(_ShortTouchMoveCriteria);
			m_Childs["OptionList/ShortTouchDistance"].m_Switch_Group.Set_SelectIndex(_ShortTouchDistance);
			m_Childs["OptionList/ShortTouchReactionSpeed"].m_Switch_Group.Set_SelectIndex(_ShortTouchReactionSpeed);

			// This is the same visibility rule as the criteria switch callback: the two rows are
			// hidden when the criteria index is 0.
			m_Childs["OptionList/ShortTouchDistance"].m_GameObject.SetActive(_ShortTouchMoveCriteria != 0);
			m_Childs["OptionList/ShortTouchReactionSpeed"].m_GameObject.SetActive(_ShortTouchMoveCriteria != 0);
		}

		void LoadData()
		{
			_Mapset = Global.g_Mapset;
			_Stage = Global.g_Stage;
			_Skin = Global.g_Skin;
			_ControllerFollow = Global.g_ControllerFollow;

			_ShortTouchMoveCriteria = Global.g_ShortTouchMoveCriteria;
			_ShortTouchDistance 	= Global.g_ShortTouchDistance;
			// This reverses the Apply formula; in exact arithmetic, 0.15 gives 0.15*20-1 = 2, and
			// the int cast truncates toward zero.
			_ShortTouchReactionSpeed= (int)(Global.g_ShortTouchReactionSpeed * 20f) -1;
		}
	}
}
