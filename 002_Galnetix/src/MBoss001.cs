/*
 * Runs a grid boss that steps through scripted lists of Boss001AI entries and carries out moves,
 * teleports, root attacks, acid bombs, saliva and minion spawns. StartAI picks the list for the
 * current boss state and plays the next entry. Move and Stay entries finish through
 * DefaultAIComplete or StayComplete. Skill entries play an animation whose callback starts the
 * effect and calls StartAI again. Effects come from a pool of MBoss001Parts that is filled in
 * LoadParts and topped up by MakeParts when it is empty. A one-off sonic boom, started in
 * OnGameStart, spreads outward cell by cell, breaking blocks and wetting objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MBoss001 : MBoss
{
	/// <summary>
	/// Initial size of the parts pool; LoadParts creates this many parts up front.
	/// </summary>
	public int m_base_partsCount;
	public GameObject m_partsPrefab;
	/// <summary>
	/// Shared by every warning, root, acid and saliva effect. Gets return here through the
	/// RecycleParts callback that MakeParts registers.
	/// </summary>
	MPool<MBoss001Parts> m_partsPool;

	/// <summary>
	/// The entry being played. StayComplete, IsAIDefault, IsCanDamageAI and GetBossAITypeString all
	/// read its m_type.
	/// </summary>
	Boss001AI m_currrentBoss001AI;

	public int m_base_breedArea;
	public int m_base_breedCount;

	public GameObject m_sonicBoomPrefab;
	GameObject m_sonicBoom;

	/// <summary>
	/// One list per BossAIState, filled once by LoadPattern. m_patternStart is left empty, so in
	/// the Start state any index is past its end and PlayPatternAI goes straight to OverPatternAI.
	/// </summary>
	List<Boss001AI> m_patternStart = new List<Boss001AI>();
	List<Boss001AI> m_patternDefault = new List<Boss001AI>();
	List<Boss001AI> m_pattern1 = new List<Boss001AI>();
	List<Boss001AI> m_pattern2 = new List<Boss001AI>();
	List<Boss001AI> m_pattern3 = new List<Boss001AI>();
	List<Boss001AI> m_pattern4 = new List<Boss001AI>();
	List<Boss001AI> m_pattern5 = new List<Boss001AI>();

	bool m_isPlayIdleAni = true;

	/// <summary>
	/// Set by SkillRootAttack and read by the Action2 animation callback. It holds one point list
	/// per line or ring, so the arguments outlive the animation.
	/// </summary>
	List<List<Point2D>> m_rootAttackPoints = new List<List<Point2D>>();
	Boss001AI.RootAttackType m_rootAttackType;
	int m_rootAttackSize;
	int[] m_rootAttackSizes;
	PririRix.MDirection.Direction m_rootAttackDirection;

	/// <summary>
	/// Filled by SkillBreed before the Action3 animation and consumed front-first by the Breed
	/// coroutine afterwards.
	/// </summary>
	List<Point2D> m_breedPoints = new List<Point2D>();
	// Random draws for one breed cell; the area holds at most (2 * m_base_breedArea)^2 cells.
	const int MaxBreedPointTries = 200;
	/// <summary>
	/// Holds the bomb count from SkillAcidBomb until OnFinishAcidBombMotion passes it to the
	/// coroutine.
	/// </summary>
	int m_acidBombCount;

	/// <summary>
	/// Target chosen by SkillTeleport and used by OnFinishTeleportStart after the Action4 animation
	/// ends.
	/// </summary>
	Point2D m_spawnPoint = Point2D.zero;

	public override void LoadParts()
	{
		// Each new part is passed through RecycleParts, so the pool starts full rather than only
		// sized.
		m_partsPool = new MPool<MBoss001Parts>(m_base_partsCount);
		for(int i=0; i<m_base_partsCount; ++i)
		{
			RecycleParts(MakeParts());
		}
	}

	public override void Init()
	{
		base.Init();

		// The sonic boom effect is a child of the visual object at local origin and stays inactive
		// until SonicBoom positions and shows it.
		m_sonicBoom = Instantiate(m_sonicBoomPrefab);
		m_sonicBoom.transform.parent = m_visualObject.transform;
		m_sonicBoom.transform.localPosition = new Vector3(0,0,0);

		m_moveSpeed = m_base_moveSpeed;

		SetMargin(1,0,1,1);

		// LoadPattern and LoadParts must both run before StartAI or any ShowWarning, which index
		// the lists and call m_partsPool.Get.
		LoadPattern();
		LoadParts();

		StartCoroutine(PlayIdleAnimation());
	}

	IEnumerator PlayIdleAnimation()
	{
		// Idle plays at random 1 to 2 second gaps until OnGameStart clears this flag.
		m_isPlayIdleAni = true;
		SetVisible(true);

		yield return null;

		while(m_isPlayIdleAni)
		{
			yield return new WaitForSeconds(MSettings.Random(1f,2f));

			// The flag is checked again after the wait, so no Idle plays once the game has started
			// mid-wait.
			if(!m_isPlayIdleAni)
				yield break;

			PlayAnimation("Idle");
		}
	}

	public override void PlaySpawnAnimation()
	{
		SoundManager.Instance.PlaySound("boss_flower_001");
		base.PlaySpawnAnimation();
	}
	public override void OnGameStart(){
		// Stops the idle loop before the base start logic runs. The sonic boom fires 4.5 seconds
		// later.
		m_isPlayIdleAni = false;
		base.OnGameStart();
		// The delay lets the boom effect begin some time after play starts.
		StartCoroutine(SonicBoom(4.5f));
	}

	
	#region AI
	void LoadPattern(){
		// Every GetAIPoint call and random direction below is evaluated here while the lists are
		// built. The chosen points stay fixed for each later run of a pattern until LoadPattern
		// runs again.
		m_patternStart.Clear();

		m_patternDefault.Clear();
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.TargetMove_Distance, 3));
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.TargetMove_Point, GetAIPoint()));
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.RootAttack, new object[]{Boss001AI.RootAttackType.Target_Player, 1, PririRix.MDirection.Direction.None}));
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.TargetMove_Distance, 2));
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.RootAttack, new object[]{Boss001AI.RootAttackType.Target_Player, 1, PririRix.MDirection.Direction.None}));
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.TargetMove_Distance, 3));
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.TargetMove_Area, 5));
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.AcidBomb, 1));
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.TargetMove_Point, GetAIPoint()));
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.Stay, 0.3f));
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.Breed, 2));
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.TargetMove_Distance, 3));
		m_patternDefault.Add(new Boss001AI(Boss001AI.AIType.RootAttack, new object[]{Boss001AI.RootAttackType.Target_Player, 1, PririRix.MDirection.Direction.None}));

		m_pattern1.Clear();
		m_pattern1.Add(new Boss001AI(Boss001AI.AIType.Teleport, GetAIPoint()));
		m_pattern1.Add(new Boss001AI(Boss001AI.AIType.Stay, 0.3f));
		m_pattern1.Add(new Boss001AI(Boss001AI.AIType.RootAttack, new object[]{Boss001AI.RootAttackType.Square_Wave, new int[]{1,3}}));

		m_pattern2.Clear();
		m_pattern2.Add(new Boss001AI(Boss001AI.AIType.Stay, 1f));
		m_pattern2.Add(new Boss001AI(Boss001AI.AIType.RootAttack, new object[]{Boss001AI.RootAttackType.Direction_Wave, 4, PririRix.MDirection.Direction.Right}));

		m_pattern3.Clear();
		// Each teleport in this pattern takes a direction drawn from its own range of Direction
		// values. The RootAttack that follows fires toward MDirection.Inverse of that direction.
		PririRix.MDirection.Direction dir = (PririRix.MDirection.Direction)MSettings.Random(0,4);
		m_pattern3.Add(new Boss001AI(Boss001AI.AIType.Teleport, GetAIPoint(dir)));
		m_pattern3.Add(new Boss001AI(Boss001AI.AIType.RootAttack, new object[]{Boss001AI.RootAttackType.Direction_Wave, 3, PririRix.MDirection.Inverse(dir)}));
		dir = (PririRix.MDirection.Direction)MSettings.Random(4,8);
		m_pattern3.Add(new Boss001AI(Boss001AI.AIType.Teleport, GetAIPoint(dir)));
		m_pattern3.Add(new Boss001AI(Boss001AI.AIType.RootAttack, new object[]{Boss001AI.RootAttackType.Direction_Wave, 3, PririRix.MDirection.Inverse(dir)}));
		m_pattern3.Add(new Boss001AI(Boss001AI.AIType.Teleport, GetAIPoint()));

		m_pattern4.Clear();
		m_pattern4.Add(new Boss001AI(Boss001AI.AIType.FreeMoveStraight));
		m_pattern4.Add(new Boss001AI(Boss001AI.AIType.AcidBomb, 1));
		m_pattern4.Add(new Boss001AI(Boss001AI.AIType.FreeMoveStraight));
		m_pattern4.Add(new Boss001AI(Boss001AI.AIType.AcidBomb, 1));
		m_pattern4.Add(new Boss001AI(Boss001AI.AIType.FreeMoveStraight));
		m_pattern4.Add(new Boss001AI(Boss001AI.AIType.AcidBomb, 1));
		m_pattern4.Add(new Boss001AI(Boss001AI.AIType.Teleport, GetAIPoint()));
		m_pattern4.Add(new Boss001AI(Boss001AI.AIType.RootAttack, new object[]{Boss001AI.RootAttackType.Square_Wave, new int[]{1,3}}));

		m_pattern5.Clear();
		m_pattern5.Add(new Boss001AI(Boss001AI.AIType.Teleport, GetAIPoint()));
		m_pattern5.Add(new Boss001AI(Boss001AI.AIType.RootAttack, new object[]{Boss001AI.RootAttackType.Square_Wave, new int[]{1,2,3,4}}));
		m_pattern5.Add(new Boss001AI(Boss001AI.AIType.Stay, 1.5f));
		m_pattern5.Add(new Boss001AI(Boss001AI.AIType.RootAttack, new object[]{Boss001AI.RootAttackType.Square_Wave, new int[]{4,3,2,1}}));
		m_pattern5.Add(new Boss001AI(Boss001AI.AIType.Stay, 1.5f));
		m_pattern5.Add(new Boss001AI(Boss001AI.AIType.RootAttack, new object[]{Boss001AI.RootAttackType.Direction_Wave, 8, PririRix.MDirection.Direction.None}));
	}

	/// <summary>
	/// Each call plays exactly one entry and post-increments m_patternIndex. Calling StartAI again
	/// from a completion callback therefore walks the list one step at a time.
	/// </summary>
	public override void StartAI()
	{
		if(!IsCanStartMoveAI())
			return;
		
		switch(m_currentBossAIState)
		{
		case BossAIState.Start:			PlayPatternAI(m_patternStart, m_patternIndex++); break;
		case BossAIState.Defalut:		PlayPatternAI(m_patternDefault, m_patternIndex++); break;
		case BossAIState.Event1:		PlayPatternAI(m_pattern1, m_patternIndex++); break;
		case BossAIState.Event2:		PlayPatternAI(m_pattern2, m_patternIndex++); break;
		case BossAIState.Event3:		PlayPatternAI(m_pattern3, m_patternIndex++); break;
		case BossAIState.Event4:		PlayPatternAI(m_pattern4, m_patternIndex++); break;
		case BossAIState.Event5:		PlayPatternAI(m_pattern5, m_patternIndex++); break;
		}
	}

	public void PlayPatternAI(List<Boss001AI>  pattern, int index)
	{
		// A null list or an index past the end hands control to OverPatternAI instead of playing
		// an entry.
		if(pattern == null || index >= pattern.Count)
		{
			OverPatternAI();
		}
		else
		{
			PlayBossAI(pattern[index]);
		}
	}

	void StayComplete()
	{
		// Runs from Invoke after the Stay time. It restarts the AI only if a Stay entry is still
		// current, so a stale Invoke does nothing once another entry has replaced it.
		if(m_currrentBoss001AI.m_type != Boss001AI.AIType.Stay)
			return;
		
		StartAI();
	}

	void DefaultAIComplete()
	{
		// Move callbacks restart the AI only while the current entry is still a move or Stay type
		// (IsAIDefault). A late callback after a skill has begun is ignored.
		if(!IsAIDefault())
			return;
		
		StartAI();
	}

	void PlayBossAI(Boss001AI boss001AI){
		m_currrentBoss001AI = boss001AI;

		switch(boss001AI.m_type)
		{
		case Boss001AI.AIType.Stay:
			{
				SetState(State.Stand);

				// m_param holds a boxed float for Stay, for example 0.3f, giving a 0.3 second
				// Invoke delay.
				float time = (float)boss001AI.m_param;
				Invoke("StayComplete", time);
			}
			break;

		case Boss001AI.AIType.LineMove:
			DefaultLineMove(DefaultAIComplete);
			break;

		case Boss001AI.AIType.LineMoveStraight:
			DefaultLineMoveStraight(DefaultAIComplete);
			break;

		case Boss001AI.AIType.FreeMoveStraight:
			DefaultFreeMoveStraight(DefaultAIComplete);
			break;

		case Boss001AI.AIType.TargetMove_Distance:
			{
				int distance = (int)boss001AI.m_param;
				DefaultTargetMoveDistance(distance, DefaultAIComplete);
			}
			break;

		case Boss001AI.AIType.TargetMove_Area:
			{
				int range = (int)boss001AI.m_param;
				DefaultTargetMoveArea(range, DefaultAIComplete);
			}
			break;

		case Boss001AI.AIType.TargetMove_Point:
			{
				Point2D point = (Point2D)boss001AI.m_param;
				DefaultTargetMove(point, DefaultAIComplete);
			}
			break;

		case Boss001AI.AIType.Teleport:
			SkillTeleport((Point2D)boss001AI.m_param);
			break;

		case Boss001AI.AIType.RootAttack:
			{
				object[] array = (object[])boss001AI.m_param;
				// array[0] is the boxed RootAttackType, unboxed as int and cast back. Square_Wave
				// entries carry two elements (type, int[] sizes). The others carry three (type,
				// size, direction).
				Boss001AI.RootAttackType type = (Boss001AI.RootAttackType)(int)array[0];

				switch(type)
				{
				case Boss001AI.RootAttackType.Square_Wave:
					{
						// Square_Wave ignores direction and single size. Each value in sizes
						// becomes its own ring in LoadRootAttackPoints.
						int[] sizes = (int[])array[1];
						PririRix.MDirection.Direction dir = PririRix.MDirection.Direction.None;
						SkillRootAttack(type, 0, sizes, dir);
					}
					break;

				default:
					{
						// For Target_Player the size is not read by LoadRootAttackPoints. For
						// Direction_Wave it selects the line layout in GetRootAttackPoints (1, 3,
						// 4 or 8).
						int size = (int)array[1];
						PririRix.MDirection.Direction dir = (PririRix.MDirection.Direction)(int)array[2];
						SkillRootAttack(type, size, null, dir);
					}
					break;
				}
			}
			break;
			
		case Boss001AI.AIType.Breed:
			SkillBreed((int)boss001AI.m_param);
			break;

		case Boss001AI.AIType.AcidBomb:
			SkillAcidBomb((int)boss001AI.m_param);
			break;

		case Boss001AI.AIType.AcidSaliva:
			SkillAcidSaliva();
			break;

		}
	}
	
	void ShowWarning(List<List<Point2D>> points, float time)
	{
		for(int i=0; i<points.Count; ++i)
		{
			ShowWarning(points[i], time);
		}
	}

	void ShowWarning(List<Point2D> points, float time)
	{
		for(int i=0; i<points.Count; ++i)
		{
			ShowWarning(points[i], time);
		}
	}

	void ShowWarning(Point2D point, float time)
	{
		// Cells outside the world get no warning part.
		if(!MMapManager.Instance.IsInWorld(point))
			return;

		// An empty pool gets a freshly made part, which returns to the pool later through its
		// recycle callback.
		MBoss001Parts parts = m_partsPool.Get();
		if(parts == null)
			parts = MakeParts();
		
		parts.OnShowWarning(point, time);
	}

	void SkillRootAttack(Boss001AI.RootAttackType type, int size, int[] sizes, PririRix.MDirection.Direction direction)
	{
		// Stored in fields so that the Action2 callback, which takes no arguments, can rebuild the
		// same attack.
		m_rootAttackType = type;
		m_rootAttackSize = size;
		m_rootAttackSizes = sizes;
		m_rootAttackDirection = direction;

		// When no point list was produced, the animation and warning are skipped. The finish
		// handler still runs so StartAI continues the pattern.
		if(!LoadRootAttackPoints())
		{
			OnFinishRootAttackMotion();
			return;
		}

		// The warning lasts 1 second while the Action2 animation plays. The damage is dealt only
		// when that animation completes.
		ShowWarning(m_rootAttackPoints, 1f);

		SoundManager.Instance.PlaySound("boss_flower_005");

		PlayAnimation("Action2", OnFinishRootAttackMotion);
	}

	bool LoadRootAttackPoints()
	{
		// Cleared first so lists from the previous root attack never mix in. The method returns
		// true when at least one list was added, even if that list is empty.
		m_rootAttackPoints.Clear();

		switch(m_rootAttackType)
		{
		case Boss001AI.RootAttackType.Target_Player:
			m_rootAttackPoints.Add(GetPointsRootAttackTarget(GetPlayer().m_position));
			break;
			
		case Boss001AI.RootAttackType.Square_Wave:
			for(int i=0; i<m_rootAttackSizes.Length; ++i)
			{
				m_rootAttackPoints.Add(GetPointsRootAttackSquare(m_rootAttackSizes[i]));
			}
			break;
			
		case Boss001AI.RootAttackType.Square:
			m_rootAttackPoints.Add(GetPointsRootAttackSquare(m_rootAttackSize));
			break;

		case Boss001AI.RootAttackType.Direction_Wave:
			GetRootAttackPoints(ref m_rootAttackPoints,m_rootAttackSize);
			break;
			
		case Boss001AI.RootAttackType.Direction:
			GetRootAttackPoints(ref m_rootAttackPoints,m_rootAttackSize);
			break;
		}

		// Direction_Wave with a size other than 1, 3, 4 or 8 adds nothing and so returns false.
		if(m_rootAttackPoints.Count>0)
			return true;

		return false;
	}

	void OnFinishRootAttackMotion()
	{
		// RootAttack only starts the damage, partly through coroutines. StartAI then runs at once,
		// so the next entry begins while the waves are still travelling.
		RootAttack();
		OnFinishRootAttack();
	}

	void RootAttack()
	{
		switch(m_rootAttackType)
		{
		case Boss001AI.RootAttackType.Target_Player:
			RootAttackWave(m_rootAttackPoints);
			break;
			
		case Boss001AI.RootAttackType.Square_Wave:
			StartCoroutine(RootAttackSquareWave(m_rootAttackPoints));
			break;
			
		case Boss001AI.RootAttackType.Square:
			RootAttack(m_rootAttackPoints);
			break;
			
		case Boss001AI.RootAttackType.Direction_Wave:
			RootAttackWave(m_rootAttackPoints);
			break;
			
		case Boss001AI.RootAttackType.Direction:
			RootAttack(m_rootAttackPoints);
			break;
		}
	}


	void OnFinishRootAttack()
	{
		StartAI();
	}

	/// <summary>
	/// Collects the path cells from FindPath, called with 10 as its last argument, after skipping
	/// the head node. If FindPath fails the list is empty and that wave does nothing.
	/// </summary>
	List<Point2D> GetPointsRootAttackTarget(Point2D point)
	{
		PririRix.MSearchNode node = null;
		List<Point2D> pointList = new List<Point2D>();
		if(MMapManager.Instance.FindPath(ref node, m_position, point, 10))
		{
			node = node.next;
			while(node!=null)
			{
				pointList.Add(node.position);
				node = node.next;
			}
		}
		return pointList;
	}

	List<Point2D> GetPointsRootAttackSquare(int size)
	{
		List<Point2D> pointList = new List<Point2D>();
		MMapManager.Instance.GetSquarePosition(ref pointList, m_position, size);
		return pointList;
	}
	
	/// <summary>
	/// Walks from origin + direction, not origin itself, repeating the same step until IsInWorld
	/// fails. An origin at the map edge facing outward gives an empty list.
	/// </summary>
	List<Point2D> GetPointsRootAttackDirection(Point2D origin, PririRix.MDirection.Direction direction)
	{
		List<Point2D> pointList = new List<Point2D>();
		Point2D point = origin + direction;
		while(MMapManager.Instance.IsInWorld(point))
		{
			pointList.Add(point);
			point += direction;
		}
		return pointList;
	}

	void RootAttack(List<List<Point2D>> points)
	{
		for(int i=0; i<points.Count; ++i)
		{
			RootAttack(points[i]);
		}
	}
	/// <summary>
	/// A block in the cell receives OnEnterWater instead of a root part, so blocks are affected but
	/// not overlapped by a part.
	/// </summary>
	void RootAttack(List<Point2D> pointList)
	{
		for(int i=0; i<pointList.Count; ++i)
		{
			Point2D point = pointList[i];

			MBlock block = MBlockManager.Instance.GetBlock(point.X, point.Y);
			if(block!=null)
			{
				block.OnEnterWater();
			}
			else
			{
				MBoss001Parts parts = m_partsPool.Get();
				if(parts == null)
					parts = MakeParts();

				parts.OnRootAttack(point, m_attack);
			}
		}
	}

	/// <summary>
	/// Rings fire one after another, 0.3 seconds apart, in the order of the sizes array. With
	/// {1,2,3,4} the size-1 ring hits first and the size-4 ring 0.9 seconds later.
	/// </summary>
	IEnumerator RootAttackSquareWave(List<List<Point2D>> pointList)
	{
		for(int i=0; i<pointList.Count; ++i)
		{
			RootAttack(pointList[i]);

			yield return new WaitForSeconds(0.3f);
		}
	}


	/// <summary>
	/// Each line gets its own coroutine, so all lines advance in parallel.
	/// </summary>
	void RootAttackWave(List<List<Point2D>> points)
	{
		for(int i=0; i<points.Count; ++i)
		{
			StartCoroutine(RootAttackWave(points[i]));
		}
	}

	IEnumerator RootAttackWave(List<Point2D> points)
	{
		for(int i=0; i<points.Count; ++i)
		{
			Point2D point = points[i];

			// The wave stops at the first cell where a block or an object reports OnEnterWater as
			// true. Cells beyond it in this line are never reached.
			if(MBlockManager.Instance.OnEnterWater(point))
				yield break;

			if(MObjectManager.Instance.OnEnterWater(point))
				yield break;

			MBoss001Parts parts = m_partsPool.Get();
			if(parts == null)
				parts = MakeParts();

			parts.OnRootAttack(point, m_attack);
			// A step of 0.15 seconds per cell means a 10-cell line takes 1.5 seconds to complete.
			yield return new WaitForSeconds(0.15f);
		}
	}

	/// <summary>
	/// Counts monsters whose m_id is 9, the same id Breed spawns, so existing spawns reduce how
	/// many more can be made.
	/// </summary>
	int GetCurrentBreedCount()
	{
		int breedCount = 0;
		for(int i=0; i<MUnitManager.Instance.m_monsterList.Count; ++i)
		{
			MUnit unit = MUnitManager.Instance.m_monsterList[i];
			if(unit.m_id == 9)
				breedCount++;
		}
		return breedCount;
	}

	void SkillBreed(int count)
	{
		// remain can be zero or negative once existing spawns reach m_base_breedCount.
		int remain = m_base_breedCount - GetCurrentBreedCount();
		
		// m_base_breedArea squared is taken as the number of candidate cells. realCount is kept
		// within it so that GetBreedPoint can find distinct cells; where blocks and units fill
		// the area, a cell it cannot find is left out.
		int maxCount = m_base_breedArea * m_base_breedArea;
		maxCount = (maxCount >= remain)?remain:maxCount;
		
		// Example: m_base_breedArea 2, m_base_breedCount 5, 3 already alive gives remain 2.
		// maxCount is min(4, 2) = 2, and a request of count 2 gives realCount 2.
		int realCount = (count>=maxCount)?maxCount:count;

		// With nothing to spawn, the animation is skipped and the pattern moves straight on.
		if(realCount > 0)
		{
			m_breedPoints.Clear();
			for(int i=0; i<realCount; ++i)
			{
				// A null from GetBreedPoint is dropped, so fewer points than realCount can be
				// spawned.
				Point2D point = GetBreedPoint(0);
				if(point != null)
					m_breedPoints.Add(point);
			}
			
			SoundManager.Instance.PlaySound("boss_flower_004");
			PlayAnimation("Action3", OnFinishBreed);
		}
		else
		{
			StartAI();
		}
	}

	IEnumerator Breed()
	{
		// Spawns one monster every 0.25 seconds, taking and removing the front point each time,
		// until the list is empty.
		while(m_breedPoints.Count > 0)
		{
			MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Monster, 9, 0, 0, m_breedPoints[0].X, m_breedPoints[0].Y);
			m_breedPoints.RemoveAt(0);
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	void OnFinishBreed()
	{
		// The spawn coroutine and the next AI entry run together; StartAI does not wait for the
		// spawns.
		StartCoroutine(Breed());
		StartAI();
	}
	
	/// <summary>
	/// Picks a random cell that is not already chosen and has no move or block collider. It
	/// draws again until one is found, and gives null after MaxBreedPointTries draws, when the
	/// area may have no such cell.
	/// </summary>
	Point2D GetBreedPoint(int tries)
	{
		if(tries >= MaxBreedPointTries)
			return null;

		Point2D point = MMapManager.Instance.GetRandomPosition(m_position, m_base_breedArea);
		if(m_breedPoints.Contains(point))
			return GetBreedPoint(tries + 1);

		// A cell with any collider on the move or block layers is rejected and another cell is
		// drawn.
		Collider2D[] colliders = MMapManager.Instance.GetCollider(point, MSettings.Shift_Layer_Move | MSettings.Shift_Layer_Block);
		if(colliders.Length > 0)
		{
			return GetBreedPoint(tries + 1);
		}

		return point;
	}

	/// <summary>
	/// The count is kept in m_acidBombCount because the animation callback takes no arguments.
	/// </summary>
	void SkillAcidBomb(int count)
	{
		m_acidBombCount = count;
		SoundManager.Instance.PlaySound("boss_flower_004");
		PlayAnimation("Action", OnFinishAcidBombMotion);
	}

	void OnFinishAcidBombMotion()
	{
		StartCoroutine(AcidBomb(m_acidBombCount));
		StartAI();
	}

	/// <summary>
	/// Bombs are thrown one after another, each taking about 1 second from warning to impact.
	/// </summary>
	IEnumerator AcidBomb(int count)
	{
		while(count>0)
		{
			count--;
			// The target is fixed when the warning appears, so a player who leaves the nine warned
			// cells within the second avoids the bomb.
			Point2D point = GetPlayer().m_position;

			List<Point2D> points = new List<Point2D>();
			Point2D.GetNinePointFromCenter(point, ref points);
			ShowWarning(points, 1f);

			yield return new WaitForSeconds(1f);

			MBoss001Parts parts = m_partsPool.Get();
			if(parts == null)
				parts = MakeParts();
			
			parts.OnAcidBomb(point, m_attack);
		}
		
		OnFinishAcidBomb();
	}

	void OnFinishAcidBomb()
	{
		Debug.Log("OnFinishAcidBomb");
	}

	/// <summary>
	/// Turns the boss toward the player and plays the Attack animation for that direction. The
	/// saliva part is launched in the callback.
	/// </summary>
	void SkillAcidSaliva(){
		PririRix.MDirection.Direction dir = PririRix.MDirection.Direction.None;

		m_actionTarget = GetPlayer();
		Point2D offset = m_actionTarget.m_position - m_position;
		dir = PririRix.MDirection.GetDirection(offset);

		// Direction None, for example when the offset gives no direction, keeps the previous
		// facing so the animation name stays valid.
		if(dir != PririRix.MDirection.Direction.None)
			m_currentDirection = dir;

		SoundManager.Instance.PlaySound("boss_flower_001");
		PlayAnimation(string.Format("Attack_{0}", PririRix.MDirection.GetMotionName(m_currentDirection)), OnFinishAcidSaliva);
	}

	void OnFinishAcidSaliva()
	{
		// Unlike the other effects there is no MakeParts fallback here. With an empty pool no
		// saliva is fired, but StartAI still runs.
		MBoss001Parts parts = m_partsPool.Get();
		if(parts!=null)
			parts.OnAcidSaliva(m_position, m_currentDirection, m_attack);

		StartAI();
	}

	/// <summary>
	/// Marks the danger cells, then plays Action4. OnFinishTeleportStart moves the boss and plays
	/// Action5, and OnFinishTeleportEnd resumes the AI.
	/// </summary>
	void SkillTeleport(Point2D spawnPoint){
		// A Point2D.zero target means a random position inside the margins set by SetMargin in
		// Init.
		if(spawnPoint == Point2D.zero)
			m_spawnPoint = MMapManager.Instance.GetRandomPositionMargin(m_margin_top, m_margin_bottom, m_margin_left, m_margin_right);
		else
			m_spawnPoint = spawnPoint;

		// Six cells are marked: the target, its left and right, the cell above, and the two upper
		// diagonals.
		MAIManager.Instance.AddBossDangerPoint(m_spawnPoint);
		MAIManager.Instance.AddBossDangerPoint(m_spawnPoint + PririRix.MDirection.Direction.Right);
		MAIManager.Instance.AddBossDangerPoint(m_spawnPoint + PririRix.MDirection.Direction.Left);
		MAIManager.Instance.AddBossDangerPoint(m_spawnPoint + PririRix.MDirection.Direction.Up);
		MAIManager.Instance.AddBossDangerPoint(m_spawnPoint + PririRix.MDirection.Direction.Up + PririRix.MDirection.Direction.Right);
		MAIManager.Instance.AddBossDangerPoint(m_spawnPoint + PririRix.MDirection.Direction.Up + PririRix.MDirection.Direction.Left);

		SoundManager.Instance.PlaySound("boss_flower_006");

		PlayAnimation("Action4", OnFinishTeleportStart);
	}
	
	void OnFinishTeleportStart()
	{
		Teleport(m_spawnPoint);

		SoundManager.Instance.PlaySound("boss_flower_007");
		PlayAnimation("Action5", OnFinishTeleportEnd);
	}

	void OnFinishTeleportEnd()
	{
		StartAI();
	}
	#endregion

	#region Damage && Dead
	public override void PlayMoveAnimation(){
		SoundManager.Instance.PlaySound("boss_flower_012");
		base.PlayMoveAnimation();
	}

	/// <summary>
	/// Checks run in order: the state gate, then the boss-level gate (which calls the argumentless
	/// DecreaseHP and returns), then the AI gate. Only after these does attack damage apply and
	/// CheckPattern run.
	/// </summary>
	public override void OnDamage(MAttack attack)
	{
		if(!IsCanDamageState())
			return;

		if(!isCanDamageBoss())
		{
			DecreaseHP();
			return;
		}

		if(!IsCanDamageAI())
			return;

		DecreaseHP(attack);
		CheckPattern();

		// At zero HP the boss enters Balloon_lock and all boss danger cells are cleared.
		if(m_hp <= 0)
		{
			SoundManager.Instance.PlaySound("boss_flower_008");
			SetState(State.Balloon_lock);
			MAIManager.Instance.ClearBossDanger();
		}
		else
		{
			SoundManager.Instance.PlaySound("boss_flower_003");

			// During skill entries only the hit effect plays and the state is left alone. During
			// moves and Stay the Damage state is set.
			if(IsSkipDamageMotionAI())
				OnDamageEffect();
			else
				SetState(State.Damage);
		}
	}

	public override void BossDead()
	{
		SoundManager.Instance.PlaySound("boss_flower_009");
		base.BossDead();
	}
	#endregion
	
	#region BeHavior
	protected override bool IsSkipDamageMotionAI()
	{
		if(IsAIDefault())
			return false;

		return true;
	}

	/// <summary>
	/// Treats every move type and Stay as default AI. All skill types, including Teleport,
	/// RootAttack, Breed, AcidBomb and AcidSaliva, fall to false.
	/// </summary>
	protected override bool IsAIDefault()
	{
		switch(m_currrentBoss001AI.m_type)
		{
		case Boss001AI.AIType.LineMove:
		case Boss001AI.AIType.LineMoveStraight:
		case Boss001AI.AIType.FreeMove:
		case Boss001AI.AIType.FreeMoveStraight:
		case Boss001AI.AIType.TargetMove_Area:
		case Boss001AI.AIType.TargetMove_Distance:
		case Boss001AI.AIType.TargetMove_Point:
		case Boss001AI.AIType.Stay:
			return true;

		default:
			return false;	
		}
	}

	protected override string GetBossAITypeString ()
	{
		return m_currrentBoss001AI.m_type.ToString();
	}
	#endregion

	#region Parts
	/// <summary>
	/// Registers RecycleParts on each new part, so parts made on demand also join the pool when
	/// recycled.
	/// </summary>
	MBoss001Parts MakeParts()
	{
		GameObject partsObject = Instantiate(m_partsPrefab, Vector3.zero, Quaternion.identity);
		MBoss001Parts parts = partsObject.GetComponent<MBoss001Parts>(); 
		parts.SetRecycleDelegate(RecycleParts);
		return parts;
	}
	
	public void RecycleParts(MWeapon parts)
	{
		m_partsPool.Add((MBoss001Parts)parts);
	}
	#endregion

	/// <summary>
	/// Damage is ignored for the whole of a Teleport entry, from the danger marking through both
	/// teleport animations.
	/// </summary>
	protected override bool IsCanDamageAI()
	{
		switch(m_currrentBoss001AI.m_type)
		{
		case Boss001AI.AIType.Teleport:
			return false;
		}

		return true;
	}

	#region Sub
	/// <summary>
	/// rootSize picks the layout: 1 is one line in m_rootAttackDirection. 3 adds two parallel
	/// lines, offset across the direction or along its two axes for diagonals. 4 and 8 ignore the
	/// exact direction. Any other size adds nothing.
	/// </summary>
	void GetRootAttackPoints(ref List<List<Point2D>> rootAttactPoint, int rootSize)
	{
		switch (rootSize) 
		{
		case 1:	// 한줄
			rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, m_rootAttackDirection));
			break;
			
		case 3:	// 세줄
			{
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, m_rootAttackDirection));
				// For a horizontal direction the extra lines start one cell up and one cell down.
				// For a vertical one they start left and right.
				if(PririRix.MDirection.IsHorizontal(m_rootAttackDirection))
				{
					rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Up, m_rootAttackDirection));
					rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Down, m_rootAttackDirection));
				}
				else if(PririRix.MDirection.IsVertical(m_rootAttackDirection))
				{
					rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Left, m_rootAttackDirection));
					rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Right, m_rootAttackDirection));
				}
				else if(m_rootAttackDirection == PririRix.MDirection.Direction.RightUp)
				{
					rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Up, m_rootAttackDirection));
					rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Right, m_rootAttackDirection));
				}
				else if(m_rootAttackDirection == PririRix.MDirection.Direction.RightDown)
				{
					rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Down, m_rootAttackDirection));
					rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Right, m_rootAttackDirection));
				}
				else if(m_rootAttackDirection == PririRix.MDirection.Direction.LeftUp)
				{
					rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Up, m_rootAttackDirection));
					rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Left, m_rootAttackDirection));
				}
				else if(m_rootAttackDirection == PririRix.MDirection.Direction.LeftDown)
				{
					rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Down, m_rootAttackDirection));
					rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Left, m_rootAttackDirection));
				}
			}
			break;
			
		case 4:	// 네줄
			// Orthogonal directions give 12 lines: four from the centre plus two from each
			// neighbouring cell running perpendicular. Diagonals give the four diagonal lines
			// instead.
			if(PririRix.MDirection.IsHorizontal(m_rootAttackDirection) || PririRix.MDirection.IsVertical(m_rootAttackDirection))
			{
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.Left));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.Right));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.Up));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.Down));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Up, PririRix.MDirection.Direction.Right));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Up, PririRix.MDirection.Direction.Left));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Down, PririRix.MDirection.Direction.Right));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Down, PririRix.MDirection.Direction.Left));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Left, PririRix.MDirection.Direction.Up));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Left, PririRix.MDirection.Direction.Down));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Right, PririRix.MDirection.Direction.Up));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position + PririRix.MDirection.Direction.Right, PririRix.MDirection.Direction.Down));
			}
			else
			{
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.LeftUp));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.RightUp));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.LeftDown));
				rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.RightDown));
			}
			break;
			
		// All eight directions from the centre, whatever m_rootAttackDirection is, so
		// Direction.None works here.
		case 8:	// 여덟줄
			rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.Left));
			rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.Right));
			rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.Up));
			rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.Down));
			
			rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.LeftUp));
			rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.RightUp));
			rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.LeftDown));
			rootAttactPoint.Add(GetPointsRootAttackDirection(m_position, PririRix.MDirection.Direction.RightDown));
			break;
		}
	}
	#endregion

	#region SonicBoom
	/// <summary>
	/// Offset added to the grid position. For example, m_position (3,4) gives (3.5, 4.5) at
	/// MSettings.Depth_Effect.
	/// </summary>
	Vector3 _sonicBoomPosition = new Vector3(0.5f, 0.5f, 0);
	
	Vector3 m_sonicBoomPosition
	{
		get
		{
			return new Vector3(_sonicBoomPosition.x + m_position.X, _sonicBoomPosition.y + m_position.Y, MSettings.Depth_Effect);
		}
	}

	/// <summary>
	/// Waits, shows the effect, then grows distance from 1 upward. On each ring it breaks any block
	/// and calls OnEnterWater on any object, pausing 0.1 seconds between rings.
	/// </summary>
	IEnumerator SonicBoom(float delay)
	{
		yield return new WaitForSeconds(delay);

		m_sonicBoom.transform.position = m_sonicBoomPosition;
		m_sonicBoom.SetActive(true);

		yield return null;

		SoundManager.Instance.PlaySound("event_ef_003");
		StartCoroutine(SonicBoomShake());

		List<Point2D> points = new List<Point2D>();
		List<MUnit> units = new List<MUnit>();
		int distance = 0;
		bool isFinish = false;
		while(!isFinish)
		{
			++distance;
			points.Clear();
			units.Clear();

			// The sweep stops on the first distance for which GetPointsDistance returns false. The
			// effect is then hidden.
			if(!MMapManager.Instance.GetPointsDistance(ref points, m_position, distance))
			{
				isFinish = true;
			}
			else
			{
				for(int i=0; i<points.Count; ++i)
				{
					Point2D point = points[i];

					MBlock block = MBlockManager.Instance.GetBlock(point);
					if(block != null)
					{
						block.Brocken();
					}

					MObject mobj = MObjectManager.Instance.GetObject(point.X, point.Y);
					if(mobj != null)
					{
						mobj.OnEnterWater();
					}
				}
				
				yield return new WaitForSeconds(0.1f);
			}
		}

		m_sonicBoom.SetActive(false);
	}

	/// <summary>
	/// The first shake comes 0.5 seconds after the boom sound, and a second follows 0.3 seconds
	/// later with different arguments.
	/// </summary>
	IEnumerator SonicBoomShake()
	{
		yield return new WaitForSeconds(0.5f);

		MScriptManager.Instance.ScreenShake(0.5f, 0.3f);
		yield return new WaitForSeconds(0.3f);
		MScriptManager.Instance.ScreenShake(0.2f, 1f);
	}
	#endregion
}
