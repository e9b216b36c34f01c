/*
 * Runs a scripted boss that works through lists of Boss003AI entries. Each StartAI call picks the
 * list for the current boss state and plays the entry at m_patternIndex. PlayBossAI turns that
 * entry into a move, a wait or a skill. Each of these resumes the chain by calling StartAI again,
 * from an animation-complete callback, an Invoke timer, a move-complete delegate or the rush
 * callback. Skills draw MBoss003Parts objects from a pool for warnings, the airplane, air bombs,
 * big bombs and pushed tank bombs, making new ones whenever the pool is empty. Init fills the
 * pattern lists and LoadParts creates the pool, so both must run before the first StartAI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MBoss003 : MBoss
{
	/// <summary>
	/// Targets for the air drop being cast. AirBomb takes this list over and swaps in a fresh one,
	/// so GetAirBombPoint's duplicate check only sees the current batch.
	/// </summary>
	private List<Point2D> m_airBombPoints = new List<Point2D>();
	/// <summary>
	/// Radius handed to GetRandomPosition around the boss when air bomb targets are picked.
	/// </summary>
	public int m_base_airBombArea;
	/// <summary>
	/// Total time over which one drop's bombs are spaced out. For example, with 20 bombs each is
	/// started 1 / 20 = 0.05 s after the previous one.
	/// </summary>
	private float m_dropTime;
	/// <summary>
	/// Set by SkillBerserk and never cleared in this class. It selects the "_angry" animation names
	/// and stops the transform and speed bonus from repeating.
	/// </summary>
	private bool m_isBerserk;
	/// <summary>
	/// Queue of big bomb centres. BigBomb removes them from the front.
	/// </summary>
	private List<Point2D> m_bigBombPoints = new List<Point2D>();
	public int m_base_bigBombArea;
	/// <summary>
	/// Callback that PushMove fires once the slide has finished. SkillRushMove sets it before it
	/// starts the movement.
	/// </summary>
	private MBoss003.OnRushCompleteDelegate m_onRushCompleteDelegate;
	/// <summary>
	/// Slide speed in world units per second. PushMove also uses it to wait out the tiles a blocked
	/// rush did not travel.
	/// </summary>
	private float m_rushSpeed = 10f;
	/// <summary>
	/// Carries the rush length from SkillRush to SkillRush1Complete, because the animation callback
	/// takes no arguments.
	/// </summary>
	private int m_rushDistance;
	private Point2D[] m_rushComboPoints;
	/// <summary>
	/// Number of parts LoadParts creates up front.
	/// </summary>
	public int m_base_partsCount;
	public GameObject m_partsPrefab;
	/// <summary>
	/// Reusable parts. Get can return null when the pool is empty, and each caller then builds a
	/// new part with MakeParts.
	/// </summary>
	private MPool<MBoss003Parts> m_partsPool;
	/// <summary>
	/// One list per boss AI state. StartAI maps Start, Defalut and Event1 to Event5 onto these
	/// seven lists.
	/// </summary>
	private List<Boss003AI> m_patternStart = new List<Boss003AI>();
	private List<Boss003AI> m_patternDefault = new List<Boss003AI>();
	private List<Boss003AI> m_pattern1 = new List<Boss003AI>();
	private List<Boss003AI> m_pattern2 = new List<Boss003AI>();
	private List<Boss003AI> m_pattern3 = new List<Boss003AI>();
	private List<Boss003AI> m_pattern4 = new List<Boss003AI>();
	private List<Boss003AI> m_pattern5 = new List<Boss003AI>();
	/// <summary>
	/// The entry now running. LoadPosition, StayComplete, IsAIDefault and the damage checks all
	/// read it, so PlayBossAI or the ForceMove branch of StartAI must have set it first.
	/// </summary>
	private Boss003AI m_currrentBoss003AI;

	public MBoss003() : base()
	{
		this.m_dropTime = 1f;
	}

	/// <summary>
	/// Picks count distinct random points and plays the cast animation, whose completion restarts
	/// the AI. The AirBomb coroutine drops the bombs on its own timeline, so bombs can still be
	/// falling after the next entry starts. With count 0 the division gives infinity, but AirBomb
	/// never waits on it because its list is empty.
	/// </summary>
	private void SkillAirDropBomb(int count)
	{
		this.m_airBombPoints.Clear();
		for (int i = 0; i < count; i++)
		{
			this.m_airBombPoints.Add(this.GetAirBombPoint());
		}
		SoundManager.Instance.PlaySound("boss_oct_006");
		if (this.m_isBerserk)
		{
			this.PlayAnimation("Action1_angry", new MUnit.OnMotionCompleteDelegate(this.OnFinishAirBomb), 0f);
		}
		else
		{
			this.PlayAnimation("Action1", new MUnit.OnMotionCompleteDelegate(this.OnFinishAirBomb), 0f);
		}
		float speed = this.m_dropTime / (float)this.m_airBombPoints.Count;
		base.StartCoroutine(this.AirBomb(speed));
	}

	private Point2D GetAirBombPoint()
	{
		// Draws a random tile near the boss and draws again, recursively, whenever that tile is
		// already queued, so one batch never hits the same tile twice.
		Point2D point2D = MMapManager.Instance.GetRandomPosition(this.m_position, this.m_base_airBombArea);
		if (this.m_airBombPoints.Contains(point2D))
		{
			return this.GetAirBombPoint();
		}
		return point2D;
	}

	private void OnFinishAirBomb()
	{
		this.StartAI();
	}

	private System.Collections.IEnumerator AirBomb(float speed)
	{
		// Keeps its own reference and gives the field a new list, so a later SkillAirDropBomb can
		// refill the field without touching this batch.
		List<Point2D> airBombPoints = this.m_airBombPoints;
		this.m_airBombPoints = new List<Point2D>();
        yield return new WaitForSeconds(1f);
		// After a 1 s delay the airplane appears. Bomb k is then started at 1 + k·speed seconds
		// and lands 1 s later. With 60 bombs and m_dropTime 1, the last lands about 3 s after the
		// cast.
		this.ShowAirplane();
		while (airBombPoints.Count > 0)
		{
			base.StartCoroutine(this.DropAirBomb(airBombPoints[0]));
			airBombPoints.RemoveAt(0);
			yield return new WaitForSeconds(speed);
		}
		yield break;
	}

	/// <summary>
	/// Shows a 1 s warning on the tile, then triggers a part's air bomb there with the boss's
	/// attack value.
	/// </summary>
	private System.Collections.IEnumerator DropAirBomb(Point2D point)
	{
		this.ShowWarning(point, 1f);
		yield return new WaitForSeconds(1f);
		MBoss003Parts parts = this.m_partsPool.Get();
		if (parts == null)
		{
			parts = this.MakeParts();
		}
		parts.OnAirBomb(point, this.m_attack, false);
		yield break;
	}

	private void ShowAirplane()
	{
		MBoss003Parts parts = this.m_partsPool.Get();
		if (parts == null)
		{
			parts = this.MakeParts();
		}
		// Places the airplane part at the point GetAIPoint returns for Direction.None.
		parts.OnShowAirplane(base.GetAIPoint(PririRix.MDirection.Direction.None));
	}

	/// <summary>
	/// Only the first call transforms the boss. Any later Berserk entry just moves on to the next
	/// entry.
	/// </summary>
	private void SkillBerserk()
	{
		if (this.m_isBerserk)
		{
			this.StartAI();
			return;
		}
		this.m_isBerserk = true;
		SoundManager.Instance.PlaySound("boss_oct_002");
		this.PlayAnimation("Transform", new MUnit.OnMotionCompleteDelegate(this.OnFinishBerserk), 0f);
	}

	private void OnFinishBerserk()
	{
		// Applied once, when the transform animation ends. Init resets m_moveSpeed to
		// m_base_moveSpeed, which drops this bonus.
		this.m_moveSpeed += 2f;
		this.StartAI();
	}

	public override void PlayMoveAnimation()
	{
		// The move sound plays on every call, in both normal and berserk mode. Only the animation
		// name depends on m_isBerserk.
		SoundManager.Instance.PlaySound("boss_oct_003");
		if (this.m_isBerserk)
		{
			this.PlayAnimation(string.Format("Move_angry_{0}", PririRix.MDirection.GetMotionName(this.m_currentDirection, false)), null, 0f);
		}
		else
		{
			base.PlayMoveAnimation();
		}
	}

	public override void PlayStandAnimation()
	{
		if (this.m_isBerserk)
		{
			this.PlayAnimation(string.Format("Stand_angry_{0}", PririRix.MDirection.GetMotionName(this.m_currentDirection, false)), null, 0f);
		}
		else
		{
			this.PlayAnimation(string.Format("Stand_{0}", PririRix.MDirection.GetMotionName(this.m_currentDirection, false)), null, 0f);
		}
	}

	public override void PlayDamageAnimation()
	{
		if (this.m_isBerserk)
		{
			// The berserk variant passes OnFinishDamage itself as the completion callback; the
			// normal variant uses the base behaviour.
			this.PlayAnimation(string.Format("Shot_angry_{0}", PririRix.MDirection.GetMotionName(this.m_currentDirection, false)), new MUnit.OnMotionCompleteDelegate(this.OnFinishDamage), 0f);
		}
		else
		{
			base.PlayDamageAnimation();
		}
	}

	/// <summary>
	/// Shares m_bigBombPoints and OnFinishBigBomb with SkillBigBombPoints and SkillBigBombPlayer.
	/// All three only fill the queue and start the cast animation. No bomb falls until that
	/// animation completes.
	/// </summary>
	private void SkillBigBomb(int count)
	{
		this.m_bigBombPoints.Clear();
		for (int i = 0; i < count; i++)
		{
			this.m_bigBombPoints.Add(this.GetBigBombPoint());
		}
		SoundManager.Instance.PlaySound("boss_oct_005");
		if (this.m_isBerserk)
		{
			this.PlayAnimation("Action_angry", new MUnit.OnMotionCompleteDelegate(this.OnFinishBigBomb), 0f);
		}
		else
		{
			this.PlayAnimation("Action", new MUnit.OnMotionCompleteDelegate(this.OnFinishBigBomb), 0f);
		}
	}

	private void SkillBigBombPoints(Point2D[] points)
	{
		// Copies the points into the queue. BigBomb then empties the queue, not the pattern's own
		// array, so the pattern entry stays whole for the next loop.
		this.m_bigBombPoints.Clear();
		for (int i = 0; i < points.Length; i++)
		{
			this.m_bigBombPoints.Add(points[i]);
		}
		SoundManager.Instance.PlaySound("boss_oct_005");
		if (this.m_isBerserk)
		{
			this.PlayAnimation("Action_angry", new MUnit.OnMotionCompleteDelegate(this.OnFinishBigBomb), 0f);
		}
		else
		{
			this.PlayAnimation("Action", new MUnit.OnMotionCompleteDelegate(this.OnFinishBigBomb), 0f);
		}
	}

	private void SkillBigBombPlayer()
	{
		this.m_bigBombPoints.Clear();
		// Uses the player's tile at cast time, so the bomb lands where the player stood, not where
		// they moved during the animation.
		this.m_bigBombPoints.Add(base.GetPlayer().m_position);
		SoundManager.Instance.PlaySound("boss_oct_005");
		if (this.m_isBerserk)
		{
			this.PlayAnimation("Action_angry", new MUnit.OnMotionCompleteDelegate(this.OnFinishBigBomb), 0f);
		}
		else
		{
			this.PlayAnimation("Action", new MUnit.OnMotionCompleteDelegate(this.OnFinishBigBomb), 0f);
		}
	}

	private Point2D GetBigBombPoint()
	{
		// Rejects a tile if it is already queued or has a collider on the move or block layers,
		// and draws again recursively until it finds one that passes both checks.
		Point2D randomPosition = MMapManager.Instance.GetRandomPosition(this.m_position, this.m_base_bigBombArea);
		if (this.m_bigBombPoints.Contains(randomPosition))
		{
			return this.GetBigBombPoint();
		}
		Collider2D[] collider = MMapManager.Instance.GetCollider(randomPosition, MSettings.Shift_Layer_Move | MSettings.Shift_Layer_Block);
		if (collider.Length > 0)
		{
			return this.GetBigBombPoint();
		}
		return randomPosition;
	}

	private void OnFinishBigBomb()
	{
		// Starts the bombs and hands control back to the AI at the same moment, so the boss
		// carries on while the bombs land.
		base.StartCoroutine(this.BigBomb());
		this.StartAI();
	}

	private System.Collections.IEnumerator BigBomb()
	{
		// Starts one bomb every 0.25 s. With pattern3's 8 points, bombs start at 0 to 1.75 s and
		// explode 1 s later. The last explodes at 2.75 s, inside the following 3 s Stay.
		while (this.m_bigBombPoints.Count > 0)
		{
			base.StartCoroutine(this.DropBigBomb(this.m_bigBombPoints[0]));
			this.m_bigBombPoints.RemoveAt(0);
			yield return new WaitForSeconds(0.25f);
		}
		yield break;
	}

	private System.Collections.IEnumerator DropBigBomb(Point2D point)
	{
		List<Point2D> points = new List<Point2D>();
		// Expands the centre tile into its area through GetNinePointFromCenter. ShowWarning then
		// skips any tile outside the world.
		Point2D.GetNinePointFromCenter(point, ref points);
		this.ShowWarning(points, 1f);
		yield return new WaitForSeconds(1f);
		MBoss003Parts parts = this.m_partsPool.Get();
		if (parts == null)
		{
			parts = this.MakeParts();
		}
		parts.OnBigBomb(point, points.ToArray(), this.m_attack);
		yield break;
	}

	private void SkillRush(PririRix.MDirection.Direction direction, int distance)
	{
		// A rush with no length does nothing and passes straight to the next entry.
		if (distance <= 0)
		{
			this.StartAI();
			return;
		}
		if (direction == PririRix.MDirection.Direction.None)
		{
			direction = PririRix.MDirection.GetRandomDirection(false);
		}
		this.m_currentDirection = direction;
		this.m_rushDistance = distance;
		Point2D point2D = this.m_position;
		// Marks every tile on the rush path as dangerous in that direction for the AI manager, but
		// only when the tile one step further is still in the world. For example, a rush Right of
		// 8 from (9,5) checks (10,5) to (17,5).
		for (int i = 0; i < distance; i++)
		{
			point2D += PririRix.MDirection.GetPoint(direction);
			if (MMapManager.Instance.IsInWorld(point2D + PririRix.MDirection.GetPoint(direction)))
			{
				MAIManager.Instance.AddDangerDirection(point2D, direction);
			}
		}
		SoundManager.Instance.PlaySound("boss_oct_008");
		// The rush runs in three animation steps: windup "Action2_", then SkillRush1Complete
		// slides the boss with "Action2_M_", then SkillRush2Complete plays "Action2_S_" and calls
		// StartAI.
		this.PlayAnimation(string.Format("Action2_{0}", PririRix.MDirection.GetBossMotionName(this.m_currentDirection)), new MUnit.OnMotionCompleteDelegate(this.SkillRush1Complete), 0f);
	}

	private void SkillRush1Complete()
	{
		this.SkillRushMove(this.m_rushDistance, new MBoss003.OnRushCompleteDelegate(this.SkillRush2Complete));
	}

	private void SkillRush2Complete()
	{
		this.PlayAnimation(string.Format("Action2_S_{0}", PririRix.MDirection.GetBossMotionName(this.m_currentDirection)), new MUnit.OnMotionCompleteDelegate(this.StartAI), 0f);
	}

	private void SkillRushMove(int distance, MBoss003.OnRushCompleteDelegate onRushCompleteDelegate)
	{
		SoundManager.Instance.PlaySound("boss_oct_009");
		this.PlayAnimation(string.Format("Action2_M_{0}", PririRix.MDirection.GetBossMotionName(this.m_currentDirection)), null, 0f);
		// The delegate must be stored before OnPush, because PushMove reads the field when the
		// slide ends.
		this.m_onRushCompleteDelegate = onRushCompleteDelegate;
		this.OnPush(this.m_currentDirection, distance);
	}

	/// <summary>
	/// Public entry point to the slide. It fires whatever m_onRushCompleteDelegate was stored last.
	/// </summary>
	public void OnPush(PririRix.MDirection.Direction direction, int distance)
	{
		base.StartCoroutine(this.PushMove(direction, distance));
	}

	/// <summary>
	/// IsCheckArrived calls LoadPosition when a rush is blocked. For the two rush types the base
	/// behaviour is skipped, and PushMove's own axis rounding sets the final position.
	/// </summary>
	public override void LoadPosition()
	{
		if (this.m_currrentBoss003AI.m_type == Boss003AI.AIType.RushDirection)
		{
			return;
		}
		if (this.m_currrentBoss003AI.m_type == Boss003AI.AIType.RushPlayer)
		{
			return;
		}
		base.LoadPosition();
	}

	private System.Collections.IEnumerator PushMove(PririRix.MDirection.Direction direction, int distance)
	{
		// The grid position m_position always runs one tile ahead of the sprite. It moves onto the
		// next tile at once, while the transform slides toward it. If the first tile is already
		// blocked, the loop is skipped and only the wait-out phase runs.
		int m_currentDistance = 0;
		bool isEndRush = false;
		Vector2 directionVector = PririRix.MDirection.GetVector(direction);
		if (this.IsCanRushDirection(direction))
		{
			this.m_position += direction;
		}
		else
		{
			isEndRush = true;
		}
		while (!isEndRush)
		{
			// Stops at once with no callback when the boss is locked or dead, so the AI chain does
			// not resume from this rush.
			if (this.m_currentState == MUnit.State.Balloon_lock || this.m_currentState == MUnit.State.Dead)
			{
				yield break;
			}
			Vector2 vecPos = directionVector * this.m_rushSpeed * Time.deltaTime;
			Vector2 bodyPosition = (Vector2)this.m_transform.position;
			Vector2 nextPosition = bodyPosition + vecPos;
			// When this frame's step would reach or pass the target tile, one tile counts as
			// travelled. The boss then either stops there or moves its grid position on to the
			// next tile.
			if (this.IsCanCheckArrived(nextPosition, direction))
			{
				base.OnExitPosition(this.m_position);
				m_currentDistance++;
				// Ends the slide when the boss is dead, when the next tile is blocked, or when
				// distance tiles have been covered. It then rounds the coordinate on the movement
				// axis to snap the sprite onto the tile.
				if (this.IsCheckArrived(direction) || m_currentDistance == distance)
				{
					Vector3 finalPos = this.m_transform.position;
					if (PririRix.MDirection.IsHorizontal(direction))
					{
						finalPos.x = Mathf.RoundToInt(finalPos.x);
					}
					else
					{
						finalPos.y = Mathf.RoundToInt(finalPos.y);
					}
					this.m_transform.position = finalPos;
					isEndRush = true;
					// With isEndRush now true, continue ends the loop without applying this
					// frame's translation.
					continue;
				}
				this.m_position += direction;
				base.OnEnterPosition(this.m_position);
			}
			this.m_transform.Translate(vecPos);
			yield return null;
		}
		// A rush cut short still lasts about as long as a full one. For example, with distance 8,
		// stopped after 3 and speed 10, about 5 / 10 = 0.5 s of frames pass before the callback.
		float remineDistance = (float)(distance - m_currentDistance);
		while (remineDistance > 0f)
		{
			remineDistance -= this.m_rushSpeed * Time.deltaTime;
			yield return null;
		}
		yield return null;
		if (this.m_onRushCompleteDelegate != null)
		{
			this.m_onRushCompleteDelegate();
		}
		yield break;
	}

	/// <summary>
	/// Compares the next sprite position with the target tile on the movement axis only. It is true
	/// once the sprite reaches or passes that tile. For example, moving Right toward X=12, a next x
	/// of 12.06 is true. Direction.None always returns false.
	/// </summary>
	private bool IsCanCheckArrived(Vector2 nextPosition, PririRix.MDirection.Direction direction)
	{
		switch (direction)
		{
		case PririRix.MDirection.Direction.Left:
			if (nextPosition.x <= this.m_position.X)
			{
				return true;
			}
			return false;
		case PririRix.MDirection.Direction.Right:
			if (nextPosition.x >= this.m_position.X)
			{
				return true;
			}
			return false;
		case PririRix.MDirection.Direction.Up:
			if (nextPosition.y >= this.m_position.Y)
			{
				return true;
			}
			return false;
		case PririRix.MDirection.Direction.Down:
			if (nextPosition.y <= this.m_position.Y)
			{
				return true;
			}
			return false;
		default:
			return false;
		}
	}

	private bool IsCheckArrived(PririRix.MDirection.Direction direction)
	{
		// Runs SetDepth on every tile reached. It returns true to stop the rush when the boss is
		// no longer alive or cannot move further in the direction.
		this.SetDepth();
		if (!this.m_alive)
		{
			return true;
		}
		if (!this.IsCanRushDirection(direction))
		{
			this.LoadPosition();
			return true;
		}
		return false;
	}

	public bool IsCanRushDirection(PririRix.MDirection.Direction direction)
	{
		return MMapManager.Instance.IsCanMoveDirection(this.m_position, direction, this.m_canMoveCollider, this.m_forceMoveArea);
	}

	/// <summary>
	/// Faces the chosen direction, or a random one for None. The attack animation, whose completion
	/// restarts the AI, and the TankBomb coroutine then run side by side.
	/// </summary>
	private void SkillTankBomb(PririRix.MDirection.Direction direction, int count)
	{
		if (direction == PririRix.MDirection.Direction.None)
		{
			direction = PririRix.MDirection.GetRandomDirection(false);
		}
		this.m_currentDirection = direction;
		direction = this.m_currentDirection;
		this.PlayTankBombAnimation(direction);
		base.StartCoroutine(this.TankBomb(direction, count));
	}

	private void PlayTankBombAnimation(PririRix.MDirection.Direction direction)
	{
		SoundManager.Instance.PlaySound("boss_oct_004");
		if (this.m_isBerserk)
		{
			this.PlayAnimation(string.Format("Attack_angry_{0}", PririRix.MDirection.GetMotionName(direction, false)), new MUnit.OnMotionCompleteDelegate(this.OnFinishTankBomb), 0f);
		}
		else
		{
			this.PlayAnimation(string.Format("Attack_{0}", PririRix.MDirection.GetMotionName(direction, false)), new MUnit.OnMotionCompleteDelegate(this.OnFinishTankBomb), 0f);
		}
	}

	private void OnFinishTankBomb()
	{
		this.StartAI();
	}

	private System.Collections.IEnumerator TankBomb(PririRix.MDirection.Direction direction, int count)
	{
		// Clears earlier boss danger marks first. It then marks the boss tile and each later tile
		// whose next tile in that direction is still in the world.
		MAIManager.Instance.ClearBossDanger();
		Point2D nextPoint = this.m_position;
		while (MMapManager.Instance.IsInWorld(nextPoint + PririRix.MDirection.GetPoint(direction)))
		{
			MAIManager.Instance.AddDangerDirection(nextPoint, direction);
			nextPoint += PririRix.MDirection.GetPoint(direction);
		}
		yield return new WaitForSeconds(0.6f);
		for (int i = 0; i < count; i++)
		{
			// After 0.6 s, launches count parts 0.2 s apart. Each launch reads m_position afresh,
			// so a boss that has moved launches from its new tile.
			MBoss003Parts parts = this.m_partsPool.Get();
			if (parts == null)
			{
				parts = this.MakeParts();
			}
			parts.OnPush(this.m_position, direction, this.m_attack);
			yield return new WaitForSeconds(0.2f);
		}
		yield break;
	}

	public override void LoadParts()
	{
		// Creates m_base_partsCount parts at once and puts them in the pool through the same path
		// the parts use to return themselves.
		this.m_partsPool = new MPool<MBoss003Parts>(this.m_base_partsCount);
		for (int i = 0; i < this.m_base_partsCount; i++)
		{
			this.RecycleParts(this.MakeParts());
		}
	}

	public override void Init()
	{
		base.Init();
		// Resets speed to its base value before LoadPattern fills the pattern lists.
		this.m_moveSpeed = this.m_base_moveSpeed;
		this.SetMargin(2, 0, 1, 1);
		this.LoadPattern();
	}

	public override bool NextPattern()
	{
		if (!base.NextPattern())
		{
			return false;
		}
		// Switching into Event3, the berserk pattern, also replaces the default loop with the
		// harder rush and big bomb version for the rest of the fight.
		if (this.m_currentBossAIState == MBoss.BossAIState.Event3)
		{
			this.ChangeDefaultPattern();
		}
		return true;
	}

	/// <summary>
	/// Parameter types must match what PlayBossAI unboxes. TankBomb and RushDirection take object[]
	/// holding a Direction and an int. TargetMove_Point takes a Point2D. Stay takes a float, so 1f
	/// and not 1, since unboxing a boxed int as float throws. AirDropBomb and TargetMove_Distance
	/// take an int.
	/// </summary>
	private void LoadPattern()
	{
		this.m_patternStart.Clear();
		this.m_patternStart.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.Down,
			4
		}));
		this.m_patternStart.Add(new Boss003AI(Boss003AI.AIType.TargetMove_Point, new Point2D(9, 5)));
		this.m_patternStart.Add(new Boss003AI(Boss003AI.AIType.Stay, 1f));
		this.m_patternDefault.Clear();
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			1
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			1
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.Stay, 0.5f));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TargetMove_Distance, 3));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			1
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.Stay, 0.5f));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TargetMove_Distance, 3));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.Stay, 0.5f));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			1
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TargetMove_Distance, 3));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.Stay, 0.5f));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			1
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			1
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			1
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TargetMove_Distance, 3));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.Stay, 0.5f));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			1
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			1
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.Stay, 0.5f));
		this.m_pattern1.Clear();
		this.m_pattern1.Add(new Boss003AI(Boss003AI.AIType.AirDropBomb, 20));
		this.m_pattern1.Add(new Boss003AI(Boss003AI.AIType.Stay, 3f));
		this.m_pattern2.Clear();
		this.m_pattern2.Add(new Boss003AI(Boss003AI.AIType.AirDropBomb, 40));
		this.m_pattern2.Add(new Boss003AI(Boss003AI.AIType.Stay, 3f));
		this.m_pattern3.Clear();
		// Pattern3 opens with the Berserk entry, so the angry animations and speed bonus begin
		// with this event.
		this.m_pattern3.Add(new Boss003AI(Boss003AI.AIType.Berserk, null));
		this.m_pattern3.Add(new Boss003AI(Boss003AI.AIType.Stay, 1f));
		this.m_pattern3.Add(new Boss003AI(Boss003AI.AIType.TargetMove_Point, new Point2D(9, 5)));
		this.m_pattern3.Add(new Boss003AI(Boss003AI.AIType.BigBombPoints, new object[]
		{
			new Point2D(5, 7),
			new Point2D(9, 7),
			new Point2D(13, 7),
			new Point2D(5, 5),
			new Point2D(13, 5),
			new Point2D(5, 2),
			new Point2D(9, 2),
			new Point2D(13, 2)
		}));
		this.m_pattern3.Add(new Boss003AI(Boss003AI.AIType.Stay, 3f));
		this.m_pattern4.Clear();
		this.m_pattern4.Add(new Boss003AI(Boss003AI.AIType.TargetMove_Point, new Point2D(9, 5)));
		this.m_pattern4.Add(new Boss003AI(Boss003AI.AIType.BigBombPoints, new object[]
		{
			new Point2D(4, 7),
			new Point2D(7, 7),
			new Point2D(11, 7),
			new Point2D(14, 7),
			new Point2D(4, 4),
			new Point2D(14, 4),
			new Point2D(4, 2),
			new Point2D(7, 2),
			new Point2D(11, 2),
			new Point2D(14, 2)
		}));
		this.m_pattern4.Add(new Boss003AI(Boss003AI.AIType.Stay, 3f));
		this.m_pattern5.Clear();
		this.m_pattern5.Add(new Boss003AI(Boss003AI.AIType.TargetMove_Point, new Point2D(9, 5)));
		this.m_pattern5.Add(new Boss003AI(Boss003AI.AIType.Stay, 1f));
		this.m_pattern5.Add(new Boss003AI(Boss003AI.AIType.AirDropBomb, 60));
		this.m_pattern5.Add(new Boss003AI(Boss003AI.AIType.Stay, 0.5f));
		this.m_pattern5.Add(new Boss003AI(Boss003AI.AIType.AirDropBomb, 60));
		this.m_pattern5.Add(new Boss003AI(Boss003AI.AIType.Stay, 0.5f));
		this.m_pattern5.Add(new Boss003AI(Boss003AI.AIType.AirDropBomb, 60));
		this.m_pattern5.Add(new Boss003AI(Boss003AI.AIType.Stay, 1.5f));
	}

	private void ChangeDefaultPattern()
	{
		// Takes the place of the original default loop. From here on it mixes rushes of 8 tiles,
		// double tank bombs, big bombs on fixed tiles and on the player's tile, and 3-tile moves.
		this.m_patternDefault.Clear();
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TargetMove_Distance, 3));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			2
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.RushDirection, new object[]
		{
			PririRix.MDirection.Direction.None,
			8
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.BigBombPoints, new object[]
		{
			new Point2D(5, 7),
			new Point2D(13, 7),
			new Point2D(5, 2),
			new Point2D(13, 2)
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.RushDirection, new object[]
		{
			PririRix.MDirection.Direction.None,
			8
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			2
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.RushDirection, new object[]
		{
			PririRix.MDirection.Direction.None,
			8
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.BigBombPlayer, 3));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TargetMove_Distance, 3));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			2
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.RushDirection, new object[]
		{
			PririRix.MDirection.Direction.None,
			8
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.BigBombPoints, new object[]
		{
			new Point2D(9, 7),
			new Point2D(5, 4),
			new Point2D(12, 4),
			new Point2D(9, 2)
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.RushDirection, new object[]
		{
			PririRix.MDirection.Direction.None,
			8
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.TankBomb, new object[]
		{
			PririRix.MDirection.Direction.None,
			2
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.RushDirection, new object[]
		{
			PririRix.MDirection.Direction.None,
			8
		}));
		this.m_patternDefault.Add(new Boss003AI(Boss003AI.AIType.BigBombPlayer, 3));
	}

	public override void StartAI()
	{
		// Does nothing when IsCanStartMoveAI refuses. In that case nothing restarts the chain from
		// here.
		if (!this.IsCanStartMoveAI())
		{
			return;
		}
		// If a forced area is set and the boss stands outside it, the boss walks to the nearest
		// tile in that area before any pattern entry runs. Arrival calls StartAI again, which then
		// checks the area once more.
		if (this.m_forceMoveArea != null && this.m_forceMoveArea.Count > 0 && !this.m_forceMoveArea.Contains(this.m_position))
		{
			this.m_currrentBoss003AI = new Boss003AI(Boss003AI.AIType.ForceMove, null);
			Point2D point2D = this.m_position.GetShortDistance(this.m_forceMoveArea, 1);
			this.ForceMove(point2D, new MSpace.OnMoveCompleteDelegate(this.StartAI));
			return;
		}
		switch (this.m_currentBossAIState)
		{
		case MBoss.BossAIState.Start:
			// The post-increment means the next StartAI call plays the following entry of the same
			// list.
			this.PlayPatternAI(this.m_patternStart, this.m_patternIndex++);
			break;
		case MBoss.BossAIState.Defalut:
			this.PlayPatternAI(this.m_patternDefault, this.m_patternIndex++);
			break;
		case MBoss.BossAIState.Event1:
			this.PlayPatternAI(this.m_pattern1, this.m_patternIndex++);
			break;
		case MBoss.BossAIState.Event2:
			this.PlayPatternAI(this.m_pattern2, this.m_patternIndex++);
			break;
		case MBoss.BossAIState.Event3:
			this.PlayPatternAI(this.m_pattern3, this.m_patternIndex++);
			break;
		case MBoss.BossAIState.Event4:
			this.PlayPatternAI(this.m_pattern4, this.m_patternIndex++);
			break;
		case MBoss.BossAIState.Event5:
			this.PlayPatternAI(this.m_pattern5, this.m_patternIndex++);
			break;
		}
	}

	public void PlayPatternAI(List<Boss003AI> pattern, int index)
	{
		// Past the end of the list, or when the list is null, control passes to OverPatternAI
		// instead of playing an entry.
		if (pattern == null || index >= pattern.Count)
		{
			this.OverPatternAI();
			return;
		}
		this.PlayBossAI(pattern[index]);
	}

	private void StayComplete()
	{
		// The Invoke timer may fire after the AI has moved on. The type check keeps a stale timer
		// from starting a second, parallel AI chain.
		if (this.m_currrentBoss003AI.m_type != Boss003AI.AIType.Stay)
		{
			return;
		}
		this.StartAI();
	}

	private void DefaultAIComplete()
	{
		// Move-complete callbacks resume the AI only while a default-type entry is current, for
		// the same reason as StayComplete.
		if (!this.IsAIDefault())
		{
			return;
		}
		this.StartAI();
	}

	private void PlayBossAI(Boss003AI boss003AI)
	{
		this.m_currrentBoss003AI = boss003AI;
		switch (boss003AI.m_type)
		{
		case Boss003AI.AIType.LineMove:
			this.DefaultLineMove(new MSpace.OnMoveCompleteDelegate(this.DefaultAIComplete));
			return;
		case Boss003AI.AIType.LineMoveStraight:
			this.DefaultLineMoveStraight(new MSpace.OnMoveCompleteDelegate(this.DefaultAIComplete));
			return;
		case Boss003AI.AIType.FreeMoveStraight:
			this.DefaultFreeMoveStraight(new MSpace.OnMoveCompleteDelegate(this.DefaultAIComplete));
			return;
		case Boss003AI.AIType.TargetMove_Distance:
		{
			int distance = (int)boss003AI.m_param;
			this.DefaultTargetMoveDistance(distance, new MSpace.OnMoveCompleteDelegate(this.DefaultAIComplete));
			return;
		}
		case Boss003AI.AIType.TargetMove_Area:
		{
			int area = (int)boss003AI.m_param;
			this.DefaultTargetMoveArea(area, new MSpace.OnMoveCompleteDelegate(this.DefaultAIComplete));
			return;
		}
		case Boss003AI.AIType.TargetMove_Point:
		{
			Point2D p = (Point2D)boss003AI.m_param;
			this.DefaultTargetMove(p, new MSpace.OnMoveCompleteDelegate(this.DefaultAIComplete));
			return;
		}
		case Boss003AI.AIType.RushDirection:
		{
			object[] array = (object[])boss003AI.m_param;
			// The first array element holds a Direction and the second an int tile count. See the
			// layout in LoadPattern.
			PririRix.MDirection.Direction direction = (PririRix.MDirection.Direction)((int)array[0]);
			int distance = (int)array[1];
			this.SkillRush(direction, distance);
			return;
		}
		case Boss003AI.AIType.RushPlayer:
		{
			int distance = (int)boss003AI.m_param;
			PririRix.MDirection.Direction directionFromTarget = this.GetDirectionFromTarget(this.GetPlayer());
			this.SkillRush(directionFromTarget, distance);
			return;
		}
		case Boss003AI.AIType.Berserk:
			this.SkillBerserk();
			return;
		case Boss003AI.AIType.Stay:
		{
			this.SetState(MUnit.State.Stand);
			float time = (float)boss003AI.m_param;
			// Invoke finds the method by its name string, so renaming StayComplete would break
			// this timer without any compile error.
			base.Invoke("StayComplete", time);
			return;
		}
		case Boss003AI.AIType.TankBomb:
		{
			object[] array = (object[])boss003AI.m_param;
			PririRix.MDirection.Direction direction = (PririRix.MDirection.Direction)((int)array[0]);
			int count = (int)array[1];
			this.SkillTankBomb(direction, count);
			return;
		}
		case Boss003AI.AIType.TankBombPlayer:
		{
			int count = (int)boss003AI.m_param;
			PririRix.MDirection.Direction directionFromTarget = this.GetDirectionFromTarget(this.GetPlayer());
			this.SkillTankBomb(directionFromTarget, count);
			return;
		}
		case Boss003AI.AIType.BigBomb:
		{
			int count = (int)boss003AI.m_param;
			this.SkillBigBomb(count);
			return;
		}
		case Boss003AI.AIType.BigBombPoints:
		{
			// Copies the boxed points into a fresh array, so the skill never changes the stored
			// pattern entry.
			object[] array = (object[])boss003AI.m_param;
			List<Point2D> list = new List<Point2D>();
			for (int i = 0; i < array.Length; i++)
			{
				list.Add((Point2D)array[i]);
			}
			this.SkillBigBombPoints(list.ToArray());
			return;
		}
		case Boss003AI.AIType.BigBombPlayer:
			this.SkillBigBombPlayer();
			return;
		case Boss003AI.AIType.AirDropBomb:
		{
			int count = (int)boss003AI.m_param;
			this.SkillAirDropBomb(count);
			return;
		}
		default:
			return;
		}
	}

	private void ShowWarning(List<List<Point2D>> points, float time)
	{
		for (int i = 0; i < points.Count; i++)
		{
			this.ShowWarning(points[i], time);
		}
	}

	private void ShowWarning(List<Point2D> points, float time)
	{
		for (int i = 0; i < points.Count; i++)
		{
			this.ShowWarning(points[i], time);
		}
	}

	private void ShowWarning(Point2D point, float time)
	{
		// Skips tiles outside the world. Every tile inside it takes its own part for the warning's
		// duration.
		if (!MMapManager.Instance.IsInWorld(point))
		{
			return;
		}
		MBoss003Parts parts = this.m_partsPool.Get();
		if (parts == null)
		{
			parts = this.MakeParts();
		}
		parts.OnShowWarning(point, time);
	}

	private MBoss003Parts MakeParts()
	{
		// Creates the prefab at the world origin and sets the recycle delegate, so the part hands
		// itself back to m_partsPool when finished.
		MBoss003Parts mboss003Parts = UnityEngine.Object.Instantiate(this.m_partsPrefab, Vector3.zero, Quaternion.identity).GetComponent<MBoss003Parts>();
		mboss003Parts.SetRecycleDelegate(new MWeapon.OnRecycleDelegate(this.RecycleParts));
		return mboss003Parts;
	}

	public void RecycleParts(MWeapon parts)
	{
		// Casts back to MBoss003Parts, so only parts of that type should ever be passed in.
		this.m_partsPool.Add((MBoss003Parts)parts);
	}

	public override void OnDamage(MAttack attack)
	{
		if (!base.IsCanDamageState())
		{
			return;
		}
		// When the boss state does not accept real damage, DecreaseHP is called with null in place
		// of the attack, and the pattern check and reactions are skipped.
		if (!base.isCanDamageBoss())
		{
			this.DecreaseHP(null);
			return;
		}
		if (!this.IsCanDamageAI())
		{
			return;
		}
		this.DecreaseHP(attack);
		// Checks for a pattern change right after the HP drop, so a threshold hit here can switch
		// the boss AI state before the next StartAI.
		this.CheckPattern();
		if (this.m_hp <= 0)
		{
			SoundManager.Instance.PlaySound("boss_oct_010");
			// At zero HP the boss locks, which also stops any PushMove loop, and its danger marks
			// are removed.
			this.SetState(MUnit.State.Balloon_lock);
			MAIManager.Instance.ClearBossDanger();
			return;
		}
		SoundManager.Instance.PlaySound("boss_oct_007");
		// Default-type entries play the damage state. Skill entries only show the damage effect,
		// so the running skill and its callback chain carry on.
		if (!this.IsSkipDamageMotionAI())
		{
			this.SetState(MUnit.State.Damage);
			return;
		}
		base.OnDamageEffect(1f);
	}

	public override void BossDead()
	{
		SoundManager.Instance.PlaySound("boss_oct_011");
		base.BossDead();
	}

	protected override bool IsCanDamageAI()
	{
		// No AI type is excluded here, so this always returns true.
		switch (this.m_currrentBoss003AI.m_type)
		{
		}
		return true;
	}

	protected override bool IsSkipDamageMotionAI()
	{
		if (this.IsAIDefault())
		{
			return false;
		}
		switch (this.m_currrentBoss003AI.m_type)
		{
		}
		return true;
	}

	protected override bool IsAIDefault()
	{
		// Movement and Stay entries count as default. Every skill, Berserk and ForceMove entry
		// does not.
		Boss003AI.AIType type = this.m_currrentBoss003AI.m_type;
		switch (type)
		{
		case Boss003AI.AIType.LineMove:
		case Boss003AI.AIType.LineMoveStraight:
		case Boss003AI.AIType.FreeMove:
		case Boss003AI.AIType.FreeMoveStraight:
		case Boss003AI.AIType.TargetMove_Area:
		case Boss003AI.AIType.TargetMove_Distance:
		case Boss003AI.AIType.TargetMove_Point:
		case Boss003AI.AIType.Stay:
			return true;
		default:
			return false;
		}
	}

	protected override string GetBossAITypeString()
	{
		return this.m_currrentBoss003AI.m_type.ToString();
	}

	protected override Point2D GetBossTarget()
	{
		// Only the target-move types report m_moveTarget. All other types return Point2D.zero.
		switch (this.m_currrentBoss003AI.m_type)
		{
		case Boss003AI.AIType.TargetMove_Area:
		case Boss003AI.AIType.TargetMove_Distance:
		case Boss003AI.AIType.TargetMove_Point:
			return this.m_moveTarget;
		default:
			return Point2D.zero;
		}
	}

	private System.Collections.IEnumerator NaBoom(float delay)
	{
		yield return new WaitForSeconds(delay);
		List<Point2D> points = new List<Point2D>();
		List<MUnit> units = new List<MUnit>();
		int distance = 0;
		bool isFinish = false;
		// Spreads outward ring by ring, one more tile of distance every 0.1 s, force-pushing any
		// block found in the boss's facing direction. It stops once GetPointsDistance returns
		// false.
		while (!isFinish)
		{
			distance++;
			points.Clear();
			units.Clear();
			if (!MMapManager.Instance.GetPointsDistance(ref points, this.m_position, distance))
			{
				isFinish = true;
			}
			else
			{
				int i = 0;
				while (i < points.Count)
				{
					Point2D point = points[i];
					MBlock block = MBlockManager.Instance.GetBlock(point);
					if (block != null)
					{
						block.OnForcePush(this.m_currentDirection);
					}
					i++;
				}
				yield return new WaitForSeconds(0.1f);
			}
		}
		yield break;
	}

	/// <summary>
	/// Signature of the callback PushMove fires when a rush slide ends.
	/// </summary>
	private delegate void OnRushCompleteDelegate();


}
