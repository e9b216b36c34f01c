/*
 * Base boss unit with a six-cell body, HP-driven pattern progression and animation on a
 * BoneAnimation. SetStruct must run before Init, which copies the base damage into the attack.
 * Init keeps the boss hidden until OnGameStart. OnDamage passes through state, pattern and AI
 * gates, then DecreaseHP, then CheckPattern. Crossing an HP threshold advances m_patternLevel,
 * which becomes m_currentBossAIState, and restarts the AI. OverPatternAI returns event states to
 * Defalut. Death, from zero HP or a balloon lock, sprays reward items onto free cells. Subclasses
 * supply LoadParts and the virtual AI hooks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PririRix;
using static GalvaTor.Data;
using SmoothMoves;
using GalvaTor;


public class MBoss : MUnit {
		
	/// <summary>
	/// Start is -1, so Defalut is 0 and EventN equals N. NextPattern relies on this when it casts
	/// m_patternLevel straight to a state.
	/// </summary>
	public enum BossAIState{
		Start = -1,
		Defalut,
		Event1,
		Event2,
		Event3,
		Event4,
		Event5,
	}
	[HideInInspector] public List<Point2D> m_bodyPoints = new List<Point2D> ();
	[HideInInspector] public BossAIState m_currentBossAIState = BossAIState.Start;
	/// <summary>
	/// HP fractions, indexed by m_patternLevel, at which the next pattern begins. Five entries let
	/// levels 0 to 4 advance.
	/// </summary>
	protected float[] m_nextPatternGage = new float[]{ 0.85f, 0.7f, 0.55f, 0.4f, 0.25f};

	/// <summary>
	/// Cells trimmed from each edge of the real map area for the move area and AI target points.
	/// </summary>
	protected int m_margin_top;
	protected int m_margin_bottom;
	protected int m_margin_left;
	protected int m_margin_right;

	int m_base_damage;
	protected int m_patternLevel = 0;
	protected int m_patternIndex = 0;

	public BoxCollider2D m_monsterCollider;
	public BoneAnimation m_boneAni;
	public SkinnedMeshRenderer m_renderer;

	/// <summary>
	/// Pending motion-complete coroutine, kept so the next PlayAnimation can cancel its callback.
	/// </summary>
	IEnumerator m_lastIEnumerator;

	public void SetStruct(Boss structBoss){
		m_base_hp = structBoss.hp;
		m_base_damage = structBoss.atk;

		return;
	}

	public override void Load ()
	{
		LoadParts ();
	}

	public virtual void LoadParts ()
	{

	}

	public override void Init ()
	{
		base.Init ();
		m_isEnemy = true;
		m_canMoveCollider = (1<<1) + (1<<2) + (1<<8) + (1<<9);
		m_attack.m_damage = m_base_damage;

		// Kept hidden until OnGameStart makes the boss visible and spawns it.
		SetVisible (false);
		return;
	}

	public override void OnGameInit ()
	{
		SetState (State.Init);
		return;
	}

	public override void OnGameStart ()
	{
		SetVisible (true);
		SetState (State.Spawn);
		return;
	}

	protected void SetMargin( int top, int bottom, int left, int right ){
		m_margin_top = top;
		m_margin_bottom = bottom;
		m_margin_left = left;
		m_margin_right = right;
		LoadCanMovePosition ();
		return;
	}

	public Point2D GetAIPoint(MDirection.Direction direction = MDirection.Direction.None){
		return MMapManager.Instance.GetMapDirectionPoint (direction, m_margin_top, m_margin_bottom, m_margin_left, m_margin_right);
	}

	/// <summary>
	/// Builds the move area only if none is set. Example: real area (0,0)-(10,8) with top 1, bottom
	/// 2, left 1, right 3 gives x 1..7 and y 2..7. Top trims the high Y side and bottom trims the
	/// low Y side. Margins that overlap give an empty list.
	/// </summary>
	protected void LoadCanMovePosition(){
		if (m_forceMoveArea != null) {
			Debug.Log ("이미 갈수있는 위치가 지정되어있어 margin 을 줄수 없습니다.");
			return;
		}
		Point2D startPoint = new Point2D (MMapManager.Instance.m_realAreaStart);
		Point2D endPoint = new Point2D (MMapManager.Instance.m_realAreaEnd);

		int startX = startPoint.X + m_margin_left;
		int startY = startPoint.Y + m_margin_bottom;
		int _lastX = endPoint.X - m_margin_right;
		int _lastY = endPoint.Y - m_margin_top;
		List<Point2D> list = new List<Point2D> ();
		for (int x = startX; x <= _lastX; x++) {
			for (int y = startY; y <= _lastY; y++) {
				list.Add (new Point2D (x, y));
			}
		}

		m_forceMoveArea = list;
		return;
	}

	public override void OnEnterPlayer (MPlayer player)
	{
		// Touching a balloon-locked boss kills it. The attack check still runs afterward.
		if (m_currentState == State.Balloon_lock) {
			BossDead ();
		} 
		if(IsCanAttackState()){
			player.OnDamage (m_attack);
		}
		return;
	}

	/// <summary>
	/// Consumes the input list, leaving it empty, and returns the items in random order.
	/// </summary>
	List<E> ShuffleList<E>(List<E> inputList)
	{
		List<E> randomList = new List<E> ();
		int randomIndex = 0;

		while (inputList.Count > 0) {
			randomIndex = MSettings.Random (0, inputList.Count);
			randomList.Add (inputList [randomIndex]);
			inputList.RemoveAt(randomIndex);
		}

		return randomList;
	}

	private void AddDropItemList( int id, int count){
		for (int i = 0; i < count; i++) {
			dropItemList.Add (id);
		}
	}

	List<int> dropItemList = new List<int> ();
	/// <summary>
	/// The treasure goes in first, so it takes the first shuffled free cell. The drop table id is
	/// 1-based. An id out of range places nothing at all, not even the treasure, because placement
	/// sits inside the range check.
	/// </summary>
	public void ItemSpray( int treasureID, int dropLucciID ){
		dropItemList.Clear ();
		if (treasureID != 0) {
			AddDropItemList (treasureID, 1);
		}

		DataManager dataManager = new DataManager ();
		StructDropLucci[] dropLucciList = dataManager.LoadJson<StructDropLucci[]>("Data/Table/lucci_drop");
		int dropLucciIndex = dropLucciID - 1;

		if (dropLucciIndex >= 0 && dropLucciIndex < dropLucciList.Length) {
			StructDropLucci structDropLucci = dropLucciList [dropLucciIndex];
			AddDropItemList (3029, structDropLucci.m_3029);
			AddDropItemList (3030, structDropLucci.m_3030);
			AddDropItemList (3031, structDropLucci.m_3031);
			AddDropItemList (3032, structDropLucci.m_3032);
			AddDropItemList (3033, structDropLucci.m_3033);
			AddDropItemList (3034, structDropLucci.m_3034);

			List<Point2D> points = new List<Point2D> ();
			// Free cells are in-world, unoccupied and hold no item.
			for (int x = 0; x < MMapManager.Instance.m_mapWidth; x++) {
				for (int y = 0; y < MMapManager.Instance.m_mapHeight; y++) {
					if (MMapManager.Instance.IsInWorld (x, y) 
						&& MMapManager.Instance.IsPositionFree (x, y, 0) 
						&& MItemManager.Instance.GetItem ( x, y ) == null) {
						points.Add (new Point2D (x, y));
					}
				}
			}
			points = ShuffleList (points);

			// Extra items are dropped when cells run short. For example, 10 items and 6 free cells
			// place 6 items.
			int lastIndex = Mathf.Min(points.Count, dropItemList.Count);
			for (int i = 0; i < lastIndex; i++) {
				MItem item = ObjectManager.Instance.MakeItem (new GalvaTor.Data.Map.Space.Item(dropItemList[i], 0));
				item.SetPosition (points [i]);
				item.OnOutToObject (null);
				item.OnSpray (m_position);
				item.OnFlicker ();
			}
		}
	}

	/// <summary>
	/// Uses the same three gates as OnDamage, without applying any damage.
	/// </summary>
	public bool IsCanDamage(){
		if (!IsCanDamageState ()) {
			return false;
		}
		if (!isCanDamageBoss ()) {
			return false;
		}
		if (!IsCanDamageAI ()) {
			return false;
		}
		return true;
	}

	public override void OnDamage (MAttack attack)
	{
		if (!IsCanDamageState ()) {
			return;
		}
		if (!isCanDamageBoss ()) {
			// In a protected state, DecreaseHP gets null and the method returns before the pattern
			// and death checks.
			DecreaseHP (null);
			return;
		}
		if (!IsCanDamageAI ()) {
			return;
		}

		DecreaseHP (attack);
		// Must follow DecreaseHP so the new HP is measured against the threshold.
		CheckPattern ();

		if (m_hp <= 0) {
			BossDead ();
		}
		else{	
			if (IsSkipDamageMotionAI ()) {
				OnDamageEffect ();
			} else {
				SetState (State.Damage);
			}
		}
		return;
	}

	public override void PlayBalloonLockAnimation ()
	{
		base.PlayBalloonLockAnimation ();
		m_monsterCollider.size = new Vector2 (3f, 1f);
		return;
	}

	public virtual void BossDead(){
		ItemSpray (MGameManager.Instance.m_reward_treasure_id, MGameManager.Instance.m_reward_lucci_id);
		SetState (State.Dead);
		return;
	}

	public override void OnFinishBalloonLock ()
	{
		BossDead ();
		return;
	}

	protected MPlayer GetPlayer(){
		return MGameManager.Instance.m_owner;
	}
		
	public override void PlayAnimation (string clipName, OnMotionCompleteDelegate onMotionCompleteDelegate = null, float time = 0)
	{
		// A missing clip only logs, and any pending callback from the previous animation stays
		// alive.
		if (!m_boneAni.AnimationClipExists (clipName)) {
			Debug.Log ("없는 모션입니다. : " + clipName);
			return;
		}
		m_boneAni.Play (clipName );
		if (m_lastIEnumerator != null) {
			StopCoroutine (m_lastIEnumerator);
		}
		
		if (onMotionCompleteDelegate == null) {
			m_lastIEnumerator = null;
		} 
		else {
			// A time of 0 waits for the clip length plus 0.1 s. Any other value waits for that
			// exact time.
			if (time == 0f) {
				m_lastIEnumerator = MotionCompleteDelegate(clipName, onMotionCompleteDelegate);
			} else {
				m_lastIEnumerator = MotionCompleteDelegate(time, onMotionCompleteDelegate);
			}
			StartCoroutine (m_lastIEnumerator);
		}
		
		return;
	}
	
	IEnumerator MotionCompleteDelegate(float time, OnMotionCompleteDelegate onMotionCompleteDelegate){
		yield return new WaitForSeconds (time);
		onMotionCompleteDelegate ();
		yield break; 
	}
	
	public override IEnumerator MotionCompleteDelegate (string clipName, OnMotionCompleteDelegate onMotionCompleteDelegate)
	{
		AnimationStateSM anim = m_boneAni[clipName];
		yield return new WaitForSeconds (anim.length + 0.1f);
		onMotionCompleteDelegate ();
		yield break;
	}
	protected override void SetVisible(bool value){
		m_renderer.enabled = value;
		OnChangeVisibleDelegate (value);
	}

	public override void SetColor (Color color)
	{
		m_boneAni.SetMeshColor (color);
	}

	/// <summary>
	/// Example: hpMax 1000 at level 0 with HP falling to 800. The ratio 0.8 is at or below 0.85, so
	/// HP is raised back to 850. One hit can therefore cross at most one threshold. HP is still
	/// raised if NextPattern refuses during an event state.
	/// </summary>
	protected void CheckPattern(){
		if (m_patternLevel >= m_nextPatternGage.Length) {
			return;
		}
		float hpGage = (float)m_hp / (float)m_hpMax;
		if (hpGage <= m_nextPatternGage [m_patternLevel]) {
			m_hp = (int)(m_hpMax * m_nextPatternGage[m_patternLevel]);
			if (NextPattern ()) {
				StopAI ();
				StartAI ();
			}
		}
	}

	public virtual bool NextPattern(){
		if (!IsCanNextPattern ()) {
			return false;
		}

		m_patternLevel++;
		// Level 1 becomes Event1, level 2 becomes Event2, and so on.
		m_currentBossAIState = (BossAIState)m_patternLevel;
		m_patternIndex = 0;
		return true;
	}

	/// <summary>
	/// Notifies scripts that the pattern ended, resets the pattern index and returns to Defalut
	/// from every state except Defalut itself. It then announces the new pattern and restarts the
	/// AI.
	/// </summary>
	public virtual void OverPatternAI(){
		MScriptManager.Instance.ScriptPatternEnd (this, m_currentBossAIState);
		switch (m_currentBossAIState) {
		case BossAIState.Start:
			m_patternIndex = 0;
			m_currentBossAIState = BossAIState.Defalut;
			break;
		case BossAIState.Defalut:
			m_patternIndex = 0;
			break;
		case BossAIState.Event1:
			m_patternIndex = 0;
			m_currentBossAIState = BossAIState.Defalut;
			break;
		case BossAIState.Event2:
			m_patternIndex = 0;
			m_currentBossAIState = BossAIState.Defalut;
			break;
		case BossAIState.Event3:
			m_patternIndex = 0;
			m_currentBossAIState = BossAIState.Defalut;
			break;
		case BossAIState.Event4:
			m_patternIndex = 0;
			m_currentBossAIState = BossAIState.Defalut;
			break;
		default:
			m_patternIndex = 0;
			m_currentBossAIState = BossAIState.Defalut;
			break;
		}
		MScriptManager.Instance.ScriptPatternStart (this, m_currentBossAIState);
		StartAI ();
	}

	protected bool isCanDamageBoss(){
		// Start and the odd events make the boss immune to HP loss.
		switch (m_currentBossAIState) {
		case BossAIState.Start:
		case BossAIState.Event1:
		case BossAIState.Event3:
		case BossAIState.Event5:
			return false;
		default:
			break;
		}
		return true;
	}

	protected bool IsCanNextPattern(){
		// Patterns advance only from Start or Defalut, never in the middle of an event.
		switch (m_currentBossAIState) {
		case BossAIState.Event1:
		case BossAIState.Event2:
		case BossAIState.Event3:
		case BossAIState.Event4:
		case BossAIState.Event5:
			return false;
		default:
			break;
		}
		return true;
	}

	protected virtual bool IsAIDefault(){
		return true;
	}

	protected virtual bool IsCanDamageAI(){
		return true;
	}

	protected virtual bool IsSkipDamageMotionAI(){
		return true;
	}

	public override void OnExitPosition (Point2D point)
	{
		base.OnExitPosition (point);
		// Clears the danger points of the body at the old cell before OnEnterPosition rebuilds the
		// list.
		int max = m_bodyPoints.Count;
		for (int i = 0; i < max; i++) {
			MAIManager.Instance.RemoveBossDangerPoint (m_bodyPoints [i]);
		}
	}

	public override void OnEnterPosition (Point2D point)
	{
		base.OnEnterPosition (point);
		// The footprint is three cells wide and two high: the origin and the cells left and right
		// of it, plus the row above.
		m_bodyPoints.Clear ();
		m_bodyPoints.Add (point);
		m_bodyPoints.Add (point + MDirection.Direction.Up);
		m_bodyPoints.Add (point + MDirection.Direction.Left);
		m_bodyPoints.Add (point + MDirection.Direction.LeftUp);
		m_bodyPoints.Add (point + MDirection.Direction.Right);
		m_bodyPoints.Add (point + MDirection.Direction.RightUp);	
	
		int max = m_bodyPoints.Count;
		for (int i = 0; i < max; i++) {
			MAIManager.Instance.AddBossDangerPoint (m_bodyPoints [i]);
		}
		// Bubbles under any body cell burst when the boss arrives.
		MBubbleManager.Instance.BurstBubbles (m_bodyPoints);
	}

	public override void OnEnterSpace (MSpace space, Point2D point)
	{
		if (space is MBubble) {
			( ( MBubble )space ).Burst ();
		}
		return;
	}

	public override bool IsHere (Point2D point)
	{
		// Hits count on any of the six footprint cells, not only on the origin.
		if (!m_bodyPoints.Contains (point)) {
			return false;
		}

		return true;
	}

	protected virtual Point2D GetBossTarget(){
		return Point2D.zero;
	}

	protected virtual string GetBossAITypeString(){
		return "None";
	}

	public override void OnFinishDead ()
	{
		MGameManager.Instance.m_owner.TakeExp (this);
		base.OnFinishDead ();
	}

	public override int GetExp ()
	{
		// Example: hp 1000, atk 50 and move speed 1 give (1000 + 200) × 2 × 0.05 = 120 exp.
		return (int)( ( m_base_hp + m_base_damage*4 ) * (m_base_moveSpeed+1f) * 0.05f );
	}

}
