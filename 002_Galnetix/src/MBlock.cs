/*
 * A pushable map block that can carry an item and breaks when it enters water. Init builds the
 * block's item from the data stored by SetItem, resets the per-direction push timers and registers
 * the block with MBlockManager. A push moves the block's cell in the manager and m_position at
 * once, then tweens the transform. While the tween runs, m_isMoving blocks any further push. When
 * the block breaks it awards exp and notifies the managers at once, then after 0.5 s releases its
 * item and recycles itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PririRix;

public class MBlock : MSpace {

	public GameObject m_moveColliderSquare;

	protected GalvaTor.Data.Map.Space.Item m_nItem;

	/// <summary>
	/// Duration in seconds of the push tween started in OnPush.
	/// </summary>
	float m_moveTime = 0.5f;

	public bool m_isCanPush { get; private set; }

	public bool m_isMoving { get; private set; }

	public MItem m_item { get; private set; }

	public void SetMoveCollider(bool isActive){
		m_moveColliderSquare.SetActive (isActive);
	}

	/// <summary>
	/// Only stores the data. The item object is built in MakeItem during Init, so this must be
	/// called before Init or the block appears empty.
	/// </summary>
	public void SetItem(GalvaTor.Data.Map.Space.Item nItem){
		m_nItem = nItem;
		return;
	}

	private void MakeItem(){
		// MakeItem may return null when the block holds no item, so OnAddToObject is guarded.
		m_item = ObjectManager.Instance.MakeItem (m_nItem);
		if (m_item != null) {
			m_item.OnAddToObject (m_transform);
		}
	}

	public override void Init ()
	{
		base.Init ();
		StartAppearAni();
		MakeItem ();	
		ResetPushDelay ();
		MBlockManager.Instance.AddBlock (this);
	}
		
	/// <summary>
	/// Countdown per direction for how long a push must be held before it succeeds.
	/// </summary>
	Dictionary< MDirection.Direction, float > m_pushDelayDictionary = new Dictionary< MDirection.Direction, float >();
	float m_basePushDelay = 0.2f;

	void ResetPushDelay(){
		// Clear is required because Dictionary.Add throws on a key that is already present.
		m_pushDelayDictionary.Clear ();
		m_pushDelayDictionary.Add (MDirection.Direction.Down, m_basePushDelay);
		m_pushDelayDictionary.Add (MDirection.Direction.Up, m_basePushDelay);
		m_pushDelayDictionary.Add (MDirection.Direction.Left, m_basePushDelay);
		m_pushDelayDictionary.Add (MDirection.Direction.Right, m_basePushDelay);		
	}

	public void SetPush(bool isActive){
		m_isCanPush = isActive;
	}

	/// <summary>
	/// Called repeatedly while a push is held, subtracting the frame time from that direction's
	/// timer. With a 0.2 s base and 0.05 s frames, it succeeds on about the fourth call. Success
	/// resets all four timers. A direction outside the four keys, such as None, throws
	/// KeyNotFoundException.
	/// </summary>
	public bool TryPush(MDirection.Direction direction){
		m_pushDelayDictionary [direction] -= Time.deltaTime;
		if (m_pushDelayDictionary [direction] > 0f) {
			return false;
		}
		ResetPushDelay ();
		return true;
	}

	public bool OnForcePush(MDirection.Direction direction){
		if (!IsCanForcePush (direction)) {
			return false;
		}
		// IsCanForcePush may already have pushed the blocks ahead as a chain before this block
		// moves.
		OnPush (direction);
		return true;
	}

	public void OnForcePush(Point2D center){
		// The push points away from center. Nothing happens when GetDirection returns None.
		MDirection.Direction direction = MDirection.GetDirection (m_position - center);
		if (direction != MDirection.Direction.None) {
			OnForcePush(direction);
		}
	}
		

	public void OnPush(MDirection.Direction direction){
		// Resetting the timers here also covers forced pushes, which skip TryPush.
		ResetPushDelay ();
		m_isMoving = true;
		Point2D nextPosition = m_position + direction;
		// The manager and m_position are updated before the tween, so the logical cell leads the
		// visual. The tween offset is relative (true) by the direction vector.
		MBlockManager.Instance.MoveBlock (this, nextPosition);
		m_position = nextPosition;
		m_tween = Go.to (m_transform, m_moveTime, new GoTweenConfig().position(MDirection.GetVector(direction), true).setEaseType(GoEaseType.CubicOut).onComplete(OnPushComplete) );
	}

	public void OnPushComplete(AbstractGoTween o = null){
		OnMoveComplete ();
		m_isMoving = false;
	}

	public override void OnEnterWater ()
	{
		BrokenBlock ();
	}

	void BrokenBlock(){
		// The guard stops a second break from water and Brocken together from granting exp or
		// effects twice.
		if(!m_alive){
			return;
		}

		SetAlive(false);
		MGameManager.Instance.m_owner.TakeExp ( this );

		StartCoroutine (StartBrokenAni ());


		return;
	}

	/// <summary>
	/// Effect, manager, counter and script notifications run immediately. The item is released only
	/// after the 0.5 s wait, and then the object is deactivated and recycled.
	/// </summary>
	private IEnumerator StartBrokenAni(){
		ObjectManager.Instance.GetBlockBrokenEffect (m_position);
		MBlockManager.Instance.BrokenBlock (this);
		MGameManager.Instance.SaveCountBlockBroken (this);
		MScriptManager.Instance.ScriptBlockBroken (this);

		SetVisible (false);
		yield return new WaitForSeconds (0.5f);

		if (m_item != null) {
			m_item.OnOutToObject (this);
		}
		m_item = null;

		gameObject.SetActive(false);
		ObjectManager.Instance.RecycleBlock (this);
	}

	/// <summary>
	/// The checks run in order: push enabled, not moving, map allows the move, no character or
	/// monster in the way, and no unbreakable item on the target cell.
	/// </summary>
	public bool IsCanPush(MDirection.Direction direction){
		if (!m_isCanPush) {
			return false;
		}
		if (m_isMoving) {
			return false;
		}
		if (!MMapManager.Instance.IsCanMoveDirection (m_position, direction, 0)) {
			return false;
		}

		Collider2D[] colliderList = null;
		colliderList = MMapManager.Instance.GetCollider(m_position, direction, MSettings.Shift_Layer_Character | MSettings.Shift_Layer_Monster );
		if (colliderList != null && colliderList.Length > 0) {
			return false;
		}

		Point2D nextPosition = m_position + direction; 

		MItem item = MItemManager.Instance.GetItem( nextPosition.X, nextPosition.Y );
		if (item != null && !item.m_isCanBroken) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Unlike IsCanPush, this ignores m_isCanPush and first requires the target cell to be in the
	/// world. A block on the target cell is force-pushed recursively. If that succeeds, this
	/// returns true and skips the remaining checks. Otherwise it falls through to the same checks
	/// as IsCanPush.
	/// </summary>
	bool IsCanForcePush(MDirection.Direction direction){
		if (m_isMoving) {
			return false;
		}
		Point2D nextPosition = m_position + direction;
		if (!MMapManager.Instance.IsInWorld ( nextPosition )) {
			return false;
		}

		MBlock block = MBlockManager.Instance.GetBlock (nextPosition);
		if (block != null) {
			if (block.OnForcePush (direction)) {
				return true;
			}
		}

		if (!MMapManager.Instance.IsCanMoveDirection (m_position, direction, 0)) {
			return false;
		}

		Collider2D[] colliderList = null;
		colliderList = MMapManager.Instance.GetCollider(m_position, direction, MSettings.Shift_Layer_Character | MSettings.Shift_Layer_Monster );
		if (colliderList != null && colliderList.Length > 0) {
			return false;
		}

		MItem item = MItemManager.Instance.GetItem( nextPosition.X, nextPosition.Y );
		if (item != null && !item.m_isCanBroken) {
			return false;
		}

		return true;
	}

	public override void ResetVisualObject ()
	{
		m_visualObject.transform.localPosition = new Vector2(0f,0f);
		return;
	}
		
	public override void Teleport(Point2D point){
		// The manager is moved before the position changes, matching the order in OnPush.
		MBlockManager.Instance.MoveBlock (this, point);
		ForceSetPosition (point);
		MScriptManager.Instance.ScriptSpaceTeleportComplete (this);
	}

	public void Brocken(){
		BrokenBlock ();
	}

	public override int GetExp()
	{
		return 3;
	}

}
