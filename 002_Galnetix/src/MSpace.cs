/*
 * Base component for anything placed on the grid map. It keeps a grid cell in m_position, copies
 * it to the transform, and sets z from a per-type base depth plus ten times y. Init brings an
 * object live: it marks it alive, activates it, sets visibility to level one, resets its visual
 * child and collects its movement-layer colliders. Visibility is a counter, and every change goes
 * through SetVisible, which notifies m_onChangeVisible subscribers and then toggles
 * m_visualObject. Most event and action hooks are empty virtuals for subclasses, while moves end
 * in OnMoveComplete, which snaps the position again and reports to the script manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//에디터에 배치할 수 있는 모든 요소들을 상속받는곳.
public class MSpace : MonoBehaviour 
{
	public delegate void OnChangeVisible(bool isVisible);
	public delegate void OnMoveCompleteDelegate();
	[HideInInspector] public int m_deadExp;
	protected AbstractGoTween m_tween;
	[HideInInspector] public int m_itemTakenIndex;
	MEmoticon _emoticon;
	MSpeech _speech;
	protected bool m_isRecycle;

	public int m_base_hp;
	public float m_hpBuffGage;
	protected int _hpMax;
	public SpriteRenderer m_spriteRenderer;
	private float _depth;
	private GameObject _gameObject;
	private Transform _transform;
	public bool m_isCanEnterWater;
	[HideInInspector]public bool m_isCanGetIn;
    [HideInInspector] public Point2D m_position;
    /// <summary>
    /// active 체크를 쓰지 않기때문에 필요한 변수.
    /// </summary>
    [HideInInspector] public bool m_alive;

	private bool _isEnemy = true;
    public GameObject m_visualObject;
	private Transform _visualObejctTransform;
	public MCollider[] m_colliderForPathFinding;

	/// <summary>
	/// Offset of the HP bar from the speech position, putting the bar at (0.5, 1.0) above the
	/// transform origin.
	/// </summary>
	private Vector3 _HPBarPosition = new Vector3(0f, -0.5f, 0f);
	/// <summary>
	/// World position the visual child returns to at the end of the appear animation.
	/// </summary>
	private Vector3 m_basePosition;
	public event OnChangeVisible m_onChangeVisible;
	protected OnMoveCompleteDelegate m_onMoveCompleteDelegate;

	[HideInInspector]
	public virtual bool m_isEnemy{
		get{return _isEnemy;}
		set{this._isEnemy = value;}
	}
	public MEmoticon m_emoticon{
		get{return _emoticon;}
		set
		{
			if(_emoticon != null)
			{

			}
			_emoticon = value;
		}
	}
	public MSpeech m_speech{
		get{return _speech;}
		// Replacing the speech, even with null, recycles the previous one first.
		set{if(_speech != null){_speech.Recycle();} _speech = value;} 
	}
	public bool m_isQuest{get; protected set;}
	public int m_visibleLevel{get; protected set;}
	//스크립트에서 사용. 몬스터를 잡았을때
	public int m_id{get; protected set;}
	public int m_group{get; protected set;}
	public int m_index{get; protected set;}
	public int m_spaceID{get; protected set;}
	public bool m_isUnique{get; protected set;}
	/// <summary>
	/// Adds the buff share rounded up: base 100 with a 0.15 buff gives 100 + 15 = 115, and with
	/// 0.101 gives 100 + ceil(10.1) = 111.
	/// </summary>
	public int m_hpMax{get{return _hpMax + Mathf.CeilToInt(_hpMax*m_hpBuffGage);}}
	public int m_hp{get; set;}
    public float m_depth
	{
		get
		{
			// Zero means no depth has been chosen yet, so the base depth is picked once from the
			// concrete type and cached; a value set through the setter is kept unless it is zero.
			if(_depth == 0f)
			{
				if(this is MTile)
				{
					_depth = MSettings.Depth_Tile;
				}
				else if(this is MBlock)
				{
					_depth = MSettings.Depth_Block;
				}
				else if(this is MWall)
				{
					_depth = MSettings.Depth_Wall;
				}
				else if(this is MObject)
				{
					_depth = MSettings.Depth_Object;
				}
				else if(this is MMonster)
				{
					_depth = MSettings.Depth_Monster;
				}
				else if(this is MMiddleBoss)
				{
					_depth = MSettings.Depth_Monster;
				}
				else if(this is MBoss)
				{
					_depth = MSettings.Depth_Monster;
				}
				else if(this is MNpc)
				{
					_depth = MSettings.Depth_Npc;
				}
				else if(this is MPlayer)
				{
					_depth = MSettings.Depth_Player;
				}
				else if(this is MPet)
				{
					_depth = MSettings.Depth_Player;
				}
				else if(this is MBubble)
				{
					_depth = MSettings.Depth_Bubble;
				}
				else if(this is MItem)
				{
					_depth = MSettings.Depth_Item;
				}
			}  
			return _depth;
		}
		set{this._depth = value;}
	}
	public GameObject m_gameObject
	{
		get
		{
			if(_gameObject == null)
			{
				_gameObject = gameObject;
			}
			return _gameObject;
		}
	}
	public Transform m_transform
	{
		get
		{
			if(_transform == null)
			{
				_transform = transform;
			}
			return _transform;
		}
	}
	public virtual Vector3 m_speechPosition
	{
		get
		{
			// The HP bar and hit point positions are derived from this offset, so an override
			// moves all three together.
			return m_transform.position + new Vector3(0.5f, 1.5f, 0f);
		}
	}
	public Vector3 m_HPBarPosition
	{
		get{return m_speechPosition + _HPBarPosition;}
	}
	public virtual Vector3 m_hitPointPosition
	{
		get
		{
			return m_speechPosition + new Vector3(0f, -1f, 0f);
		}
	}
	public Transform m_visualObejctTransform
	{
		get
		{
			if(_visualObejctTransform == null)
			{
				_visualObejctTransform = m_visualObject.transform;
			}
			return _visualObejctTransform;
		}
	}
	public virtual void UIClear()
	{
		// Coroutines are stopped only while the object is active in the hierarchy; visibility
		// subscribers are cleared in either case.
		if(m_gameObject.activeInHierarchy)
		{
			StopAllCoroutines();
		}

        m_onChangeVisible = null;
	}

	public virtual void Load()
	{

	}

	public virtual void Init()
	{
		// GetComponentsInChildren skips inactive objects, so the object, and through visibility
		// level one its visual child, are activated before SetColliderType collects the colliders
		// under them.
		SetAlive(true);
		m_gameObject.SetActive(true);
		SetVisibleLevel(1);
		ResetVisualObject();
		SetColliderType();
	}

	public virtual void Recycle()
	{
		m_isRecycle = true;
	}

	public void StartAppearAni()
	{
		// The appear animation only plays while the game is in the Init state.
		if(MGameManager.Instance.m_gameState != MGameManager.GameState.Init)
		{
			return;
		}
		// Lowers visibility by one so the object stays hidden for the 0.25 s before Appear, then
		// lifts the visual one unit; Appear is called by name through Invoke, so renaming it
		// breaks the call.
		AddVisibleLevel(-1);
		m_basePosition = m_visualObject.transform.position;
		m_visualObject.transform.position += new Vector3(0f, 1f, 0f);
		Invoke("Appear", 0.25f);
	}

	void Appear()
	{
		float time = 0.7f;
		AddVisibleLevel(1);				
		// Tweens the visual back down to its stored base position with a back-out ease while alpha
		// fades in over the same 0.7 s.
		m_tween = Go.to(m_visualObject.transform, time, new GoTweenConfig().position(m_basePosition, false).setEaseType(GoEaseType.BackOut));
		StartCoroutine(FadeInAlpha(0.7f));
	}

	IEnumerator FadeInAlpha(float time)
	{
		float totalTime = time;
		// Alpha rises by 1/time per second, so time 0.7 gives about 1.43 per second; when the time
		// runs out the loop forces opaque white, which also covers any overshoot from the last
		// frame.
		float speed = 1f / time;
		Color color = new Color(1f, 1f, 1f, 0f);
		while(true)
		{
			if(totalTime <= 0f)
			{
				SetColor(Color.white);
				yield break;
			}
			totalTime -= Time.deltaTime;
			color.a += speed * Time.deltaTime;
			SetColor(color);
			yield return null;
		}
	}

	public virtual void SetColor(Color color)
	{
		if(m_spriteRenderer != null)
		{
			m_spriteRenderer.color = color;
		}
	}

	public virtual void SetAlive(bool value)
	{
		m_alive = value;
	}

	public void SetColliderType()
	{
		// Only Collider2D objects on the movement layer are wrapped for path finding; no colliders
		// at all gives null, while colliders only on other layers give an empty array.
		Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
		if(colliders == null || colliders.Length == 0)
		{
			m_colliderForPathFinding = null;
		}
		else
		{
			List<Collider2D> tempCollider = new List<Collider2D>();
			for(int i = 0; i < colliders.Length; i ++)
			{
				Collider2D col = colliders[i];
				if(col.gameObject.layer == MSettings.Layer_Move)
				{
					tempCollider.Add(col);
				}
			}
			m_colliderForPathFinding = new MCollider[tempCollider.Count];
			for(int i = 0; i < tempCollider.Count; i ++)
			{
				m_colliderForPathFinding[i] = new MCollider(tempCollider[i]);
			}
		}
	}

	public void SetDepth()
	{
		Vector3 pos = m_transform.position;
		// z = base depth + 10·y, so within one type's depth band objects higher on the map get a
		// larger z; y = 3 adds 30.
		pos.z = m_depth + (pos.y * 10f);
		m_transform.position = pos;
	}
	
	/// <summary>
	/// 몬별별 채집 세팅 및 채취물들의 고유여부 판정
	/// </summary>
	public void SetUnique(bool isUnique)
	{
		m_isUnique = isUnique;
	}

	public void SetData(int id, int group, int index)
	{
		m_id = id;
		m_group = group;
		m_index = index;
	}

	public void SetSpaceID(int spaceID)
	{
		m_spaceID = spaceID;
		// Setting the id also registers this object with the game manager.
		MGameManager.Instance.AddSpace(this);
	}

	public virtual void LoadPosition()
	{
		ResetVisualObject();
		Vector3 pos = m_transform.position;
		// Snaps the current world position to the nearest cell, so (2.6, -0.4) becomes (3, 0);
		// Mathf.RoundToInt rounds .5 to the even number, so 2.5 gives 2.
		SetPosition(new Point2D(Mathf.RoundToInt(pos.x),Mathf.RoundToInt(pos.y)));
	}

	public virtual void ResetVisualObject()
	{
		
	}

	public void ForceSetDepth(int y)
	{
		Vector3 pos = m_transform.position;
		// Uses the given row instead of the transform's y, so depth can be set for a row the
		// object is not on yet.
		pos.z = m_depth + (y * 10);
		m_transform.position = pos;
	}
	
	public void ForceAddPosition(int x, int y)
	{
		// Shifts the cell and the transform together without calling OnMoveComplete, so scripts
		// are not told about this move.
		m_position += new Point2D(x, y);
		m_transform.position = new Vector3(m_position.X, m_position.Y, 0f);
		SetDepth();
	}
	
	public void ForceSetPosition(Point2D point)
	{
		m_position = point;
		m_transform.position = new Vector3(m_position.X, m_position.Y, 0f);
		// Unlike SetPosition, this ends in OnMoveComplete, which snaps the position again, sets
		// depth and notifies the script manager.
		OnMoveComplete();
	}

	public virtual void Move(Point2D point)
	{
		Debug.Log("Move명령은 유닛타입에만 됩니다. : " + GetType() + " point : " + point);
	}
	
	public void SetPosition(int x, int y)
	{
		m_position = new Point2D(x, y);
		m_transform.position = new Vector3(m_position.X, m_position.Y, 0f);
		SetDepth();
	}
	
	public void SetPosition(Vector3 position)
	{
		// Moves only the transform; m_position keeps its old cell until something such as
		// LoadPosition reads it again.
		m_transform.position = position;
		SetDepth();
	}

	public void SetPosition(Point2D point)
	{
		m_position = point;
		m_transform.position = new Vector3(m_position.X, m_position.Y, 0f);
		SetDepth();
	}

	// 나올때, 화살싸였을때, 팅길때 채집 타입에따라 쉐이크 모션이 나옴.
    //[옵션] 고통스러워보이기위함. 
	public void Shake()
	{
		float time = 0.3f;
        // Runs a 0.3 s horizontal shake of the visual child; on completion ResetVisualObject lets
        // subclasses restore its resting state.
        m_tween = Go.to(m_visualObejctTransform, time, new GoTweenConfig().shake(new Vector3(0.2f,0f,0f), GoShakeType.CameraShake, 1, false).onComplete(OnShakeComplete));
	}
	
	public void OnShakeComplete(AbstractGoTween o = null)
	{
		ResetVisualObject();
	}
    #region 스프라이트 관련 함수
    public void SetSprite(Sprite sprite)
	{
		m_spriteRenderer.sprite = sprite;
	}
	
	public virtual void OnEnterWater()
	{
		
	}
	
	public virtual void OnDamage(MAttack attack)
	{
		// Base damage handling only forwards to OnEnterWater, which is empty here.
		OnEnterWater();
	}
	#endregion

	public virtual void OnEnter(Object obj)
	{
		
	}
	
	public virtual void OnExit(Object obj)
	{
		
	}
	
	public virtual void OnEnterAction(Object obj)
	{
		
	}
	
	public virtual void OnExitAction(Object obj)
	{
		
	}
	
	public virtual void OnEnterSpace(MSpace obj, Point2D point)
	{
		
	}
	
	public virtual void OnExitSpace(MSpace obj, Point2D point)
	{
		
	}
	
	public virtual void OnScriptSpawnComplete()
	{
		
	}
	
	public virtual void OnScriptSpawnNonAniComplete()
	{
		
	}
	
	#region Die/Action/MoveComplete
	public virtual void Die()
	{
		Debug.Log("virtual Die");
	}

	//move를 하고 도착했을시 이곳에서 처리.
	public virtual void OnMoveComplete()
	{
        // Reads the cell from the transform again before the script manager is notified, so
        // scripts see the arrival cell.
        LoadPosition();
		MScriptManager.Instance.ScriptSpaceMoveComplete(this);
	}
	
	public virtual void Action()
	{
		Debug.Log("virtual OnAction" + GetType() + " , id : " + m_id + " , group : " + m_group + " , index : " + m_index);
	}
	#endregion

	#region SetActive
	public void SetVisibleLevel(int value)
	{
		m_visibleLevel = value;
		// Visible only above zero: from level 1, AddVisibleLevel(-1) hides the object and a later
		// +1 shows it again, while level 2 stays visible after a single -1.
		bool isActive = m_visibleLevel > 0 ? true : false;
		SetVisible(isActive);
	}

	public void AddVisibleLevel(int value)
	{
		m_visibleLevel += value;
		if(m_visibleLevel > 0)
		{
			SetVisible(true);
		}
		else
		{
			SetVisible(false);
		}
	}

	protected void OnChangeVisibleDelegate(bool value)
	{  
        if(m_onChangeVisible != null)
		{
			m_onChangeVisible(value);
		}
	}
	
	protected virtual void SetVisible(bool value)
	{
		OnChangeVisibleDelegate(value);
		// Subscribers are notified before the visual child is toggled.
		m_visualObject.SetActive(value);
	}
	#endregion

	public bool IsHere(int x, int y)
	{
		if(x != m_position.X)
		{
			return false;
		}
		if(y != m_position.Y)
		{
			return false;
		}
		return true;
	}
	
	public virtual bool IsHere(Point2D point)
	{
		// Compares with the stored cell, not the transform, so a move made through
		// SetPosition(Vector3) does not show up here.
		if(point != m_position)
		{
			return false;
		}
		return true;
	}

	public virtual int GetExp()
	{
		return 0;
	}

	public void SetQuest(bool value)
	{
		m_isQuest = value;
	}

	public virtual void SetRange(List<Point2D> points)
	{
	}

	public virtual void Teleport(Point2D point)
	{
		Debug.Log("virtual Teleport : " + GetType());
	}

	public void Speech(int textID, float time)
	{
		MTalkManager.Instance.MakeSpeech(this, textID, time);
	}
	
	public void Emoticon(int emoticonID, float time)
	{
		MTalkManager.Instance.MakeEmoticon(this, emoticonID, time);
	}

	public virtual void Jump(float halfTime)
	{
		GoTweenConfig config = new GoTweenConfig()
		.localPosition(new Vector3(0f, 0.8f, 0f), true)
		.setEaseType(GoEaseType.QuadOut)
		.setIterations(2, GoLoopType.PingPong)
		.onComplete(OnJumpComplete);
		// Moves the visual up 0.8 units from its current local position and back again in two
		// ping-pong iterations, so the whole jump takes twice halfTime.
		Go.to(m_visualObejctTransform, halfTime, config);
	}

	public virtual void OnJumpComplete(AbstractGoTween o = null)
	{
		ResetVisualObject();
	}

	public void SetTakenEffect(int index)
	{
		m_itemTakenIndex = index;
	}
}
