/*
 * Drives a grid-based bubble that bursts on a timer, can be pushed to slide tile by tile or thrown
 * in tweened hops, and on bursting asks MBubbleManager to spawn water. MakeBubble stores the burst
 * callback and hides the bubble, and Init shows it, schedules the timed burst and registers it
 * with the manager. Push and throw both pull the bubble off the map, cancel the timer, and end in
 * OnEndPush or OnEndThrow, which put it back and restart the timer, or in Burst. A server-reported
 * landing tile in m_isHaveArrivePoint and m_arrivePoint is shared by both movement paths and
 * overrides where they would stop on their own. Burst always goes through OnEndUse, which hides
 * the bubble, marks it dead and fires the stored callback.
 */
using UnityEngine;
using System.Collections;

public class MBubble : MSpace
{
	public MWater.WaterType m_waterType;
	public BurstType m_currentBurstType = BurstType.Normal;

	public enum BurstType
	{
		Normal,
		NinePoint
	}

	public delegate void OnBurstDelegate( MBubble bubble );
	private OnBurstDelegate m_onBurstDelegate;
	public GameObject m_shadow;

	private PririRix.MDirection.Direction m_lastMoveDirection = PririRix.MDirection.Direction.None;

	/// <summary>
	/// Seconds from scheduling until the timed Burst fires. StartInvokeBurst restarts the full span
	/// each time it runs.
	/// </summary>
	private float m_burstTime = 2.5f;
	/// <summary>
	/// Slide speed in world units per second, used only by PushMove.
	/// </summary>
	private float m_moveSpeed = 18.0f;

	public int m_bubbleID{ get; private set; }
	public int m_power{ get; private set; }
	public MAttack m_attack{ get; private set; }
	public float m_critical{ get; private set; }
	public bool m_isShoting{ get; private set; }
	public bool m_isMoving{ get; private set; }

	/// <summary>
	/// Per-hop duration unit that OnReadyThrow copies into m_throwTime at the start of each throw.
	/// </summary>
	private float m_baseThrowTime = 0.1f;
	/// <summary>
	/// Changed during OnThrow (0.1 for the first stage, then 0.14), so later ArrivedFail hops use
	/// 0.14 s until the next OnReadyThrow.
	/// </summary>
	private float m_throwTime = 0.0f;

	public Collider2D m_moveCollider;


	public GameObject m_timerItem;

	public bool isLoad = false;

	void Awake ()
	{
        // The renderer array is taken once here, so SetAlpha only tints renderers that were
        // children at Awake.
        m_spriteRenderers = m_transform.GetComponentsInChildren<SpriteRenderer>();
	}

	#region Make, Set
	/// <summary>
	/// Returns the same instance so the caller can chain it. The bubble stays hidden until Init
	/// shows it.
	/// </summary>
	public MBubble MakeBubble( OnBurstDelegate onBurstDelegate )
	{
		m_onBurstDelegate = onBurstDelegate;

		SetVisible( false );

		return this;
	}

	public void SetAttack( MAttack attack )
	{
		m_attack = attack;
	}

	public void SetPower( int power )
	{
		m_power = power;
	}

	public void SetTimerItem( bool value )
	{
		m_timerItem.SetActive( value );
	}

	#endregion

    #region override

    public override void Init ()
    {
        // Base setup runs first, then the bubble is shown, its timer is started and it is
        // registered with the manager, in that order.
        base.Init();

        SetVisible( true );
        m_isMoving = false;

        m_moveCollider.enabled = true;
        StartInvokeBurst();

        MBubbleManager.Instance.AddBubble( this );

        SoundManager.Instance.PlaySound( "battle_ef_001" );
    }

    #region SpriteRenderer

    private SpriteRenderer[] m_spriteRenderers;
    private float m_currentAlpha = 1.0f;
    /// <summary>
    /// Skips the work when the alpha is unchanged. Otherwise every cached renderer gets pure white
    /// with the new alpha, which replaces any tint they had.
    /// </summary>
    public void SetAlpha( float alpha )
    {
        if( m_currentAlpha != alpha )
        {
            m_currentAlpha = alpha;

            Color c = Color.white;
            c.a = m_currentAlpha;

            for( int i = 0; i < m_spriteRenderers.Length; ++i )
            {
                m_spriteRenderers[i].color = c;
            }
        }
    }

    #endregion


    public void SetBurstType( BurstType burstType )
    {
        m_currentBurstType = burstType;
    }

    #region OnUse

	/// <summary>
	/// Burst is also scheduled by name through Invoke("Burst"), so renaming it stops the timer from
	/// working. A bubble caught mid-move with a known landing tile is snapped there first, so the
	/// burst happens on that tile.
	/// </summary>
	public void Burst()
    {
        if( m_isMoving && m_isHaveArrivePoint )
        {
            ForceSetPosition( m_arrivePoint );
        }

        OnEndUse();

		MBubbleManager.Instance.BurstBubble( this );
	}

    public void OnTimerBurst()
    {
        Burst();
    }

    /// <summary>
    /// The pending timer is always cancelled. The rest runs only while alive, so a second call on a
    /// dead bubble does not hide it again or fire the callback again.
    /// </summary>
    public void OnEndUse()
    {
        CancleInvokeBurst();

        if( !m_alive )
        {
            return;
        }

        SetVisible( false );
        SetAlive( false );
        m_moveCollider.enabled = false;
        LoadPosition();

        StopAllCoroutines();

        if( m_onBurstDelegate != null )
        {
            m_onBurstDelegate( this );
        }
    }

	#endregion

    #endregion

    #region Push

    /// <summary>
    /// Reports whether a slide one tile in direction may start or continue. It is false while
    /// moving, when the map blocks that direction, when isCheckMonster is set and a monster or
    /// character shares the current tile, or when a character stands on the next tile.
    /// </summary>
    public bool IsCanPush( PririRix.MDirection.Direction direction, bool isCheckMonster )
    {
        if( m_isMoving )
        {
            return false;
        }

        if( !MMapManager.Instance.IsCanMoveDirection( m_position, direction ) )
        {
            return false;
        }

        if( isCheckMonster )
        {
            var monstercols = MMapManager.Instance.GetCollider( m_position, MSettings.Shift_Layer_Monster | MSettings.Shift_Layer_Character );
            if( monstercols != null && monstercols.Length > 0 )
            {
                return false;
            }
        }

        var cols = MMapManager.Instance.GetCollider( m_position, direction, MSettings.Shift_Layer_Character );
        if( cols != null && cols.Length > 0 )
        {
            return false;
        }

        return true;
    }

    private void ResetTime()
    {
        CancleInvokeBurst();
    }

    /// <summary>
    /// Applies a push reported from the network. The owner snaps or redirects the bubble to match
    /// arrivePoint, while other clients only start a slide when idle and ignore reports that arrive
    /// mid-move.
    /// </summary>
    public void OnPushServer( MPlayer player, PririRix.MDirection.Direction direction, Point2D startPoint, Point2D arrivePoint )
    {
        // If the bubble is already resting on the reported tile, there is nothing to sync.
        if( !m_isMoving && m_position == arrivePoint )
        {
            return;
        }

        if( MGameManager.Instance.IsOwner( player ) )//방장
        {
            // Already sliding, so only the landing tile is recorded and IsCheckArrived stops the
            // slide there.
            if( m_isMoving )
            {
                m_isHaveArrivePoint = true;
                m_arrivePoint = arrivePoint;
            }
            else if( m_position == startPoint )
            {
                m_isHaveArrivePoint = true;
                m_arrivePoint = arrivePoint;
                OnPush( direction, false, false );
            }
            else if( m_position != arrivePoint )
            {
                MBubbleManager.Instance.MoveBubble( this, arrivePoint );
                ForceSetPosition( arrivePoint );
            }
        }
        else
        {
            if( !m_isMoving )
            {
                m_isHaveArrivePoint = true;
                m_arrivePoint = arrivePoint;
                OnPush( direction, false, false );
            }
        }
    }

    public void OnPush( PririRix.MDirection.Direction direction, bool isArrivedBurst = false, bool isCheckMonster = false )
    {
        StartCoroutine( PushMove( direction, isArrivedBurst, isCheckMonster ) );
    }

    /// <summary>
    /// Slides the bubble until IsCheckArrived says to stop. m_position always holds the tile being
    /// entered, not the tile being left, which is why it is advanced one tile before the transform
    /// starts moving.
    /// </summary>
    private IEnumerator PushMove( PririRix.MDirection.Direction direction, bool isArrivedBurst, bool isCheckMonster )
    {
        SoundManager.Instance.PlaySound( "cha_ef_001" );

        CancleInvokeBurst();
        m_moveCollider.enabled = false;
        m_isMoving = true;
        m_lastMoveDirection = direction;

        // Taken off the bubble map for the whole slide. OnEndPush puts it back.
        MBubbleManager.Instance.RemoveMap( this );
        m_position = m_position + m_lastMoveDirection;

        Vector2 directionVector = PririRix.MDirection.GetVector( direction );

        // Frame time is spent in fixed 0.0167 s sub-steps, each moving 18 × 0.0167 ≈ 0.30 units,
        // and the remainder is applied after. For a 0.04 s frame, two sub-steps run and leave
        // 0.0066 s, which moves about 0.12 units.
        while( true )
        {
            float deltaTime = Time.deltaTime;
            while( deltaTime > 0.0167f )
            {
                deltaTime -= 0.0167f;

                Vector2 pos = directionVector * m_moveSpeed * 0.0167f;
                Vector2 nextPosition = (Vector2)m_transform.position + pos;
                // Once the next step would reach the target tile, the arrival check runs before
                // the move. On a stop the coroutine ends without applying that step.
                if( IsCanCheckArrived( nextPosition ) )
                {
                    if( IsCheckArrived( isArrivedBurst, isCheckMonster ) )
                    {
                        m_isHaveArrivePoint = false;
                        yield break;
                    }

                    // Continuing means leaving the tile just reached on the map and targeting the
                    // next one. m_isMoving is set back to true because IsCheckArrived cleared it.
                    MMapManager.Instance.OnExitBubble( this, m_position );
                    m_isMoving = true;
                    m_position = m_position + m_lastMoveDirection;
                }

                m_transform.Translate( (Vector3)pos );
            }

            Vector2 remainPos = directionVector * m_moveSpeed * deltaTime;
            Vector2 remainNextPosition = (Vector2)m_transform.position + remainPos;
            if( IsCanCheckArrived( remainNextPosition ) )
            {
                if( IsCheckArrived( isArrivedBurst, isCheckMonster ) )
                {
                    m_isHaveArrivePoint = false;
                    yield break;
                }

                MMapManager.Instance.OnExitBubble( this, m_position );
                m_isMoving = true;
                m_position = m_position + m_lastMoveDirection;
            }

            m_transform.Translate( (Vector3)remainPos );

            yield return null;
        }
    }

    /// <summary>
    /// Compares the world coordinate directly with the target tile's integer coordinate on the axis
    /// of travel. Moving right toward X = 5, a next x of 5.1 counts as reached and 4.9 does not.
    /// With no direction set it never reports arrival.
    /// </summary>
    private bool IsCanCheckArrived( Vector2 nextPosition )
    {
        switch( m_lastMoveDirection )
        {
        case PririRix.MDirection.Direction.Right:
            if( nextPosition.x >= m_position.X )
            {
                return true;
            }
            return false;
        case PririRix.MDirection.Direction.Left:
            if( nextPosition.x <= m_position.X )
            {
                return true;
            }
            return false;
        case PririRix.MDirection.Direction.Up:
            if( nextPosition.y >= m_position.Y )
            {
                return true;
            }
            return false;
        case PririRix.MDirection.Direction.Down:
            if( nextPosition.y <= m_position.Y )
            {
                return true;
            }
            return false;
        default:
            return false;
        }
    }

    /// <summary>
    /// Runs when the target tile is reached and returns true to end the slide. m_isMoving is
    /// cleared first because IsCanPush refuses while moving, and the bubble is entered on the map
    /// tile before any stop decision.
    /// </summary>
    private bool IsCheckArrived( bool isArrivedBurst, bool isCheckMonster )
    {
        m_isMoving = false;
        SetDepth( );
        MMapManager.Instance.OnEnterBubble( this, m_position );

        // A bubble that died during the slide just ends the coroutine without further landing
        // steps.
        if( !m_alive )
        {
            return true;
        }

        if( m_isHaveArrivePoint )
        {
            if( m_position == m_arrivePoint )
            {
                LoadPosition();

                if( isArrivedBurst )
                {
                    Burst();
                }
                else
                {
                    OnEndPush();
                }
                
                return true;
            }
            else if( PririRix.MDirection.GetDirection( m_arrivePoint - m_position ) != m_lastMoveDirection )
            {
                ForceSetPosition( m_arrivePoint );
                LoadPosition();

                if( isArrivedBurst )
                {
                    Burst();
                }
                else{
                    OnEndPush();
                }

                return true;
            }
        }
        else if( !IsCanPush( m_lastMoveDirection, isCheckMonster ) )
        {
            LoadPosition();

            if( isArrivedBurst )
            {
                Burst();
            }
            else
            {
                OnEndPush();
            }
            
            return true;
        }

        return false;
    }

    /// <summary>
    /// Re-enables the collider, exits the current map tile, re-adds the bubble to the manager's map
    /// and restarts the burst timer.
    /// </summary>
    public void OnEndPush()
    {
        m_moveCollider.enabled = true;
        MMapManager.Instance.OnExitBubble( this, m_position );
        MBubbleManager.Instance.AddMap( this );
        StartInvokeBurst();
    }

    /// <summary>
    /// Shifts one tile instantly through the manager, with no slide or timer change.
    /// </summary>
    public void ForceMoveBubble( PririRix.MDirection.Direction direction )
    {
        Point2D point = m_position + direction;
        MBubbleManager.Instance.MoveBubble( this, point );
        ForceSetPosition( point );
    }

    #endregion

    #region Throw

    /// <summary>
    /// Server-reported landing tile shared by push and throw. Each movement path clears the flag
    /// when it lands.
    /// </summary>
    private bool m_isHaveArrivePoint = false;
    private Point2D m_arrivePoint = Point2D.zero;
    /// <summary>
    /// Applies a throw reported from the network. A secondary report only corrects the landing
    /// tile, by recording it while moving or jumping there when idle. A primary report always
    /// records it and starts the throw if idle.
    /// </summary>
    public void OnThrowServer( PririRix.MDirection.Direction direction, float delay, bool isArriveBurst, Point2D arrivePoint, bool secondary )
    {
        if( secondary )
        {
            if( m_isMoving )
            {
                m_isHaveArrivePoint = true;
                m_arrivePoint = arrivePoint;
            }
            else if( m_position != arrivePoint )
            {
                MBubbleManager.Instance.MoveBubble( this, arrivePoint );
                ForceSetPosition( arrivePoint );
            }
        }
        else
        {
            m_isHaveArrivePoint = true;
            m_arrivePoint = arrivePoint;

            if( !m_isMoving )
            {
                OnThrow( direction, delay, isArriveBurst );
            }
        }

    }

    /// <summary>
    /// Lobs the bubble to targetPoint in delay seconds, ignoring the call while moving. The
    /// target's X and Y are used as world coordinates and z is kept from OnReadyThrow.
    /// </summary>
    public void OnThrowCanon( Point2D targetPoint, float delay, float height, bool isArrivedBurst )
    {
        if( m_isMoving )
        {
            return;
        }

        SoundManager.Instance.PlaySound( "cha_ef_006" );
        OnReadyThrow();

        Vector3 endPos = m_transform.position;
        endPos.x = targetPoint.X;
        endPos.y = targetPoint.Y;
        m_tween = Go.to( m_transform, delay,
                         new GoTweenConfig()
                         .position( endPos )
                         .setEaseType( GoEaseType.Linear )
                         .onComplete( TrowCanonComplete ) );
        Vector3 startLocalPos = m_visualObject.transform.localPosition;
        startLocalPos.y = startLocalPos.y + height;
        // The visual child rises by height over half the delay and PingPongs back for the other
        // half, so the arc peaks mid-flight while the root moves linearly.
        Go.to( m_visualObject.transform, delay * 0.5f,
               new GoTweenConfig()
               .localPosition( startLocalPos )
               .setEaseType( GoEaseType.SineOut )
               .setIterations( 2, GoLoopType.PingPong )
               .onComplete( TrowCanonComplete ) );

        StartCoroutine( ThrowCanon( targetPoint, delay, height, isArrivedBurst ) );
    }

    /// <summary>
    /// Landing is timed by this wait, not by the tweens, and ends with the bubble placed on
    /// targetPoint before it bursts or rests.
    /// </summary>
    private IEnumerator ThrowCanon( Point2D targetPoint, float delay, float height, bool isArrivedBurst )
    {
        yield return new WaitForSeconds( delay );

        ForceSetPosition( targetPoint );

        if( isArrivedBurst )
        {
            Burst();
        }
        else
        {
            OnEndThrow( );
        }
    }

    private void TrowCanonComplete( AbstractGoTween o = null )
    {

    }

	/// <summary>
	/// Throws the bubble five tiles in direction, ignoring the call while moving. Two tween flows
	/// are built here, and Throw adds the last hop, whose completion lands the bubble. With
	/// m_throwTime at 0.1 and a delay of d, stage one moves three tiles from d for 0.3 s, stage two
	/// moves one tile from d+0.3 for 0.14 s, and the final hop moves one tile from d+0.44.
	/// </summary>
	public void OnThrow( PririRix.MDirection.Direction direction, float delay, bool isArrivedBurst )
	{
        if( m_isMoving )
        {
            return;
        }

        SoundManager.Instance.PlaySound( "cha_ef_006" );
		OnReadyThrow( );
		m_lastMoveDirection = direction;
		
		float totalTime = delay;
		float scaleTime = 3.0f;
		float scaleSize = 0.15f;
		float verticalAngle = 0.8f;
		
		Vector2 dir = PririRix.MDirection.GetVector( direction );
		// Depth argument is dir.y times the stage's tile count, for example 3 then 1 for Up, -3
		// then -1 for Down and 0 for horizontal throws.
		ForceSetDepth( (int)( dir.y * scaleTime ) );
		// Vertical throws fake height by growing the visual child by scaleSize and shrinking it
		// back, since raising it would look like extra travel on that axis.
		if( PririRix.MDirection.IsVertical( direction ) )
		{
			GoTweenConfig upScale = new GoTweenConfig()
				.setEaseType( GoEaseType.SineOut )
				.scale( new Vector3( scaleSize, scaleSize, 0 ), true );
			
			GoTweenConfig downScale = new GoTweenConfig()
				.setEaseType( GoEaseType.SineIn )
				.scale( new Vector3( -scaleSize, -scaleSize, 0 ), true );
			
			GoTweenConfig positionConfig = new GoTweenConfig()
				.setEaseType( GoEaseType.Linear )
				.localPosition( new Vector3( 0, dir.y * scaleTime, 0 ), true );
			
			var flowUpsizeDown = new GoTweenFlow( new GoTweenCollectionConfig() );
			var upscaleTween = new GoTween( m_visualObejctTransform, scaleTime * m_throwTime * 0.5f, upScale );
			flowUpsizeDown.insert( totalTime, upscaleTween );
			var downscaleTween = new GoTween( m_visualObejctTransform, scaleTime * m_throwTime * 0.5f, downScale );
			flowUpsizeDown.insert( totalTime + scaleTime * m_throwTime * 0.5f, downscaleTween );
			var positionTween = new GoTween( m_transform, scaleTime * m_throwTime, positionConfig );
			flowUpsizeDown.insert( totalTime, positionTween );
			
			// Each flow is stored in m_tween, so after OnThrow returns only the last one built is
			// referenced there, though all of them keep playing.
			m_tween = flowUpsizeDown;
			m_tween.play();
		}
		// Horizontal throws lift the visual child by verticalAngle and drop it back while the root
		// moves along x. Both offsets are relative, so the child ends where it started.
		if( PririRix.MDirection.IsHorizontal( direction ) )
		{
			GoTweenConfig upConfig = new GoTweenConfig()
				.setEaseType( GoEaseType.SineOut )
				.localPosition( new Vector3( 0, verticalAngle, 0 ), true );
			
			GoTweenConfig downConfig = new GoTweenConfig()
				.setEaseType( GoEaseType.SineIn )
				.localPosition( new Vector3( 0, -verticalAngle, 0 ), true );
			
			GoTweenConfig positionConfig = new GoTweenConfig()
				.setEaseType( GoEaseType.Linear )
				.localPosition( new Vector3( dir.x * scaleTime, 0, 0 ), true );
			
			var flowUpDown = new GoTweenFlow( new GoTweenCollectionConfig() );
			var upTween = new GoTween( m_visualObejctTransform, scaleTime * m_throwTime * 0.5f, upConfig );
			flowUpDown.insert( totalTime, upTween );
			var downTween = new GoTween( m_visualObejctTransform, scaleTime * m_throwTime * 0.5f, downConfig );
			flowUpDown.insert( totalTime + scaleTime * m_throwTime * 0.5f , downTween );
			var postionTween = new GoTween( m_transform, scaleTime * m_throwTime, positionConfig );
			flowUpDown.insert( totalTime, postionTween );
			
			m_tween = flowUpDown;
			m_tween.play();
		}
		
		// From here on each hop covers one tile with a smaller lift, and totalTime becomes the
		// start offset of the next flow.
		totalTime += scaleTime * m_throwTime;
		m_throwTime = 0.14f;
		scaleTime = 1.0f;
		scaleSize = 0.1f;
		verticalAngle = 0.3f;
		
		ForceSetDepth( (int)( dir.y * scaleTime ) );
		if( PririRix.MDirection.IsVertical( direction ) )
		{
			GoTweenConfig upScale = new GoTweenConfig()
				.setEaseType( GoEaseType.SineOut )
				.scale( new Vector3( scaleSize, scaleSize, 0 ), true );
			
			GoTweenConfig downScale = new GoTweenConfig()
				.setEaseType( GoEaseType.SineIn )
				.scale( new Vector3( -scaleSize, -scaleSize, 0 ), true );
			
			GoTweenConfig positionConfig = new GoTweenConfig()
				.setEaseType( GoEaseType.Linear )
				.localPosition( new Vector3( 0, dir.y * scaleTime, 0 ), true );
			
			var flowUpsizeDown = new GoTweenFlow( new GoTweenCollectionConfig() );
			var upscaleTween = new GoTween( m_visualObejctTransform, scaleTime * m_throwTime * 0.5f, upScale );
			flowUpsizeDown.insert( totalTime, upscaleTween );
			var downscaleTween = new GoTween( m_visualObejctTransform, scaleTime * m_throwTime * 0.5f, downScale );
			flowUpsizeDown.insert( totalTime + scaleTime * m_throwTime * 0.5f, downscaleTween );
			var positionTween = new GoTween( m_transform, scaleTime * m_throwTime, positionConfig );
			flowUpsizeDown.insert( totalTime, positionTween );
			
			m_tween = flowUpsizeDown;
			m_tween.play();
		}
		if( PririRix.MDirection.IsHorizontal( direction ) )
		{
			GoTweenConfig upConfig = new GoTweenConfig()
				.setEaseType( GoEaseType.SineOut )
				.localPosition( new Vector3( 0, verticalAngle, 0 ), true );
			
			GoTweenConfig downConfig = new GoTweenConfig()
				.setEaseType( GoEaseType.SineIn )
				.localPosition( new Vector3( 0, -verticalAngle, 0 ), true );
			
			GoTweenConfig positionConfig = new GoTweenConfig()
				.setEaseType( GoEaseType.Linear )
				.localPosition( new Vector3( dir.x * scaleTime, 0, 0 ), true );
			
			var flowUpDown = new GoTweenFlow( new GoTweenCollectionConfig() );
			var upTween = new GoTween( m_visualObejctTransform, scaleTime * m_throwTime * 0.5f, upConfig );
			flowUpDown.insert( totalTime, upTween );
			var downTween = new GoTween( m_visualObejctTransform, scaleTime * m_throwTime * 0.5f, downConfig );
			flowUpDown.insert( totalTime + scaleTime * m_throwTime * 0.5f , downTween );
			var postionTween = new GoTween( m_transform, scaleTime * m_throwTime, positionConfig );
			flowUpDown.insert( totalTime, postionTween );
			
			m_tween = flowUpDown;
			m_tween.play();
		}
		
		totalTime += scaleTime * m_throwTime;
		Throw( totalTime, isArrivedBurst );
	}


	/// <summary>
	/// Plays one single-tile hop starting after delay, with the same shape as the second stage of
	/// OnThrow. Only this flow carries a completion handler, so OnThrowComplete runs once per hop
	/// made here.
	/// </summary>
	private void Throw( float delay, bool isArrivedBurst )
	{
        var dir = m_lastMoveDirection;
		float scaleTime = 1.0f;
		float scaleSize = 0.1f;
		float verticalAngle = 0.3f;
        
        if( PririRix.MDirection.IsVertical( dir ) )
        {
            GoTweenConfig upScale = new GoTweenConfig()
                .setEaseType( GoEaseType.SineOut )
                .scale( new Vector3( scaleSize, scaleSize, 0 ), true );
            
            GoTweenConfig downScale = new GoTweenConfig()
                .setEaseType( GoEaseType.SineIn )
                .scale( new Vector3( -scaleSize, -scaleSize, 0 ), true );
            
            GoTweenConfig positionConfig = new GoTweenConfig()
                .setEaseType( GoEaseType.Linear )
                .localPosition( new Vector3( 0, PririRix.MDirection.GetVector(dir).y * scaleTime, 0 ), true );
            
            var flowUpsizeDown = new GoTweenFlow( new GoTweenCollectionConfig() );
            flowUpsizeDown.setOnCompleteHandler( ( c ) =>
                                                {
                OnThrowComplete( isArrivedBurst );
            } );
            
            var upscaleTween = new GoTween( m_visualObejctTransform, scaleTime * m_throwTime * 0.5f, upScale );
            flowUpsizeDown.insert( delay, upscaleTween );
            var downscaleTween = new GoTween( m_visualObejctTransform, scaleTime * m_throwTime * 0.5f, downScale );
            flowUpsizeDown.insert( delay + scaleTime * m_throwTime * 0.5f, downscaleTween );
            var positionTween = new GoTween( m_transform, scaleTime * m_throwTime, positionConfig );
            flowUpsizeDown.insert( delay, positionTween );
            
            m_tween = flowUpsizeDown;
            m_tween.play();
        }
        if( PririRix.MDirection.IsHorizontal( dir ) )
        {
            GoTweenConfig upConfig = new GoTweenConfig()
            .setEaseType( GoEaseType.SineOut )
			.localPosition( new Vector3( 0, verticalAngle, 0 ), true );
            
            GoTweenConfig downConfig = new GoTweenConfig()
			.setEaseType( GoEaseType.SineIn )
			.localPosition( new Vector3( 0, -verticalAngle, 0 ), true );

            GoTweenConfig positionConfig = new GoTweenConfig()
            .setEaseType( GoEaseType.Linear )
			.localPosition( new Vector3( PririRix.MDirection.GetVector(dir).x * scaleTime, 0, 0 ), true );

			var flowUpDown = new GoTweenFlow( new GoTweenCollectionConfig() );
            flowUpDown.setOnCompleteHandler( ( c ) =>
                                            {
                OnThrowComplete( isArrivedBurst );
            } );

			var upTween = new GoTween( m_visualObejctTransform, scaleTime * m_throwTime * 0.5f, upConfig );
			flowUpDown.insert( delay, upTween );
			var downTween = new GoTween( m_visualObejctTransform, scaleTime * m_throwTime * 0.5f, downConfig );
			flowUpDown.insert( delay + scaleTime * m_throwTime * 0.5f, downTween );
			var postionTween = new GoTween( m_transform, scaleTime * m_throwTime, positionConfig );
			flowUpDown.insert( delay, postionTween );
			
			m_tween = flowUpDown;
			m_tween.play();
        }
	}

    /// <summary>
    /// Adds another one-tile hop at once in the last direction. It is used when the bubble cannot
    /// stay where it landed.
    /// </summary>
    private void ArrivedFail( bool isArrivedBurst )
    {
        Throw( 0.0f, isArrivedBurst );
    }

    /// <summary>
    /// Returns false whenever point lies outside the real play area on any side. When it left
    /// through the side it was moving toward, point is moved one tile past the opposite edge, so
    /// the next hop the same way comes back in from there. For example, leaving left with
    /// m_realAreaEnd.x at 14 gives X = 15.
    /// </summary>
    static public bool CheckMoveMapPosition( ref Point2D point, PririRix.MDirection.Direction direction )
    {
        MMapManager.PositionState outState = MMapManager.Instance.GetMapPositionState( point.X, point.Y );

        switch( outState )
        {
        case MMapManager.PositionState.Out_left:
            if( direction == PririRix.MDirection.Direction.Left )
            {
                point.Set( ( int )MMapManager.Instance.m_realAreaEnd.x + 1, point.Y );
            }
            return false;
        case MMapManager.PositionState.Out_right:
            if( direction == PririRix.MDirection.Direction.Right )
            {
                point.Set( ( int )MMapManager.Instance.m_realAreaStart.x - 1, point.Y );
            }
            return false;
        case MMapManager.PositionState.Out_top:
            if( direction == PririRix.MDirection.Direction.Up )
            {
                point.Set( point.X, ( int )MMapManager.Instance.m_realAreaStart.y - 1 );
            }
            return false;
        case MMapManager.PositionState.Out_bottom:
            if( direction == PririRix.MDirection.Direction.Down )
            {
                point.Set( point.X, ( int )MMapManager.Instance.m_realAreaEnd.y + 1 );
            }
            return false;
        default:
            return true;
        }
    }

    /// <summary>
    /// Runs after each hop made by Throw and decides whether to land or hop again.
    /// </summary>
    private void OnThrowComplete( bool isArrivedBurst )
    {
        LoadPosition();
        OnMoveComplete();

        // A bubble that left the play area is placed at the position adjusted by
        // CheckMoveMapPosition.
        if( !CheckMoveMapPosition( ref m_position, m_lastMoveDirection ) )
        {
            ForceSetPosition( m_position );
        }


        // When there is an arrive point, the bubble keeps hopping while that point lies ahead in
        // the throw direction, and otherwise lands on it and the point is cleared.
        if( m_isHaveArrivePoint )
        {
            if( m_position != m_arrivePoint && PririRix.MDirection.GetDirection( m_arrivePoint - m_position ) == m_lastMoveDirection )
            {
                ArrivedFail( isArrivedBurst );
                return;
            }
            else
            {
                if( m_position != m_arrivePoint )
                {
                    ForceSetPosition( m_arrivePoint );
                }
                m_isHaveArrivePoint = false;
            }
        }
        else if( !MBubbleManager.Instance.IsCanMakeBubble( m_position ) )
        {
            ArrivedFail( isArrivedBurst );
            return;
        }

        if( isArrivedBurst )
        {
            Burst();
        }
        else
        {
            OnEndThrow( );
        }
    }

    /// <summary>
    /// Shared setup for every throw: marks the bubble moving, cancels its timer, removes it from
    /// the map, disables the collider and resets the hop unit. z becomes Depth_Effect plus y times
    /// 10, so a bubble at y = 3 sits at Depth_Effect + 30.
    /// </summary>
    public void OnReadyThrow( )
    {
        m_isMoving = true;
        CancleInvokeBurst();
        MBubbleManager.Instance.RemoveMap( this );

        m_moveCollider.enabled = false;
        m_throwTime = m_baseThrowTime;

        Vector3 pos = m_transform.position;
        pos.z = MSettings.Depth_Effect + pos.y * 10.0f;
        m_transform.position = pos;
    }

    /// <summary>
    /// Ends a throw the same way OnEndPush ends a slide, but without the map exit call.
    /// </summary>
    public void OnEndThrow( )
    {
        m_isMoving = false;
        m_moveCollider.enabled = true;
		MBubbleManager.Instance.AddMap( this );
        StartInvokeBurst();
    }

    #endregion

	public override void ResetVisualObject( )
	{
        // Fixed scale and offset for the visual child. This is also where the throw animations
        // move it relative to.
        m_visualObject.transform.localScale = new Vector3( 0.9f, 0.9f, 1.0f );
        m_visualObject.transform.localPosition = new Vector2( 0.5f, 0.1f );
	}

	#region Invoke

	/// <summary>
	/// No timer is scheduled in a real PVP game or while the timer item is active in the hierarchy.
	/// Such a bubble then bursts only through a direct Burst or OnTimerBurst call.
	/// </summary>
	public void StartInvokeBurst()
	{
        if( MGameManager.Instance.isReal && MGameManager.Instance.isPVP )
        {
            return;
        }
        
        if( m_timerItem.activeInHierarchy )
        {
            return;
        }

		Invoke( "Burst", m_burstTime );
	}

	public void CancleInvokeBurst()
	{
		CancelInvoke( "Burst" );
	}

	#endregion
	
	#region MakeWater
	
	/// <summary>
	/// Normal bursts spawn water on the bubble's tile plus one stream in each of the four
	/// directions, all at m_power. NinePoint spawns power-1 WaterBomb water with no direction on
	/// each point the helper lists around the centre.
	/// </summary>
	public void MakeWater()
	{
		switch ( m_currentBurstType )
		{
		case BurstType.Normal :
			{
				MBubbleManager.Instance.MakeWater( m_waterType, m_position, PririRix.MDirection.Direction.None, m_power, m_attack );
				MBubbleManager.Instance.MakeWater( m_waterType, m_position, PririRix.MDirection.Direction.Right, m_power, m_attack );
				MBubbleManager.Instance.MakeWater( m_waterType, m_position, PririRix.MDirection.Direction.Left, m_power, m_attack );
				MBubbleManager.Instance.MakeWater( m_waterType, m_position, PririRix.MDirection.Direction.Up, m_power, m_attack );
				MBubbleManager.Instance.MakeWater( m_waterType, m_position, PririRix.MDirection.Direction.Down, m_power, m_attack );
			}
			break;
		case BurstType.NinePoint :
			{
                var points = new System.Collections.Generic.List<Point2D>();
				Point2D.GetNinePointFromCenter( m_position, ref points );

                for( int i = 0; i < points.Count; ++i )
                {
                    MBubbleManager.Instance.MakeWater( m_waterType, points[i], PririRix.MDirection.Direction.None, 1, m_attack, MWater.ClipName.WaterBomb );
                }
			}
			break;
		}
	}
	
	#endregion




	/// <summary>
	/// Relocation restarts the full burst delay, then the script manager is told the teleport
	/// finished.
	/// </summary>
	public override void Teleport( Point2D point )
	{
		CancleInvokeBurst();

        MBubbleManager.Instance.MoveBubble( this, point );
        ForceSetPosition( point );
		StartInvokeBurst();
        MScriptManager.Instance.ScriptSpaceTeleportComplete( this );
	}

   /// <summary>
   /// Shows or hides the visual child and shadow together, then passes the change on through
   /// OnChangeVisibleDelegate.
   /// </summary>
   protected override void SetVisible( bool value )
	{
		m_visualObject.SetActive( value );
		m_shadow.SetActive( value );

        OnChangeVisibleDelegate( value );
	}
}
