/*
 * Drives a computer-controlled MPlayer by picking one Goal at a time and letting it write a
 * movement direction and an action, which Update then hands to the player. Each frame Update gives
 * up when the game or player cannot be controlled and clears the per-frame map caches. When no
 * goal is playing, AddGoal first takes the next queued pattern and otherwise walks a fixed
 * priority list of goals. After the goal runs, CheckDanger may cancel a step into a dangerous
 * tile, and event handlers drop the current goal when players or items change. The public helpers
 * score tiles and paths by safety and predict what a bubble's water would reach.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAI : MonoBehaviour {
	/// <summary>
	/// Order matters: IsDangerPath compares these with &gt; and GetDangerScore multiplies the
	/// numeric value by 5, so later members count as more dangerous (None is 0, Water is 4).
	/// </summary>
	public enum DangerReason {
		None,
		Monster,
		Boss,
		Bubble,
		Water
	}

	/// <summary>
	/// Queued by AddPattern or ForceAddPatter and taken by GetPattern; only Rush, ThrowAround and
	/// KickHorizonal produce a goal, while None and Avoid yield null.
	/// </summary>
	public enum Pattern {
		None,
		Rush,			//짧은 범위에 대한 밀기키 + 리모컨
		ThrowAround,
		KickHorizonal,
		Avoid,
	}

	/// <summary>
	/// The current goal fills this in during Update, and the result goes to AISetAction.
	/// </summary>
	public enum ActionType {
		None,
		BlockPush,
		BubbleMake,
		BubblePush,
		BubbleThrow,
		UseItem,
	}

	public MPlayer m_player;
	/// <summary>
	/// Counts AddGoal calls since the last goal search; reset to zero by the search and by
	/// OnEnable.
	/// </summary>
	private int m_currentUpdateDelayFrame;
	/// <summary>
	/// Calls AddGoal lets pass between searches: with 2, the counter goes 1, 2, 3 and the search
	/// runs on the third call; with 0 it runs on every call.
	/// </summary>
	public int m_updateDelayFrame;
	/// <summary>
	/// Null means no goal; handlers set it to null so the next Update runs AddGoal.
	/// </summary>
	public Goal m_currentGoal;

	/// <summary>
	/// Rebuilt by SetOtherUnits from MUnitManager's player list, split by MGameManager.IsEnemy; the
	/// controlled player is in neither list.
	/// </summary>
	public List<MPlayer> m_teams = new List<MPlayer>();
	public List<MPlayer> m_enemys = new List<MPlayer>();

	public int m_bubblePower {
		get {
			return m_player.m_bubblePower;
		}
	}
	public Point2D m_position {
		get {
			return m_player.m_position;
		}
	}
	public PririRix.MDirection.Direction m_currentDirection {
		get {
			return m_player.m_currentDirection;
		}
	}
	public int m_canMoveCollider {
		get {
			return m_player.m_canMoveCollider;
		}
	}

	/// <summary>
	/// Radius used both for the reachable-path search and for the sight list, and it also caps the
	/// bubble reach in GetGainMakeBubble.
	/// </summary>
	public int m_sight = 3;	//시야
	/// <summary>
	/// When false, Update never lets CheckDanger stop a step.
	/// </summary>
	public bool m_isCanCheckDanger = true;

	//공용
	public bool m_isCanBubblePush {
		get {
			return m_player.m_isCanPushBubble;
		}
	}
	//계산 정리용.
	private Dictionary<Point2D, PririRix.MSearchNode> _canMovePaths;
	/// <summary>
	/// Filled on first read after ResetMapData clears it in each Update, so the path search runs at
	/// most once per frame; it maps each reachable point within m_sight to its path node.
	/// </summary>
	public Dictionary<Point2D, PririRix.MSearchNode> m_canMovePaths {
		get {
			if (_canMovePaths == null) {
				_canMovePaths = new Dictionary<Point2D, PririRix.MSearchNode>();
				MMapManager.Instance.GetAICanMovePaths(ref _canMovePaths, m_player.m_position, m_canMoveCollider, m_sight);
			}
			return _canMovePaths;
		}
	}
	private List<Point2D> _sitePosition;
	/// <summary>
	/// Built lazily from the points within m_sight and rebuilt after each Update clears it.
	/// </summary>
	public List<Point2D> m_sitePosition {
		get {
			if (_sitePosition == null) {
				_sitePosition = MMapManager.Instance.GetRangePointList(m_position, m_sight, true);
			}
			return _sitePosition;
		}
	}

	//상태 예상 맵.
	private Dictionary<Point2D, List<MSpace>> _makeBubbleGain;
	/// <summary>
	/// Caches GetGainMakeBubble results per bubble point for the current frame only.
	/// </summary>
	private Dictionary<Point2D, List<MSpace>> m_makeBubbleGain {
		get {
			if (_makeBubbleGain == null) {
				_makeBubbleGain = new Dictionary<Point2D, List<MSpace>>();
			}
			return _makeBubbleGain;
		}
	}

	/// <summary>
	/// Until this runs the goal list is empty, so GetNextGoal finds nothing and the player gets no
	/// goal.
	/// </summary>
	public void Init() {
		InitAI();
	}

	private List<Pattern> m_patterns = new List<Pattern>();
	public GoalBlockBroken m_goalBlockBroken = new GoalBlockBroken();
	public GoalBlockPush m_goalBlockPush = new GoalBlockPush();
	public GoalBubbleAvoid m_goalBubbleAvoid = new GoalBubbleAvoid();
	public GoalBubbleKick m_goalBubbleKick = new GoalBubbleKick();
	public GoalBubbleThrow m_goalBubbleThrow = new GoalBubbleThrow();
	public GoalConfusion m_goalConfusion = new GoalConfusion();
	public GoalFight m_goalFight = new GoalFight();
	public GoalFindMove m_goalFindMove = new GoalFindMove();
	public GoalItemTake m_goalItemTake = new GoalItemTake();
	public GoalKillEnemy m_goalKillEnemy = new GoalKillEnemy();
	public GoalSaveTeam m_goalSaveTeam = new GoalSaveTeam();
	public GoalUtilObject m_goalUtilObject = new GoalUtilObject();
	public GoalMove m_goalMove = new GoalMove();
	public GoalMakeBubble m_goalMakeBubble = new GoalMakeBubble();
	/// <summary>
	/// Priority order filled by InitAI; GetNextGoal tries earlier entries first.
	/// </summary>
	private List<Goal> m_haveGoalList = new List<Goal>();
	/// <summary>
	/// Goal names GetNextGoal skips; AddNonPlayGoal keeps it free of duplicates.
	/// </summary>
	private List<Goal.GoalName> m_nonPlayGoalList = new List<Goal.GoalName>();

	/// <summary>
	/// Subscriptions are made only when all three managers exist; the unit-added hook needs just
	/// MUnitManager.
	/// </summary>
	public void OnEnable() {

		m_currentUpdateDelayFrame = 0;
		m_currentGoal = null;

		if (MUnitManager.Instance != null && MGameManager.Instance != null && MItemManager.Instance != null) {
			SetOtherUnits(true);
		}
		if (MUnitManager.Instance != null) {
			MUnitManager.Instance.m_OnAddUnitDelegate += OnAddUnitDelegate;
		}
	}

	/// <summary>
	/// Setting the direction to None stops the player, and each subscription from OnEnable is
	/// removed in the same way.
	/// </summary>
	public void OnDisable() {
		m_currentGoal = null;
		m_player.AISetDirection(PririRix.MDirection.Direction.None);

		if (MUnitManager.Instance != null && MGameManager.Instance != null && MItemManager.Instance != null) {
			SetOtherUnits(false);
		}
		if (MUnitManager.Instance != null) {
			MUnitManager.Instance.m_OnAddUnitDelegate -= OnAddUnitDelegate;
		}
	}

	/// <summary>
	/// With true it splits other players into m_teams and m_enemys and hooks their state changes;
	/// with false it only unhooks, leaving both lists empty. The controlled player gets the
	/// enter-position hook, and every boss's start-move event is routed to MAIManager.
	/// </summary>
	private void SetOtherUnits(bool value) {
		m_teams.Clear();
		m_enemys.Clear();
		for (int i = 0; i < MUnitManager.Instance.m_playerList.Count; i++) {
			MPlayer player = MUnitManager.Instance.m_playerList[i];
			if (m_player == player) {
				if (value) {
					player.m_onEnterPositionDelegate += OnEnterPositionPlayer;
				} else {
					player.m_onEnterPositionDelegate -= OnEnterPositionPlayer;
				}
			} else {
				if (value) {
					player.m_onChangeStateDelegate += OnChangeOtherPlayer;
					if (MGameManager.Instance.IsEnemy(m_player, player)) {
						m_enemys.Add(player);
					} else {
						m_teams.Add(player);
					}
				} else {
					player.m_onChangeStateDelegate -= OnChangeOtherPlayer;
				}
			}
		}

		for (int i = 0; i < MUnitManager.Instance.m_bossList.Count; i++) {
			MBoss boss = MUnitManager.Instance.m_bossList[i];
			if (value) {
				boss.m_onStartMoveDelegate += MAIManager.Instance.OnStartMoveDelegate;
			} else {
				boss.m_onStartMoveDelegate -= MAIManager.Instance.OnStartMoveDelegate;
			}
		}

		if (value) {
			MItemManager.Instance.m_onAddItemDelegate += OnAddItemDelegate;
		} else {
			MItemManager.Instance.m_onAddItemDelegate -= OnAddItemDelegate;
		}
	}

	public void OnEnterPositionPlayer(Point2D point) {
	}

	/// <summary>
	/// A new item ends a GoalFindMove by marking it Success, so the next Update searches again and
	/// can reach GoalItemTake, which ranks earlier.
	/// </summary>
	public void OnAddItemDelegate(MItem item) {
		if (m_currentGoal == null) {
			return;
		}
		if (m_currentGoal is GoalFindMove) {
			m_currentGoal.m_state = Goal.GoalState.Success;
		}
	}

	/// <summary>
	/// Bosses added after OnEnable get the same start-move hook as those present when it ran.
	/// </summary>
	public void OnAddUnitDelegate(MUnit unit) {
		if (unit is MBoss) {
			((MBoss)unit).m_onStartMoveDelegate += MAIManager.Instance.OnStartMoveDelegate;
		}
	}

	/// <summary>
	/// Any other player, friend or enemy, becoming Balloon_lock drops a Confusion or FindMove goal;
	/// death or revival drops KillEnemy for an enemy or SaveTeam for a teammate, so a new goal is
	/// chosen next frame.
	/// </summary>
	private void OnChangeOtherPlayer(MUnit unit, MUnit.State state) {
		MPlayer player = (MPlayer)unit;

		if (state == MUnit.State.Balloon_lock) {
			if (MGameManager.Instance.IsEnemy(m_player, player)) {
				if (m_currentGoal is GoalConfusion || m_currentGoal is GoalFindMove) {
					m_currentGoal = null;
				}
			} else {
				if (m_currentGoal is GoalConfusion || m_currentGoal is GoalFindMove) {
					m_currentGoal = null;
				}
			}
		} else if (state == MUnit.State.Dead || state == MUnit.State.Revival) {
			if (MGameManager.Instance.IsEnemy(m_player, player)) {
				if (m_currentGoal is GoalKillEnemy) {
					m_currentGoal = null;
				}
			} else {
				if (m_currentGoal is GoalSaveTeam) {
					m_currentGoal = null;
				}
			}
		}
	}

	private void Update() {
		if (MGameManager.Instance != null && !MGameManager.Instance.IsCanControll()) {
			return;
		}

		if (m_player.m_isCanControll == false) {
			return;
		}

		if (m_player.IsCanContollState() == false) {
			return;
		}

		// Clears the caches so every query this frame sees the current map.
		ResetMapData();

		// A new search happens only when there is no goal or the goal has left Play, for example
		// after Success or failure.
		if (m_currentGoal == null || m_currentGoal.m_state != Goal.GoalState.Play) {
			AddGoal();
		}

		if (m_currentGoal == null) {
			return;
		}

		// Starts from the last move direction, so a goal that leaves it unchanged repeats that
		// move.
		PririRix.MDirection.Direction direction = m_player.m_lastMoveDirection;
		ActionType action = ActionType.None;

		m_currentGoal.Update(ref direction, ref action);
		// Runs after the goal so it can override the direction the goal chose.
		if (m_isCanCheckDanger) {
			CheckDanger(ref direction);
		}
		m_player.AISetDirection(direction);
		m_player.AISetAction(action);
	}

	/// <summary>
	/// 위험 검사 기능
	/// </summary>
	/// <param name="point">검사할 좌표</param>
	/// <returns></returns>
	public DangerReason GetDanger(Point2D point) {
		// Checks are ordered water, pending bubble water, boss, monster, and the first match wins,
		// so a tile that is both water and monster reports Water. The point indexes the maps
		// directly; CheckDanger and GetSafeCount test IsInWorld before calling.
		int x = point.X;
		int y = point.Y;

		if (MWaterManager.Instance.m_waterMap[x, y] != null) {
			return DangerReason.Water;
		}

		if (MAIManager.Instance.m_beforeWaterMap[x, y]) {
			return DangerReason.Bubble;
		}

		if (MAIManager.Instance.m_dangerBossMap[x, y]) {
			return DangerReason.Boss;
		}

		if (MAIManager.Instance.m_dangerMonsterMap[x, y]) {
			return DangerReason.Monster;
		}
		return DangerReason.None;
	}

	/// <summary>
	/// 필요 GoalAI 저장함.
	/// </summary>
	private void InitAI() {
		// Clearing first means repeated calls rebuild the same order rather than appending
		// duplicates.
		m_nonPlayGoalList.Clear();
		m_haveGoalList.Clear();

		m_haveGoalList.Add(m_goalBubbleAvoid);	//필수
		m_haveGoalList.Add(m_goalSaveTeam);		//필수
		m_haveGoalList.Add(m_goalKillEnemy);
		m_haveGoalList.Add(m_goalUtilObject);
		m_haveGoalList.Add(m_goalItemTake);
		m_haveGoalList.Add(m_goalBubbleKick);
		m_haveGoalList.Add(m_goalBubbleThrow);
		m_haveGoalList.Add(m_goalFight);
		m_haveGoalList.Add(m_goalBlockBroken);
		m_haveGoalList.Add(m_goalFindMove);
		m_haveGoalList.Add(m_goalBlockPush);
		m_haveGoalList.Add(m_goalConfusion);
	}

	public void AddNonPlayGoal(Goal.GoalName name) {
		if (!m_nonPlayGoalList.Contains(name)) {
			m_nonPlayGoalList.Add(name);
		}
	}
	public void RemoveNonPlayGoal(Goal.GoalName name) {
		if (m_nonPlayGoalList.Contains(name)) {
			m_nonPlayGoalList.Remove(name);
		}
	}

	/// <summary>
	/// Goal를 하나씩 체크하는 루틴.
	/// 재귀 처리
	/// </summary>
	/// <param name="index">Index.</param>
	private Goal GetNextGoal(int index) {
		// Each candidate's Init runs and may change its state; the first goal that is not excluded
		// and is still in Play is returned. Example: if the first goal is excluded and the
		// second's Init leaves Success, the third is tried. Recursion depth is at most the list
		// length.
		if (index >= m_haveGoalList.Count) {
			return null;
		}

		Goal goal = m_haveGoalList[index];
		index++;
		if (m_nonPlayGoalList.Contains(goal.m_goalName)) {
			return GetNextGoal(index);
		}

		goal.Init(this);
		if (goal.m_state != Goal.GoalState.Play) {
			return GetNextGoal(index);
		}

		return goal;
	}

	/// <summary>
	/// 실제 고로 AI를 찾음
	/// </summary>
	private void AddGoal() {
		// Besides the delay, queued patterns take precedence over the priority list; a pattern
		// whose Init does not leave Play falls through to the list.
		m_currentUpdateDelayFrame++;
		if (m_currentUpdateDelayFrame <= m_updateDelayFrame) {
			Debug.Log(m_currentUpdateDelayFrame);
			return;
		}
		m_currentUpdateDelayFrame = 0;
		m_currentGoal = null;

		m_currentGoal = GetPattern();
		if (m_currentGoal != null && m_currentGoal.m_state == Goal.GoalState.Play) {
			return;
		}

		m_currentGoal = GetNextGoal(0);
	}

	private void CheckDanger(ref PririRix.MDirection.Direction direction) {
		// Only the next tile in the chosen direction is checked; if it lies outside the world, no
		// check is made.
		if (!MMapManager.Instance.IsInWorld(m_position + direction)) {
			return;
		}
		DangerReason danger = GetDanger(m_position + direction);
		if (danger == DangerReason.None) {
			return;
		}
		// These goal types may step into danger; any other goal is dropped and the player stops.
		if (m_currentGoal is GoalPattern) {
			return;
		}

		if (m_currentGoal is GoalBubbleKick) {
			return;
		}
		if (m_currentGoal is GoalBubbleThrow) {
			return;
		}
		if (m_currentGoal is GoalFight) {
			return;
		}
		if (m_currentGoal is GoalBubbleAvoid) {
			return;
		}
		if (m_currentGoal is GoalUtilObject) {
			return;
		}
		m_currentGoal = null;
		direction = PririRix.MDirection.Direction.None;
	}

	/// <summary>
	/// 가지고 있는 패턴을 내보냄.
	/// </summary>
	private Goal GetPattern() {
		// Patterns come out first in, first out, and each is removed even when it produces no
		// goal.
		if (m_patterns.Count == 0) {
			return null;
		}

		Pattern pattern = m_patterns[0];
		m_patterns.RemoveAt(0);

		switch (pattern) {
		case Pattern.None:
			return null;
		case Pattern.Rush:
			return new GoalPatter1().Init(this);
		case Pattern.ThrowAround:
			return new GoalPatter2().Init(this);
		case Pattern.KickHorizonal:
			return new GoalPatter3().Init(this);
		case Pattern.Avoid:
			return null;
		default:
			return null;
		}
	}

	public void AddPattern(Pattern pattern) {
		m_patterns.Add(pattern);
	}

	public void ForceAddPatter(Pattern pattern) {
		// Clearing the goal makes the next Update call AddGoal, though the frame delay there still
		// applies.
		m_currentGoal = null;
		m_patterns.Add(pattern);
	}

	private void ResetMapData() {
		_canMovePaths = null;
		_sitePosition = null;
		_makeBubbleGain = null;
	}

	/// <summary>
	/// Returns the first reachable tile that has no ready water, lies outside the water a bubble of
	/// this power at point would spread, and whose path is not more dangerous than maxDangerReason.
	/// livePoint is overwritten on every loop pass, so after false it holds the last key checked.
	/// </summary>
	public bool isCanLiveMakeBubble(ref PririRix.MSearchNode path, ref Point2D livePoint, Point2D point, int power, DangerReason maxDangerReason) {
		List<Point2D> waterPoints = MAIManager.Instance.GetWaterPoints(point, power);
		foreach (System.Collections.Generic.KeyValuePair<Point2D, PririRix.MSearchNode> pair in m_canMovePaths) {
			livePoint = pair.Key;
			if (MAIManager.Instance.GetReadyWater(livePoint) ||
				waterPoints.Contains(livePoint) ||
				IsDangerPath(pair.Value, maxDangerReason)) {
				continue;
			}
			path = pair.Value;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds every reachable danger-free point; Dictionary.Add throws if the caller's dictionary
	/// already holds one of them.
	/// </summary>
	public bool GetLivePath(ref Dictionary<Point2D, PririRix.MSearchNode> livePath) {
		bool isSuccess = false;
		foreach (System.Collections.Generic.KeyValuePair<Point2D, PririRix.MSearchNode> pair in m_canMovePaths) {
			Point2D point = pair.Key;
			if (GetDanger(point) == DangerReason.None) {
				livePath.Add(point, pair.Value);
				isSuccess = true;
			}
		}
		return isSuccess;
	}

	/// <summary>
	/// True only when a path from the current position exists and no node on it exceeds the given
	/// danger.
	/// </summary>
	public bool IsCanSafeMoveTarget(Point2D target, DangerReason currentDangerReason) {
		PririRix.MSearchNode path = null;
		if (!MMapManager.Instance.FindPath(ref path, m_position, target, m_canMoveCollider)) {
			return false;
		}
		return !IsDangerPath(path, currentDangerReason);
	}

	public bool GetSafePathToPoint(Point2D target, DangerReason currentDangerReason, ref PririRix.MSearchNode path) {
		if (!MMapManager.Instance.FindPath(ref path, m_position, target, m_canMoveCollider)) {
			return false;
		}
		return !IsDangerPath(path, currentDangerReason);
	}

	/// <summary>
	/// Walks the linked nodes through next; with Bubble allowed, a Bubble node passes but a Boss
	/// node (3 &gt; 2) makes the path dangerous.
	/// </summary>
	public bool IsDangerPath(PririRix.MSearchNode path, DangerReason currentDangerReason) {
		PririRix.MSearchNode currentNode = path;
		while (currentNode != null) {
			if (GetDanger(currentNode.position) > currentDangerReason) {
				return true;
			}
			currentNode = currentNode.next;
		}
		return false;
	}

	/// <summary>
	/// Ties keep the earlier point; returns null when the list is empty or every point scores zero.
	/// </summary>
	public Point2D GetBestSafePoint(List<Point2D> points) {
		Point2D bestPoint = null;
		int bestScore = 0;
		for (int i = 0; i < points.Count; i++) {
			Point2D point = points[i];
			int score = GetSafeCount(point);
			if (score > bestScore) {
				bestPoint = points[i];
				bestScore = score;
			}
		}
		return bestPoint;
	}

	/// <summary>
	/// score is both the threshold and the output: only entries beating the caller's starting value
	/// replace it, and null is returned when none do.
	/// </summary>
	public PririRix.MSearchNode GetBestSafePath(ref Point2D point, ref int score, Dictionary<Point2D, PririRix.MSearchNode> paths) {
		PririRix.MSearchNode bestNode = null;
		foreach (KeyValuePair<Point2D, PririRix.MSearchNode> pair in paths) {
			Point2D checkPoint = pair.Key;
			int checkScore = GetSafeCount(checkPoint);
			if (checkScore > score) {
				point = checkPoint;
				score = checkScore;
				bestNode = pair.Value;
			}
		}
		return bestNode;
	}

	/// <summary>
	/// 목표 지점을 중심으로 9칸중 안전한 곳of 카운트.
	/// 목표지점이 들어가는 조건.
	/// </summary>
	/// <returns>The safe count.</returns>
	/// <param name="point">Point.</param>
	public int GetSafeCount(Point2D point) {
		// Counts the points from GetNinePointFromCenter that are in the world, free for this
		// collider and free of danger.
		int score = 0;
		List<Point2D> ninePointAroundCenter = new List<Point2D>();
		Point2D.GetNinePointFromCenter(point, ref ninePointAroundCenter);
		for (int i = 0; i < ninePointAroundCenter.Count; i++) {
			Point2D checkPoint = ninePointAroundCenter[i];
			if (!MMapManager.Instance.IsInWorld(checkPoint)) {
				continue;
			}
			if (!MMapManager.Instance.IsPositionFree(checkPoint.X, checkPoint.Y, m_canMoveCollider)) {
				continue;
			}
			if (GetDanger(checkPoint) != DangerReason.None) {
				continue;
			}
			score++;
		}
		return score;
	}

	/// <summary>
	/// Adds 5 times the DangerReason value per node: nodes None, Bubble, Water give 0 + 10 + 20 =
	/// 30.
	/// </summary>
	public int GetDangerScore(PririRix.MSearchNode path) {
		int score = 0;
		PririRix.MSearchNode current = path;
		while (current != null) {
			score += (int)GetDanger(current.position) * 5;
			current = current.next;
		}
		return score;
	}

	public List<MSpace> SaveGainMakeBubble(Point2D point, List<MSpace> gains) {
		// Dictionary.Add throws on a repeated point; GetGainMakeBubble calls this only after
		// finding no cached entry.
		m_makeBubbleGain.Add(point, gains);
		return GetGainMakeBubble(point);
	}

	public List<MSpace> GetGainMakeBubble(Point2D point) {
		if (m_makeBubbleGain.ContainsKey(point)) {
			return m_makeBubbleGain[point];
		}

		// Water spreads up to min(bubble power, sight) tiles; power 5 with sight 3 checks 3 rings.
		int power = Mathf.Min(m_bubblePower, m_sight);
		List<PririRix.MDirection.Direction> directions = new List<PririRix.MDirection.Direction>();
		directions.Add(PririRix.MDirection.Direction.Up);
		directions.Add(PririRix.MDirection.Direction.Down);
		directions.Add(PririRix.MDirection.Direction.Left);
		directions.Add(PririRix.MDirection.Direction.Right);
		List<MSpace> enterWaterSpaces = new List<MSpace>();
		// Each ring checks every remaining direction; when IsCanMakeWater returns false that arm
		// is removed and j steps back so the next direction is not skipped, so a blocker ends its
		// arm but is still recorded.
		for (int i = 0; i < power; i++) {
			for (int j = 0; j < directions.Count; j++) {
				bool isWater = IsCanMakeWater(ref enterWaterSpaces, point + PririRix.MDirection.GetPoint(directions[j]) * (i + 1), directions[j]);
				if (!isWater) {
					directions.RemoveAt(j);
					j--;
				}
			}
		}
		return SaveGainMakeBubble(point, enterWaterSpaces);
	}

	/// <summary>
	/// True when any space the water would reach is an enemy and still alive.
	/// </summary>
	public bool CanAttackEnemyFromBubble(Point2D bubblePoint) {
		List<MSpace> gains = GetGainMakeBubble(bubblePoint);
		for (int i = 0; i < gains.Count; i++) {
			MSpace space = gains[i];
			if (!IsEnemy(space)) {
				continue;
			}
			if (!space.m_alive) {
				continue;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// A space counts as an enemy if it is an enemy player, a boss that can take damage, or
	/// anything with m_isEnemy set.
	/// </summary>
	public bool IsEnemy(MSpace space) {
		if (space is MPlayer) {
			if (MGameManager.Instance.IsEnemy(m_player, (MPlayer)space)) {
				return true;
			}
		} else if (space is MBoss) {
			if (((MBoss)space).IsCanDamage()) {
				return true;
			}
		}

		if (space.m_isEnemy) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only blocks that stop the water are recorded by GetGainsPoint, so this counts blocks ending
	/// a water arm.
	/// </summary>
	public int CanBrokenBlockCount(Point2D point) {
		int count = 0;
		List<MSpace> gains = GetGainMakeBubble(point);
		for (int i = 0; i < gains.Count; i++) {
			if (gains[i] is MBlock) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Score is safe count minus path cost minus danger score and must exceed both minSafeScore and
	/// the best so far; ties keep the first. Example: safe 7, cost 3, danger 0 gives 4, which
	/// passes a minimum of 2.
	/// </summary>
	public bool GetBestSafeScorePoint(ref Point2D point, ref int safeScore, Dictionary<Point2D, PririRix.MSearchNode> paths, int minSafeScore, int maxSafeScore) {
		bool isSuccess = false;
		int best = minSafeScore;
		foreach (KeyValuePair<Point2D, PririRix.MSearchNode> pair in paths) {
			int dangerScore = GetDangerScore(pair.Value);
			int moveScore = pair.Value.pathCost;
			int safeCount = GetSafeCount(pair.Key);

			int score = safeCount - moveScore - dangerScore;
			if (score <= best) {
				continue;
			}
			best = score;
			point = pair.Key;
			safeScore = best;
			isSuccess = true;
		}
		return isSuccess;
	}

	/// <summary>
	/// Same scoring as GetBestSafeScorePoint, but it returns the path instead of the score.
	/// </summary>
	public bool GetBestSafeScorePath(ref Point2D point, ref PririRix.MSearchNode path, Dictionary<Point2D, PririRix.MSearchNode> paths, int minSafeScore, int maxSafeScore) {
		bool isSuccess = false;
		int best = minSafeScore;
		foreach (KeyValuePair<Point2D, PririRix.MSearchNode> pair in paths) {
			int dangerScore = GetDangerScore(pair.Value);
			int moveScore = pair.Value.pathCost;
			int safeCount = GetSafeCount(pair.Key);

			int score = safeCount - moveScore - dangerScore;
			if (score <= best) {
				continue;
			}
			best = score;
			path = pair.Value;
			point = pair.Key;
			isSuccess = true;
		}
		return isSuccess;
	}

	/// <summary>
	/// 사각형의 좌상단에 기준을 둠.(어지럼 , 기절시 길찾기)
	/// </summary>
	/// <returns><c>true</c>, if in sight was ised, <c>false</c> otherwise.</returns>
	/// <param name="point">Point.</param>
	public bool IsInSight(Point2D point) {
		return m_sitePosition.Contains(point);
	}

	//해당 좌표에 겹치는 오브젝트 근원이 있는지 찾음.
	public bool GetGainsPoint(ref List<MSpace> enterWaterSpaces, Point2D point) {
		// Looks at colliders on the tile in the move, monster and character layers. Monsters,
		// players and bosses are recorded and let the water pass; an NPC, block, object or other
		// space that cannot hold water is recorded and stops it; a wall stops it unrecorded.
		Collider2D[] checkCollider = MMapManager.Instance.GetCollider(point, MSettings.Shift_Layer_Move | MSettings.Shift_Layer_Monster | MSettings.Shift_Layer_Character);
		for (int m = 0; m < checkCollider.Length; m++) {
			Collider2D hit = checkCollider[m];
			// Tags are compared through their string hash against the MSettings constants.
			int tag = hit.tag.GetHashCode();
			if (tag == MSettings.Bubble) {
				//이미 겹쳐저 있으므로 넘어감.
				continue;
			} else if (tag == MSettings.Monster ||
				tag == MSettings.Player ||
				tag == MSettings.Boss) {
				// The collider sits on a child, so the unit component is read from the parent.
				MUnit otherPlayer = hit.transform.parent.GetComponent<MUnit>();
				enterWaterSpaces.Add(otherPlayer);
			} else if (tag == MSettings.Npc) {
				//wall과 별 차이가 없음.
				MUnit npc = hit.transform.parent.GetComponent<MUnit>();
				if (!npc.m_isCanEnterWater) {
					enterWaterSpaces.Add(npc);
					return false;
				}
			} else if (tag == MSettings.Block) {
				MBlock block = hit.transform.parent.GetComponent<MBlock>();
				if (!block.m_isCanEnterWater) {
					enterWaterSpaces.Add(block);
					return false;
				}
			} else if (tag == MSettings.Object) {
				MObject obj = hit.transform.parent.GetComponent<MObject>();
				if (!obj.m_isCanEnterWater) {
					enterWaterSpaces.Add(obj);
					return false;
				}
			} else if (tag == MSettings.Wall) {
				return false;
			} else {
				MSpace space = hit.transform.parent.GetComponent<MSpace>();
				if (!space.m_isCanEnterWater) {
					enterWaterSpaces.Add(space);
					return false;
				}
			}
		}
		return true;
	}

	//Direction은 물을 못뿌리는 곳을 체크(물이 퍼저있는 곳)
	public bool IsCanMakeWater(ref List<MSpace> enterWaterSpaces, Point2D point, PririRix.MDirection.Direction direction) {
		//맵자체가 막혀잇는지 확인
		if (direction != PririRix.MDirection.Direction.None && !MMapManager.Instance.isWaterCanMoveDirection(point - direction, direction)) {
			return false;
		}

		if (!MMapManager.Instance.IsInWorld(point)) {
			return false;
		}

		return GetGainsPoint(ref enterWaterSpaces, point);
	}
}
