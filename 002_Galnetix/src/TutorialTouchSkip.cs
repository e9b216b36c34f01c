/*
 * Shows either a full-screen touch area or a skip button for a tutorial step and, on touch, hides
 * it again and runs the callback. ShowTouchSkip stores the callback and activates the chosen
 * object. OnTouch hides that object and invokes the callback, so ShowTouchSkip must come first.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialTouchSkip : MonoBehaviour
{
	private Transform		_transform;

	public Transform m_transform
	{
		get
		{
			if(_transform == null)	_transform = this.transform;
			return _transform;
		}
	}

	private RectTransform _rectTransform;

	public RectTransform m_rectTransform
	{
		get
		{
			if(_rectTransform == null)	_rectTransform = m_transform.GetComponent< RectTransform >();
			return _rectTransform;
		}
	}

	private GameObject		_gameObject;

	public GameObject m_gameObject
	{
		get
		{
			if(_gameObject == null)	_gameObject = this.gameObject;
			return _gameObject;
		}
	}

	[TransformPath( "Button" )] public GameObject m_button;

	[TransformPath( "FullScreen" )] public GameObject m_fullScreen;

	UnityAction m_unityAction;

	TouchType m_type;

	public enum TouchType
	{
		FullScreen = 0,
		Button = 0x1,
	}

	public void ShowTouchSkip( TouchType type, UnityAction unityAction )
	{
		m_unityAction = unityAction;

		m_type = type;

		SetTouchType( type, true );
	}

	/// <summary>
	/// Only the object for the given type is toggled. An integer cast to TouchType that matches
	/// neither case changes nothing.
	/// </summary>
	void SetTouchType( TouchType type, bool isActive )
	{
		switch( type )
		{
		case TouchType.FullScreen:
			m_fullScreen.SetActive( isActive );
			break;

		case TouchType.Button:
			m_button.SetActive( isActive );
			break;
		}
	}

	/// <summary>
	/// The int parameter allows UI events to pass the type, e.g. 1 hides m_button. The callback
	/// still runs even when the value matches no case.
	/// </summary>
	public void OnTouch( int type )
	{
		SetTouchType( ( TouchType )type, false );

		m_unityAction.Invoke();
	}
}
