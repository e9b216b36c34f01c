/*
 * Loads one stage's grid map, builds its pieces in stages, and answers movement and pathfinding
 * questions about it. LoadMap runs first: it reads the map size and the playable area rectangles,
 * builds the pathfinding world m_world and marks the area borders as walls. MakeMap then reads
 * every layer into its own grid of Space entries and preloads asset bundles. It creates everything
 * outside the camera's space window at once, and the window's bosses, monsters, NPCs, tiles,
 * walls, blocks and objects over later frames. Each created cell is set to null, so a camera area
 * change only builds what is left. The movement queries are bounded by the current real area, and
 * MSpace entries are indexed by index and by group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GalvaTor;
using PririRix;

/// <summary>
/// Scene component that owns the per-layer Space grids, the playable area rectangles and the
/// pathfinding world for the current stage. Other code reaches it through the static Instance.
/// </summary>
public class MMapManager : MonoBehaviour
{
    /// <summary>
    /// Cells taken from the RandomBox layer. LoadRandomBox and LoadFriendShadow each take one cell
    /// from this list and remove it, so the two can never share a cell.
    /// </summary>
    List<Point2D> m_randomPosition;

    Galnetix.BannerLoaderPresenter _bannerLoader;

    /// <summary>
    /// Signature shared by the enter and exit events raised from EnterSpace and ExitSpace, after
    /// the pathfinding grid has been updated for the space at that point.
    /// </summary>
    public delegate void OnEnterSpace(MSpace space, Point2D point);
    public delegate void OnExitSpace(MSpace space, Point2D point);
    /// <summary>
    /// Raised by EnterSpace after MarkSpace has set the space's colliders into m_world.
    /// </summary>
    public event OnEnterSpace m_onEnterSpace;
    /// <summary>
    /// Raised by ExitSpace after MarkSpace has cleared the space's colliders from m_world.
    /// </summary>
    public event OnExitSpace m_onExitSpace;

    /// <summary>
    /// The last MMapManager constructed. The constructor sets it and OnDestroy clears it.
    /// </summary>
    static MMapManager m_instance;
    public static MMapManager Instance
    {
        get 
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Clears the static instance only when it still points at this component, so destroying an
    /// older manager doesn't wipe the reference held by a newer one.
    /// </summary>
    void OnDestroy()
    {
        if (m_instance == this)
            m_instance = null;
    }

    /// <summary>
    /// Sets the static instance when the component is constructed, so Instance is available without
    /// waiting for any Unity callback.
    /// </summary>
    public MMapManager()
    {
        m_instance = this;
    }

    /// <summary>
    /// Width of the map in cells, set from the map data in LoadMap. Every per-layer grid is
    /// allocated with this as its first dimension.
    /// </summary>
    public int m_mapWidth { get; private set; }
    public int m_mapHeight { get; private set; }

    /// <summary>
    /// Mapset of the current stage. It becomes the first folder after MPrefab/MapSet in the prefab
    /// paths of unique tiles, blocks and objects.
    /// </summary>
    public GalvaTor.Map_Mapset m_mapsetType{ get; private set; }

    /// <summary>
    /// One grid per layer, indexed [x, y] and sized m_mapWidth by m_mapHeight. A non-null cell
    /// holds a Space that still has to be created. The Make methods set a cell to null once its
    /// piece exists, so each Space is built only once.
    /// </summary>
    GalvaTor.Data.Map.Space[,] m_spaceMap_wall;
    GalvaTor.Data.Map.Space[,] m_spaceMap_tile;
    GalvaTor.Data.Map.Space[,] m_spaceMap_block;
    GalvaTor.Data.Map.Space[,] m_spaceMap_object;
    GalvaTor.Data.Map.Space[,] m_spaceMap_npc;
    GalvaTor.Data.Map.Space[,] m_spaceMap_monster;
    GalvaTor.Data.Map.Space[,] m_spaceMap_boss;
    /// <summary>
    /// Single random box waiting to be created. MakeRandomBox sets it back to null, which keeps
    /// MakeHideSpace and MakeOthersCoroutine from building it twice.
    /// </summary>
    GalvaTor.Data.Map.Space m_randomBox;
    /// <summary>
    /// Single friend shadow waiting to be created. MakeFriendShadow sets it to null after building
    /// it.
    /// </summary>
    GalvaTor.Data.Map.Space m_friendShadow;
    
    /// <summary>
    /// Lookup of live spaces by nonzero m_index. A later space with the same index replaces the
    /// earlier one.
    /// </summary>
    Dictionary<int, MSpace> m_spaceMapIndex;
    /// <summary>
    /// Lookup of live spaces by nonzero m_group. A group maps to a list, so several spaces can
    /// share one group.
    /// </summary>
    Dictionary<int, List<MSpace>> m_spaceMapGroup;

    /// <summary>
    /// Returns the start cell stored at index in the order the Start layer listed it. When index is
    /// at or past the count, it logs and returns Point2D.zero instead of throwing. For example,
    /// with two start points, index 2 gives Point2D.zero.
    /// </summary>
    public Point2D GetStartPoint(int index)
    {
        if(m_startPoint.Count <= index)
        {
            Debug.Log("스타트 포인트 갯수가 모질라!!  m_startPoint :" + m_startPoint + " , index : " + index);
            return Point2D.zero;
        }

        return m_startPoint[index];
    }

    /// <summary>
    /// Selects which of the area rectangles m_realAreaStart and m_realAreaEnd read and write.
    /// LoadMap resets it to 0.
    /// </summary>
    int m_currentAreaIndex = 0;

    /// <summary>
    /// Number of start/end rectangle pairs read from the Area layer. LoadArea walks this many
    /// pairs.
    /// </summary>
    int m_realAreaCount = 1;
    /// <summary>
    /// Parallel arrays: entry i of m_realAreaStarts and entry i of m_realAreaEnds form one
    /// inclusive rectangle of map cells.
    /// </summary>
    Vector2[] m_realAreaStarts;
    Vector2[] m_realAreaEnds;

    /// <summary>
    /// Filled by LoadStartPoint in the order the Start layer lists its spaces. GetStartPoint reads
    /// it.
    /// </summary>
    List<Point2D> m_startPoint = new List<Point2D>();

    /// <summary>
    /// Start corner of the area chosen by m_currentAreaIndex. Bounds checks, random positions and
    /// the pathfinding world size all read it through this property, so changing the index moves
    /// every query to another rectangle.
    /// </summary>
    public Vector2 m_realAreaStart
    {
        get
        {
            return m_realAreaStarts[m_currentAreaIndex];
        }
        set
        {
            m_realAreaStarts[m_currentAreaIndex] = value;
        }
    }

    /// <summary>
    /// End corner of the current area. GetPositionState treats it as inclusive: a cell whose x
    /// equals this x is still inside.
    /// </summary>
    public Vector2 m_realAreaEnd
    {
        get
        {
            return m_realAreaEnds[m_currentAreaIndex];
        }
        set
        {
            m_realAreaEnds[m_currentAreaIndex] = value;
        }
    }

    /// <summary>
    /// Switches the active area rectangle. Later in-world checks and random-position queries use
    /// the new rectangle. Walls marked by LoadArea and the size of m_world stay as they are.
    /// </summary>
    public void SetMapIndex(int value)
    {
        m_currentAreaIndex = value;
    }


    /// <summary>
    /// Pathfinding grid built in PathFindingLoad. MarkWall, MarkSpace, the free checks and every
    /// FindPath call work on this one instance.
    /// </summary>
    PririRix.MWorld m_world;

    #region 처음 로딩
    /// <summary>
    /// Subscribes OnChangeSpaceArea to the camera's space-area change, so pieces entering a new
    /// window are built at that moment.
    /// </summary>
    void MakeOnEnable()
    {
        MFollowCam.Instance.m_changeSpaceArea += OnChangeSpaceArea;
    }

    /// <summary>
    /// Removes the same handler again. It must be paired with MakeOnEnable so the camera doesn't
    /// keep calling a disabled manager.
    /// </summary>
    void MakeOnDisable()
    {
        MFollowCam.Instance.m_changeSpaceArea -= OnChangeSpaceArea;
    }

    /// <summary>
    /// Fills every layer grid in a fixed order. LoadWall has nothing to load, so it runs at once.
    /// The other layers may wait on bundle loads. The random box and friend shadow steps run after
    /// LoadBlock, because they clear a block cell, and outside PVP only. LoadRandomPosition must
    /// come before both, since they take cells from its list.
    /// </summary>
    IEnumerator MakeLoadCoroutine()
    {
        LoadWall();
        yield return StartCoroutine(LoadTile());
        yield return StartCoroutine(LoadBlock());
        yield return StartCoroutine(LoadObject());
        yield return StartCoroutine(LoadNPC());
        yield return StartCoroutine(LoadMonster());
        yield return StartCoroutine(LoadBoss());
        yield return StartCoroutine(LoadSpawnSpace());

        if (MGameManager.Instance.isPVP == false)
        {
            LoadRandomPosition();
            LoadRandomBox();
            LoadFriendShadow();
        }
    }

    /// <summary>
    /// Starts a fresh list on every call, so the random box and friend shadow never draw from the
    /// cells of an earlier map. The list stays empty when the layer is missing.
    /// </summary>
    void LoadRandomPosition()
    {
        m_randomPosition = new List<Point2D>();
        if (ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.RandomBox) == false)
        {
            return;
        }

        foreach (Data.Map.Space space in ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.RandomBox])
        {
            m_randomPosition.Add(new Point2D(space.m_iX, space.m_iY));
        }
    }

    /// <summary>
    /// Appends one Point2D per space of the Start layer. It only logs when the layer is absent, and
    /// GetStartPoint then falls back to Point2D.zero.
    /// </summary>
    void LoadStartPoint()
    {
        if (ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.Start) == false)
        {
            Debug.Log("스타트 포인트가 없습니다.");
            return;
        }

        foreach (Data.Map.Space space in ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Start])
        {
            m_startPoint.Add(new Point2D(space.m_iX,space.m_iY));
        }
    }

    /// <summary>
    /// Full build sequence for a loaded map. LoadMap must have run, because the grids use
    /// m_mapWidth and m_mapHeight. The camera window is read once and used for every step. Pieces
    /// outside it are built straight away. Inside it, units go first, and each one adds a
    /// loading-panel step. Tiles and walls follow, then the panel is filled and hidden. Blocks and
    /// objects come last, one frame per cell.
    /// </summary>
    public IEnumerator MakeMap()
    {
        yield return StartCoroutine(MakeLoadCoroutine());

        int startX = MFollowCam.Instance.m_spaceStartX;
        int startY = MFollowCam.Instance.m_spaceStartY;
        int endX = MFollowCam.Instance.m_spaceEndX;
        int endY = MFollowCam.Instance.m_spaceEndY;
        MakeHideSpace(startX, startY, endX, endY);
        yield return StartCoroutine(MakeBosssCoroutine(startX, startY, endX, endY));
        yield return StartCoroutine(MakeMonstersCoroutine(startX, startY, endX, endY));
        yield return StartCoroutine(MakeNpcsCoroutine(startX, startY, endX, endY));
        yield return StartCoroutine(MakeTileAndWallCoroutine(startX, startY, endX, endY));

        // Sets the panel to full before hiding it. The yield gives one frame for that full value
        // to be drawn.
        GameUIManager.Instance.LoadingPanelSetValue(1f);
        yield return null;
        GameUIManager.Instance.LoadingPanelVisible(false);

        yield return StartCoroutine(MakeOthersCoroutine(startX, startY, endX, endY));
        // Waits one more second after the last block or object is built before the coroutine
        // finishes.
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Handles a camera window change. Cells already built are null, so only pieces that have not
    /// been created yet in the new window are built here. The random box and friend shadow are not
    /// part of this path.
    /// </summary>
    void OnChangeSpaceArea(int startX, int startY, int endX, int endY)
    {
        MakeTiles(startX, startY, endX, endY);
        MakeWalls(startX, startY, endX, endY);
        MakeBlocks(startX, startY, endX, endY);
        MakeObjects(startX, startY, endX, endY);
        MakeNpcs(startX, startY, endX, endY);
        MakeMonsters(startX, startY, endX, endY);
        MakeBosss(startX, startY, endX, endY);
    }

    /// <summary>
    /// Visits every map cell outside the half-open window [startX, endX) x [startY, endY) and
    /// builds whatever is still pending there, without yielding. For example, on a 10x10 map with a
    /// window from 2,2 to 6,6, cell 1,3 and cell 6,3 are built here and cell 5,5 is left for the
    /// window coroutines.
    /// </summary>
    void MakeHideSpace(int startX, int startY, int endX, int endY)
    {
        for (int x = 0; x < m_mapWidth; x++)
        {
            for (int y = 0; y < m_mapHeight; y++)
            {
                if (x < startX || x >= endX || y < startY || y >= endY)
                {
                    if (m_spaceMap_tile[x, y] != null)
                    {
                        MakeTile(m_spaceMap_tile[x, y]);
                        m_spaceMap_tile[x, y] = null;
                    }

                    if (m_spaceMap_wall[x, y] != null)
                    {
                        MakeWall(m_spaceMap_wall[x, y]);
                        m_spaceMap_wall[x, y] = null;
                    }

                    if (m_spaceMap_block[x, y] != null)
                    {
                        MakeBlock(m_spaceMap_block[x, y]);
                        m_spaceMap_block[x, y] = null;
                    }

                    if (m_spaceMap_object[x, y] != null)
                    {
                        MakeObject(m_spaceMap_object[x, y]);
                        m_spaceMap_object[x, y] = null;
                    }

                    if (m_spaceMap_npc[x, y] != null)
                    {
                        MakeNpc(m_spaceMap_npc[x, y]);
                        m_spaceMap_npc[x, y] = null;
                    }

                    if (m_spaceMap_monster[x, y] != null)
                    {
                        MakeMonster(m_spaceMap_monster[x, y]);
                        m_spaceMap_monster[x, y] = null;
                    }

                    if (m_spaceMap_boss[x, y] != null)
                    {
                        MakeBoss(m_spaceMap_boss[x, y]);
                        m_spaceMap_boss[x, y] = null;
                    }

                    // MakeRandomBox clears m_randomBox, so this check matches on at most one cell
                    // during the whole sweep.
                    if (m_randomBox != null)
                    {
                        if (m_randomBox.m_iX == x && m_randomBox.m_iY == y)
                        {
                            MakeRandomBox();
                        }
                    }

                    if (m_friendShadow != null)
                    {
                        if (m_friendShadow.m_iX == x && m_friendShadow.m_iY == y)
                        {
                            MakeFriendShadow();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds tiles and walls for the window in a single frame. It yields only once, at the very
    /// end.
    /// </summary>
    IEnumerator MakeTileAndWallCoroutine(int startX, int startY, int endX, int endY)
    {
        // The window is not clamped to the map, so startX through endX and startY through endY
        // must lie inside the grid bounds.
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_tile[x, y] != null)
                {
                    MakeTile(m_spaceMap_tile[x, y]);
                    m_spaceMap_tile[x, y] = null;
                }

                if (m_spaceMap_wall[x, y] != null)
                {
                    MakeWall(m_spaceMap_wall[x, y]);
                    m_spaceMap_wall[x, y] = null;
                }
            }
        }
        yield return null;
    }
    /// <summary>
    /// Builds blocks, objects, the random box and the friend shadow inside the window. Rows go from
    /// endY-1 down to startY and, within a row, left to right. It yields one frame only after a
    /// cell that had a block or an object. For example, a window with three such cells takes three
    /// frames, however large it is.
    /// </summary>
    IEnumerator MakeOthersCoroutine(int startX, int startY, int endX, int endY)
    {
        for (int y = endY - 1; y >= startY;y--)
        {
            for (int x = startX; x < endX; x++)
            {
                if (m_randomBox != null)
                {
                    if (m_randomBox.m_iX == x && m_randomBox.m_iY == y)
                    {
                        MakeRandomBox();
                    }
                }

                if (m_friendShadow != null)
                {
                    if (m_friendShadow.m_iX == x && m_friendShadow.m_iY == y)
                    {
                        MakeFriendShadow();
                    }
                }

                if (m_spaceMap_block[x, y] != null || m_spaceMap_object[x, y] != null)
                {
                    if (m_spaceMap_block[x, y] != null)
                    {
                        MakeBlock(m_spaceMap_block[x, y]);
                    }

                    if (m_spaceMap_object[x, y] != null)
                    {
                        MakeObject(m_spaceMap_object[x, y]);
                    }

                    // Both cells are cleared together, so whichever of the two was present is not
                    // built again by OnChangeSpaceArea.
                    m_spaceMap_block[x, y] = null;
                    m_spaceMap_object[x, y] = null;
                    yield return null;
                }
               
            }
        }
    }


    /// <summary>
    /// Frame-spread form of MakeTiles: it yields one frame after each tile it creates and no frame
    /// for empty cells.
    /// </summary>
    IEnumerator MakeTilesCoroutine(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_tile[x, y] != null)
                {
                    MakeTile(m_spaceMap_tile[x, y]);
                    m_spaceMap_tile[x, y] = null;
                    yield return null;
                }

              
            }
        }
    }

    /// <summary>
    /// Same pattern as MakeTilesCoroutine for the wall layer: one yield per wall created.
    /// </summary>
    IEnumerator MakeWallsCoroutine(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_wall[x, y] != null)
                {
                    MakeWall(m_spaceMap_wall[x, y]);
                    m_spaceMap_wall[x, y] = null;
                    yield return null;
                }  
            }
        }
    }

    /// <summary>
    /// Same pattern for the block layer, walking columns first, which is a different order from
    /// MakeOthersCoroutine.
    /// </summary>
    IEnumerator MakeBlocksCoroutine(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_block[x, y] != null)
                {
                    MakeBlock(m_spaceMap_block[x, y]);
                    m_spaceMap_block[x, y] = null;
                    yield return null;
                }

            }
        }
    }

    /// <summary>
    /// Same pattern for the object layer: one yield per object created.
    /// </summary>
    IEnumerator MakeObjectsCoroutine(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_object[x, y] != null)
                {
                    MakeObject(m_spaceMap_object[x, y]);
                    m_spaceMap_object[x, y] = null;
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Builds the window's NPCs one per frame. Each one adds a loading-panel step, so the panel
    /// advances with the number of NPCs.
    /// </summary>
    IEnumerator MakeNpcsCoroutine(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_npc[x, y] != null)
                {
                    MakeNpc(m_spaceMap_npc[x, y]);
                    m_spaceMap_npc[x, y] = null;
                    GameUIManager.Instance.LoadingPanelAddStep();
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Builds the window's monsters one per frame, adding a loading-panel step after each monster.
    /// </summary>
    IEnumerator MakeMonstersCoroutine(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_monster[x, y] != null)
                {
                    MakeMonster(m_spaceMap_monster[x, y]);
                    m_spaceMap_monster[x, y] = null;
                    GameUIManager.Instance.LoadingPanelAddStep();
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Builds the window's bosses one per frame. MakeMap runs it first among the unit coroutines.
    /// </summary>
    IEnumerator MakeBosssCoroutine(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_boss[x, y] != null)
                {
                    MakeBoss(m_spaceMap_boss[x, y]);
                    m_spaceMap_boss[x, y] = null;
                    GameUIManager.Instance.LoadingPanelAddStep();
                    yield return null;
                }
            }
        }
    }
    
    /// <summary>
    /// Builds the pending tiles of a window without yielding. OnChangeSpaceArea calls it together
    /// with the other immediate layer builders.
    /// </summary>
    void MakeTiles(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_tile[x, y] != null)
                {
                    MakeTile(m_spaceMap_tile[x, y]);
                    m_spaceMap_tile[x, y] = null;
                }


            }
        }
    }

    /// <summary>
    /// Immediate form for walls. Cells already built are null and are skipped.
    /// </summary>
    void MakeWalls(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_wall[x, y] != null)
                {
                    MakeWall(m_spaceMap_wall[x, y]);
                    m_spaceMap_wall[x, y] = null;
                }
            }
        }
    }

    /// <summary>
    /// Immediate form for blocks. Any cell LoadRandomBox or LoadFriendShadow cleared stays empty
    /// here.
    /// </summary>
    void MakeBlocks(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_block[x, y] != null)
                {
                    MakeBlock(m_spaceMap_block[x, y]);
                    m_spaceMap_block[x, y] = null;
                }

            }
        }
    }

    /// <summary>
    /// Immediate form for objects.
    /// </summary>
    void MakeObjects(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_object[x, y] != null)
                {
                    MakeObject(m_spaceMap_object[x, y]);
                    m_spaceMap_object[x, y] = null;
                }
            }
        }
    }

    /// <summary>
    /// Immediate form for NPCs.
    /// </summary>
    void MakeNpcs(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_npc[x, y] != null)
                {
                    MakeNpc(m_spaceMap_npc[x, y]);
                    m_spaceMap_npc[x, y] = null;
                }
            }
        }
    }

    /// <summary>
    /// Immediate form for monsters.
    /// </summary>
    void MakeMonsters(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_monster[x, y] != null)
                {
                    MakeMonster(m_spaceMap_monster[x, y]);
                    m_spaceMap_monster[x, y] = null;
                }
            }
        }
    }

    /// <summary>
    /// Immediate form for bosses.
    /// </summary>
    void MakeBosss(int startX, int startY, int endX, int endY)
    {
        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                if (m_spaceMap_boss[x, y] != null)
                {
                    MakeBoss(m_spaceMap_boss[x, y]);
                    m_spaceMap_boss[x, y] = null;
                }
            }
        }
    }

    /// <summary>
    /// For each area pair it adds a physics wall collider and marks the same rectangle's borders in
    /// m_world. This keeps physics and pathfinding agreeing on the edges. It must run after
    /// PathFindingLoad has created m_world.
    /// </summary>
    void LoadArea()
    {
        for (int i = 0; i < m_realAreaCount;i++)
        {
            ObjectManager.Instance.MakeWallCollider(m_realAreaStarts[i], m_realAreaEnds[i]);
            MarkWall(new Point2D(m_realAreaStarts[i]), new Point2D(m_realAreaEnds[i]));
        }
    }

    /// <summary>
    /// Allocates the wall grid even when the layer is missing, so later loops can index it without
    /// null checks. When two spaces share a cell, the later one in the layer list wins.
    /// </summary>
    void LoadWall()
    {
        m_spaceMap_wall = new Data.Map.Space[m_mapWidth, m_mapHeight];
        if (ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.Wall_Tex) == false)
        {
            return;
        }

        foreach (Data.Map.Space space in ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Wall_Tex])
        {
            m_spaceMap_wall[space.m_iX, space.m_iY] = space;
        }
    }

    /// <summary>
    /// Allocates the tile grid, then stores each Tile_Tex space. For tiles whose state is unique,
    /// it first waits for their bundle to load, so MakeTile can fetch the prefab later. A
    /// non-unique tile is stored without waiting.
    /// </summary>
    IEnumerator LoadTile()
    {
        m_spaceMap_tile = new Data.Map.Space[m_mapWidth, m_mapHeight];
        if (ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.Tile_Tex) == false)
        {
            yield break;
        }

        foreach (Data.Map.Space space in ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Tile_Tex])
        {
            Data.SpaceState.Tile tileState = ManagerData.m_Instance.Get_SpaceState_Tile(space.m_sName);
            if (tileState.m_bUnique == true)
            {
                yield return StartCoroutine(ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Tile, space.m_sName));
            }

            m_spaceMap_tile[space.m_iX, space.m_iY] = space;
        }
    }

    /// <summary>
    /// Places the friend shadow unless the game is real. It continues only while itemID is nonzero.
    /// It takes a random cell from m_randomPosition, removes that cell so the random box can't take
    /// it, and clears any block there. It then makes a Space named "102" holding the item.
    /// </summary>
    void LoadFriendShadow()
    {
        int itemID = 0;

        if (MGameManager.Instance.isReal == true)
        {
            return;
        }
        if(itemID == 0)
        {
            return;
        }

        // m_randomPosition must hold at least one cell when this runs.
        Point2D point = m_randomPosition[MSettings.Random(0, m_randomPosition.Count)];
        m_randomPosition.Remove(point);
        m_spaceMap_block[point.X, point.Y] = null;

        m_friendShadow = new Data.Map.Space("102", 0, 0, point.X, point.Y);
        m_friendShadow.m_Item = new Data.Map.Space.Item(itemID, 0);
    }

    /// <summary>
    /// Same placement steps as LoadFriendShadow, using the Space name "101". It runs only while
    /// itemID is nonzero and does not check isReal.
    /// </summary>
    void LoadRandomBox()
    {
        int itemID = 0;

        if (itemID == 0)
        {
            return;
        }

        Point2D point = m_randomPosition[MSettings.Random(0, m_randomPosition.Count)];
        m_randomPosition.Remove(point);
        m_spaceMap_block[point.X, point.Y] = null;

        m_randomBox = new Data.Map.Space("101", 0, 0, point.X, point.Y);
        m_randomBox.m_Item = new Data.Map.Space.Item(itemID, 0);
    }
    
    /// <summary>
    /// Builds the pending random box from its unique prefab path, gives it its item through the
    /// FloopyObject101 cast and clears m_randomBox. Callers must check that m_randomBox is not null
    /// first. The name must parse as an int: "101" gives data id 101.
    /// </summary>
    MObject MakeRandomBox()
    {
        MObject mObject = ObjectManager.Instance.GetUniqueObject(string.Format("MPrefab/MapSet/{0}/{1}/{2}", m_mapsetType, ObjectManager.ObjectType.Object, m_randomBox.m_sName));

        mObject.SetUnique(true);
        mObject.SetData(int.Parse(m_randomBox.m_sName), m_randomBox.m_iGroup, m_randomBox.m_iIndex);
        mObject.SetPosition(m_randomBox.m_iX, m_randomBox.m_iY);
        (mObject as FloopyObject101).SetItem((MItem.Item)m_randomBox.m_Item.m_Res_ID);
        mObject.Init();
        m_randomBox = null;

        return mObject;
    }

    /// <summary>
    /// Friend-shadow form of MakeRandomBox. It casts to FloopyObject102 to set the item and clears
    /// m_friendShadow, so the sweeps build it only once.
    /// </summary>
    MObject MakeFriendShadow()
    {
        MObject mObject = ObjectManager.Instance.GetUniqueObject(string.Format("MPrefab/MapSet/{0}/{1}/{2}", m_mapsetType, ObjectManager.ObjectType.Object, m_friendShadow.m_sName));

        mObject.SetUnique(true);
        mObject.SetData(int.Parse(m_friendShadow.m_sName), m_friendShadow.m_iGroup, m_friendShadow.m_iIndex);
        mObject.SetPosition(m_friendShadow.m_iX, m_friendShadow.m_iY);
        (mObject as FloopyObject102).SetItem((MItem.Item)m_friendShadow.m_Item.m_Res_ID);
        mObject.Init();
        m_friendShadow = null;

        return mObject;
    }
    
    /// <summary>
    /// Block-layer form of LoadTile. Unique blocks wait on their bundle, and every Block_Tex space
    /// is stored in the block grid.
    /// </summary>
    IEnumerator LoadBlock()
    {
        m_spaceMap_block = new Data.Map.Space[m_mapWidth, m_mapHeight];
        if (ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.Block_Tex) == false)
        {
            yield break;
        }

        foreach (Data.Map.Space space in ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Block_Tex])
        {
            Data.SpaceState.Block blockState = ManagerData.m_Instance.Get_SpaceState_Block(space.m_sName);
            if (blockState.m_bUnique == true)
            {
                yield return StartCoroutine(ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Block, space.m_sName));
            }

            m_spaceMap_block[space.m_iX, space.m_iY] = space;
        }
    }
    
    /// <summary>
    /// Object-layer form of LoadTile. The unique flag comes from the object state of each space's
    /// name.
    /// </summary>
    IEnumerator LoadObject()
    {
        m_spaceMap_object = new Data.Map.Space[m_mapWidth, m_mapHeight];
        if (ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.Object_Tex) == false)
        {
            yield break;
        }

        foreach (Data.Map.Space space in ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Object_Tex])
        {
            Data.SpaceState.Object objectState = ManagerData.m_Instance.Get_SpaceState_Object(space.m_sName);
            if (objectState.m_bUnique == true)
            {
                yield return StartCoroutine(ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Object, space.m_sName));
            }

            m_spaceMap_object[space.m_iX, space.m_iY] = space;
        }
    }

    /// <summary>
    /// Loads the NPC bundle for every NPC space, with no unique check. This happens because MakeNpc
    /// always builds from a prefab path.
    /// </summary>
    IEnumerator LoadNPC()
    {
        m_spaceMap_npc = new Data.Map.Space[m_mapWidth, m_mapHeight];

        if (ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.NPC_Tex) == false)
        {
            yield break;
        }

        foreach (Data.Map.Space space in ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.NPC_Tex])
        {
            yield return StartCoroutine(ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Npc, space.m_sName));
            m_spaceMap_npc[space.m_iX, space.m_iY] = space;
        }
    }

    /// <summary>
    /// Loads the monster bundle for every Monster_Tex space before storing it, so MakeMonster
    /// always finds its prefab.
    /// </summary>
    IEnumerator LoadMonster()
    {
        m_spaceMap_monster = new Data.Map.Space[m_mapWidth, m_mapHeight];

        if (ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.Monster_Tex) == false)
        {
            yield break;
        }

        foreach (Data.Map.Space space in ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Monster_Tex])
        {
            yield return StartCoroutine(ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Monster, space.m_sName));
            m_spaceMap_monster[space.m_iX, space.m_iY] = space;


        }
    }

    
    /// <summary>
    /// For each boss space, it loads the bundle and calls Load_Boss with the parsed id before
    /// storing the space. This happens during loading, before MakeBoss asks ManagerStage for the
    /// boss's level and data.
    /// </summary>
    IEnumerator LoadBoss()
    {
        m_spaceMap_boss = new Data.Map.Space[m_mapWidth, m_mapHeight];

        if (ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.Boss_Tex) == false)
        {
            yield break;
        }

        foreach (Data.Map.Space space in ManagerData.m_Instance.m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Boss_Tex])
        {
            yield return StartCoroutine(ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Boss, space.m_sName));
            ManagerStage.m_Instance.Load_Boss(int.Parse(space.m_sName));
            m_spaceMap_boss[space.m_iX, space.m_iY] = space;
        }
    }



    /// <summary>
    /// Walls always come from the pooled non-unique wall and only get a sprite looked up by name
    /// and a cell position.
    /// </summary>
    void MakeWall(Data.Map.Space space)
    {
        MWall wall = ObjectManager.Instance.GetWall();

        wall.SetSprite(ObjectManager.Instance.GetSprite(ObjectManager.ObjectType.Wall, space.m_sName));
        wall.SetPosition(new Point2D(space.m_iX, space.m_iY));
        wall.Init();
    }
    /// <summary>
    /// A unique tile is built from the prefab at MPrefab/MapSet/&lt;mapset&gt;/Tile/&lt;name&gt;
    /// and keeps that prefab's own look and collider. A plain tile comes from the pool and gets its
    /// sprite and move collider from the tile state. Both set data, space id, position and item
    /// before Init. m_sName must parse as an int: "007" gives id 7.
    /// </summary>
    public MTile MakeTile(Data.Map.Space space)
    {
        Data.SpaceState.Tile tileState = ManagerData.m_Instance.Get_SpaceState_Tile(space.m_sName);
        if (tileState.m_bUnique == true)
        {
            MTile MTileUnique = ObjectManager.Instance.GetUniqueTile(string.Format("MPrefab/MapSet/{0}/{1}/{2}"
                , m_mapsetType, ObjectManager.ObjectType.Tile, space.m_sName));
            MTileUnique.SetUnique(tileState.m_bUnique);
            MTileUnique.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
            MTileUnique.SetSpaceID(space.m_SpaceID);
            MTileUnique.SetPosition(space.m_iX, space.m_iY);
            MTileUnique.SetItem(space.m_Item);
            MTileUnique.Init();

            return MTileUnique;
        }
        else
        {
            MTile mTile = ObjectManager.Instance.GetTile();

            mTile.SetUnique(tileState.m_bUnique);
            mTile.SetSprite(ObjectManager.Instance.GetSprite(ObjectManager.ObjectType.Tile, space.m_sName));
            mTile.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
            mTile.SetSpaceID(space.m_SpaceID);
            mTile.SetMoveCollider(tileState.m_eCollider);
            mTile.SetPosition(space.m_iX, space.m_iY);
            mTile.SetItem(space.m_Item);
            mTile.Init();

            return mTile;
        }
    }

    /// <summary>
    /// Same construction as MakeTile, but it takes tiles from the spawn pools that LoadSpawnSpace
    /// prepared with ReadySpawnTile and ReadySpawnUniqueTile.
    /// </summary>
    public MTile MakeSpawnTile(Data.Map.Space space)
    {
        Data.SpaceState.Tile tileState = ManagerData.m_Instance.Get_SpaceState_Tile(space.m_sName);
        if (tileState.m_bUnique == true)
        {
            MTile MTileUnique = ObjectManager.Instance.GetSpawnUniqueTile(string.Format("MPrefab/MapSet/{0}/{1}/{2}"
                , m_mapsetType, ObjectManager.ObjectType.Tile, space.m_sName));
            MTileUnique.SetUnique(tileState.m_bUnique);
            MTileUnique.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
            MTileUnique.SetSpaceID(space.m_SpaceID);
            MTileUnique.SetPosition(space.m_iX, space.m_iY);
            MTileUnique.SetItem(space.m_Item);
            MTileUnique.Init();

            return MTileUnique;
        }
        else
        {
            MTile mTile = ObjectManager.Instance.GetSpawnTile();

            mTile.SetUnique(tileState.m_bUnique);
            mTile.SetSprite(ObjectManager.Instance.GetSprite(ObjectManager.ObjectType.Tile, space.m_sName));
            mTile.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
            mTile.SetSpaceID(space.m_SpaceID);
            mTile.SetMoveCollider(tileState.m_eCollider);
            mTile.SetPosition(space.m_iX, space.m_iY);
            mTile.SetItem(space.m_Item);
            mTile.Init();

            return mTile;
        }
    }

    /// <summary>
    /// Unique blocks come from their prefab path. Plain blocks come from the pool and get a sprite,
    /// a push flag and a move collider from the block state. The move collider is on only when the
    /// state's collider is Resource_Collider.All. Any other collider value gives a block that
    /// doesn't stop movement this way.
    /// </summary>
    public MBlock MakeBlock(Data.Map.Space space)
    {
        Data.SpaceState.Block blockState = ManagerData.m_Instance.Get_SpaceState_Block(space.m_sName);
        if (blockState.m_bUnique == true)
        {
            MBlock uniqueBlock = ObjectManager.Instance.GetUniqueBlock(string.Format("MPrefab/MapSet/{0}/{1}/{2}"
                , m_mapsetType, ObjectManager.ObjectType.Block, space.m_sName));
            uniqueBlock.SetUnique(blockState.m_bUnique);
            uniqueBlock.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
            uniqueBlock.SetSpaceID(space.m_SpaceID);
            uniqueBlock.SetPosition(space.m_iX, space.m_iY);
            uniqueBlock.SetItem(space.m_Item);
            uniqueBlock.Init();

            return uniqueBlock;
        }
        else
        {
            MBlock mBlock = ObjectManager.Instance.GetBlock();

            mBlock.SetUnique(blockState.m_bUnique);
            mBlock.SetSprite(ObjectManager.Instance.GetSprite(ObjectManager.ObjectType.Block, space.m_sName));
            mBlock.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
            mBlock.SetSpaceID(space.m_SpaceID);
            mBlock.SetPush(blockState.m_bPush);
            mBlock.SetMoveCollider(blockState.m_eCollider == Resource_Collider.All ? true : false);
            mBlock.SetPosition(space.m_iX, space.m_iY);
            mBlock.SetItem(space.m_Item);
            mBlock.Init();

            return mBlock;
        }
    }
    /// <summary>
    /// Spawn-pool form of MakeBlock. The pools are filled for scripted spawns in LoadSpawnSpace.
    /// </summary>
    public MBlock MakeSpawnBlock(Data.Map.Space space)
    {
        Data.SpaceState.Block blockState = ManagerData.m_Instance.Get_SpaceState_Block(space.m_sName);
        if (blockState.m_bUnique == true)
        {
            MBlock uniqueBlock = ObjectManager.Instance.GetSpawnUniqueblock(string.Format("MPrefab/MapSet/{0}/{1}/{2}"
                , m_mapsetType, ObjectManager.ObjectType.Block, space.m_sName));
            uniqueBlock.SetUnique(blockState.m_bUnique);
            uniqueBlock.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
            uniqueBlock.SetSpaceID(space.m_SpaceID);
            uniqueBlock.SetPosition(space.m_iX, space.m_iY);
            uniqueBlock.SetItem(space.m_Item);
            uniqueBlock.Init();

            return uniqueBlock;
        }
        else
        {
            MBlock mBlock = ObjectManager.Instance.GetSpawnBlock();

            mBlock.SetUnique(blockState.m_bUnique);
            mBlock.SetSprite(ObjectManager.Instance.GetSprite(ObjectManager.ObjectType.Block, space.m_sName));
            mBlock.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
            mBlock.SetSpaceID(space.m_SpaceID);
            mBlock.SetPush(blockState.m_bPush);
            mBlock.SetMoveCollider(blockState.m_eCollider == Resource_Collider.All ? true : false);
            mBlock.SetPosition(space.m_iX, space.m_iY);
            mBlock.SetItem(space.m_Item);
            mBlock.Init();

            return mBlock;
        }
    }
    /// <summary>
    /// Same unique or pooled split as MakeBlock. Unlike tiles and blocks, it attaches no item and
    /// sets no move collider.
    /// </summary>
    public MObject MakeObject(Data.Map.Space space)
    {
        Data.SpaceState.Object objectState = ManagerData.m_Instance.Get_SpaceState_Object(space.m_sName);
        if (objectState.m_bUnique == true)
        {
            MObject uniqueObject = ObjectManager.Instance.GetUniqueObject(string.Format("MPrefab/MapSet/{0}/{1}/{2}"
                , m_mapsetType, ObjectManager.ObjectType.Object, space.m_sName));
            uniqueObject.SetUnique(objectState.m_bUnique);
            uniqueObject.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
            uniqueObject.SetSpaceID(space.m_SpaceID);
            uniqueObject.SetPosition(space.m_iX, space.m_iY);
            uniqueObject.Init();

            return uniqueObject;
        }
        else
        {
            MObject mObject = ObjectManager.Instance.GetObject();

            mObject.SetUnique(objectState.m_bUnique);
            mObject.SetSprite(ObjectManager.Instance.GetSprite(ObjectManager.ObjectType.Object, space.m_sName));
            mObject.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
            mObject.SetSpaceID(space.m_SpaceID);
            mObject.SetPosition(space.m_iX, space.m_iY);
            mObject.Init();

            return mObject;
        }
    }

    /// <summary>
    /// Spawn-pool form of MakeObject, drawing from the pools that ReadySpawnObject and
    /// ReadySpawnUniqueObject filled.
    /// </summary>
    public MObject MakeSpawnObject(Data.Map.Space space)
    {
        Data.SpaceState.Object objectState = ManagerData.m_Instance.Get_SpaceState_Object(space.m_sName);
        if (objectState.m_bUnique == true)
        {
            MObject uniqueObject = ObjectManager.Instance.GetSpawnUniqueObject(string.Format("MPrefab/MapSet/{0}/{1}/{2}"
                , m_mapsetType, ObjectManager.ObjectType.Object, space.m_sName));
            uniqueObject.SetUnique(objectState.m_bUnique);
            uniqueObject.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
            uniqueObject.SetSpaceID(space.m_SpaceID);
            uniqueObject.SetPosition(space.m_iX, space.m_iY);
            uniqueObject.Init();

            return uniqueObject;
        }
        else
        {
            MObject mObject = ObjectManager.Instance.GetSpawnObject();

            mObject.SetUnique(objectState.m_bUnique);
            mObject.SetSprite(ObjectManager.Instance.GetSprite(ObjectManager.ObjectType.Object, space.m_sName));
            mObject.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
            mObject.SetSpaceID(space.m_SpaceID);
            mObject.SetPosition(space.m_iX, space.m_iY);
            mObject.Init();

            return mObject;
        }
    }

    /// <summary>
    /// NPCs are fetched by the path MPrefab/Npc/&lt;name&gt;, where the enum value prints as its
    /// name. They don't use the mapset folder, so the same NPC prefab serves every mapset.
    /// </summary>
    public MNpc MakeNpc(Data.Map.Space space)
    {
        MNpc npc = ObjectManager.Instance.GetNpc(string.Format("MPrefab/{0}/{1}", ObjectManager.ObjectType.Npc, space.m_sName));
        npc.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);

        npc.SetSpaceID(space.m_SpaceID);
        npc.SetPosition(space.m_iX, space.m_iY);
        npc.Init();

        return npc;
    }
    /// <summary>
    /// Takes the monster's level from ManagerStage by id, then loads the matching stat struct
    /// before setting data, position and item. SetStruct comes before Init, so Init runs with the
    /// stats in place.
    /// </summary>
    public MMonster MakeMonster(Data.Map.Space space)
    {
        int id = int.Parse(space.m_sName);
        int level = ManagerStage.m_Instance.Get_Monster_Level(id);

        MMonster monster = ObjectManager.Instance.GetMonster(string.Format("MPrefab/{0}/{1}", ObjectManager.ObjectType.Monster, space.m_sName));
        monster.SetStruct(ManagerStage.m_Instance.Get_Monster_Data(id, level));
        monster.SetData(id, space.m_iGroup, space.m_iIndex);

        monster.SetSpaceID(space.m_SpaceID);
        monster.SetPosition(space.m_iX, space.m_iY);
        monster.SetItem(space.m_Item);
        monster.Init();

        return monster;
    }
    /// <summary>
    /// Spawn-pool form of MakeMonster. The pool entry for this path comes from ReadySpawnMonster.
    /// </summary>
    public MMonster MakeSpawnMonster(Data.Map.Space space)
    {
        int id = int.Parse(space.m_sName);
        int level = ManagerStage.m_Instance.Get_Monster_Level(id);

        MMonster monster = ObjectManager.Instance.GetSpawnMonster(string.Format("MPrefab/{0}/{1}", ObjectManager.ObjectType.Monster, space.m_sName));
        monster.SetStruct(ManagerStage.m_Instance.Get_Monster_Data(id, level));
        monster.SetData(id, space.m_iGroup, space.m_iIndex);

        monster.SetSpaceID(space.m_SpaceID);
        monster.SetPosition(space.m_iX, space.m_iY);
        monster.SetItem(space.m_Item);
        monster.Init();

        return monster;
    }
    /// <summary>
    /// Loads the resource at the middle-boss path and instantiates a new copy at the origin instead
    /// of taking one from a pool. The prefab must carry an MMiddleBoss component. Only the position
    /// is set before Init, with no data or stats.
    /// </summary>
    public MMiddleBoss MakeSpawnMiddleBoss(Data.Map.Space space)
    {
        UnityEngine.Object o = ObjectManager.Instance.GetResource(string.Format("MPrefab/{0}/{1}", ObjectManager.ObjectType.MiddleBoss, space.m_sName));
        MMiddleBoss sMiddleBoss = ((GameObject)Instantiate(o, Vector3.zero, Quaternion.identity)).GetComponent<MMiddleBoss>();
        sMiddleBoss.SetPosition(space.m_iX, space.m_iY);
        sMiddleBoss.Init();

        return sMiddleBoss;
    }

    /// <summary>
    /// The starting value of 1 is always replaced by the stage's level for this boss id. Boss data
    /// for that id and level then sets the stats before Init.
    /// </summary>
    public MBoss MakeBoss(Data.Map.Space space)
    {
        int id = int.Parse(space.m_sName);
        int level = 1;

        level = ManagerStage.m_Instance.Get_Boss_Level(id);



        MBoss mBoss = ObjectManager.Instance.GetBoss(string.Format("MPrefab/{0}/{1}", ObjectManager.ObjectType.Boss, space.m_sName));
        mBoss.SetStruct(ManagerStage.m_Instance.Get_Boss_Data(id, level));
        mBoss.SetData(id, space.m_iGroup, space.m_iIndex);

        mBoss.SetSpaceID(space.m_SpaceID);
        mBoss.SetPosition(space.m_iX, space.m_iY);
        mBoss.Init();

        return mBoss;
    }

    /// <summary>
    /// Unlike MakeBoss, the level stays 1 unless the game is real, so scripted boss spawns outside
    /// real games use level-1 data.
    /// </summary>
    public MBoss MakeSpawnBoss(Data.Map.Space space)
    {
        int id = int.Parse(space.m_sName);
        int level = 1;

      

        if (MGameManager.Instance.isReal == true)
        {
            level = ManagerStage.m_Instance.Get_Boss_Level(id);
        }

        MBoss mBoss = ObjectManager.Instance.GetSpawnBoss(string.Format("MPrefab/{0}/{1}", ObjectManager.ObjectType.Boss, space.m_sName));
        mBoss.SetStruct(ManagerStage.m_Instance.Get_Boss_Data(id, level));
        mBoss.SetData(id, space.m_iGroup, space.m_iIndex);

        mBoss.SetSpaceID(space.m_SpaceID);
        mBoss.SetPosition(space.m_iX, space.m_iY);
        mBoss.Init();

        return mBoss;
    }

    /// <summary>
    /// Bubbles are fetched from ObjectManager by numeric id instead of by path. The name is parsed
    /// twice, once for the lookup and once for SetData.
    /// </summary>
    public MBubble MakeBubble(Data.Map.Space space)
    {
        MBubble mBubble = ObjectManager.Instance.GetBubble(int.Parse(space.m_sName));
        mBubble.SetData(int.Parse(space.m_sName), space.m_iGroup, space.m_iIndex);
        mBubble.SetPosition(space.m_iX, space.m_iY);
        mBubble.Init();

        return mBubble;
    }
    /// <summary>
    /// Asks ObjectManager for an item made from the parsed id. It logs an error and returns null
    /// when none comes back, so callers must handle null. On success it sets data and position and
    /// calls OnOutToObject(null) before Init.
    /// </summary>
    public MItem MakeItem(Data.Map.Space space)
    {
        int id = int.Parse(space.m_sName);

        MItem item = ObjectManager.Instance.MakeItem(new Data.Map.Space.Item(id, 0));

        if (item == null)
        {
            Debug.LogError("아이템 아이디 확인바랍니다. : " + (id));
            return null;
        }

        item.SetData(id, space.m_iGroup, space.m_iIndex);
        item.SetPosition(space.m_iX, space.m_iY);
        item.OnOutToObject(null);
        item.Init();

        return item;
    }
#endregion

    /// <summary>
    /// Walks the scripted spawn list and, for each entry, preloads its bundle and reserves a
    /// spawn-pool entry. The Make*Spawn methods can then build it later without loading. Target
    /// values 0 to 2 are id, group and index; action values 0 and 1 are x and y. Ids are padded to
    /// three digits: 7 becomes "007", while 1234 stays "1234". Target kinds other than these five
    /// are skipped.
    /// </summary>
    IEnumerator LoadSpawnSpace()
    {
        if (ManagerScript.m_Instance.m_Array_Spawn == null)
        {
            yield break;
        }

        int monsterCount = 0;
        int bossCount = 0;

        int uniqueTileCount = 0;
        int tileCount = 0;

        int uniqueBlockCount = 0;
        int blockCount = 0;

        int uniqueObjectCount = 0;
        int objectCount = 0;

        for (int i = 0; i < ManagerScript.m_Instance.m_Array_Spawn.Length; ++i)
        {
            Script_Target eTarget = ManagerScript.m_Instance.m_Array_Spawn[i].m_Target.info.eInfoEnum;

            int id = (int)ManagerScript.m_Instance.m_Array_Spawn[i].m_Target[0];
            int group = (int)ManagerScript.m_Instance.m_Array_Spawn[i].m_Target[1];
            int index = (int)ManagerScript.m_Instance.m_Array_Spawn[i].m_Target[2];

            int x = (int)ManagerScript.m_Instance.m_Array_Spawn[i].m_Action[0];
            int y = (int)ManagerScript.m_Instance.m_Array_Spawn[i].m_Action[1];

            switch (eTarget)
            {
                case Script_Target.Monster:
                    {
                        var space = new Data.Map.Space(string.Format("{0:000}", id), group, index, x, y);

                        yield return StartCoroutine(ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Monster, space.m_sName));

                        string resourcePath = string.Format("MPrefab/{0}/{1}", ObjectManager.ObjectType.Monster, space.m_sName);

                        ObjectManager.Instance.ReadySpawnMonster(resourcePath);

                        ++monsterCount;
                    }
                    break;
                case Script_Target.Boss:
                    {
                        // Boss stage data is loaded before its bundle, matching the order in
                        // LoadBoss.
                        ManagerStage.m_Instance.Load_Boss(id);
                        var space = new Data.Map.Space(string.Format("{0:000}", id), group, index, x, y);

                        yield return StartCoroutine(ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Boss, space.m_sName));

                        string resourcePath = string.Format("MPrefab/{0}/{1}", ObjectManager.ObjectType.Boss, space.m_sName);

                        ObjectManager.Instance.ReadySpawnBoss(resourcePath);

                        ++bossCount;
                    }
                    break;
                case Script_Target.Tile:
                    {
                        var space = new Data.Map.Space(string.Format("{0:000}", id), group, index, x, y);

                        Data.SpaceState.Tile tileState = ManagerData.m_Instance.Get_SpaceState_Tile(space.m_sName);
                        if (tileState.m_bUnique == true)
                        {
                            yield return StartCoroutine(ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Tile, space.m_sName));

                            // Unique tiles reserve a pool entry by prefab path. Plain tiles
                            // reserve a generic pooled tile with no path.
                            ObjectManager.Instance.ReadySpawnUniqueTile(string.Format("MPrefab/MapSet/{0}/{1}/{2}"
                                , Instance.m_mapsetType, ObjectManager.ObjectType.Tile, space.m_sName));

                            ++uniqueTileCount;
                        }
                        else
                        {
                            ObjectManager.Instance.ReadySpawnTile();

                            ++tileCount;
                        }
                    }
                    break;
                case Script_Target.Block:
                    {
                        var space = new Data.Map.Space(string.Format("{0:000}", id), group, index, x, y);

                        Data.SpaceState.Block blockState = ManagerData.m_Instance.Get_SpaceState_Block(space.m_sName);
                        if (blockState.m_bUnique == true)
                        {
                            yield return StartCoroutine(ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Block, space.m_sName));

                            ObjectManager.Instance.ReadySpawnUniqueBlock(string.Format("MPrefab/MapSet/{0}/{1}/{2}"
                                , Instance.m_mapsetType, ObjectManager.ObjectType.Block, space.m_sName));

                            ++uniqueBlockCount;
                        }
                        else
                        {
                            ObjectManager.Instance.ReadySpawnBlock();

                            ++blockCount;
                        }
                    }
                    break;
                case Script_Target.Object:
                    {
                        var space = new Data.Map.Space(string.Format("{0:000}", id), group, index, x, y);

                        Data.SpaceState.Object objectState = ManagerData.m_Instance.Get_SpaceState_Object(space.m_sName);
                        if (objectState.m_bUnique == true)
                        {
                            yield return StartCoroutine(ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Object, space.m_sName));

                            ObjectManager.Instance.ReadySpawnUniqueObject(string.Format("MPrefab/MapSet/{0}/{1}/{2}"
                                , Instance.m_mapsetType, ObjectManager.ObjectType.Object, space.m_sName));

                            ++uniqueObjectCount;
                        }
                        else
                        {
                            ObjectManager.Instance.ReadySpawnObject();

                            ++objectCount;
                        }
                    }
                    break;
            }
        }
    }


    
    /// <summary>
    /// The world is at least the map size, and wider when the current area's end lies past the map
    /// edge. For example, with a width of 20 and an area end x of 21, the width is max(20, 23) =
    /// 23. This leaves room for the border marks MarkWall places on the end column and row.
    /// </summary>
    void PathFindingLoad()
    {
        int width = Mathf.Max(m_mapWidth, (int)m_realAreaEnd.x + 2);
        int height = Mathf.Max(m_mapHeight, (int)m_realAreaEnd.y + 2);
        m_world = new MWorld(width, height);
    }

    /// <summary>
    /// Result of a bounds test against the current area. Out values name the first side that
    /// failed.
    /// </summary>
    public enum PositionState
    {
        In,
        Out_left,
        Out_right,
        Out_top,
        Out_bottom,
    }
    /// <summary>
    /// Checks are made in the order left, bottom, right, top. A cell out on two sides reports the
    /// first one. Both corners are inclusive. For example, with the area from 1,1 to 10,8, cell 0,0
    /// gives Out_left, cell 10,8 gives In, and cell 11,9 gives Out_right.
    /// </summary>
    public PositionState GetPositionState(int x, int y)
    {
        if (x < m_realAreaStart.x)
        {
            return PositionState.Out_left;
        }
        if (y < m_realAreaStart.y)
        {
            return PositionState.Out_bottom;
        }
        if (x > m_realAreaEnd.x)
        {
            return PositionState.Out_right;
        }
        if (y > m_realAreaEnd.y)
        {
            return PositionState.Out_top;
        }
        return PositionState.In;
    }

    /// <summary>
    /// Same test and same order as GetPositionState, against the same current area.
    /// </summary>
    public PositionState GetMapPositionState(int x, int y)
    {
        if (x < m_realAreaStart.x)
        {
            return PositionState.Out_left;
        }
        if (y < m_realAreaStart.y)
        {
            return PositionState.Out_bottom;
        }
        if (x > m_realAreaEnd.x)
        {
            return PositionState.Out_right;
        }
        if (y > m_realAreaEnd.y)
        {
            return PositionState.Out_top;
        }
        return PositionState.In;
    }


    /// <summary>
    /// Builds a target cell from the area's center and its edges. The Left, Right and Up parts move
    /// inward by their margin: start.x plus left, end.x minus right, end.y minus top. The Down
    /// parts use start.y minus bottom. None returns the center, and so does any direction not
    /// listed.
    /// </summary>
    public Point2D GetMapDirectionPoint(MDirection.Direction direction, int top, int bottom, int left, int right)
    {
        Point2D center = new Point2D((m_realAreaEnd - m_realAreaStart) * 0.5f + m_realAreaStart);

        switch (direction)
        {
            case MDirection.Direction.None:
                return center;
            case MDirection.Direction.Left:
                return new Point2D((int)m_realAreaStart.x + left, center.Y);
            case MDirection.Direction.Right:
                return new Point2D((int)m_realAreaEnd.x - right, center.Y);
            case MDirection.Direction.Up:
                return new Point2D(center.X, (int)m_realAreaEnd.y - top);
            case MDirection.Direction.Down:
                return new Point2D(center.X, (int)m_realAreaStart.y - bottom);
            case MDirection.Direction.LeftUp:
                return new Point2D((int)m_realAreaStart.x + left, (int)m_realAreaEnd.y - top);
            case MDirection.Direction.LeftDown:
                return new Point2D((int)m_realAreaStart.x + left, (int)m_realAreaStart.y - bottom);
            case MDirection.Direction.RightUp:
                return new Point2D((int)m_realAreaEnd.x - right, (int)m_realAreaEnd.y - top);
            case MDirection.Direction.RightDown:
                return new Point2D((int)m_realAreaEnd.x - right, (int)m_realAreaStart.y - bottom);
        }

        return center;
    }


    public Point2D GetRandomPosition(int minX, int minY, int maxX, int maxY)
    {
        // The bounds are passed straight to MSettings.Random, once per axis, so whether the max is
        // reached depends on that method.
        return new Point2D(MSettings.Random(minX, maxX), MSettings.Random(minY, maxY));
    }

    /// <summary>
    /// Shrinks the current area by the four margins before picking. For example, with the area from
    /// 0,0 to 10,10 and every margin 1, the pick is over 1..9 on both axes.
    /// </summary>
    public Point2D GetRandomPositionMargin(int top, int bottom, int left, int right)
    {
        return GetRandomPosition(
            (int)m_realAreaStart.x + left,
            (int)m_realAreaStart.y + bottom,
            (int)m_realAreaEnd.x - right,
            (int)m_realAreaEnd.y - top);
    }

    /// <summary>
    /// Clamps a square of half-size size around point to the current area, then picks inside it.
    /// For example, with an area x range of 1..10, point x 2 and size 3, the x range becomes 1..5.
    /// </summary>
    public Point2D GetRandomPosition(Point2D point, int size)
    {
        int startX = (point.X - size <= (int)m_realAreaStart.x) ? (int)m_realAreaStart.x : point.X - size;
        int endX = (point.X + size >= (int)m_realAreaEnd.x) ? (int)m_realAreaEnd.x : point.X + size;

        int startY = (point.Y - size <= (int)m_realAreaStart.y) ? (int)m_realAreaStart.y : point.Y - size;
        int endY = (point.Y + size >= (int)m_realAreaEnd.y) ? (int)m_realAreaEnd.y : point.Y + size;

        return GetRandomPosition(startX, startY, endX, endY);
    }

    /// <summary>
    /// Appends the ring of cells at Chebyshev distance range from origin that lie in the current
    /// area, without clearing points. Range 1 gives up to 8 cells, range 2 up to 16, and range 0
    /// gives only origin. Returns true when at least one cell was added.
    /// </summary>
    public bool GetSquarePosition(ref List<Point2D> points, Point2D origin, int range)
    {
        bool isCan = false;

        for (int x = origin.X - range; x <= origin.X + range; ++x)
        {
            for (int y = origin.Y - range; y <= origin.Y + range; ++y)
            {
                bool isVaild = false;

                if (x == origin.X - range || x == origin.X + range)
                {
                    isVaild = true;
                }
                else if (y == origin.Y - range || y == origin.Y + range)
                {
                    isVaild = true;
                }

                if (isVaild == false)
                {
                    continue;
                }

                if (IsInWorld(x, y) == false)
                {
                    continue;
                }


                points.Add(new Point2D(x, y));

                isCan = true;
            }
        }

        return isCan;
    }

    /// <summary>
    /// In-world means inside the current area rectangle, not inside the map grid.
    /// </summary>
    public bool IsInWorld(int x, int y)
    {
        if (GetPositionState(x, y) == PositionState.In)
        {
            return true;
        }
        return false;
    }

    public bool IsInWorld(Point2D point)
    {
        if (GetPositionState(point.X, point.Y) == PositionState.In)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tests the neighbouring cell origin + direction.
    /// </summary>
    public Collider2D[] GetCollider(Point2D origin, MDirection.Direction direction, int layerMask)
    {
        return GetCollider(origin + direction, layerMask);
    }

    /// <summary>
    /// Tests a box from GetVector(origin) plus 0.1 to plus 0.9 on each axis, 0.8 wide. It stays off
    /// the edges of the unit square, so colliders that only touch the cell's border are not
    /// returned.
    /// </summary>
    public Collider2D[] GetCollider(Point2D origin, int layerMask)
    {
        Vector2 AreaStart = Point2D.GetVector(origin);
        AreaStart += new Vector2(0.1f, 0.1f);
        Vector2 AreaEnd = AreaStart + new Vector2(0.8f, 0.8f);

        return GetCollider(AreaStart, AreaEnd, layerMask);
    }

    /// <summary>
    /// Returns every 2D collider overlapping the rectangle on the given layer mask, using
    /// Physics2D.OverlapAreaAll.
    /// </summary>
    public Collider2D[] GetCollider(Vector2 AreaStart, Vector2 AreaEnd, int layerMask)
    {
        return Physics2D.OverlapAreaAll(AreaStart, AreaEnd, layerMask);
    }

    /// <summary>
    /// Blocks movement out of the rectangle. Each cell on the bottom row is marked against Down,
    /// the top row against Up, the left column against Left and the right column against Right, all
    /// inclusive and with collider height 1. For example, a 3x2 area marks 6 bottom and top marks
    /// plus 4 left and right marks.
    /// </summary>
    public void MarkWall(Point2D realAreaStart, Point2D realAreaEnd)
    {
        for (int x = realAreaStart.X; x <= realAreaEnd.X; ++x)
        {
            m_world.MarkDirection(new Point2D(x, realAreaStart.Y), MDirection.Direction.Down, 1, true);
            m_world.MarkDirection(new Point2D(x, realAreaEnd.Y), MDirection.Direction.Up, 1, true);
        }

        for (int y = realAreaStart.Y; y <= realAreaEnd.Y; ++y)
        {
            m_world.MarkDirection(new Point2D(realAreaStart.X, y), MDirection.Direction.Left, 1, true);
            m_world.MarkDirection(new Point2D(realAreaEnd.X, y), MDirection.Direction.Right, 1, true);
        }
    }

    /// <summary>
    /// Passes straight to m_world. value true sets the mark and false clears it, as EnterSpace and
    /// ExitSpace use it.
    /// </summary>
    public void MarkPosition(Point2D markPositon, int canMoveCollider, bool value)
    {
        m_world.MarkPosition(markPositon, canMoveCollider, value);
    }

    /// <summary>
    /// Applies each pathfinding collider of a space at point plus the collider's offset. All blocks
    /// the whole cell, but only when the space can't be entered. Horizontal marks the Left edge and
    /// Vertical marks the Down edge of that cell. Calling it with true and then false on the same
    /// point undoes the change.
    /// </summary>
    public void MarkSpace(MSpace space, Point2D point, bool value)
    {
        var colliders = space.m_colliderForPathFinding;

        if (colliders == null || colliders.Length == 0)
        {
            return;
        }

        for (int i = 0; i < colliders.Length;++i)
        {
            var collider = space.m_colliderForPathFinding[i];

            int heigth = collider.m_height;
            MCollider.ColliderType type = collider.m_type;
            Point2D markPoint = point + collider.m_position;

            // Colliders with type None or height 0 never touch the pathfinding grid.
            if (type == MCollider.ColliderType.None)
            {
                continue;
            }

            if (heigth == 0)
            {
                continue;
            }

            switch (type)
            {
                case MCollider.ColliderType.All:
                    if (space.m_isCanGetIn == false)
                    {
                        MarkPosition(markPoint, heigth, value);
                    }
                    break;
                case MCollider.ColliderType.Horizontal:
                    m_world.MarkDirection(markPoint, MDirection.Direction.Left, heigth, value);
                    break;
                case MCollider.ColliderType.Vertical:
                    m_world.MarkDirection(markPoint, MDirection.Direction.Down, heigth, value);
                    break;
                default:
                    Debug.Log("뭔지 모름..");
                    break;
            }
        }
    }

    /// <summary>
    /// The target must be in forceMoveArea (when given) and inside the area. If the target is
    /// occupied, the move is still allowed when a bubble there can be pushed (if isCanPushBubble)
    /// or a block there can be pushed that way. In that case the edge check is skipped. A free
    /// target still needs the edge between origin and target to be open.
    /// </summary>
    public bool IsCanPushAndMoveDirection(Point2D origin, MDirection.Direction direction, int canMoveCollider, List<Point2D> forceMoveArea, bool isCanPushBubble)
    {
        Point2D target = (origin + direction);

        if (forceMoveArea != null && !forceMoveArea.Contains(target))
        {
            return false;
        }

        if (!IsInWorld(target))
        {
            return false;
        }

        if (IsPositionFree(target.X, target.Y, canMoveCollider) == false)
        {
            if (isCanPushBubble == true)
            {
                MBubble bubble = MBubbleManager.Instance.GetBubble(target.X, target.Y);
                if (bubble != null)
                {
                    if (bubble.IsCanPush(direction, false))
                    {
                        return true;
                    }
                }
            }

            if (MBlockManager.Instance.IsCanPush(origin + direction, direction))
            {
                return true;
            }

            return false;
        }

        if (!IsDirectionIsFree(origin, direction, canMoveCollider))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Ignores whether the target cell is occupied. It checks only the area bounds and the edge in
    /// that direction, with collider level 0.
    /// </summary>
    public bool isWaterCanMoveDirection(Point2D origin, MDirection.Direction direction)
    {
        Point2D target = (origin + direction);

        if (!IsInWorld(target))
        {
            return false;
        }

        if (!IsDirectionIsFree(origin, direction, 0))
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// A move succeeds only when the target cell is valid and the edge between origin and target is
    /// open. Both checks use the same canMoveCollider.
    /// </summary>
    public bool IsCanMoveDirection(Point2D origin, MDirection.Direction direction, int canMoveCollider = 0, List<Point2D> forceMoveArea = null)
    {
        Point2D target = (origin + direction);

        if (!IsCanMovePoint(target, canMoveCollider, forceMoveArea))
        {
            return false;
        }

        if (!IsDirectionIsFree(origin, direction, canMoveCollider))
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Checks only the leading edge of a body of size cells whose lowest-left cell is origin. For
    /// example, size 2,3 moving Right tests origin plus 1,0, 1,1 and 1,2. Directions other than the
    /// four listed reach the end and return true.
    /// </summary>
    public bool IsCanMoveDirection(Point2D origin, MDirection.Direction direction, int canMoveCollider, List<Point2D> forceMoveArea, Point2D size)
    {
        switch (direction)
        {
            case MDirection.Direction.Left:
                for (int y = 0; y < size.Y; y++)
                {
                    if (IsCanMoveDirection(origin + new Point2D(0, y), direction, canMoveCollider, forceMoveArea) == false)
                    {
                        return false;
                    }
                }
                break;
            case MDirection.Direction.Right:
                for (int y = 0; y < size.Y; y++)
                {
                    if (IsCanMoveDirection(origin + new Point2D(size.X - 1, y), direction, canMoveCollider, forceMoveArea) == false)
                    {
                        return false;
                    }
                }
                break;
            case MDirection.Direction.Up:
                for (int x = 0; x < size.X; x++)
                {
                    if (IsCanMoveDirection(origin + new Point2D(x, size.Y - 1), direction, canMoveCollider, forceMoveArea) == false)
                    {
                        return false;
                    }
                }
                break;
            case MDirection.Direction.Down:
                for (int x = 0; x < size.X; x++)
                {
                    if (IsCanMoveDirection(origin + new Point2D(x, 0), direction, canMoveCollider, forceMoveArea) == false)
                    {
                        return false;
                    }
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// Returns false when any boss in MUnitManager occupies the next cell. Push sliding uses this
    /// to stop in front of a boss.
    /// </summary>
    public bool IsCanSafeBubble(Point2D point, MDirection.Direction direction)
    {
        Point2D target = (point + direction);

        for (int i = 0; i < MUnitManager.Instance.m_bossList.Count; ++i) 
        {
            if (MUnitManager.Instance.m_bossList[i].IsHere(target) == true)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The cell behind origin, in the opposite direction, must be open, or the push fails. The
    /// object then slides one cell at a time until a move is blocked or a boss is ahead.
    /// resultPoint is the last free cell. For example, three free cells before a wall give distance
    /// 3 and true. Zero steps gives false.
    /// </summary>
    public bool GetPushResultPoint(ref Point2D resultPoint, ref int distance, Point2D origin, MDirection.Direction direction)
    {
        if (!IsCanMoveDirection(origin, MDirection.Inverse(direction), 0, null))
        {
            return false;
        }

        resultPoint = origin;
        distance = 0;

        while (true)
        {
            if (!IsCanMoveDirection(resultPoint, direction, 0, null))
            {
                break;
            }

            if (!IsCanSafeBubble(resultPoint, direction))
            {
                break;
            }

            ++distance;
            resultPoint += direction;
        }

        if (distance > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts four cells out, with 0.3 plus 0.14 already in arrivedTime. Each further step adds one
    /// cell and 0.14 before testing whether a bubble can be made there. So the nearest possible
    /// landing is five cells out, at 0.58. CheckMoveMapPosition may change maxPoint. A second
    /// failure from it gives false.
    /// </summary>
    public bool GetThrowResultPoint(ref Point2D resultPoint, ref float arrivedTime, Point2D origin, MDirection.Direction direction)
    {
        int outOfLimit = 0;
        arrivedTime = 0;

        Point2D maxPoint = new Point2D(origin.X, origin.Y);
        maxPoint += (MDirection.GetPoint(direction) * 4);//최대 4칸까지 날아가므로 이렇게 처리합니다. ( 미리 검사하는 코드 )
        arrivedTime += 0.3f;
        arrivedTime += 0.14f;

        if (MBubble.CheckMoveMapPosition(ref maxPoint, direction) == false)
        {
            ++outOfLimit;
        }

        while (true)
        {
            maxPoint += MDirection.GetPoint(direction);
            arrivedTime += 0.14f;

            if (MBubble.CheckMoveMapPosition(ref maxPoint, direction) == false)
            {
                ++outOfLimit;
                if (outOfLimit > 1)
                {
                    Debug.Log("맵을 나간횟수가 2번이라, 던지지 않는다.");
                    return false;
                }
            }

            if (MBubbleManager.Instance.IsCanMakeBubble(maxPoint) == true)
            {
                resultPoint = maxPoint;
                return true;
            }
        }
    }

    /// <summary>
    /// Counts steps in a straight line until the next step is blocked. It uses collider level 0 and
    /// no force area. For example, two open cells before a wall give 2.
    /// </summary>
    public int CanMoveDistance(Point2D origin, MDirection.Direction direction)
    {
        int count = 0;
        bool isRun = true;

        while (isRun == true)
        {
            if (IsCanMoveDirection(origin + (MDirection.GetPoint(direction)*count), direction, 0, null) == false)
            {
                isRun = false;
            }
            else
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// Works only when the two points share a column or a row. Each step from origin toward target
    /// is tested, so target itself is checked as the last step's destination. Equal points give
    /// amount 0 and true. Points that differ on both axes give false.
    /// </summary>
    public bool IsCanMoveStraight(Point2D origin, Point2D target) {
        if (origin.X == target.X)
        {
            MDirection.Direction direction = MDirection.GetDirection(target - origin);
            int amount = Mathf.Abs(origin.Y - target.Y);

            for(int i = 0; i < amount; ++i)
            {
                if (!IsCanMoveDirection(origin + (MDirection.GetPoint(direction) * i), direction, 0, null))
                {
                    return false;
                }
            }

            return true;
        }
        else if (origin.Y == target.Y)
        {
            MDirection.Direction direction = MDirection.GetDirection(target - origin);
            int amount = Mathf.Abs(origin.X - target.X);

            for (int i = 0; i < amount; ++i)
            {
                if (!IsCanMoveDirection(origin + (MDirection.GetPoint(direction) * i), direction, 0, null))
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Rejects, in order, cells outside the area, occupied cells and cells outside a non-null
    /// forceMoveArea.
    /// </summary>
    public bool IsCanMovePoint(Point2D target, int canMoveCollider, List<Point2D> forceMoveArea = null)
    {
        if (!IsInWorld(target))
        {
            return false;
        }

        if (IsPositionFree(target.X, target.Y, canMoveCollider) == false)
        {
            return false;
        }

        if (forceMoveArea != null && !forceMoveArea.Contains(target))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Asks m_world whether the edge leaving origin in that direction is open for this collider
    /// level.
    /// </summary>
    public bool IsDirectionIsFree(Point2D origin, MDirection.Direction direction, int canMoveCollider)
    {
        return m_world.DirectionIsFree(origin, direction, canMoveCollider);
    }

    /// <summary>
    /// Asks m_world whether the cell itself is free for this collider level. The default level is
    /// 0.
    /// </summary>
    public bool IsPositionFree(int x, int y, int canMoveCollider = 0)
    {
        return m_world.PositionIsFree(x, y, canMoveCollider);
    }

    /// <summary>
    /// Converts the vector to a Direction first, so the vector's direction, not its length, decides
    /// which neighbour is tested.
    /// </summary>
    public bool IsCanMoveDirection(Point2D origin, Vector2 direction, int canMoveCollider, List<Point2D> forceMoveArea)
    {
        return IsCanMoveDirection(origin, MDirection.GetDirection(direction), canMoveCollider, forceMoveArea);
    }

    /// <summary>
    /// Turns the offset into a Direction. For example, origin 4,3 and target 5,3 give the offset
    /// 1,0. Only the one neighbouring step is tested, whatever the distance.
    /// </summary>
    public bool IsCanMoveDirection(Point2D origin, Point2D target, int canMoveCollider, List<Point2D> forceMoveArea)
    {
        return IsCanMoveDirection(origin, MDirection.GetDirection(target.X - origin.X, target.Y - origin.Y), canMoveCollider, forceMoveArea);
    }

    public bool IsCanMoveDirection(Point2D origin, Point2D target, int canMoveColider, List<Point2D> forceMoveArea, Point2D size)
    {


        return false;
    }


    /// <summary>
    /// path receives the search result even when it is null. The return value only reports whether
    /// a path was found.
    /// </summary>
    public bool FindPath(ref MSearchNode path, Point2D origin, Point2D target, int canMoveCollider, List<Point2D> forceMoveArea = null)
    {
        path = MPathFinder.FindPath(m_world, origin, target, canMoveCollider, forceMoveArea);

        if (path == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs a full path search from origin to each candidate and adds each reachable cell with its
    /// path to pathMap. isAll tests the whole square except origin, which is 24 searches for range
    /// 2. Otherwise only the ring is tested, 16 cells for range 2. Dictionary.Add throws on an
    /// existing key, so pathMap must not already hold these cells.
    /// </summary>
    public bool GetCanMoveTarget(ref Dictionary<Point2D, MSearchNode> pathMap, Point2D origin, int canMoveCollider, int range, bool isAll, List<Point2D> forceMoveArea)
    {

        if (isAll) {

            bool isCan = false;

            for (int x = origin.X - range; x <= origin.X + range; ++x)
            {
                for (int y = origin.Y - range; y <= origin.Y + range; ++y)
                {
                    if (x == origin.X && y == origin.Y)
                    {
                        continue;
                    }

                    if (IsInWorld(x, y) == false)
                    {
                        continue;
                    }

                    MSearchNode path = MPathFinder.FindPath(m_world, origin, new Point2D(x, y), canMoveCollider, forceMoveArea);
                    if (path == null)
                    {
                        continue;
                    }


                    pathMap.Add(new Point2D(x, y), path);

                    isCan = true;
                }
            }

            return isCan;
        }
        else {

            
            bool isCan = false;

            for (int x = origin.X - range; x <= origin.X + range; ++x)
            {
                for (int y = origin.Y - range; y <= origin.Y + range; ++y)
                {
                    bool isVaild = false;

                    if (x == origin.X - range || x == origin.X + range)
                    {
                        isVaild = true;
                    }
                    else if (y == origin.Y - range || y == origin.Y + range)
                    {
                        isVaild = true;
                    }

                    if (isVaild == false)
                    {
                        continue;
                    }

                    if (IsInWorld(x, y) == false)
                    {
                        continue;
                    }

                    MSearchNode path = MPathFinder.FindPath(m_world, origin, new Point2D(x, y), canMoveCollider, forceMoveArea);
                    if (path == null)
                    {
                        continue;
                    }

                    pathMap.Add(new Point2D(x, y), path);

                    isCan = true;
                }
            }

            return isCan;
        }
    }

    /// <summary>
    /// Limits the search box to the current area and to sight cells around origin. It then goes
    /// ring by ring from 1 outward, so nearer targets are searched first and origin is never
    /// included. One MPathWorld covers the box and is passed by ref to every FindPathManyTimes
    /// call. The same pathMap key rule as GetCanMoveTarget applies.
    /// </summary>
    public bool GetAICanMovePaths(ref Dictionary<Point2D, MSearchNode> pathMap, Point2D origin, int canMoveCollider, int sigth)
    {
        Point2D zeroPoint = new Point2D(Mathf.Max((int)m_realAreaStart.x, origin.X - sigth), Mathf.Max((int)m_realAreaStart.y, origin.Y - sigth));
        Point2D maxPoint = new Point2D(Mathf.Min((int)m_realAreaEnd.x, origin.X + sigth), Mathf.Min((int)m_realAreaEnd.y, origin.Y + sigth));

        MPathWorld world = new MPathWorld(zeroPoint, maxPoint);
        bool isCan = false;

        for (int range = 1; range <= sigth; ++range)
        {
            List<Point2D> points = GetRangePointList(zeroPoint, maxPoint, origin, range);

            for (int i = 0; i < points.Count; ++i)
            {
                Point2D target = points[i];

                MSearchNode path = MPathFinder.FindPathManyTimes(m_world, ref world, origin, target, canMoveCollider);
                if (path == null)
                {
                    continue;
                }

                pathMap.Add(target, path);

                isCan = true;
            }
        }

        return isCan;
    }

    /// <summary>
    /// Ring cells are tested against the unclipped ring, then limited to the box. Sides of the ring
    /// that fall outside the box drop out entirely. For example, with origin 2,2, range 3 and box
    /// 0,0 to 9,9, x runs 0..5. Only the x = 5 column and the y = 5 row remain.
    /// </summary>
    public List<Point2D> GetRangePointList(Point2D zeroPoint, Point2D maxPoint, Point2D origin, int range)
    {
        List<Point2D> points = new List<Point2D>();

        int startX = Mathf.Max(origin.X - range, zeroPoint.X);
        int maxX = Mathf.Min(origin.X + range, maxPoint.X);

        int startY = Mathf.Max(origin.Y - range, zeroPoint.Y);
        int maxY = Mathf.Min(origin.Y + range, maxPoint.Y);

        for (int x = startX; x <= maxX; ++x)
        {
            for (int y = startY; y <= maxY; ++y)
            {
                bool isVaild = false;

                if (x == origin.X - range || x == origin.X + range)
                {
                    isVaild = true;
                }
                else if (y == origin.Y - range || y == origin.Y + range)
                {
                    isVaild = true;
                }

                if (isVaild == false)
                {
                    continue;
                }

                points.Add(new Point2D(x, y));
            }
        }

        return points;
    }

    /// <summary>
    /// Pure geometry with no bounds or path checks. isAll returns the full square including origin,
    /// which is (2*range+1) squared points. Otherwise it returns the ring of 8*range points, for
    /// range at least 1.
    /// </summary>
    public List<Point2D> GetRangePointList(Point2D origin, int range, bool isAll)
    {
        List<Point2D> points = new List<Point2D>();

        if (isAll)
        {
            for (int x = origin.X - range; x <= origin.X + range; ++x)
            {
                for (int y = origin.Y - range; y <= origin.Y + range; ++y)
                {
                    points.Add(new Point2D(x, y));
                }
            }
        }
        else
        {
            for (int x = origin.X - range; x <= origin.X + range; ++x)
            {
                for (int y = origin.Y - range; y <= origin.Y + range; ++y)
                {
                    bool isVaild = false;

                    if (x == origin.X - range || x == origin.X + range)
                    {
                        isVaild = true;
                    }
                    else if (y == origin.Y - range || y == origin.Y + range)
                    {
                        isVaild = true;
                    }

                    if (isVaild == false)
                    {
                        continue;
                    }

                    points.Add(new Point2D(x, y));
                }
            }
        }

        return points;
    }

    /// <summary>
    /// List form of the dictionary overload. It keeps only the cells a path reaches. In isAll mode
    /// it also tests origin itself, while the dictionary form skips it. points is appended to, not
    /// cleared.
    /// </summary>
    public bool GetCanMoveTarget(ref List<Point2D> points, Point2D origin, int canMoveCollider, int range, bool isAll, List<Point2D> forceMoveArea)
    {
        if (isAll)
        {
            bool isCan = false;

            for (int x = origin.X - range; x <= origin.X + range; ++x)
            {
                for (int y = origin.Y - range; y <= origin.Y + range; ++y)
                {
                    if (IsInWorld(x, y) == false)
                    {
                        continue;
                    }

                    if (MPathFinder.FindPath(m_world, origin, new Point2D(x, y), canMoveCollider, forceMoveArea) == null)
                    {
                        continue;
                    }

                    points.Add(new Point2D(x, y));

                    isCan = true;
                }
            }

            return isCan;
        }
        else {

            bool isCan = false;

            for (int x = origin.X - range; x <= origin.X + range; ++x)
            {
                for (int y = origin.Y - range; y <= origin.Y + range; ++y)
                {
                    bool isVaild = false;

                    if (x == origin.X - range || x == origin.X + range)
                    {
                        isVaild = true;
                    }
                    else if (y == origin.Y - range || y == origin.Y + range)
                    {
                        isVaild = true;
                    }

                    if (isVaild == false)
                    {
                        continue;
                    }

                    if (IsInWorld(x, y) == false)
                    {
                        continue;
                    }

                    if (MPathFinder.FindPath(m_world, origin, new Point2D(x, y), canMoveCollider, forceMoveArea) == null)
                    {
                        continue;
                    }

                    points.Add(new Point2D(x, y));

                    isCan = true;
                }
            }

            return isCan;
        }
    }

    public bool GetPointsDistance(ref List<Point2D> points, Point2D origin, int distance)
    {
        bool isCan = false;

        for (int x = origin.X - distance; x <= origin.X + distance; ++x)
        {
            for (int y = origin.Y - distance; y <= origin.Y + distance; ++y)
            {
                bool isVaild = false;

                if (x == origin.X - distance || x == origin.X + distance)
                {
                    isVaild = true;
                }
                else if (y == origin.Y - distance || y == origin.Y + distance)
                {
                    isVaild = true;
                }

                if (isVaild == false)
                {
                    continue;
                }

                if (IsInWorld(x, y) == false)
                {
                    continue;
                }

                points.Add(new Point2D(x, y));

                isCan = true;
            }
        }

        return isCan;
    }

    /// <summary>
    /// Scratch list shared by GetPointDistance and GetPointArea. Each clears it on entry, so
    /// results must be read before either is called again.
    /// </summary>
    List<Point2D> m_tempPoints = new List<Point2D>();

    /// <summary>
    /// Picks a random reachable cell on the ring at distance from origin. It returns origin when
    /// none is reachable.
    /// </summary>
    public Point2D GetPointDistance(Point2D origin, int canMoveCollider, int distance, List<Point2D> forceMoveArea)
    {
        m_tempPoints.Clear();

        if (GetCanMoveTarget(ref m_tempPoints, origin, canMoveCollider, distance, false, forceMoveArea) == false)
        {
            return origin;
        }

        return m_tempPoints[MSettings.Random(0, m_tempPoints.Count)];
    }
    /// <summary>
    /// Picks a random reachable cell anywhere in the square of half-size distance. It returns
    /// origin when none is reachable.
    /// </summary>
    public Point2D GetPointArea(Point2D origin, int canMoveCollider, int distance, List<Point2D> forceMoveArea)
    {
        m_tempPoints.Clear();

        if (GetCanMoveTarget(ref m_tempPoints, origin, canMoveCollider, distance, true, forceMoveArea) == false)
        {
            return origin;
        }

        return m_tempPoints[MSettings.Random(0, m_tempPoints.Count)];
    }

    /// <summary>
    /// Tests each direction in MPathFinder.surrounding and appends those whose one-step move is
    /// allowed, in that array's order. Returns true when at least one direction was added.
    /// </summary>
    public bool GetCanMoveDirection(ref List<MDirection.Direction> directions, Point2D origin, int canMoveCollider, List<Point2D> canMovePoints)
    {
        bool isCan = false;

        for (int i = 0; i < MPathFinder.surrounding.Length; ++i)
        {
            if (IsCanMoveDirection(origin, MPathFinder.surrounding[i], canMoveCollider, canMovePoints) == false)
            {
                continue;
            }

            if (canMovePoints != null && !canMovePoints.Contains(origin + MPathFinder.surrounding[i]))
            {
                continue;
            }

            directions.Add(MPathFinder.surrounding[i]);

            isCan = true;
        }

        return isCan;
    }

    /// <summary>
    /// Same as the overload above, but the size overload of IsCanMoveDirection checks the body's
    /// whole leading edge.
    /// </summary>
    public bool GetCanMoveDirection(ref List<MDirection.Direction> directions, Point2D origin, int canMoveCollider, List<Point2D> canMovePoints, Point2D scale)
    {
        bool isCan = false;

        for (int i = 0; i < MPathFinder.surrounding.Length; ++i)
        {
            if (IsCanMoveDirection(origin, MPathFinder.surrounding[i], canMoveCollider, canMovePoints, scale) == false)
            {
                continue;
            }

            if (canMovePoints != null && !canMovePoints.Contains(origin + MPathFinder.surrounding[i]))
            {
                continue;
            }

            directions.Add(MPathFinder.surrounding[i]);

            isCan = true;
        }

        return isCan;
    }

    /// <summary>
    /// Appends the neighbouring cells reachable in one step, not the directions. Returns true when
    /// any were found.
    /// </summary>
    public bool GetCanMovePoint(ref List<Point2D> points, Point2D origin, int canMoveCollider, List<Point2D> canMovePoints = null)
    {
        bool isCan = false;

        for (int i = 0; i < MPathFinder.surrounding.Length; ++i)
        {
            Point2D target = origin + MPathFinder.surrounding[i];

            if (IsCanMoveDirection(origin, MPathFinder.surrounding[i], canMoveCollider, canMovePoints) == false)
            {
                continue;
            }

            if (canMovePoints != null && !canMovePoints.Contains(target))
            {
                continue;
            }

            points.Add(target);

            isCan = true;
        }

        return isCan;
    }

    /// <summary>
    /// Fresh lookups for each map. LoadMap calls this, so AddSpace and the Get methods need LoadMap
    /// to have run.
    /// </summary>
    void ScriptToolLoad()
    {
        m_spaceMapIndex = new Dictionary<int, MSpace>();
        m_spaceMapGroup = new Dictionary<int, List<MSpace>>();
    }

    /// <summary>
    /// Returns null for an unknown index, including 0, which is never stored.
    /// </summary>
    public MSpace GetSpaceIndex(int index)
    {
        if (m_spaceMapIndex.ContainsKey(index) == false)
        {
            return null;
        }

        return m_spaceMapIndex[index];
    }

    /// <summary>
    /// Returns null for an unknown group. A group whose spaces were all removed still returns its
    /// empty list.
    /// </summary>
    public List<MSpace> GetSpaceGroup(int group)
    {
        if (m_spaceMapGroup.ContainsKey(group) == false)
        {
            return null;
        }

        return m_spaceMapGroup[group];
    }
    
    /// <summary>
    /// Registers the space under its index and its group. A value of 0 in either skips that lookup.
    /// </summary>
    public void AddSpace(MSpace space)
    {
        AddIndex(space);
        AddGroup(space);
    }

    /// <summary>
    /// Reverses AddSpace for both lookups.
    /// </summary>
    public void RemoveSpace(MSpace space)
    {
        RemoveIndex(space);
        RemoveGroup(space);
    }

    /// <summary>
    /// Index 0 means no index. For a repeated index, the newest space replaces the stored one.
    /// </summary>
    void AddIndex(MSpace space)
    {
        if (space.m_index == 0)
        {
            return;
        }

        if (m_spaceMapIndex.ContainsKey(space.m_index))
        {
            m_spaceMapIndex[space.m_index] = space;
        }
        else
        {
            m_spaceMapIndex.Add(space.m_index, space);
        }
    }

    /// <summary>
    /// Removes the index entry whatever space is stored under it, even if another space has
    /// replaced this one.
    /// </summary>
    void RemoveIndex(MSpace space)
    {
        if (space.m_index == 0)
        {
            return;
        }

        m_spaceMapIndex.Remove(space.m_index);
    }

    /// <summary>
    /// Creates the group list on first use. Adding the same space twice stores it twice.
    /// </summary>
    void AddGroup(MSpace space)
    {
        if (space.m_group == 0)
        {
            return;
        }

        List<MSpace> spaces;

        if (m_spaceMapGroup.TryGetValue(space.m_group, out spaces))
        {
            spaces.Add(space);
        }
        else
        {
            spaces = new List<MSpace>();

            spaces.Add(space);
            m_spaceMapGroup.Add(space.m_group, spaces);
        }

    }

    /// <summary>
    /// Removes one occurrence of the space from its group list. The list stays in the dictionary
    /// even when it becomes empty.
    /// </summary>
    void RemoveGroup(MSpace space)
    {
        List<MSpace> spaces;

        if (space.m_group == 0)
        {
            return;
        }
        if (m_spaceMapGroup.TryGetValue(space.m_group, out spaces))
        {
            spaces.Remove(space);
        }
    }

    /// <summary>
    /// Reads size and mapset, then the area rectangles, then builds the pathfinding world, the
    /// lookups and the start points, and finally marks the area walls. PathFindingLoad needs the
    /// areas read first, and LoadArea needs m_world. The map data must contain an Area layer,
    /// because it is read by key.
    /// </summary>
    public void LoadMap()
    {
        var mapData = ManagerData.m_Instance.m_Data.m_Map;

        m_mapsetType = ManagerStage.m_Instance.Get_Stage_Mapset();
        m_mapWidth = mapData.m_iNumX;
        m_mapHeight = mapData.m_iNumY;
        m_currentAreaIndex = 0;


        int areaSize = mapData.m_Dictionary_SpaceOfLayer[GalvaTor.Map_Layer.Area].Length;
        // Area entries come in pairs: an even position is a start and the next is its end. For
        // example, 4 entries give 2 areas. With 5 entries, the fifth is left out by integer
        // division.
        m_realAreaCount = areaSize / 2;

        if (areaSize != 0)
        {
            m_realAreaStarts = new Vector2[areaSize / 2];
            m_realAreaEnds = new Vector2[areaSize / 2];
        }

        for (int i = 0; i < areaSize / 2; ++i)
        {
            m_realAreaStarts[i].x = mapData.m_Dictionary_SpaceOfLayer[GalvaTor.Map_Layer.Area][i * 2].m_iX;
            m_realAreaStarts[i].y = mapData.m_Dictionary_SpaceOfLayer[GalvaTor.Map_Layer.Area][i * 2].m_iY;
            m_realAreaEnds[i].x = mapData.m_Dictionary_SpaceOfLayer[GalvaTor.Map_Layer.Area][i * 2 + 1].m_iX;
            m_realAreaEnds[i].y = mapData.m_Dictionary_SpaceOfLayer[GalvaTor.Map_Layer.Area][i * 2 + 1].m_iY;
        }

        PathFindingLoad();
        ScriptToolLoad();
        LoadStartPoint();

        LoadArea();
    }


    /// <summary>
    /// Runs the script hook first, then notifies the tile, unit, block and object managers in that
    /// order of a bubble entering point.
    /// </summary>
    public void OnEnterBubble(MBubble bubble, Point2D point)
    {
        MScriptManager.Instance.ScriptSpaceEnter(bubble, point);

        MTileManager.Instance.OnEnterSpace(bubble, point);
        MUnitManager.Instance.OnEnterSpace(bubble, point);
        MBlockManager.Instance.OnEnterSpace(bubble, point);
        MObjectManager.Instance.OnEnterSpace(bubble, point);
    }

    /// <summary>
    /// Exit form of OnEnterBubble, with the same order: the script hook first, then the four
    /// managers.
    /// </summary>
    public void OnExitBubble(MBubble bubble, Point2D point)
    {
        MScriptManager.Instance.ScriptSpaceExit(bubble, point);

        MTileManager.Instance.OnExitSpace(bubble, point);
        MUnitManager.Instance.OnExitSpace(bubble, point);
        MBlockManager.Instance.OnExitSpace(bubble, point);
        MObjectManager.Instance.OnExitSpace(bubble, point);
    }

    /// <summary>
    /// Sets the space's colliders in m_world before raising the event, so handlers already see the
    /// cell marked.
    /// </summary>
    public void EnterSpace(MSpace space, Point2D point)
    {
        MarkSpace(space, point, true);

        m_onEnterSpace(space, point);
    }

    /// <summary>
    /// Clears the colliders before raising the exit event, so handlers see the cell already freed.
    /// </summary>
    public void ExitSpace(MSpace space, Point2D point)
    {
        MarkSpace(space, point, false);

        m_onExitSpace(space, point);
    }
}
