/*
 * Drives a boss enemy drawn with a SmoothMoves bone animation that covers an m_scale by m_scale
 * square of map cells. SetScale, called from Init, enlarges and offsets the visual and stores the
 * square as m_scalePoint. Movement queries, bubble bursting and IsHere all work over that square.
 * The AI loops by passing StartAI as the completion callback of each one-cell straight move.
 * PlayAnimation keeps at most one completion coroutine pending.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using SmoothMoves;
using PririRix;

public class MMiddleBoss : MUnit
{
	public SmoothMoves.BoneAnimation m_boneAni;
	public SkinnedMeshRenderer m_renderer;
	
	/// <summary>
	/// The pending completion coroutine; it is stopped whenever a new clip starts, so only the
	/// latest clip's callback fires.
	/// </summary>
	IEnumerator m_lastIEnumerator;
	
	/// <summary>
	/// Filled once in Start; SetMoveAnimationSpeed writes the same fps into every entry.
	/// </summary>
	List<SmoothMoves.AnimationStateSM> m_moveAnimationStateSMList;
	
	float _moveAnimationFPS;
	/// <summary>
	/// Last fps applied; starting at 60 means a first request for exactly 60 changes nothing.
	/// </summary>
	float _moveAniFPS;
	/// <summary>
	/// Scratch point reused by IsHere for each cell it checks.
	/// </summary>
	Point2D m_bodyPosition;
	
	public int m_scale;
	Point2D m_scalePoint;
	
	public MMiddleBoss()
	{
		m_bodyPosition = new Point2D();
		
		m_scale = 2;
		
		m_moveAnimationStateSMList = new List<SmoothMoves.AnimationStateSM>();
		
		_moveAniFPS = 60f;
	}
	
	/// <summary>
	/// An unknown clip changes nothing: no callback, and the previous coroutine keeps running.
	/// Otherwise a null callback cancels the pending one. A time of 0 waits for the clip's length,
	/// and any other time waits that many seconds.
	/// </summary>
	public override void PlayAnimation(string clipName, OnMotionCompleteDelegate onMotionCompleteDelegate, float time = 0)
	{
		if (!m_boneAni.AnimationClipExists(clipName)) {
			return;
		}
		
		m_boneAni.Play(clipName);
		
		if (m_lastIEnumerator != null) {
			StopCoroutine(m_lastIEnumerator);
		}
		
		if (onMotionCompleteDelegate == null) {
			m_lastIEnumerator = null;
			return;
		}

		if (time == 0) {
			m_lastIEnumerator = MotionCompleteDelegate(clipName, onMotionCompleteDelegate);
			
		} else {
			m_lastIEnumerator = MotionCompleteDelegate(time, onMotionCompleteDelegate);
		}
		
		StartCoroutine(m_lastIEnumerator);
	}
	
	IEnumerator MotionCompleteDelegate(float time, OnMotionCompleteDelegate onMotionCompleteDelegate)
	{
		yield return new WaitForSeconds(time);
		
		onMotionCompleteDelegate();
	}
	
	public override IEnumerator MotionCompleteDelegate(string clipName, OnMotionCompleteDelegate onMotionCompleteDelegate)
	{
		AnimationStateSM anim = m_boneAni[clipName];

		yield return new WaitForSeconds(anim.length);
		
		onMotionCompleteDelegate();
	}

	protected override void SetVisible(bool value)
	{
		m_renderer.enabled = value;
		OnChangeVisibleDelegate(value);
	}

	public override void SetColor(Color color)
	{
		m_boneAni.SetMeshColor(color);
	}
	
	void AddMoveAniClip(List<SmoothMoves.AnimationStateSM> list, SmoothMoves.BoneAnimation boneAnimation)
	{
		list.Clear();

		list.Add(boneAnimation["Move_back"]);
		list.Add(boneAnimation["Move_front"]);
		list.Add(boneAnimation["Move_left"]);
		list.Add(boneAnimation["Move_right"]);
	}
	
	/// <summary>
	/// Cached Move_back frame count; 0 means not yet read. At moveSpeed 1 the clip plays once per
	/// second: with 30 frames and moveSpeed 1.5, the move clips run at 45 fps.
	/// </summary>
	public float m_moveAnimationFPS
	{
		get
		{
			if (_moveAnimationFPS == 0) {
				_moveAnimationFPS = m_boneAni["Move_back"].totalFrames;
			}
			
			return _moveAnimationFPS;
		}
	}
	
	protected override void SetMoveAnimationSpeed(float moveSpeed)
	{
		float want_moveAniFPS = m_moveAnimationFPS * moveSpeed;
		
		if (_moveAniFPS == want_moveAniFPS) {
			return;
		}
		
		_moveAniFPS = want_moveAniFPS;
		
		for (int i = 0; i < m_moveAnimationStateSMList.Count; i++)
		{
			m_moveAnimationStateSMList[i].fps = want_moveAniFPS;
		}
	}
	
	public override void StartAI()
	{
		DefaultFreeMoveStraight(StartAI);
	}

	/// <summary>
	/// A random allowed direction is chosen. It returns false without moving when no direction is
	/// allowed.
	/// </summary>
	public override bool DefaultFreeMove(OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		m_canMoveDirections.Clear();
		
		if (!MMapManager.Instance.GetCanMoveDirection(ref m_canMoveDirections, m_position, m_canMoveCollider, m_forceMoveArea, m_scalePoint)) {
			return false;
		}
		
		m_lastDirection = m_canMoveDirections[MSettings.Random(0, m_canMoveDirections.Count)];
		
		Point2D targetPos = m_position + m_lastDirection;

		// move params
		m_onMoveCompleteDelegate = onMoveCompleteDelegate;
		m_moveNextPosition = targetPos;

		SetHeight(-1);

		MovePoint(null);

		return true;
	}
	
	/// <summary>
	/// The reverse of the last direction is dropped unless it is the only choice, so the boss turns
	/// back only at dead ends.
	/// </summary>
	public override bool DefaultFreeMoveStraight(OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		m_canMoveDirections.Clear();

		if (!MMapManager.Instance.GetCanMoveDirection(ref m_canMoveDirections, m_position, m_canMoveCollider, m_forceMoveArea, m_scalePoint)) {
			return false;
		}

		if (m_canMoveDirections.Count > 1) {
			m_canMoveDirections.Remove(MDirection.Inverse(m_lastDirection));
		}

		m_lastDirection = m_canMoveDirections[MSettings.Random(0, m_canMoveDirections.Count)];

		MoveOnePoint(m_position + m_lastDirection, onMoveCompleteDelegate);

		return true;
	}
	
	public override void OnEnterPlayer(MPlayer player)
	{
		if (m_currentState == State.Balloon_lock) {
			SetState(State.Dead);
		}

		if (IsCanAttackState()) {
			player.OnDamage(m_attack);
		}
	}
	
	/// <summary>
	/// Bursts bubbles under every covered cell: at scale 2 entering (5,7) it bursts (5,7), (5,8),
	/// (6,7) and (6,8).
	/// </summary>
	public override void OnEnterPosition(Point2D point) 
	{
		base.OnEnterPosition(point);

		for (int i = 0; i < m_scalePoint.X; i++) 
		{
			for (int j = 0; j < m_scalePoint.Y; j++) 
			{
				MBubbleManager.Instance.BurstBubble(i + point.X, j + point.Y);
			}
		}
	}
	
	public override void OnEnterSpace(MSpace space, Point2D point) 
	{
		if (space is MBubble) {
			MBubble bubble = (MBubble)space;
			bubble.Burst();
		}
	}
	
	/// <summary>
	/// The square extends from m_position toward higher X and Y.
	/// </summary>
	public override bool IsHere(Point2D point)
	{
		for (int i = 0; i < m_scalePoint.X; i++) 
		{
			for (int j = 0; j < m_scalePoint.Y; j++) 
			{
				m_bodyPosition.Set(i + m_position.X, j + m_position.Y);
				
				if (point == m_bodyPosition) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	#region ==================  Init
	
	void Start()
	{
		AddMoveAniClip(m_moveAnimationStateSMList, m_boneAni); // initialize moveAnimation speed list
	}
	
	/// <summary>
	/// SetScale runs before SetState so m_scalePoint is ready before any state uses it.
	/// </summary>
	public override void Init()
	{
		base.Init();

		// common
		m_isEnemy = true;

		m_currentDirection = MDirection.Direction.Down;
			
		m_canMoveCollider = 512;
		
		m_moveSpeed = m_base_moveSpeed;

		SetScale(m_scale);
		
		SetState(State.Init);
	}
	
	/// <summary>
	/// Value 2 gives scale 2 and local position (1.0, 0.6), shifting the enlarged visual over its
	/// square.
	/// </summary>
	void SetScale(int value)
	{
		m_visualObejctTransform.localScale = new Vector3(value, value, 1);
		m_visualObejctTransform.localPosition = new Vector3(0.5f + (value - 1) * 0.5f, 0.1f + (value - 1) * 0.5f, 0);
		
		m_scalePoint = new Point2D(value, value);
	}
	
	#endregion

	#region ==================  Game
	
	public override void OnGameInit()
	{
		SetState(State.Init);
	}
	
	/// <summary>
	/// Made visible before Spawn so the spawn state starts with the renderer on.
	/// </summary>
	public override void OnGameStart()
	{
		SetVisible(true);

		SetState(State.Spawn);
	}
	
	#endregion
}
