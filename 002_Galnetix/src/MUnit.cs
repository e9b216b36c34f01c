/*
 * Drives one unit on the tile map: its state machine, tile-by-tile movement, damage, healing and
 * timed status effects. A movement request picks a target or direction through MMapManager, then
 * chains GoKit tweens one tile at a time, and each tween's completion callback chooses the next
 * step until OnEndMove sets Stand and runs the stored m_onMoveCompleteDelegate. LateUpdate rounds
 * the tweened transform back to a grid position and reports tile exits and entries to the map and
 * water managers. SetState plays the state's sound and animation, and animation-finish callbacks
 * move the unit to Stand, back to its earlier state, or out of play. Sleep, blue-devil and damage
 * flashes run as coroutines that count a timer down each frame, so repeat calls only reset the
 * timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MUnit : MSpace
{
	/// <summary>
	/// Each assignment raises m_onChangeBuffDelegate with this unit, even when the value does not
	/// change; the same holds for m_isBlueDevil and m_isDamageEffect.
	/// </summary>
	public bool m_isSleep
	{
		get{
			return _isSleep;
		}
		protected set {
			_isSleep = value;
			OnCallChangeBuffStateDelegate();
		}
	}
	public bool m_isBlueDevil
	{
		get{
			return _isBlueDevil;
		}
		protected set {
			_isBlueDevil = value;
			OnCallChangeBuffStateDelegate();
		}
	}
	public bool m_isDamageEffect
	{
		get{
			return _isDamageEffect;
		}
		protected set {
			_isDamageEffect = value;
			OnCallChangeBuffStateDelegate();
		}
	}

	public delegate void OnChangeBuffDelegate (MUnit unit);
	/// <summary>
	/// Cleared by UIClear; raised through OnCallChangeBuffStateDelegate by the three status
	/// property setters.
	/// </summary>
	public virtual event OnChangeBuffDelegate m_onChangeBuffDelegate;

	public void OnCallChangeBuffStateDelegate()
	{
		if(m_onChangeBuffDelegate != null)	m_onChangeBuffDelegate(this);
	}


	/// <summary>
	/// Extra height added to the fixed 1.5 vertical offset used by m_speechPosition.
	/// </summary>
	public float m_speechHeight;
	[HideInInspector]
	public List<StateSound> m_stateSoundList = new List<StateSound>();
	/// <summary>
	/// Filled from m_stateSoundList once in MakeInit and read by PlayStateSound; states with no
	/// entry play no state sound.
	/// </summary>
	Dictionary<State, string> m_stateSoundDictionary = new Dictionary<State, string>();
	[HideInInspector]
	public State m_currentState = State.Spawn;
	/// <summary>
	/// Set by SetState to the state being left; OnFinishDamage returns to it once the hit animation
	/// ends.
	/// </summary>
	[HideInInspector]
	public State m_beforeState = State.Spawn;
	/// <summary>
	/// Indexed by (int)Motion, so entries must stay in the same order as the Motion enum:
	/// Motion.Change is 36 and m_motionStrings[36] is "Change".
	/// </summary>
	[HideInInspector]
	public string[] m_motionStrings = {"Spawn", "Revival", 
		"Stand_back", "Stand_front", "Stand_left", "Stand_right",
		"Move_back", "Move_front", "Move_left", "Move_right",
		"Jump_back", "Jump_front", "Jump_left", "Jump_right",
		"Shot_back", "Shot_front", "Shot_left", "Shot_right",
		"Dead", "Balloon_lock",
		"Attack_back", "Attack_front", "Attack_left", "Attack_right",
		"Attack_back_1", "Attack_front_1", "Attack_left_1", "Attack_right_1",
		"Attack_back_2", "Attack_front_2", "Attack_left_2", "Attack_right_2",
		"Attack_back_3", "Attack_front_3", "Attack_left_3", "Attack_right_3",
		"Change",
		"Shot_front_2",
		"Dead_2", "Out", "In"};

	public enum Motion
	{
		Spawn, Revival,
		Stand_back, Stand_front, Stand_left, Stand_right,
		Move_back, Move_front, Move_left, Move_right,
		Jump_back, Jump_front, Jump_left, Jump_right,
		Shot_back, Shot_front, Shot_left, Shot_right,
		Dead, Balloon_lock,
		Attack_back, Attack_front, Attack_left, Attack_right,
		Attack_back_1, Attack_front_1, Attack_left_1, Attack_right_1,
		Attack_back_2, Attack_front_2, Attack_left_2, Attack_right_2,
		Attack_back_3, Attack_front_3, Attack_left_3, Attack_right_3,
		Change,
		Shot_front_2,
		Dead_2, Out, In
	}

	public enum State
	{
		None,
		Init,
		Spawn,
		Revival,
		Stand,
		Move,
		Sleep,
		Jump,
		Teleport,
		Dead,
		Balloon_lock,
		Balloon_escape,
		GetIn,
		GetOut,
		ChangeVehicle,
		Change,
		Damage,
		Attack,
		End,
		Win,
		Lose
	}
	[HideInInspector]
	public PririRix.MDirection.Direction m_currentDirection;
	[HideInInspector]
	public Motion m_currentMotion;

	/// <summary>
	/// Speed restored when SetMoveSpeed is given -1.
	/// </summary>
	public float m_base_moveSpeed;
	protected Skill m_skill;
	float m_lastMoveSpeed;
	bool _isSleep;
	/// <summary>
	/// Seconds left asleep; OnSleep overwrites it and the Sleep coroutine counts it down.
	/// </summary>
	float m_sleepTime;
	bool _isBlueDevil;
	protected float m_blueDevilTime;

	bool _isDamageEffect;
	float m_damageEffectDelay;

	protected OnMotionCompleteDelegate m_onMotionCompleteDeleagte;
	/// <summary>
	/// True from Jump until OnJumpComplete; while set, IsCanMoveState returns false and a second
	/// Jump is ignored.
	/// </summary>
	protected bool m_isJumping;

	[HideInInspector]
	public bool m_isForceMove;
	/// <summary>
	/// While m_isForceMove is true the getter returns null, so map queries made during a forced
	/// move get null for the area; the stored list is kept and is returned again once the flag
	/// clears.
	/// </summary>
	public List<Point2D> m_forceMoveArea
	{
		get
		{
			if(m_isForceMove)
			{
				return null;
			}

			return _forceMoveArea;
		}
		set
		{
			_forceMoveArea = value;
		}
	}
	[HideInInspector]
	public PririRix.MSearchNode m_searchNode;
	[HideInInspector]
	public Point2D m_moveNextPosition;
	[HideInInspector]
	public Point2D m_moveTarget;
	[HideInInspector]
	public int m_moveTargetX;
	[HideInInspector]
	public int m_moveTargetY;
	/// <summary>
	/// Last direction picked for a line or free move; MoveLine keeps stepping this way, and the
	/// Straight variants exclude its inverse.
	/// </summary>
	protected PririRix.MDirection.Direction m_lastDirection = PririRix.MDirection.Direction.None;
	/// <summary>
	/// Scratch lists refilled by each map query and emptied by StopAI.
	/// </summary>
	protected List<Point2D> m_canMoveTargets = new List<Point2D>();
	protected List<PririRix.MDirection.Direction> m_canMoveDirections = new List<PririRix.MDirection.Direction>();
	protected List<Point2D> m_canMovePoints = new List<Point2D>();

	protected float _moveSpeed;
	List<Point2D> _forceMoveArea;

	[HideInInspector]
	public List<Vector3> m_path = new List<Vector3>();

	public virtual MAttack m_attack{ get; set; }
	public MPlayer m_actionTarget{get;protected set;}

	/// <summary>
	/// A unit at (3, 4, 0) with m_speechHeight 0 speaks at (3.5, 5.5, 0).
	/// </summary>
	public override Vector3 m_speechPosition{
		get{
			return m_transform.position+new Vector3 (0.5f, 1.5f+m_speechHeight, 0);
		}
	}
	[HideInInspector]
	public List<MapMoveAI> m_forceMoveAIList;

	/// <summary>
	/// Passed to the map manager as the unit's height when searching paths and checking movability;
	/// SetHeight copies it into m_lastHeight.
	/// </summary>
	[HideInInspector]
	public virtual int m_canMoveCollider{get;set;}
	[HideInInspector]
	public virtual float m_moveSpeed{
		get{
			return _moveSpeed;
		}
		protected set{
			_moveSpeed = value;
		}
	}

	public delegate void OnStartMoveDelegate (MUnit unit);
	public event OnStartMoveDelegate m_onStartMoveDelegate;

	public delegate void OnEnterPositionDelegate (Point2D point);
	public event OnEnterPositionDelegate m_onEnterPositionDelegate;

	public delegate void OnChangeStateDelegate (MUnit unit, State state);
	public event OnChangeStateDelegate m_onChangeStateDelegate;

	/// <summary>
	/// Drops every subscriber of the four unit events in addition to the base clearing.
	/// </summary>
	public override void UIClear ()
	{
		base.UIClear ();

		m_onChangeStateDelegate = null;
		m_onStartMoveDelegate = null;
		m_onEnterPositionDelegate = null;
		m_onChangeBuffDelegate = null;
	}
	/// <summary>
	/// Resets movement and status fields, fills HP to the maximum, then registers with MUnitManager
	/// before MakeInit builds the sound table and HP bar.
	/// </summary>
	public override void Init ()
	{
		base.Init ();

		m_attack = new MAttack();

		m_moveNextPosition = m_position;
		m_currentDirection = PririRix.MDirection.Direction.Down;
		_isSleep = false;
		m_sleepTime = 0.0f;
		_isBlueDevil = false;
		m_blueDevilTime = 0.0f;

		_isDamageEffect = false;
		m_damageEffectDelay = 0.0f;

		m_canMoveCollider = 0;

		// HP starts from m_base_hp, so a unit always begins at full health.
		_hpMax = m_base_hp;
		m_hp = m_hpMax;
		SetVisibleLevel(0);

		MUnitManager.Instance.AddUnit(this);

		MakeInit();
	}

	/// <summary>
	/// Skipped for recycled units because the dictionary and HP bar persist; a second Add of the
	/// same state throws, as would duplicate states in m_stateSoundList.
	/// </summary>
	public void MakeInit()
	{
		if(m_isRecycle == true)
		{
			return;
		}

		for(int s=0;s<m_stateSoundList.Count;s++)
		{
			StateSound stateSound = m_stateSoundList[s];
			m_stateSoundDictionary.Add(stateSound.m_state, stateSound.m_soundFileName);
		}
		GameUIManager.Instance.MakeHPBar(this);
	}
	public virtual void OnGameInit()
	{
		Debug.Log("virtual OnGameInit");
	}
	public virtual void OnGameStart()
	{
		Debug.Log("virtual OnGameStart");
	}

	/// <summary>
	/// Script-driven spawns go straight to OnGameStart.
	/// </summary>
	public override void OnScriptSpawnComplete ()
	{
		OnGameStart();
	}
	/// <summary>
	/// Clears the forced-move flag and returns to Stand before calling the caller's delegate, so
	/// the delegate sees a standing unit and may start another move.
	/// </summary>
	void OnEndMove()
	{
		if(m_isForceMove == true)
		{
			OnEndForceMove();
		}

		MotionMoveEnd();

		if(m_onMoveCompleteDelegate != null)
		{
			m_onMoveCompleteDelegate();
		}
	}

	/// <summary>
	/// Same path as DefaultTargetMove: records the callback, copies m_canMoveCollider into
	/// m_lastHeight, then starts a path search.
	/// </summary>
	public void ChaseMove(Point2D point, OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		m_onMoveCompleteDelegate = onMoveCompleteDelegate;

		SetHeight ();
		MoveTarget(point);
	}

	/// <summary>
	/// Dropping the delegate before destroying the tween means no pending move reports completion.
	/// </summary>
	protected void MoveStop()
	{
		m_onMoveCompleteDelegate = null;

		if(m_tween != null)
		{
			m_tween.destroy();
		}
	}
	/// <summary>
	/// Acts only on a running tween; MoveResume acts only on a paused one, so repeated calls are
	/// harmless.
	/// </summary>
	public void MovePause()
	{
		if(m_tween != null && m_tween.state == GoTweenState.Running)
		{
			m_tween.pause();
		}
	}
	public void MoveResume()
	{
		if(m_tween != null && m_tween.state == GoTweenState.Paused)
		{
			m_tween.play();
		}
	}
	/// <summary>
	/// At most one delayed callback is pending; starting another or calling ClearStayCoroutine
	/// stops the previous one.
	/// </summary>
	IEnumerator m_stayCoroutine;
	public void ClearStayCoroutine()
	{
		if(m_stayCoroutine != null)
		{
			StopCoroutine(m_stayCoroutine);
			m_stayCoroutine = null;
		}
	}
	/// <summary>
	/// No coroutine starts when the delegate is null or the GameObject is inactive, since Unity
	/// cannot run coroutines on an inactive object; the callback then never fires.
	/// </summary>
	public void OnCanNotMoveMotion(int time, OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		ClearStayCoroutine();

		if(onMoveCompleteDelegate != null && m_gameObject.activeSelf == true)
		{
			m_stayCoroutine = CanNotMoveMotion(time, onMoveCompleteDelegate);
			StartCoroutine(m_stayCoroutine);
		}
	}

	/// <summary>
	/// Pins the next step to the current tile, then waits time seconds before calling back; returns
	/// true in every case.
	/// </summary>
	public bool DefaultStay(int time, OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		m_moveNextPosition = m_position;
		
		ClearStayCoroutine();
		
		if(onMoveCompleteDelegate != null && m_gameObject.activeSelf == true)
		{
			m_stayCoroutine = CanNotMoveMotion(time, onMoveCompleteDelegate);
			StartCoroutine(m_stayCoroutine);
		}

		return true;
	}

	IEnumerator CanNotMoveMotion(float time, OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		yield return new WaitForSeconds(time);
		
		onMoveCompleteDelegate();
	}

	protected void ChangeStateDelegate()
	{
		if(m_onChangeStateDelegate != null)	m_onChangeStateDelegate(this, m_currentState);
	}
	/// <summary>
	/// Returns false in spawn, death, balloon, transform, end-of-game and other busy states; unlike
	/// IsCanMoveState it allows Attack, GetIn and GetOut, and unlike IsCanStartMoveAI it blocks
	/// Damage.
	/// </summary>
	public virtual bool IsCanActionSkill()
	{
		switch (m_currentState)
		{
			case (State.None):
			case (State.Init):
			case (State.Spawn):
			case (State.Revival):
			case (State.Sleep):
			case (State.Jump):
			case (State.Dead):
			case (State.Balloon_lock):
			case (State.Balloon_escape):
			case (State.Change):
			case (State.Damage):
			case (State.Win):
			case (State.Lose):
				return false;
		}
		return true;
	}
	/// <summary>
	/// Same list as IsCanActionSkill except that Damage is allowed.
	/// </summary>
	public virtual bool IsCanStartMoveAI()
	{
		switch (m_currentState)
		{
			case (State.None):
			case (State.Init):
			case (State.Spawn):
			case (State.Revival):
			case (State.Sleep):
			case (State.Jump):
			case (State.Dead):
			case (State.Balloon_lock):
			case (State.Balloon_escape):
			case (State.Change):
			case (State.Win):
			case (State.Lose):
				return false;
		}
		return true;
	}
	/// <summary>
	/// A unit in mid-jump cannot move whatever its state; Attack, GetIn and GetOut also block
	/// movement.
	/// </summary>
	public bool IsCanMoveState()
	{
		if(m_isJumping == true)
		{
			return false;
		}

		switch (m_currentState)
		{
			case (State.None):
			case (State.Init):
			case (State.Spawn):
			case (State.Revival):
			case (State.Sleep):
			case (State.Jump):
			case (State.Dead):
			case (State.Balloon_lock):
			case (State.Balloon_escape):
			case (State.GetIn):
			case (State.GetOut):
			case (State.Change):
			case (State.Attack):
			case (State.Win):
			case (State.Lose):
				return false;
		}
		return true;
	}
	/// <summary>
	/// Rejects hits while the red flash runs and while already in Damage, so a unit takes at most
	/// one hit per damage animation.
	/// </summary>
	public bool IsCanDamageState()
	{
		if(m_isDamageEffect == true)
		{
			return false;
		}

		switch (m_currentState)
		{
			case (State.None):
			case (State.Init):
			case (State.Spawn):
			case (State.Revival):
			case (State.Dead):
			case (State.Balloon_lock):
			case (State.Balloon_escape):
			case (State.GetIn):
			case (State.GetOut):
			case (State.Change):
			case (State.Damage):
			case (State.Win):
			case (State.Lose):
				return false;
		}
		return true;
	}
	/// <summary>
	/// Sleep and Damage still allow attacking; Jump does not.
	/// </summary>
	public bool IsCanAttackState()
	{
		switch (m_currentState)
		{
			case (State.None):
			case (State.Init):
			case (State.Spawn):
			case (State.Revival):
			case (State.Jump):
			case (State.Dead):
			case (State.Balloon_lock):
			case (State.Balloon_escape):
			case (State.GetIn):
			case (State.GetOut):
			case (State.Change):
			case (State.Win):
			case (State.Lose):
				return false;
		}
		return true;
	}
	/// <summary>
	/// Only the six listed states reject buffs and healing; every other state, Sleep and Jump
	/// included, accepts them.
	/// </summary>
	public bool IsCanBuffState()
	{
		switch (m_currentState)
		{
			case (State.None):
			case (State.Init):
			case (State.Spawn):
			case (State.Revival):

			case (State.Dead):
			case (State.Balloon_lock):
				return false;

			case (State.Stand):
			case (State.Sleep):
			case (State.Jump):
			case (State.Teleport):
			default:
				return true;	
		}
	}
	
	public void ClearCanMoveTargets()
	{
		m_canMoveTargets.Clear ();
	}
	public void ClearCanMoveDirections()
	{
		m_canMoveDirections.Clear ();
	}
	/// <summary>
	/// Returns false without storing the callback when the map reports no target; otherwise picks a
	/// random reachable tile within range and paths to it.
	/// </summary>
	public bool DefaultTargetMoveArea(int range, OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		ClearCanMoveTargets();
		if(MMapManager.Instance.GetCanMoveTarget(ref m_canMoveTargets, m_position, m_canMoveCollider, range, true, m_forceMoveArea) == false)
		{
			return false;
		}
		int randIndex = MSettings.Random(0, m_canMoveTargets.Count);
		Point2D targetPoint = m_canMoveTargets[randIndex];

		DefaultTargetMove(targetPoint, onMoveCompleteDelegate);


		return true;
	}
	/// <summary>
	/// Differs from DefaultTargetMoveArea only in passing false instead of true to
	/// GetCanMoveTarget.
	/// </summary>
	public bool DefaultTargetMoveDistance(int range, OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		ClearCanMoveTargets();
		if(MMapManager.Instance.GetCanMoveTarget(ref m_canMoveTargets, m_position, m_canMoveCollider, range, false, m_forceMoveArea) == false)
		{
			return false;
		}
		int randIndex = MSettings.Random(0, m_canMoveTargets.Count);
		Point2D targetPoint = m_canMoveTargets[randIndex];
		
		DefaultTargetMove(targetPoint, onMoveCompleteDelegate);
		
		return true;
	}
	public void DefaultTargetMove(Point2D point, OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		m_onMoveCompleteDelegate = onMoveCompleteDelegate;

		SetHeight ();
		MoveTarget(point);
	}

	/// <summary>
	/// Picks a random open direction and walks straight that way tile by tile until MoveLine finds
	/// the way blocked.
	/// </summary>
	public bool DefaultLineMove(OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		ClearCanMoveDirections();
		if(MMapManager.Instance.GetCanMoveDirection(ref m_canMoveDirections, m_position, m_canMoveCollider, m_forceMoveArea) == false)
		{
			return false;
		}

		m_onMoveCompleteDelegate = onMoveCompleteDelegate;

		int randIndex = MSettings.Random(0, m_canMoveDirections.Count);
		m_lastDirection = m_canMoveDirections[randIndex];

		SetHeight ();
		
		MoveLine();
		return true;
	}
	public bool DefaultLineMoveStraight(OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		ClearCanMoveDirections();
		if(MMapManager.Instance.GetCanMoveDirection(ref m_canMoveDirections, m_position, m_canMoveCollider, m_forceMoveArea) == false)
		{
			return false;
		}
		
		m_onMoveCompleteDelegate = onMoveCompleteDelegate;
		
		// The inverse of the last direction is removed only when more than one option exists, so
		// at a dead end the unit may still turn back.
		if(m_canMoveDirections.Count > 1)
		{
			m_canMoveDirections.Remove(PririRix.MDirection.Inverse(m_lastDirection));
		}
		int randIndex = MSettings.Random(0, m_canMoveDirections.Count);
		m_lastDirection = m_canMoveDirections[randIndex];
		
		SetHeight ();
		
		MoveLine();
		return true;
	}
	
	/// <summary>
	/// Takes exactly one step in a random open direction; OnFreeMoveComplete ends the move after
	/// that tile.
	/// </summary>
	public virtual bool DefaultFreeMove(OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		Point2D targetPoint;
		
		ClearCanMoveDirections();
		if(MMapManager.Instance.GetCanMoveDirection(ref m_canMoveDirections, m_position, m_canMoveCollider, m_forceMoveArea) == false)
		{
			return false;
		}
		
		int randIndex = MSettings.Random(0, m_canMoveDirections.Count);
		m_lastDirection = m_canMoveDirections[randIndex];
		
		targetPoint = m_position + m_lastDirection;
		
		m_onMoveCompleteDelegate = onMoveCompleteDelegate;
		
		m_moveNextPosition = targetPoint;
		
		SetHeight ();

		MovePoint();
		return true;
	}
	/// <summary>
	/// One-step move that avoids reversing, using the same rule as DefaultLineMoveStraight.
	/// </summary>
	public virtual bool DefaultFreeMoveStraight(OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		ClearCanMoveDirections();
		if(MMapManager.Instance.GetCanMoveDirection(ref m_canMoveDirections, m_position, m_canMoveCollider, m_forceMoveArea) == false)
		{
			return false;
		}
		
		if(m_canMoveDirections.Count > 1)
		{
			m_canMoveDirections.Remove(PririRix.MDirection.Inverse(m_lastDirection));
		}

		int randIndex = MSettings.Random(0, m_canMoveDirections.Count);
		m_lastDirection = m_canMoveDirections[randIndex];

		MoveOnePoint(m_position + m_lastDirection, onMoveCompleteDelegate);

		return true;
	}

	public void MoveOnePoint(Point2D point, OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		m_onMoveCompleteDelegate = onMoveCompleteDelegate;
		m_moveNextPosition = point;
		SetHeight ();
		MovePoint();
	}
	protected int m_lastHeight;
	/// <summary>
	/// -1 means use m_canMoveCollider; any other value is stored as the height for the next path
	/// and blocking checks.
	/// </summary>
	protected void SetHeight(int height = -1)
	{
		if(height == -1)
		{
			m_lastHeight = m_canMoveCollider;
		}
		else
		{
			m_lastHeight = height;
		}
	}
	protected void MoveTarget(Point2D point)
	{
		m_moveTarget = point;
		FindPath();
	}

	/// <summary>
	/// A normal move just ends; a forced move tries one random free step instead, and if even that
	/// is impossible it retries the path search after one second.
	/// </summary>
	void OnNotFoundPath()
	{
		if(m_isForceMove == false)
		{
			OnTargetMoveComplete();
		}
		else if(DefaultFreeMove(m_onMoveCompleteDelegate) == false)
		{
			OnCanNotMoveMotion(1, FindPath);
		}
	}
	/// <summary>
	/// m_searchNode is cleared first so a failed search leaves no stale path for MoveNextNode.
	/// </summary>
	void FindPath()
	{
		m_searchNode = null;
		
		if (MMapManager.Instance.FindPath(ref m_searchNode, m_position, m_moveTarget, m_lastHeight, m_forceMoveArea) == false)
		{
			OnNotFoundPath();
		}
		else
		{	
			MoveNextNode();
		}
	}
	/// <summary>
	/// Runs first directly and then as each tween's completion; the move ends when the unit reaches
	/// m_moveTarget or the path runs out.
	/// </summary>
	void MoveNextNode(AbstractGoTween o = null)
	{
		OnMoveComplete();

		if(m_moveTarget == m_position)
		{
			OnTargetMoveComplete();
		}
		else if(m_searchNode == null)
		{
			OnTargetMoveComplete();
		}
		else
		{
			m_moveNextPosition = m_searchNode.position;
			m_searchNode = m_searchNode.next;
			// Path nodes equal to the current tile are skipped, but only while later nodes remain;
			// otherwise a zero-length step is tweened.
			if(m_moveNextPosition == m_position && m_searchNode != null)
			{
				MoveNextNode();
			}
			else
			{
				AutoMovePoint();
			}
		}
	}
	
	void OnTargetMoveComplete()
	{
		OnEndMove();
	}
	void OnLineMoveComplete()
	{
		OnEndMove();
	}
	void OnFreeMoveComplete(AbstractGoTween o = null)
	{
		OnMoveComplete();
		OnEndMove();
	}

	public virtual void OnEndForceMove()
	{
		m_isForceMove = false;
	}

	/// <summary>
	/// Sets the forced flag without calling SetHeight, so the path search uses whatever
	/// m_lastHeight the last move left.
	/// </summary>
	public void ForceMove(Point2D point, OnMoveCompleteDelegate onMoveCompleteDelegate)
	{
		m_onMoveCompleteDelegate = onMoveCompleteDelegate;
		m_isForceMove = true;
		MoveTarget(point);
	}

	/// <summary>
	/// If the visual is over one Manhattan unit from the next tile, it first slides back to its
	/// grid tile and retries: at x 3.4 heading to x 5, 1.6 &gt; 1 so it recenters.
	/// </summary>
	void AutoMovePoint(AbstractGoTween o = null)
	{
		if(Mathf.Abs( m_transform.position.x - m_moveNextPosition.X) + Mathf.Abs(m_transform.position.y - m_moveNextPosition.Y) > 1.0f)
		{
			MoveOriginCenter(AutoMovePoint);
			return;
		}

		// Rechecked right before each step because units can occupy tiles after the path was
		// found.
		bool isNotObejctBlocking = MMapManager.Instance.IsCanMoveDirection(m_position, m_moveNextPosition, m_lastHeight, m_forceMoveArea);
		if(isNotObejctBlocking == false)
		{
			OnTargetMoveBlocking();
		}
		else
		{
			MotionMoveStart(m_moveNextPosition);
			MoveTweener(m_moveNextPosition, 1.0f, m_moveSpeed, GoEaseType.Linear, MoveNextNode);
		}
	}
	/// <summary>
	/// Tweens the transform back onto m_position at m_moveSpeed; when already there, the callback
	/// runs at once with a null tween.
	/// </summary>
	public void MoveOriginCenter(System.Action<AbstractGoTween> completeDelegate)
	{
		MotionMoveStart(m_position);

		if(m_tween != null)
		{
			m_tween.destroy();
		}
		
		Vector3 nowPosition = m_transform.position;
		
		float distance = Mathf.Abs( nowPosition.x - m_position.X) + Mathf.Abs(nowPosition.y - m_position.Y);
		if(distance <= 0)
		{
			completeDelegate(null);
		}
		else
		{
			MoveTweener(m_position, distance, m_moveSpeed, GoEaseType.Linear, completeDelegate);
		}
	}

	/// <summary>
	/// Moves without the AI callbacks; distances of zero or above one Manhattan unit skip the tween
	/// and call completeDelegate immediately.
	/// </summary>
	protected void NonAIMove(Point2D point, float moveSpeed, GoEaseType easeType, System.Action<AbstractGoTween> completeDelegate)
	{
		if(m_tween != null)
		{
			m_tween.destroy();
		}
		
		Vector3 nowPosition = m_transform.position;
		
		float distance = Mathf.Abs( nowPosition.x - point.X) + Mathf.Abs(nowPosition.y - point.Y);
		if(distance <= 0)
		{
			completeDelegate(null);
		}
		else if(distance > 1)
		{
			Debug.Log("1보다 큰거리는 가지 못한다.");
			completeDelegate(null);
		}
		else
		{
			MoveTweener(point, distance, moveSpeed, easeType, completeDelegate);
		}
	}

	/// <summary>
	/// Reschedules itself as the tween completion, so the unit keeps stepping in m_lastDirection
	/// until the map reports the next tile blocked.
	/// </summary>
	void MoveLine(AbstractGoTween o = null)
	{
		Point2D nextPoint = m_position + m_lastDirection;

		if(Mathf.Abs( m_transform.position.x - nextPoint.X) + Mathf.Abs(m_transform.position.y - nextPoint.Y) > 1.0f)
		{
			MoveOriginCenter(MoveLine);
			return;
		}

		OnMoveComplete();

		bool isNotObejctBlocking = MMapManager.Instance.IsCanMoveDirection(m_position, m_lastDirection, m_lastHeight, m_forceMoveArea);
		if(isNotObejctBlocking == false)
		{
			OnLineMoveComplete();
		}
		else
		{
			MotionMoveStart(nextPoint);
			MoveTweener(nextPoint, 1.0f, m_moveSpeed, GoEaseType.Linear, MoveLine);
		}
	}

	/// <summary>
	/// Single-tile step whose completion ends the whole move through OnFreeMoveComplete.
	/// </summary>
	protected void MovePoint(AbstractGoTween o = null)
	{
		if(Mathf.Abs( m_transform.position.x - m_moveNextPosition.X) + Mathf.Abs(m_transform.position.y - m_moveNextPosition.Y) > 1.0f)
		{
			MoveOriginCenter(MovePoint);
			return;
		}

		MotionMoveStart(m_moveNextPosition);
		MoveTweener (m_moveNextPosition, 1.0f, m_moveSpeed, GoEaseType.Linear, OnFreeMoveComplete);
	}

	/// <summary>
	/// Replaces any running tween; the duration is distance over speed, so one tile at speed 2
	/// takes 0.5 seconds. The z coordinate of the transform is kept.
	/// </summary>
	public void MoveTweener(Point2D nextPoint, float distance, float moveSpeed, GoEaseType easeType, System.Action<AbstractGoTween> onComplete)
	{
		if(m_tween != null)
		{
			m_tween.destroy();
		}
		
		Vector3 nextPosition = m_transform.position;
		
		nextPosition.x = nextPoint.X;
		nextPosition.y = nextPoint.Y;

		SetMoveAnimationSpeed(moveSpeed);
		
		m_tween = Go.to(m_transform, distance/moveSpeed, new GoTweenConfig().position(nextPosition, false).setEaseType(easeType).onComplete(onComplete));
	}

	protected virtual void SetMoveAnimationSpeed(float moveSpeed)
	{}

	/// <summary>
	/// Same recovery as OnNotFoundPath, used when a step on an existing path is blocked.
	/// </summary>
	public void OnTargetMoveBlocking()
	{
		if(m_isForceMove == false)
		{
			OnTargetMoveComplete();
		}
		else if(DefaultFreeMove(m_onMoveCompleteDelegate) == false)
		{
			OnCanNotMoveMotion(1, FindPath);
		}
	}

	/// <summary>
	/// Uses exact equality between the grid coordinate and the float transform, so a diagonal
	/// target leaves the direction unchanged; a target on the unit's own spot sets Down, then Left.
	/// </summary>
	protected void SetDirection(Point2D targetPoint)
	{
		if(targetPoint.X == m_transform.position.x)
		{
			if(targetPoint.Y > m_transform.position.y)
			{
				m_currentDirection = PririRix.MDirection.Direction.Up;
			}
			else
			{
				m_currentDirection = PririRix.MDirection.Direction.Down;
			}
		}
		if(targetPoint.Y == m_transform.position.y)
		{
			if(targetPoint.X > m_transform.position.x)
			{
				m_currentDirection = PririRix.MDirection.Direction.Right;
			}
			else
			{
				m_currentDirection = PririRix.MDirection.Direction.Left;
			}
		}
	}
	/// <summary>
	/// Same rule as the Point2D overload, with the target and resulting direction written to the
	/// log.
	/// </summary>
	void SetDirection(Vector2 targetPosition)
	{
		Debug.Log("SetDirection : "+targetPosition +" : "+ m_transform.position);
		if(targetPosition.x == m_transform.position.x)
		{
			if(targetPosition.y > m_transform.position.y)
			{
				m_currentDirection = PririRix.MDirection.Direction.Up;
			}
			else 
			{
				m_currentDirection = PririRix.MDirection.Direction.Down;
			}
		}
		if(targetPosition.y == m_transform.position.y)
		{
			if(targetPosition.x > m_transform.position.x)
			{
				m_currentDirection = PririRix.MDirection.Direction.Right;
			}
			else 
			{
				m_currentDirection = PririRix.MDirection.Direction.Left;
			}
		}
		Debug.Log("SetDirection : "+m_currentDirection);
	}
	
	public virtual void MotionMoveEnd()
	{
		SetState(State.Stand);
	}
	/// <summary>
	/// Direction is set before the state change so PlayMoveAnimation picks the clip facing the new
	/// tile.
	/// </summary>
	public virtual void MotionMoveStart(Point2D targetPoint)
	{
		SetDirection(targetPoint);
		SetState(State.Move);
		
		if(m_onStartMoveDelegate != null)	m_onStartMoveDelegate(this);
	}

	/// <summary>
	/// Runs after the frame's tweens have moved the transform, so grid tracking uses the updated
	/// position; dead units are skipped.
	/// </summary>
	public virtual void LateUpdate()
	{
		if(m_alive == false)
		{
			return;
		}

		LoadPosition();
	}

	float m_lastPositionY;
	
	/// <summary>
	/// Rounds the transform to the nearest tile, so x 3.6 maps to column 4; a change of tile exits
	/// the old one before entering the new one.
	/// </summary>
	public override void LoadPosition ()
	{
		float x = m_transform.position.x;
		float y = m_transform.position.y;
		
		// Depth is recalculated only when the vertical position changes.
		if(m_lastPositionY != y)
		{
			SetDepth();
		}
		
		m_lastPositionY = y;
		
		Point2D point = new Point2D(Mathf.RoundToInt(x), Mathf.RoundToInt(y));
		if(m_position != point)
		{
			OnExitPosition(m_position);
			m_position = point;
			OnEnterPosition(point);
		}
	}
	
	public virtual void OnExitPosition(Point2D point)
	{
		MMapManager.Instance.ExitSpace(this, point);
	}

	/// <summary>
	/// Notifies the map and water managers before outside subscribers hear of the entry.
	/// </summary>
	public virtual void OnEnterPosition(Point2D point)
	{
		MMapManager.Instance.EnterSpace(this, point);
		MWaterManager.Instance.OnEnterUnit(this, point);

		if(m_onEnterPositionDelegate != null) m_onEnterPositionDelegate(point);
	}

	public virtual void OnEnterPlayer(MPlayer player)
	{
		Debug.Log("virtual OnEnterPlayer");
	}

	/// <summary>
	/// A null attack only shows a zero hit. Otherwise damage 10 with critical 0.3 against a roll of
	/// 0.2 is multiplied by m_criticalDamage 1.5 to 15; the value is truncated to int and HP never
	/// drops below 0.
	/// </summary>
	public void DecreaseHP(MAttack attack = null)
	{
		if(attack == null)
		{
			MTalkManager.Instance.ShowHitPoint(this, 0);
			return;
		}

		float demage = 0f;

		if(attack.m_maxDamage == true)
		{
			demage = m_hpMax;

		}
		else
		{
			demage = attack.GetDemage();
			if(attack.m_critical > MSettings.Random(0f, 1f))
			{
				Debug.LogWarning("크리티컬!!!");
				demage *= attack.m_criticalDamage;
			}
		} 
		MTalkManager.Instance.ShowHitPoint(this, (int)demage);
		m_hp -= (int)demage;
		if(m_hp < 0)
		{
			m_hp = 0;
		}
	}

	/// <summary>
	/// Death is decided from HP after the hit: at 0 the unit goes to Dead, otherwise to Damage,
	/// whose animation later restores the earlier state.
	/// </summary>
	public override void OnDamage (MAttack attack)
	{
		if(IsCanDamageState () == false)
		{
			return;
		}
		
		DecreaseHP(attack);

		if(m_hp <= 0)
		{
			SetState(State.Dead);
		}
		else
		{
			SetState(State.Damage);
		}
	}
	
	/// <summary>
	/// HP is capped at the maximum: 90 of 100 healed by 25 becomes 100.
	/// </summary>
	public virtual void OnHeal(int hp)
	{
		if(IsCanBuffState() == false)
		{
			return;
		}

		m_hp += hp;
		if(m_hp > m_hpMax)
		{
			m_hp = m_hpMax;
		}
	}
	
	public virtual void PlayAnimation(string clipName, OnMotionCompleteDelegate onMotionCompleteDelegate = null, float time = 0.0f)
	{
		Debug.Log("virtual PlayAnimation");
	}
	public virtual IEnumerator MotionCompleteDelegate(string clipName, OnMotionCompleteDelegate onMotionCompleteDelegate)
	{
		Debug.Log("virtual AnimationCompleteDelegate");
		yield return null;
	}
	public delegate void OnMotionCompleteDelegate();

	/// <summary>
	/// Returns whether a configured sound played, letting SetState fall back to a built-in effect.
	/// </summary>
	bool PlayStateSound(State state)
	{
		if(m_stateSoundDictionary.ContainsKey(state) == true)
		{
			SoundManager.Instance.PlaySound(m_stateSoundDictionary[state]);
			return true;
		}
		return false;
	}

	/// <summary>
	/// A unit still in None accepts only Init; any other request is logged and ignored.
	/// </summary>
	public virtual void SetState(State state)
	{
		if (m_currentState == State.None && state != State.Init)
		{
			Debug.LogWarning(GetType() + " , " + m_currentState + " 상태인데 " +  state + " 로 바꿔래서 썡깟어!!");
			return;
		}

		// The sound plays before the state changes; for Revival, Balloon_lock and Balloon_escape a
		// configured sound replaces the default effect.
		bool isPlaySound = PlayStateSound(state);

		m_beforeState = m_currentState;
		m_currentState = state;
		switch (state)
		{
			case (State.Init):
				break;

			case (State.Spawn):
				PlaySpawnAnimation();
				break;

			case (State.Revival):
				if(isPlaySound == false)
				{
					SoundManager.Instance.PlaySound("cha_ef_005");
				}
				PlayRevivalAnimation();
				break;

			case (State.Stand):
				PlayStandAnimation();
				break;

			case (State.Damage):
				PlayDamageAnimation();
				break;

			case (State.Move):
				PlayMoveAnimation();
				break;

			case (State.Sleep):
				PlaySleepAnimation();
				break;
			case (State.Attack):
				PlayAttackAnimation();
				break;
			case (State.Dead):
				PlayDeadAnimation();
				break;

			// Transforming stops AI, then OnFinishChange removes the unit once the Change clip
			// ends.
			case (State.Change):
				StopAI();
				PlayAnimation(m_motionStrings[(int)Motion.Change], OnFinishChange);
				break;

			case (State.Balloon_lock):
				if(isPlaySound == false)
				{
					SoundManager.Instance.PlaySound("cha_ef_003");
				}

				PlayBalloonLockAnimation();
				break;

			case (State.Balloon_escape):
				if(isPlaySound == false)
				{
					SoundManager.Instance.PlaySound("cha_ef_004");
				}

				break;
			case (State.GetOut):
				PlayGetOutAnimation();
				break;
			case (State.GetIn):
				PlayGetInAnimation();
				break;
		}

		// Listeners are told after the animation has been started.
		ChangeStateDelegate();
	}

	/// <summary>
	/// Stops AI and pathing before the death clip; OnFinishDead removes the unit when it ends.
	/// </summary>
	public virtual void PlayDeadAnimation()
	{
		StopAI();
		
		PlayAnimation(m_motionStrings[(int)Motion.Dead], OnFinishDead);
	}
	
	public virtual void PlayGetOutAnimation()
	{
	}

	public virtual void PlayGetInAnimation()
	{
	}
	
	public virtual void PlayBalloonLockAnimation()
	{
		StopAI();
		
		PlayAnimation(m_motionStrings[(int)Motion.Balloon_lock], OnFinishBalloonLock);
	}
	
	public virtual void PlaySpawnAnimation()
	{
		PlayAnimation(m_motionStrings[(int)Motion.Spawn], OnFinishSpawn);
	}
	
	public virtual void PlayDamageAnimation()
	{
		// The clip name is built from the facing, such as Shot_ followed by MDirection's motion
		// name; the next three methods use the same pattern.
		PlayAnimation(string.Format("Shot_{0}", PririRix.MDirection.GetMotionName(m_currentDirection)), OnFinishDamage);
	}
	
	public virtual void PlayStandAnimation()
	{
		PlayAnimation(string.Format("Stand_{0}", PririRix.MDirection.GetMotionName(m_currentDirection)), null);
	}
	
	public virtual void PlayRevivalAnimation()
	{
		PlayAnimation(m_motionStrings[(int)Motion.Revival], OnFinishRevival);
	}
	
	public virtual void PlayMoveAnimation()
	{
		PlayAnimation(string.Format("Move_{0}", PririRix.MDirection.GetMotionName(m_currentDirection)), null);
	}
	
	public virtual void PlaySleepAnimation()
	{
		PlayAnimation(string.Format("Stand_{0}", PririRix.MDirection.GetMotionName(m_currentDirection)), null);
	}
	
	public virtual void PlayAttackAnimation()
	{
		PlayAnimation(string.Format("Attack_{0}", PririRix.MDirection.GetMotionName(m_currentDirection)), null);
	}
	
	/// <summary>
	/// Spawned units become visible, stand and begin their AI only after the spawn clip finishes.
	/// </summary>
	public virtual void OnFinishSpawn()
	{
		SetVisible(true);
		SetState(State.Stand);
		StartAI();
	}

	/// <summary>
	/// Unlike OnFinishDead, this does not tell MScriptManager that the unit died.
	/// </summary>
	public virtual void OnFinishChange()
	{
		MUnitManager.Instance.RemoveUnit (this);
		SetAlive (false);
		m_gameObject.SetActive(false);
	}
	
	public virtual void OnFinishRevival()
	{
		SetState(State.Stand);
		StartAI();
	}
	
	/// <summary>
	/// Returns to the state saved when Damage began, such as Move or Stand.
	/// </summary>
	public virtual void OnFinishDamage()
	{
		SetState(m_beforeState);
	}
	
	public virtual void OnFinishDead()
	{
		MUnitManager.Instance.RemoveUnit (this);
		MScriptManager.Instance.ScriptDieComplete(this);
		SetAlive (false);
		m_gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Being locked in a balloon leads directly to death once its clip ends.
	/// </summary>
	public virtual void OnFinishBalloonLock()
	{
		SetState(State.Dead);
	}

	public virtual void OnFinishBalloonEscape ()
	{}


	/// <summary>
	/// A second call while flashing only resets the remaining time, so one coroutine runs at a
	/// time.
	/// </summary>
	public virtual void OnDamageEffect(float time = 1f)
	{
		if(m_isDamageEffect == true)
		{
			m_damageEffectDelay = time;
		}
		else
		{
			m_damageEffectDelay = time;
			StartCoroutine(DamageEffect());
		}
	}
	
	/// <summary>
	/// The colour alternates every 0.1 seconds, white for the first half of each 0.2-second cycle
	/// and red for the second, then settles on white.
	/// </summary>
	public virtual IEnumerator DamageEffect()
	{
		m_isDamageEffect = true;
		while(m_damageEffectDelay > 0.0f)
		{
			m_damageEffectDelay -= Time.deltaTime;
			if(Time.time % 0.2f < 0.1f)
			{
				SetColor(Color.white);
			}
			else
			{
				SetColor(Color.red);
			}
			yield return null;
		}
		SetColor(Color.white);
		m_isDamageEffect = false;
	}

	/// <summary>
	/// Resets the timer each call and starts the magenta flash only when none is running.
	/// </summary>
	public void OnBlueDevil(float time)
	{
		m_blueDevilTime = time;
		
		if(m_isBlueDevil == false)
		{
			StartCoroutine(BlueDevil());
		}
	}
	
	IEnumerator BlueDevil()
	{
		m_isBlueDevil = true;
		while(m_blueDevilTime > 0.0f)
		{
			m_blueDevilTime -= Time.deltaTime;
			if(Time.time % 0.2f < 0.1f)
			{
				SetColor(Color.white);
			}
			else
			{
				SetColor(Color.magenta);
			}
			yield return null;
		}
		SetColor(Color.white);
		m_isBlueDevil = false;
	}
	
	public void OnSleep(float time)
	{
		m_sleepTime = time;
		
		if(m_isSleep == false)
		{
			StartCoroutine(Sleep());
		}
	}
	
	/// <summary>
	/// Pauses any tween, shows emoticon 3 and enters Sleep until the timer expires, then hides it,
	/// stands and resumes the paused tween.
	/// </summary>
	IEnumerator Sleep()
	{
		m_isSleep = true;
		MovePause();
		Emoticon(3, 0.0f);
		SetState(State.Sleep);
		while(m_sleepTime > 0.0f)
		{
			m_sleepTime -= Time.deltaTime;
			yield return null;
		}
		
		Emoticon(3, -1.0f);
		
		SetState(State.Stand);
		MoveResume();
		m_isSleep = false;
	}
	
	/// <summary>
	/// Ignored while movement is blocked or a jump is running; the grid move is paused while only
	/// the visual child bounces.
	/// </summary>
	public override void Jump (float halfTime)
	{
		if(IsCanMoveState() == false)
		{
			return;
		}
		
		if(m_isJumping == true)
		{
			return;
		}
		m_isJumping = true;
		
		MovePause ();
		
		// Rises 0.8 relative to the current local position and ping-pongs back, so the whole jump
		// lasts twice halfTime.
		GoTweenConfig goTweenConfig = new GoTweenConfig()
			.localPosition(new Vector3(0, 0.8f), true)
			.setEaseType(GoEaseType.SineOut)
			.setIterations(2, GoLoopType.PingPong)
			.onComplete(OnJumpComplete);
		Go.to(m_visualObejctTransform, halfTime, goTweenConfig);
	}
	 
	/// <summary>
	/// Resumes the paused move only if the unit's state still allows moving.
	/// </summary>
	public override void OnJumpComplete(AbstractGoTween o = null)
	{
		m_isJumping = false;
		
		ResetVisualObject();
		
		if(IsCanMoveState() == true)
		{
			MoveResume();
		}
	}

	/// <summary>
	/// Direction comes from the local-position difference toward the other space.
	/// </summary>
	public PririRix.MDirection.Direction GetDirectionFromTarget(MSpace space)
	{
		return PririRix.MDirection.GetDirection(space.m_transform.localPosition - m_transform.localPosition);
	}

	public override void Move (Point2D point)
	{
		ForceMove(point, null);
	}

	/// <summary>
	/// Cancels the current move, any pending wait and forced mode, and empties the scratch lists;
	/// the move-complete callback is dropped, not called.
	/// </summary>
	public virtual void StopAI()
	{
		MoveStop();
		ClearStayCoroutine();

		m_canMoveTargets.Clear();
		m_canMoveDirections.Clear();
		m_canMovePoints.Clear();
		
		m_isForceMove = false;
	}
	

	public virtual void StartAI()
	{}

	public void Dead ()
	{}

	/// <summary>
	/// -1 restores the base speed; any other value is used as given.
	/// </summary>
	public virtual void SetMoveSpeed(float moveSpeed)
	{
		if(moveSpeed == -1)
		{
			m_moveSpeed = m_base_moveSpeed;
		}
		else
		{
			m_moveSpeed = moveSpeed;
		}
	}

	/// <summary>
	/// Exits the old tile before placing the unit and enters the new tile after, then tells
	/// MScriptManager the teleport finished.
	/// </summary>
	public override void Teleport (Point2D point)
	{
		OnExitPosition(m_position);
		ForceSetPosition(point);
		OnEnterPosition(point);

		MScriptManager.Instance.ScriptSpaceTeleportComplete(this);
	}

	public override void SetRange (List<Point2D> points)
	{
		m_forceMoveArea = points;
	}
	
	/// <summary>
	/// Stops the running AI before installing the new list so StartAI begins from a clean state.
	/// </summary>
	public void SetMoveAI (List<MapMoveAI> forceMoveAIList)
	{
		StopAI();
		m_forceMoveAIList = forceMoveAIList;
		StartAI();
	}

	public override void Die ()
	{
		SetState(State.Dead);
	}

	/// <summary>
	/// Besides stopping, forgets both the movement AI list and the allowed area.
	/// </summary>
	public virtual void RemoveAI()
	{
		StopAI();
		m_forceMoveAIList = null;
		m_forceMoveArea = null;
	}
	/// <summary>
	/// Sets both facing and m_lastDirection, so the next Straight move will not pick this
	/// direction's inverse.
	/// </summary>
	public virtual void Direction(PririRix.MDirection.Direction direction)
	{
		m_lastDirection = direction;
		m_currentDirection = direction;
	}

	public virtual void Recognize (MMonster.MonsterRecognizeType recognize)
	{
		Debug.Log("virtual Recognize");
	}
}
