/*
 * Provides a base for UI behaviours. It caches component lookups on its GameObject, adds
 * EventTrigger callbacks, and relays refresh, game-state and player-state notifications to
 * listeners. Base_Child gives name-indexed access to direct children and attaches a
 * Base_MonoBehaviour to each on first use. Refresh invokes the refresh listeners and OnDestroy
 * removes them, while game-state listeners hook into MGameManager's delegate and are filtered by
 * state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using GalvaTor;

namespace GalvaTor
{
	public class Base_Child
	{
		Transform m_Parent;

		Dictionary<string, Base_MonoBehaviour> m_Dictionary_Child;

		public Base_Child(Transform parent)
		{
			m_Parent = parent;
		}

		/// <summary>
		/// Looks the child up by name the first time, or again when the cached component compares
		/// as null (as a destroyed Unity object does), and adds a new Base_MonoBehaviour to it. If
		/// no child has that name, FindChild returns null and the call throws.
		/// </summary>
		public Base_MonoBehaviour this[string name]
		{
			get
			{
				if(m_Dictionary_Child == null)
				{
					m_Dictionary_Child = new Dictionary<string, Base_MonoBehaviour>();
				}

				if(m_Dictionary_Child.ContainsKey(name) == false)
				{
					m_Dictionary_Child.Add(name, m_Parent.FindChild(name).gameObject.AddComponent<Base_MonoBehaviour>());
				}
				else if(m_Dictionary_Child[name] == null)
				{
					m_Dictionary_Child[name] = m_Parent.FindChild(name).gameObject.AddComponent<Base_MonoBehaviour>();
				}

				return m_Dictionary_Child[name];
			}
		}
	}

	public class Base_MonoBehaviour : MonoBehaviour
	{
		GameObject _GameObject;
		/// <summary>
		/// Each getter below caches its lookup. A null result is not cached, so a missing component
		/// is looked up again on every access.
		/// </summary>
		public GameObject m_GameObject
		{
			get
			{
				if (_GameObject == null) 
				{
					_GameObject = this.gameObject;
				}
				return _GameObject;
			}
		}

		Transform _Transform;
		public Transform m_Transform
		{
			get
			{
				if (_Transform == null) 
				{
					_Transform = m_GameObject.transform;
				}
				return _Transform;
			}
		}

		RectTransform _RectTransform;
		public RectTransform m_RectTransform
		{
			get
			{
				if (_RectTransform == null) 
				{
					_RectTransform = m_GameObject.GetComponent<RectTransform>();
				}
				return _RectTransform;
			}
		}

		Animator _Animator;
		public Animator m_Animator
		{
			get
			{
				if (_Animator == null) 
				{
					_Animator = m_GameObject.GetComponent<Animator>();
				}
				return _Animator;
			}
		}

		EventTrigger _Event_Trigger;
		public EventTrigger m_Event_Trigger
		{
			get
			{
				if (_Event_Trigger == null) 
				{
					_Event_Trigger = m_GameObject.GetComponent<EventTrigger>();
				}
				return _Event_Trigger;
			}
		}

		/// <summary>
		/// Wraps an argument-less action so the EventTrigger's event data is dropped, then appends
		/// it as a new entry. An EventTrigger must be on this GameObject, and calling this twice
		/// adds two entries.
		/// </summary>
		public void AddEventTrigger(UnityAction action, EventTriggerType triggerType)
		{
			EventTrigger.TriggerEvent triggerEvent = new EventTrigger.TriggerEvent();
			triggerEvent.AddListener((eventData) => {action();});

			EventTrigger.Entry entry = new EventTrigger.Entry
			{
				callback = triggerEvent,
				eventID = triggerType
			};

			m_Event_Trigger.triggers.Add(entry);
		}

		Image_Number _Image_Number;
		public Image_Number m_Image_Number
		{
			get
			{
				if (_Image_Number == null) 
				{
					_Image_Number = m_GameObject.GetComponent<Image_Number>();
				}
				return _Image_Number;
			}
		}

		Image _Image;
		public Image m_Image
		{
			get
			{
				if (_Image == null) 
				{
					_Image = m_GameObject.GetComponent<Image>();
				}
				return _Image;
			}
		}

		Button _Button;
		public Button m_Button
		{
			get
			{
				if (_Button == null) 
				{
					_Button = m_GameObject.GetComponent<Button>();
				}
				return _Button;
			}
		}

		Text _Text;
		public Text m_Text
		{
			get
			{
				if (_Text == null) 
				{
					_Text = m_GameObject.GetComponent<Text>();
				}
				return _Text;
			}
		}

		TMPro.TextMeshProUGUI _TextMeshProUGUI;
		public TMPro.TextMeshProUGUI m_TextMeshProUGUI
		{
			get
			{
				if (_TextMeshProUGUI == null) 
				{
					_TextMeshProUGUI = m_GameObject.GetComponent<TMPro.TextMeshProUGUI>();
				}
				return _TextMeshProUGUI;
			}
		}

		SwitchRidio _Switch_Group;
		public SwitchRidio m_Switch_Group
		{
			get
			{
				if (_Switch_Group == null) 
				{
					_Switch_Group = m_GameObject.GetComponent<SwitchRidio>();
				}
				return _Switch_Group;
			}
		}

		Switch _Switch;
		public Switch m_Switch
		{
			get
			{
				if (_Switch == null) 
				{
					_Switch = m_GameObject.GetComponent<Switch>();
				}
				return _Switch;
			}
		}

		Base_Child _Childs;
		/// <summary>
		/// Created on first use and bound to this transform, so the child cache lives as long as
		/// this behaviour.
		/// </summary>
		public Base_Child m_Childs
		{
			get
			{
				if(_Childs == null)
				{
					_Childs = new Base_Child(m_Transform);
				}
				return _Childs;
			}
		}
		public virtual void Init(Transform parent)
		{
			m_Transform.SetParent(parent);
		}

		public virtual void Init(Transform parent, Vector2 position)
		{
			m_Transform.SetParent(parent);
		}

		/// <summary>
		/// Runs every listener added through AddListener_Refresh.
		/// </summary>
		public virtual void Refresh()
		{
			PlayListener_Refresh();
		}

		protected virtual bool Is_View()
		{
			return true;
		}

		/// <summary>
		/// Removes every refresh listener when the object is destroyed.
		/// </summary>
		protected virtual void OnDestroy()
		{
			RemoveAllListener_Refresh();
		}

		public void Set_Active(bool active)
		{
			m_GameObject.SetActive(active);
		}

		UnityEvent _Listener_Refresh;
		/// <summary>
		/// Created on first use, so behaviours that never touch refresh listeners allocate no
		/// event.
		/// </summary>
		UnityEvent m_Listener_Refresh
		{
			get
			{
				if (_Listener_Refresh == null) 
				{
					_Listener_Refresh = new UnityEvent();
				}
				return _Listener_Refresh;
			}
		}

		public void AddListener_Refresh(UnityAction listener_refresh)
		{
			m_Listener_Refresh.AddListener(listener_refresh);
		}

		public void RemoveListener_Refresh(UnityAction listener_refresh)
		{
			m_Listener_Refresh.RemoveListener(listener_refresh);
		}

		public void RemoveAllListener_Refresh()
		{
			m_Listener_Refresh.RemoveAllListeners();
		}

		public void PlayListener_Refresh()
		{
			m_Listener_Refresh.Invoke();
		}

		protected MGameManager.GameState m_Game_State;
		/// <summary>
		/// Subscribes an anonymous delegate to MGameManager's state change. It stores the new state
		/// in m_Game_State before calling the listener, so the listener can read it. Because the
		/// parameter uses params, leaving the states out passes an empty array rather than null, so
		/// the null check applies only when null is passed explicitly.
		/// </summary>
		public void AddListener_GameState(UnityAction listener_gamestate, params MGameManager.GameState[] listening_state)
		{
			MGameManager.Instance.m_gameStateChangeDelegate += 
				delegate(MGameManager.GameState state)
			{
				if(listening_state != null && Util.m_Instance.Array_Contains(listening_state, state) == false)
                {
                    return;
                }

				m_Game_State = state;
				listener_gamestate();
			};
		}

		protected MUnit.State m_Player_State;
		/// <summary>
		/// Adds the handler directly to the player's state delegate, and a null player is ignored.
		/// RemoveListener_PlayerState must be passed an equal delegate to detach it.
		/// </summary>
		public void AddListener_PlayerState(MPlayer mplayer, MUnit.OnChangeStateDelegate listener_playerstate)
		{
			if(mplayer == null)
            {
                return;
            }

			mplayer.m_onChangeStateDelegate += listener_playerstate;
		}

		public void RemoveListener_PlayerState(MPlayer mplayer, MUnit.OnChangeStateDelegate listener_playerstate)
		{
			if(mplayer == null)
            {
                return;
            }

			mplayer.m_onChangeStateDelegate -= listener_playerstate;
		}
	}
}
