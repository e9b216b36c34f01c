/*
 * Keeps every registered unit in one of four lists by type and registers it with MMapManager when
 * it is added. It forwards game Init and Start to all units. Effects aimed at a grid point
 * (damage, jumps, water, a special player effect, space entry and exit) go to each unit whose
 * IsHere accepts that point. Load subscribes to the map's space events. OnEnable and OnDisable
 * attach and detach the game-state handler, but only if MGameManager exists at that moment.
 */
using UnityEngine;
using System.Collections.Generic;

public class MUnitManager : MonoBehaviour
{
    private static MUnitManager m_instance;

    public delegate void OnAddUnitDelegate(MUnit unit);
    /// <summary>
    /// This delegate is invoked at the end of AddUnit, after the unit is in its list and has
    /// entered the map. It is null when nothing is subscribed, which the null check in AddUnit
    /// handles.
    /// </summary>
    public OnAddUnitDelegate m_OnAddUnitDelegate;

    /// <summary>
    /// AddUnit puts each unit into exactly one of these four lists. The area methods below walk the
    /// lists by index.
    /// </summary>
    public List<MBoss> m_bossList = new List<MBoss>();
    public List<MPlayer> m_playerList = new List<MPlayer>();
    public List<MMonster> m_monsterList = new List<MMonster>();
    public List<MUnit> m_otherList = new List<MUnit>();

    public MUnitManager()
    {
        // The static instance is set on construction. OnDestroy clears it only if it still refers
        // to this object.
        m_instance = this;
    }

    /// <summary>
    /// 实例对象
    /// </summary>
    public static MUnitManager Instance
    {
        get { return m_instance; }
    }

    private void OnDestroy()
    {
        if (m_instance == this)
            m_instance = null;
    }

    public void Load()
    {
        // Load must run before space events can reach units. Each call adds both handlers again.
        MMapManager.Instance.m_onEnterSpace += OnEnterSpace;
        MMapManager.Instance.m_onExitSpace += OnExitSpace;
    }

    private void OnEnable()
    {
        // The handler is subscribed only if MGameManager already exists when this component is
        // enabled. If MGameManager is created later, state changes are missed until the next
        // OnEnable.
        if (MGameManager.Instance != null)
        {
            MGameManager.Instance.m_gameStateChangeDelegate += OnChangeGameState;
        }
    }

    private void OnDisable()
    {
        if (MGameManager.Instance != null)
        {
            // This mirrors OnEnable. If MGameManager is already gone, there is nothing to
            // unsubscribe from.
            MGameManager.Instance.m_gameStateChangeDelegate -= OnChangeGameState;
        }
    }

    void OnChangeGameState(MGameManager.GameState state)
    {
        // Only Init and Start are handled. For both, units are notified in the order players,
        // bosses, monsters, others, and any other state is ignored.
        switch (state)
        {
            case MGameManager.GameState.Init:
                for (int i = 0; i < m_playerList.Count; i++)
                {
                    m_playerList[i].OnGameInit();
                }

                for (int i = 0; i < m_bossList.Count; i++)
                {
                    m_bossList[i].OnGameInit();
                }

                for (int i = 0; i < m_monsterList.Count; i++)
                {
                    m_monsterList[i].OnGameInit();
                }

                for (int i = 0; i < m_otherList.Count; i++)
                {
                    m_otherList[i].OnGameInit();
                }

                break;
            case MGameManager.GameState.Start:
                for (int i = 0; i < m_playerList.Count; i++)
                {
                    m_playerList[i].OnGameStart();
                }


                for (int i = 0; i < m_bossList.Count; i++)
                {
                    m_bossList[i].OnGameStart();
                }

                for (int i = 0; i < m_monsterList.Count; i++)
                {
                    m_monsterList[i].OnGameStart();
                }

                for (int i = 0; i < m_otherList.Count; i++)
                {
                    m_otherList[i].OnGameStart();
                }

                break;
        }
    }


    /// <summary>
    /// 添加一个单位
    /// </summary>
    /// <param name="unit"></param>
    public void AddUnit(MUnit unit)
    {
        // The type tests run in order and the first match wins, so a unit lands in one list only.
        // Anything that is not an MMonster, MPlayer or MBoss goes to m_otherList. List.Add does
        // not check for duplicates, so adding the same unit twice stores it twice.
        if (unit is MMonster)
        {
            m_monsterList.Add((MMonster)unit);
        }
        else if (unit is MPlayer)
        {
            m_playerList.Add((MPlayer)unit);
        }
        else if (unit is MBoss)
        {
            m_bossList.Add((MBoss)unit);
        }
        else
        {
            m_otherList.Add(unit);
        }

        // The map is told after the list add. OnEnterSpace below returns at once for MUnit spaces,
        // so a new unit does not fire enter callbacks on units already at its cell.
        MMapManager.Instance.EnterSpace(unit, unit.m_position);

        if (m_OnAddUnitDelegate != null)
        {
            m_OnAddUnitDelegate(unit);
        }
    }

    /// <summary>
    /// 删除一个单位
    /// </summary>
    /// <param name="unit"></param>
    public void RemoveUnit(MUnit unit)
    {
        // This uses the same type tests as AddUnit. List.Remove drops only the first matching
        // entry and does nothing when the unit is absent. Only the lists are changed here.
        if (unit is MMonster)
        {
            m_monsterList.Remove((MMonster)unit);
        }
        else if (unit is MPlayer)
        {
            m_playerList.Remove((MPlayer)unit);
        }
        else if (unit is MBoss)
        {
            m_bossList.Remove((MBoss)unit);
        }
        else
        {
            m_otherList.Remove(unit);
        }
    }

    /// <summary>
    /// 根据 坐标 获取单位
    /// </summary>
    /// <param name="units"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public bool GetUnit(ref List<MUnit> units, Point2D point)
    {
        // Results are appended to the caller's list, which is not cleared, in the order monsters,
        // players, bosses. m_otherList is not searched. For example, a point holding one monster
        // and one player adds both and returns true, while an empty point adds nothing and returns
        // false.
        bool result = false;
        if (GetMonsters(ref units, point))
        {
            result = true;
        }

        if (GetPlayers(ref units, point))
        {
            result = true;
        }

        if (GetBosss(ref units, point))
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// 根据 坐标 获取怪物
    /// </summary>
    /// <param name="monsters"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public bool GetMonsters(ref List<MUnit> monsters, Point2D point)
    {
        // IsHere decides the match, and every match is appended, so several monsters on one point
        // are all added.
        bool result = false;
        for (int i = 0; i < m_monsterList.Count; i++)
        {
            MMonster monster = m_monsterList[i];
            if (monster.IsHere(point))
            {
                result = true;
                monsters.Add(monster);
            }
        }
        return result;
    }

    /// <summary>
    /// 根据 坐标 获取玩家
    /// </summary>
    /// <param name="players"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public bool GetPlayers(ref List<MUnit> players, Point2D point)
    {
        bool result = false;
        for (int i = 0; i < m_playerList.Count; i++)
        {
            MPlayer player = m_playerList[i];
            if (player.IsHere(point))
            {
                result = true;
                players.Add(player);
            }
        }
        return result;
    }
    /// <summary>
    /// 根据 坐标 获取BOSS
    /// </summary>
    /// <param name="bosss"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public bool GetBosss(ref List<MUnit> bosss, Point2D point)
    {
        bool result = false;
        for (int i = 0; i < m_bossList.Count; i++)
        {
            MBoss boss = m_bossList[i];
            if (boss.IsHere(point))
            {
                result = true;
                bosss.Add(boss);
            }
        }
        return result;
    }

    #region GetMonsters 获取集合
    public bool GetMonsters(ref List<MMonster> monsters)
    {
        // Every non-null monster is copied into the caller's list regardless of position, since
        // the is test fails only for null entries. For example, three monsters add three entries
        // and return true, and an empty list returns false.
        bool result = false;
        for (int i = 0; i < m_monsterList.Count; i++)
        {
            MUnit monster = m_monsterList[i];
            if (monster is MMonster) {

                result = true;
                monsters.Add((MMonster)monster);
            }
        }
        return result;
    }
    #endregion

    /// <summary>
    /// 全屏怪物停止行动
    /// </summary>
    public void AllStopAI()
    {
        // Only monsters are affected here, and the same holds for AllStartAI and OnAllDIeMonster.
        // Players, bosses and other units are not touched.
        for (int i = 0; i < m_monsterList.Count; i++)
        {
            MUnit monster = m_monsterList[i];
            monster.StopAI();
        }
    }

    /// <summary>
    /// 全屏怪物开始行动
    /// </summary>
    public void AllStartAI()
    {
        for (int i = 0; i < m_monsterList.Count; i++)
        {
            MUnit monster = m_monsterList[i];
            monster.StartAI();
        }
    }

    /// <summary>
    /// 全屏怪物都死亡
    /// </summary>
    public void OnAllDIeMonster()
    {
        for (int i = 0; i < m_monsterList.Count; i++)
        {
            MUnit monster = m_monsterList[i];
            monster.Die();
        }
    }

    #region OnDamage 伤害

    public void OnDamage(MAttack attack, Point2D point)
    {
        // Every monster, player and boss at the point is hit, in that order. Units in m_otherList
        // are never damaged by this overload.
        OnDamageMonster(attack, point);
        OnDamagePlayer(attack, point);
        OnDamageBoss(attack, point);
    }

    public void OnDamage(MAttack attack, Point2D point, bool isPlayer, bool isMonster = false, bool isBoss = false)
    {
        // Only the flagged categories are hit, in the order players, monsters, bosses. isPlayer
        // must be given explicitly; for example, OnDamage(a, p, true) damages players only.
        if (isPlayer)
        {
            OnDamagePlayer(attack, point);
        }
        if (isMonster)
        {
            OnDamageMonster(attack, point);
        }
        if (isBoss)
        {
            OnDamageBoss(attack, point);
        }
    }

    /// <summary>
    /// 怪物受到伤害
    /// </summary>
    /// <param name="attack"></param>
    /// <param name="point"></param>
    public void OnDamageMonster(MAttack attack, Point2D point)
    {
        for (int i = 0; i < m_monsterList.Count; i++)
        {
            MMonster monster = m_monsterList[i];
            if (!monster.IsHere(point))
            {
                continue;
            }
            monster.OnDamage(attack);
        }
    }

    /// <summary>
    /// 玩家受到伤害
    /// </summary>
    /// <param name="attack"></param>
    /// <param name="point"></param>
    public void OnDamagePlayer(MAttack attack, Point2D point)
    {
        for (int i = 0; i < m_playerList.Count; i++)
        {
            MPlayer player = m_playerList[i];
            if (!player.IsHere(point))
            {
                continue;
            }
            player.OnDamage(attack);
        }
    }

    /// <summary>
    /// BOSS受到伤害
    /// </summary>
    /// <param name="attack"></param>
    /// <param name="point"></param>
    public void OnDamageBoss(MAttack attack, Point2D point)
    {
        for (int i = 0; i < m_bossList.Count; i++)
        {
            MBoss boss = m_bossList[i];
            if (!boss.IsHere(point))
            {
                continue;
            }
            boss.OnDamage(attack);
        }
    }
    /// <summary>
    /// 跳蚤 伤害玩家
    /// </summary>
    public void OnLegIronPlayer(Point2D point)
    {
        for (int i = 0; i < m_playerList.Count; i++)
        {
            MPlayer player = m_playerList[i];
            if (!player.IsHere(point))
            {
                continue;
            }
            // Each player standing on the point gets OnBlueDevil with the fixed argument 3f. Other
            // unit kinds are not affected.
            player.OnBlueDevil(3f);
        }
    }
    #endregion

    #region 跳到多少上去
    /// <summary>
    /// 跳到多少上去
    /// </summary>
    /// <param name="halfTime"></param>
    /// <param name="point"></param>
    public void OnJump(float halfTime,  Point2D point)
    {
        // The same halfTime is passed unchanged to each unit at the point: players first, then
        // monsters, then bosses. Other units do not jump.
        OnJumpPlayer(halfTime, point);
        OnJumpMonster(halfTime, point);
        OnJumpBoss(halfTime, point);
    }
    /// <summary>
    /// 玩家 跳到多少上去
    /// </summary>
    /// <param name="halfTime"></param>
    /// <param name="point"></param>
    public void OnJumpPlayer(float halfTime, Point2D point)
    {

        for (int i = 0; i < m_playerList.Count; i++)
        {
            MPlayer player = m_playerList[i];
            if (!player.IsHere(point))
            {
                continue;
            }
            player.Jump(halfTime);
        }
    }
    /// <summary>
    /// 怪物 跳到多少上去
    /// </summary>
    /// <param name="halfTime"></param>
    /// <param name="point"></param>
    public void OnJumpMonster(float halfTime, Point2D point)
    {
        for (int i = 0; i < m_monsterList.Count; i++)
        {
            MMonster monster = m_monsterList[i];
            if (!monster.IsHere(point))
            {
                continue;
            }
            monster.Jump(halfTime);
        }
    }
    /// <summary>
    /// BOSS 跳到多少上去
    /// </summary>
    /// <param name="halfTime"></param>
    /// <param name="point"></param>
    public void OnJumpBoss(float halfTime, Point2D point)
    {
        for (int i = 0; i < m_bossList.Count; i++)
        {
            MBoss boss = m_bossList[i];
            if (!boss.IsHere(point))
            {
                continue;
            }
            boss.Jump(halfTime);
        }
    }
    #endregion

    #region OnEnterWater 水
    /// <summary>
    /// 玩家进入水
    /// </summary>
    /// <param name="point"></param>
    public void OnEnterWaterPlayer(Point2D point)
    {
        for (int i = 0; i < m_playerList.Count; i++)
        {
            MPlayer player = m_playerList[i];
            if (!player.IsHere(point))
            {
                continue;
            }
            player.OnEnterWater();
        }
    }

    /// <summary>
    /// 进入水池后伤害
    /// </summary>
    /// <param name="point"></param>
    /// <param name="attack"></param>
    /// <param name="isPlayer"></param>
    /// <param name="isMonster"></param>
    /// <param name="isBoss"></param>
    public void OnEnterWater(Point2D point,MAttack attack, bool isPlayer, bool isMonster, bool isBoss)
    {
        // Players at the point get the water-entry effect without the attack. Monsters and bosses
        // at the point receive the attack as damage, and other units are untouched.
        if (isPlayer)
        {
            OnEnterWaterPlayer(point);
        }
        if (isMonster)
        {
            OnDamageMonster(attack, point);
        }
        if (isBoss)
        {
            OnDamageBoss(attack, point);
        }
    }

    #endregion

    /// <summary>
    /// 进入地面
    /// </summary>
    /// <param name="space"></param>
    /// <param name="point"></param>
    public void OnEnterSpace(MSpace space, Point2D point)
    {
        // Returning when the space itself is a unit means only non-unit spaces notify units here.
        // Units stepping onto each other's cells therefore do not fire these callbacks. Units at
        // the point are told in the order monsters, players, bosses, others.
        if(space is MUnit) { return; }
        for (int i = 0; i < m_monsterList.Count; i++)
        {
            MUnit monster = m_monsterList[i];
            if (!monster.IsHere(point))
            {
                continue;
            }
            monster.OnEnterSpace(space, point);
        }

        for (int i = 0; i < m_playerList.Count; i++)
        {
            MUnit player = m_playerList[i];
            if (!player.IsHere(point))
            {
                continue;
            }
            player.OnEnterSpace(space, point);
        }

        for (int i = 0; i < m_bossList.Count; i++)
        {
            MUnit boss = m_bossList[i];
            if (!boss.IsHere(point))
            {
                continue;
            }
            boss.OnEnterSpace(space, point);
        }

        for (int i = 0; i < m_otherList.Count; i++)
        {
            MUnit other = m_otherList[i];
            if (!other.IsHere(point))
            {
                continue;
            }
            other.OnEnterSpace(space, point);
        }
    }
    /// <summary>
    /// 退出地面
    /// </summary>
    /// <param name="space"></param>
    /// <param name="point"></param>
    public void OnExitSpace(MSpace space, Point2D point)
    {
        // This uses the same unit filter and the same notification order as OnEnterSpace.
        if (space is MUnit) { return; }
        for (int i = 0; i < m_monsterList.Count; i++)
        {
            MUnit monster = m_monsterList[i];
            if (!monster.IsHere(point))
            {
                continue;
            }
            monster.OnExitSpace(space, point);
        }

        for (int i = 0; i < m_playerList.Count; i++)
        {
            MUnit player = m_playerList[i];
            if (!player.IsHere(point))
            {
                continue;
            }
            player.OnExitSpace(space, point);
        }

        for (int i = 0; i < m_bossList.Count; i++)
        {
            MUnit boss = m_bossList[i];
            if (!boss.IsHere(point))
            {
                continue;
            }
            boss.OnExitSpace(space, point);
        }

        for (int i = 0; i < m_otherList.Count; i++)
        {
            MUnit other = m_otherList[i];
            if (!other.IsHere(point))
            {
                continue;
            }
            other.OnExitSpace(space, point);
        }
    }
}
