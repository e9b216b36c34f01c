/*
 * Holds the game's loaded data behind a lazily created singleton and offers load, save and lookup
 * helpers for each kind of data. Most file access is keyed by the current stage's mode, mapset and
 * number from ManagerStage and goes through ManagerFile. Reading m_Data outside play mode creates
 * the Data object and loads every table in a fixed order. In play mode it returns a new Data
 * without loading anything, and callers run the Load_ methods they need. Load_Map indexes the
 * map's spaces by layer, index and group, then in play mode places items on spaces that are still
 * empty (Res_ID below zero) and shuffles the ids among them. Saving the info tables regenerates C#
 * enum source files, and other regions buffer AI samples in chunks, pick weighted random drops and
 * map experience to levels.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLinq;
using MVP;
using ixtaro;
using static GalvaTor.Graphic;

namespace GalvaTor
{
    public class ManagerData
    {
        /// <summary>
        /// While true, LoadInGame_Item uses the client-side placement from local tables. When
        /// false, placement uses server data chosen by stage mode. It starts as true.
        /// </summary>
        public bool m_IsTest = true;

        private static ManagerData _Instance;
        public static ManagerData m_Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new ManagerData();
                }

                return _Instance;
            }
            // The assigned value is ignored. Any assignment, even a non-null one, clears the
            // cached instance, and the next read of m_Instance builds a fresh ManagerData whose
            // m_Data has not been created yet.
            set
            {
                _Instance = null;

            }
        }
        private Data _Data;
        /// <summary>
        /// Created on first read. Outside play mode that first read also runs the Load_ calls
        /// below. In play mode it returns a new Data with nothing loaded, and the caller must load
        /// each table it needs.
        /// </summary>
        public Data m_Data
        {
            get
            {
                if (_Data != null)
                {
                    return _Data;
                }

                // _Data is assigned before the loads so each Load_ method, which reads m_Data
                // itself, gets this same object and does not re-enter this load sequence.
                _Data = new Data();

                if (Application.isPlaying) return _Data;

                // Order matters here. MapOption must come before Map because Load_Map matches
                // spaces against the layers in m_MapOption. Script_InfoAction must come before
                // Script_InfoTarget because Set_UsingActionList resolves target hashes against the
                // loaded actions.
                Load_Common_InfoField();
                Load_Script_InfoAction();
                Load_Script_InfoTarget();
                Load_MapOption();
                Load_ItemDropProbability();
                Load_SpaceState();
                Load_Script();
                Load_Map();
                Load_Quest();
                Load_AIBalloon();
                return _Data;
            }
        }
        /////////////////
        #region AIBalloon
        public void Load_AIBalloon()
        {
            // The balloon file is keyed by the stage that is current at call time. Save_AIBalloon
            // writes under whatever stage is current when it runs.
            Map_Mode map_mode_enum = ManagerStage.m_Instance.Get_Stage_Mode();
            Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
            int number = ManagerStage.m_Instance.Get_Stage_Number();
            m_Data.m_Array_AIBalloon = ManagerFile.m_Instance.LoadJson_Stage_AIBalloon(map_mode_enum, mapset_enum, number);
        }
        public void Save_AIBalloon()
        {
            Map_Mode map_mode_enum = ManagerStage.m_Instance.Get_Stage_Mode();
            Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
            int number = ManagerStage.m_Instance.Get_Stage_Number();
            ManagerFile.m_Instance.SaveJson_Stage_AIBalloon(map_mode_enum, mapset_enum, number, m_Data.m_Array_AIBalloon);
        }
        #endregion

        /////////////////
        #region AIController 
        private int m_Index;

        /// <summary>
        /// The chunk being filled, which is also the last element of
        /// m_Data.m_List_Array_AIController after Refresh_AIController. m_Index is the next free
        /// slot in it.
        /// </summary>
        private Data.AIController[] m_Array_AIController;

        public int Data_AIController_Version
        {
            get { return 2; }
        }
        /// <summary>
        /// Chunk size. Each Refresh_AIController allocates this many entries, all constructed up
        /// front.
        /// </summary>
        public int Data_AIController_ArrayMax
        {
            get { return 4096; }
        }

        public void Load_AIController()
        {
            m_Data.m_List_Array_AIController = ManagerFile.m_Instance.LoadBinary_AIController();
        }
        public void Save_AIController()
        {
            // Writes every chunk, then drops the list. Refresh_AIController then starts a new list
            // holding one empty chunk, which later Add_AIController calls fill.
            ManagerFile.m_Instance.SaveBinary_AIController(ref m_Data.m_List_Array_AIController);
            m_Data.m_List_Array_AIController = null;
            Refresh_AIController();
        }

        public void Refresh_AIController()
        {
            m_Array_AIController = null;
            // Every slot is constructed up front, so Add_AIController can set fields directly. The
            // write position is reset to the start of the new chunk.
            m_Array_AIController = new Data.AIController[Data_AIController_ArrayMax];

            for (int n = 0; n < Data_AIController_ArrayMax; n++)
            {
                m_Array_AIController[n] = new Data.AIController();
            }

            m_Index = 0;

            // Creates the list when none exists, for example right after Save_AIController.
            // Otherwise the new chunk is appended after the full one.
            if (m_Data.m_List_Array_AIController == null)
            {
                m_Data.m_List_Array_AIController = new List<Data.AIController[]>();
            }

            m_Data.m_List_Array_AIController.Add(m_Array_AIController);
        }


        /// <summary>
        /// Records one sample into the next slot of the last chunk. With a chunk size of 4096, the
        /// 4096th call fills slot 4095 and sets m_Index to 4096, which adds a new chunk; the 4097th
        /// call then writes slot 0 of the second chunk.
        /// </summary>
        public void Add_AIController(float x, float y, float speed, float speedold, string directionbefore, string direction, string state)
        {
            // Starts the first chunk lazily when no list exists yet.
            if (m_Data.m_List_Array_AIController == null)
            {
                Refresh_AIController();
            }

            Data.AIController tempclass = m_Data.m_List_Array_AIController[m_Data.m_List_Array_AIController.Count - 1][m_Index++];
            tempclass.m_X = x;
            tempclass.m_Y = y;
            tempclass.m_Speed = speed;
            tempclass.m_Speed_Old = speedold;
            tempclass.m_Direction_Before = directionbefore;
            tempclass.m_Direction = direction;
            tempclass.m_State = state;

            // Rolling over right after the write keeps m_Index inside the chunk for the next call.
            if (m_Index >= Data_AIController_ArrayMax)
            {
                Refresh_AIController();
            }
        }
        /// <summary>
        /// Same as the float overload. Only x and y of the vector are stored; z is discarded.
        /// </summary>
        public void Add_AIController(Vector3 vector3, float speed, float speedold, string directionbefore, string direction, string state)
        {
            if (m_Data.m_List_Array_AIController == null)
            {
                Refresh_AIController();
            }

            Data.AIController tempclass = m_Data.m_List_Array_AIController[m_Data.m_List_Array_AIController.Count - 1][m_Index++];
            tempclass.m_X = vector3.x;
            tempclass.m_Y = vector3.y;
            tempclass.m_Speed = speed;
            tempclass.m_Speed_Old = speedold;
            tempclass.m_Direction_Before = directionbefore;
            tempclass.m_Direction = direction;
            tempclass.m_State = state;

            if (m_Index >= Data_AIController_ArrayMax)
            {
                Refresh_AIController();
            }
        }
        /// <summary>
        /// Same as the float overload, using the vector's x and y.
        /// </summary>
        public void Add_AIController(Vector2 vector2, float speed, float speedold, string directionbefore, string direction, string state)
        {
            if (m_Data.m_List_Array_AIController == null)
            {
                Refresh_AIController();
            }

            Data.AIController tempclass = m_Data.m_List_Array_AIController[m_Data.m_List_Array_AIController.Count - 1][m_Index++];
            tempclass.m_X = vector2.x;
            tempclass.m_Y = vector2.y;
            tempclass.m_Speed = speed;
            tempclass.m_Speed_Old = speedold;
            tempclass.m_Direction_Before = directionbefore;
            tempclass.m_Direction = direction;
            tempclass.m_State = state;

            if (m_Index >= Data_AIController_ArrayMax)
            {
                Refresh_AIController();
            }
        }
        #endregion

        /////////////////
        #region Common_InfoField
        public int Data_Common_InfoField_Version
        {
            get { return 1; }
        }

        public void Load_Common_InfoField()
        {
            // Loads the common field table read by Hash2InfoField, Enum2InfoField and
            // CreateEnumCommon.
            m_Data.m_Array_InfoField = ManagerFile.m_Instance.LoadBinary_Common_InfoField();
        }
        public void Save_Common_InfoField()
        {
            // After writing, regenerates the FieldList enum source so enum values follow the saved
            // array order.
            ManagerFile.m_Instance.SaveBinary_Common_InfoField(ref m_Data.m_Array_InfoField);
            CreateEnumCommon();
        }

        /// <summary>
        /// Linear scan that returns the first field with a matching hash, or null when none
        /// matches. m_Array_InfoField must already be loaded.
        /// </summary>
        public Data.Common.InfoField Hash2InfoField(int hash)
        {
            for (int nIndex = 0; nIndex < m_Data.m_Array_InfoField.Length; nIndex++)
            {
                if (m_Data.m_Array_InfoField[nIndex].iInfoHash != hash)
                {
                    continue;
                }
                return m_Data.m_Array_InfoField[nIndex];
            }
            return null;
        }
        /// <summary>
        /// Same scan keyed by the enum value stored on each field. Returns the first match or null.
        /// </summary>
        public Data.Common.InfoField Enum2InfoField(FieldList enumFiled)
        {
            for (int nIndex = 0; nIndex < m_Data.m_Array_InfoField.Length; nIndex++)
            {
                if (m_Data.m_Array_InfoField[nIndex].eInfoEnum != enumFiled)
                {
                    continue;
                }
                return m_Data.m_Array_InfoField[nIndex];
            }
            return null;
        }
        //////////////////
        #region Enum_Common

        private bool CreateEnumCommon()
        {
            // Editor only. In play mode nothing is written and the method returns false.
            if (Application.isPlaying)
            {
                return false;
            }

            // Lines are collected first so their count can be written as a leading comment line
            // before them.
            List<string> listWrite = new List<string>();

            listWrite.Add("namespace GalvaTor");
            listWrite.Add("{");
            listWrite.Add("    public class EnumCommon { }");
            listWrite.Add("    public enum FieldType");
            listWrite.Add("    {");
            listWrite.Add("       Int = 0,");
            listWrite.Add("       Float = 1,");
            listWrite.Add("       String = 2,");
            listWrite.Add("       Color = 3,");
            listWrite.Add("       Max = 4,");
            listWrite.Add("    }");
            listWrite.Add(string.Empty);
            listWrite.Add("    public enum FieldList");
            listWrite.Add("    {");
            // Each field's enum value is its array position, so reordering the array renumbers
            // FieldList. With names Alpha and Beta this emits Alpha = 0, Beta = 1 and Max = 2.
            // Names must be valid C# identifiers or the generated file will not compile.
            for (int nInfo = 0; nInfo < m_Instance.m_Data.m_Array_InfoField.Length; nInfo++)
            {
                listWrite.Add("        " + m_Instance.m_Data.m_Array_InfoField[nInfo].sInfoName + " = " + nInfo + ",");
            }
            listWrite.Add("        Max = " + m_Instance.m_Data.m_Array_InfoField.Length);
            listWrite.Add("    }");
            listWrite.Add("}");

            DataManager manager = new DataManager();
            OPENMODE mode = manager.Open(OPENMODE.WRITE_TEXT, Application.dataPath + "/_BelteMex/Script/Global/EnumCommon.cs");
            // Lines are written only if the open reports WRITE_TEXT. Close is called either way,
            // and the method returns true either way.
            if (mode == OPENMODE.WRITE_TEXT)
            {
                manager.Write("//" + listWrite.Count);
                for (int nIndex = 0; nIndex < listWrite.Count; nIndex++)
                {
                    manager.Write(listWrite[nIndex]);
                }
            }
            manager.Close();
            return true;
        }
        #endregion Enum_Common

        #endregion

        /////////////////
        #region ItemDropProbability
        public void Load_ItemDropProbability()
        {
            // Loads the drop tables as a collection keyed by pattern id. Each value is an array of
            // entries holding an item_id and a probability weight.
            m_Data.m_ItemDrop = ManagerFile.m_Instance.LoadJson_ItemPut();
        }

        /// <summary>
        /// Returns an item id for a drop pattern, or -1 for no drop. Pattern 0 is read as pattern
        /// 101. The pattern must be a key of m_ItemDrop.
        /// </summary>
        public int Get_ItemDropProbability_Random(int pattern)
        {
            if (pattern == 0)
            {
                pattern = 101;
            }

            int item_id = -1;

            int randompercnt = Util.m_Instance.Get_SeedRandom().Next(100);
            if (randompercnt > 50)// 50% 확률로 나온다.
            {
                int item_probability = 0;
                // Weighted pick: percent is drawn below the pattern's weight total, and the first
                // entry whose running weight reaches it wins. With weights 30 and 70 the total is
                // 100. A percent of 25 or 30 picks the first entry, and 31 picks the second.
                int percent = Util.m_Instance.Get_SeedRandom().Next(Get_ItemDropProbability_Percent_Max(pattern));
                for (int nIndexItem = 0; nIndexItem < m_Data.m_ItemDrop[pattern].Length; nIndexItem++)
                {
                    item_probability += m_Data.m_ItemDrop[pattern][nIndexItem].probability;
                    if (item_probability >= percent)
                    {
                        item_id = m_Data.m_ItemDrop[pattern][nIndexItem].item_id;
                        break;
                    }
                }
            }
            else
            {
                item_id = -1;
            }
            return item_id;
        }

        /// <summary>
        /// Cache for Get_ItemDropProbability_Pattern_Array. It is filled once, so later changes to
        /// m_ItemDrop do not appear in it.
        /// </summary>
        string[] m_Araay_Item_Drop_Pattern = null;
        /// <summary>
        /// Returns the pattern ids as strings, in the key enumeration order of m_ItemDrop. The
        /// array is built on the first call and reused afterwards.
        /// </summary>
        public string[] Get_ItemDropProbability_Pattern_Array()
        {
            if (m_Araay_Item_Drop_Pattern != null)
            {
                return m_Araay_Item_Drop_Pattern;
            }

            m_Araay_Item_Drop_Pattern = new string[m_Data.m_ItemDrop.Count];

            int nIndex = 0;
            foreach (var id in m_Data.m_ItemDrop.Keys)
            {
                m_Araay_Item_Drop_Pattern[nIndex++] = id.ToString();
            }
            return m_Araay_Item_Drop_Pattern;
        }

        /// <summary>
        /// Sums the weights of one pattern, with the same 0-to-101 substitution as
        /// Get_ItemDropProbability_Random so both read the same table.
        /// </summary>
        private int Get_ItemDropProbability_Percent_Max(int pattern)
        {
            if (pattern == 0)
            {
                pattern = 101;
            }

            int max = 0;
            for (int nIndexItem = 0; nIndexItem < m_Data.m_ItemDrop[pattern].Length; nIndexItem++)
            {
                max += m_Data.m_ItemDrop[pattern][nIndexItem].probability;
            }
            return max;
        }
        #endregion
        
        #region LadderMap
        public void Load_LadderMapList()
        {
            m_Data.m_Array_LadderMap = ManagerFile.m_Instance.LoadJson_LadderMapList();
        }
        #endregion LadderMap
        
        /////////////////
        #region Map
        private Galnetix.StageMaster m_StageMaster;
        /// <summary>
        /// Layer chosen in the map editor. Get_Map_Select_InfoLayer sets it to the first configured
        /// layer when nothing is selected.
        /// </summary>
        private Data.Map.InfoLayer m_SelectInfoLayer;
        /// <summary>
        /// Sprite chosen in the map editor. Get_Map_Select_Sprite sets it to the selected layer's
        /// first resource when nothing is selected.
        /// </summary>
        private MySprite m_SelectSprite;

        public int Data_Map_Version
        {
            get { return 3; }
        }

        public void Load_Map()
        {
            Map_Mode map_mode_enum = ManagerStage.m_Instance.Get_Stage_Mode();
            Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
            int number = ManagerStage.m_Instance.Get_Stage_Number();
            // Reads the map for the current stage. m_Data.m_MapOption must already be loaded,
            // because the indexing below matches spaces against its layers.
            m_Data.m_Map = ManagerFile.m_Instance.LoadBinary_Map(map_mode_enum, mapset_enum, number);

            // The stage master row is looked up by the playing game id. When the row is missing,
            // an error is logged and m_StageMaster keeps its previous value. Set_InGameItme,
            // LoadInGame_Item_Lucci and Get_InGame_Item_Material read fields of m_StageMaster.
            if (!Singleton<ModelManager>.Instance.StagesMaster.ContainsKey(Singleton<ModelManager>.Instance.PlayingGameID.Value))
            {
                Debug.LogError(string.Format("스테이지 마스터에 해당키값의 데이터가 없습니다. \n Key = {0} \n 작성해 주세요.", Singleton<ModelManager>.Instance.PlayingGameID.Value));
            }
            else
            {
                // Get_InGame_Item_Material decrements reward_count on the object stored here.
                m_StageMaster = Singleton<ModelManager>.Instance.StagesMaster[Singleton<ModelManager>.Instance.PlayingGameID.Value].Clone();
            }
            // Editor only: reorders the spaces for display before they are indexed.
            if (Application.isPlaying == false)
            {
                Sort_Map_View();
            }

            // Runs in both modes. The item placement inside it returns early outside play mode.
            LoadInGame();
        }
        public void Save_Map()
        {
            Map_Mode map_mode_enum = ManagerStage.m_Instance.Get_Stage_Mode();
            Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
            int number = ManagerStage.m_Instance.Get_Stage_Number();
            // Writes m_Data.m_Map as it stands. Sort_Map_Save is not called here.
            ManagerFile.m_Instance.SaveBinary_Map(ref m_Data.m_Map, map_mode_enum, mapset_enum, number);
        }
        public void Remove_Map()
        {
            Map_Mode map_mode_enum = ManagerStage.m_Instance.Get_Stage_Mode();
            Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
            int number = ManagerStage.m_Instance.Get_Stage_Number();
            // Deletes the current stage's map file through ManagerFile. m_Data.m_Map stays loaded.
            ManagerFile.m_Instance.RemoveBinary_Map(map_mode_enum, mapset_enum, number);
        }

        /// <summary>
        /// Reorders m_Array_Space in place. Each Area space stays in a slot that held an Area
        /// space, and Area spaces are sorted by m_iIndex among themselves. The other spaces are
        /// sorted by Compare_Map_View. For example, [Area 5, N1, Area 2, N2] becomes [Area 2, first
        /// sorted N, Area 5, second sorted N].
        /// </summary>
        public void Sort_Map_View()
        {
            int nCountNonArea = 0;
            int nonAreaIndex = 0;
            int areaIndex = 0;
            // The first pass only counts, so both buckets can be allocated at exact size.
            for (int nIndex = 0; nIndex < m_Data.m_Map.m_Array_Space.Length; nIndex++)
            {
                if (m_Data.m_Map.m_Array_Space[nIndex].m_LayerInfo.eInfoEnum == Map_Layer.Area)
                    continue;
                nCountNonArea++;
            }

            Data.Map.Space[] nonAreaSpaces = new Data.Map.Space[nCountNonArea];
            Data.Map.Space[] areaSpaces = new Data.Map.Space[m_Data.m_Map.m_Array_Space.Length - nCountNonArea];

            nonAreaIndex = 0;
            areaIndex = 0;

            for (int nIndex = 0; nIndex < m_Data.m_Map.m_Array_Space.Length; nIndex++)
            {
                if (m_Data.m_Map.m_Array_Space[nIndex].m_LayerInfo.eInfoEnum == Map_Layer.Area)
                {
                    areaSpaces[areaIndex] = m_Data.m_Map.m_Array_Space[nIndex];
                    areaIndex++;
                }
                else
                {
                    nonAreaSpaces[nonAreaIndex] = m_Data.m_Map.m_Array_Space[nIndex];
                    nonAreaIndex++;
                }
            }

            // Array.Sort is not stable, so spaces with equal keys may change their relative order.
            System.Array.Sort(nonAreaSpaces, Compare_Map_View);
            System.Array.Sort(areaSpaces, Compare_Map_Area);

            nonAreaIndex = 0;
            areaIndex = 0;
            // The third pass writes each sorted bucket back, in order, into the slots of its own
            // kind.
            for (int nIndex = 0; nIndex < m_Data.m_Map.m_Array_Space.Length; nIndex++)
            {
                if (m_Data.m_Map.m_Array_Space[nIndex].m_LayerInfo.eInfoEnum == Map_Layer.Area)
                {
                    m_Data.m_Map.m_Array_Space[nIndex] = areaSpaces[areaIndex];
                    areaIndex++;
                }
                else
                {
                    m_Data.m_Map.m_Array_Space[nIndex] = nonAreaSpaces[nonAreaIndex];
                    nonAreaIndex++;
                }
            }
        }

        /// <summary>
        /// Same split, sort and merge as Sort_Map_View, but non-Area spaces use Compare_Map_Save,
        /// which keeps all layers of one cell next to each other.
        /// </summary>
        public void Sort_Map_Save()
        {
            int nCountNonArea = 0;
            int nonAreaIndex = 0;
            int areaIndex = 0;
            for (int nIndex = 0; nIndex < m_Data.m_Map.m_Array_Space.Length; nIndex++)
            {
                if (m_Data.m_Map.m_Array_Space[nIndex].m_LayerInfo.eInfoEnum == Map_Layer.Area)
                    continue;
                nCountNonArea++;
            }

            Data.Map.Space[] nonAreaSpaces = new Data.Map.Space[nCountNonArea];
            Data.Map.Space[] areaSpaces = new Data.Map.Space[m_Data.m_Map.m_Array_Space.Length - nCountNonArea];

            nonAreaIndex = 0;
            areaIndex = 0;

            for (int nIndex = 0; nIndex < m_Data.m_Map.m_Array_Space.Length; nIndex++)
            {
                if (m_Data.m_Map.m_Array_Space[nIndex].m_LayerInfo.eInfoEnum == Map_Layer.Area)
                {
                    areaSpaces[areaIndex] = m_Data.m_Map.m_Array_Space[nIndex];
                    areaIndex++;
                }
                else
                {
                    nonAreaSpaces[nonAreaIndex] = m_Data.m_Map.m_Array_Space[nIndex];
                    nonAreaIndex++;
                }
            }

            System.Array.Sort(nonAreaSpaces, Compare_Map_Save);
            System.Array.Sort(areaSpaces, Compare_Map_Area);

            nonAreaIndex = 0;
            areaIndex = 0;
            for (int nIndex = 0; nIndex < m_Data.m_Map.m_Array_Space.Length; nIndex++)
            {
                if (m_Data.m_Map.m_Array_Space[nIndex].m_LayerInfo.eInfoEnum == Map_Layer.Area)
                {
                    m_Data.m_Map.m_Array_Space[nIndex] = areaSpaces[areaIndex];
                    areaIndex++;
                }
                else
                {
                    m_Data.m_Map.m_Array_Space[nIndex] = nonAreaSpaces[nonAreaIndex];
                    nonAreaIndex++;
                }
            }
        }

        int Compare_Map_View(Data.Map.Space a, Data.Map.Space b)
        {
            // View order key: layer index first, then rows from the top down (y is flipped), then
            // x; the layer factor uses height × width, which only has to be above the
            // position range.
            int val1 = a.m_iX + m_Instance.m_Data.m_Map.m_iNumX * (m_Instance.m_Data.m_Map.m_iNumY - a.m_iY - 1) + m_Instance.m_Data.m_Map.m_iNumY * m_Instance.m_Data.m_Map.m_iNumX * a.m_LayerInfo.iInfoIndex;
            int val2 = b.m_iX + m_Instance.m_Data.m_Map.m_iNumX * (m_Instance.m_Data.m_Map.m_iNumY - b.m_iY - 1) + m_Instance.m_Data.m_Map.m_iNumY * m_Instance.m_Data.m_Map.m_iNumX * b.m_LayerInfo.iInfoIndex;
            // Worked key: with 10 columns, 8 rows, x = 2, y = 7 and layer index 1, the row term is
            // 10 × (8 − 7 − 1) = 0 and the layer term is 80, so the key is 82. The comparers
            // return only the sign of the difference.
            if (val1 > val2) return 1;
            if (val1 < val2) return -1;
            return 0;
        }
        /// <summary>
        /// Save-order key: layer index varies fastest, then x, then rows from the top down, using
        /// the layer count L as the stride. With L = 4, 10 columns, 8 rows, x = 3, y = 6 and layer
        /// index 2, the key is 2 + 4 × 3 + 4 × 10 × (8 − 6 − 1) = 54. The keys stay distinct only
        /// while layer indexes are below L and x is below the column count.
        /// </summary>
        int Compare_Map_Save(Data.Map.Space a, Data.Map.Space b)
        {
            int val1 = a.m_LayerInfo.iInfoIndex + m_Instance.m_Data.m_MapOption.m_Array_Layer.Length * a.m_iX + m_Instance.m_Data.m_MapOption.m_Array_Layer.Length * m_Instance.m_Data.m_Map.m_iNumX * (m_Instance.m_Data.m_Map.m_iNumY - a.m_iY - 1);
            int val2 = b.m_LayerInfo.iInfoIndex + m_Instance.m_Data.m_MapOption.m_Array_Layer.Length * b.m_iX + m_Instance.m_Data.m_MapOption.m_Array_Layer.Length * m_Instance.m_Data.m_Map.m_iNumX * (m_Instance.m_Data.m_Map.m_iNumY - b.m_iY - 1);

            if (val1 > val2) return 1;
            if (val1 < val2) return -1;
            return 0;
        }
        /// <summary>
        /// Orders Area spaces by m_iIndex, lowest first.
        /// </summary>
        int Compare_Map_Area(Data.Map.Space a, Data.Map.Space b)
        {
            int val1 = a.m_iIndex;
            int val2 = b.m_iIndex;
            if (val1 > val2) return 1;
            if (val1 < val2) return -1;
            return 0;
        }

        /// <summary>
        /// Selects the first configured layer when none is selected. With no layers configured it
        /// returns the current selection, which is null until Set_Map_Select_InfoLayer is called.
        /// </summary>
        public Data.Map.InfoLayer Get_Map_Select_InfoLayer()
        {
            if (m_Instance.m_Data.m_MapOption.m_Array_Layer.Length > 0)
            {
                if (m_SelectInfoLayer == null)
                {
                    m_SelectInfoLayer = m_Instance.m_Data.m_MapOption.m_Array_Layer[0];
                }
            }
            return m_SelectInfoLayer;
        }
        /// <summary>
        /// Collects spaces with no item (Res_ID below zero) from the given layers in argument
        /// order, skipping layers that have no entry in the layer dictionary. It counts first and
        /// fills second, so the array has exact size. When nothing matches it returns an empty
        /// array, not null.
        /// </summary>
        Data.Map.Space[] Get_CanInputItemSpace(params Map_Layer[] array_layer)
        {
            int nCount = 0;
            for (int nIndex = 0; nIndex < array_layer.Length; nIndex++)
            {
                Map_Layer layer = array_layer[nIndex];
                if (m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(layer))
                {
                    for (int nIndex2 = 0; nIndex2 < m_Data.m_Map.m_Dictionary_SpaceOfLayer[layer].Length; nIndex2++)
                    {
                        if (m_Data.m_Map.m_Dictionary_SpaceOfLayer[layer][nIndex2].m_Item.m_Res_ID < 0)
                            nCount++;
                    }
                }
            }

            Data.Map.Space[] arraySpace = new Data.Map.Space[nCount];
            nCount = 0;
            for (int nIndex = 0; nIndex < array_layer.Length; nIndex++)
            {
                var layer = array_layer[nIndex];
                if (m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(layer))
                {
                    for (int nIndex2 = 0; nIndex2 < m_Data.m_Map.m_Dictionary_SpaceOfLayer[layer].Length; nIndex2++)
                    {
                        if (m_Data.m_Map.m_Dictionary_SpaceOfLayer[layer][nIndex2].m_Item.m_Res_ID < 0)
                            arraySpace[nCount++] = m_Data.m_Map.m_Dictionary_SpaceOfLayer[layer][nIndex2];
                    }
                }
            }
            return arraySpace;
        }
        /// <summary>
        /// Same as the params overload called with Block_Tex and then Monster_Tex.
        /// </summary>
        Data.Map.Space[] Get_CanInputItemSpace()
        {
            int nCount = 0;
            if (m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.Block_Tex))
            {
                for (int nIndex = 0; nIndex < m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Block_Tex].Length; nIndex++)
                {
                    if (m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Block_Tex][nIndex].m_Item.m_Res_ID < 0)
                        nCount++;
                }
            }
            if (m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.Monster_Tex))
            {
                for (int nIndex = 0; nIndex < m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Monster_Tex].Length; nIndex++)
                {
                    if (m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Monster_Tex][nIndex].m_Item.m_Res_ID < 0)
                        nCount++;
                }
            }

            Data.Map.Space[] arraySpace = new Data.Map.Space[nCount];
            nCount = 0;

            if (m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.Block_Tex))
            {
                for (int nIndex = 0; nIndex < m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Block_Tex].Length; nIndex++)
                {
                    if (m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Block_Tex][nIndex].m_Item.m_Res_ID < 0)
                        arraySpace[nCount++] = m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Block_Tex][nIndex];
                }
            }
            if (m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(Map_Layer.Monster_Tex))
            {
                for (int nIndex = 0; nIndex < m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Monster_Tex].Length; nIndex++)
                {
                    if (m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Monster_Tex][nIndex].m_Item.m_Res_ID < 0)
                        arraySpace[nCount++] = m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Monster_Tex][nIndex];
                }
            }
            return arraySpace;
        }
        public void Set_Map_Select_InfoLayer(Data.Map.InfoLayer infolayer)
        {
            m_SelectInfoLayer = infolayer;
        }

        /// <summary>
        /// When no sprite is selected, takes the first resource of the selected layer in the
        /// current mapset's graphic data. Both are looked up by hash, and the mapset is indexed by
        /// the stage's Map_Mapset value cast to int. The result is kept until Set_Map_Select_Sprite
        /// replaces it, even if the selected layer changes.
        /// </summary>
        public MySprite Get_Map_Select_Sprite()
        {
            var mapset = m_Instance.m_Data.m_MapOption;

            if (mapset.m_Array_Layer.Length > 0)
            {
                
                if (m_SelectSprite == null)
                {
                    if (Global.graphicdata.mapset[mapset.m_Array_Mapset[(int)ManagerStage.m_Instance.Get_Stage_Mapset()].iInfoHash]
                        .layer[Get_Map_Select_InfoLayer().iInfoHash].resources.Count > 0)
                    {
                        m_SelectSprite = Global.graphicdata.mapset[mapset.m_Array_Mapset[(int)ManagerStage.m_Instance.Get_Stage_Mapset()].iInfoHash]
                            .layer[Get_Map_Select_InfoLayer().iInfoHash].resources[0];
                    }
                }
            }
            return m_SelectSprite;
        }
        public void Set_Map_Select_Sprite(MySprite sprite)
        {
            m_SelectSprite = sprite;
        }

        /// <summary>
        /// Next position in the server reward list used by Set_Material. It is reset at the start
        /// of each Set_Material call.
        /// </summary>
        int m_MaterialIndex = 0;

        /// <summary>
        /// Ids queued by Set_Lucci and handed out in queue order by Set_SpawnMonsterItem.
        /// </summary>
        List<int> m_SpawnMonsterItem; //몬스터 아이템 강제 랜덤 셔플

        /// <summary>
        /// Builds the lookup tables, places items, then points each PathMove AI entry at the point
        /// array of the path given by its iPathIndex. The array is shared by reference, so changes
        /// made through either side show in both.
        /// </summary>
        void LoadInGame()
        {
            // Indexing must run first, because every item step reads m_Dictionary_SpaceOfLayer,
            // m_SpaceIndex or m_SpaceGroup.
            LoadIaGame_Space();
            LoadInGame_Item();
            for (int nAiMove = 0; nAiMove < m_Data.m_Map.m_Array_AiMove.Length; nAiMove++)
            {
                for (int nAiMove_Array = 0; nAiMove_Array < m_Data.m_Map.m_Array_AiMove[nAiMove].m_Array_MoaveType.Length; nAiMove_Array++)
                {
                    if (m_Data.m_Map.m_Array_AiMove[nAiMove].m_Array_MoaveType[nAiMove_Array].eMoveType == MapMoveAI.ForceMoveAIType.PathMove)
                    {
                        m_Data.m_Map.m_Array_AiMove[nAiMove].m_Array_MoaveType[nAiMove_Array].m_Array_Point = m_Data.m_Map.m_Array_Path[m_Data.m_Map.m_Array_AiMove[nAiMove].m_Array_MoaveType[nAiMove_Array].iPathIndex].m_Array_Point;
                    }
                }
            }
        }
        /// <summary>
        /// Indexes spaces three ways: by layer enum, into arrays sized by
        /// LoadIaGame_Space_Layer_Count_Max; by m_iIndex, for layers whose name contains _Tex; and
        /// by a positive m_iGroup. A space whose layer hash matches no configured layer is left out
        /// of the layer dictionary but can still be indexed by index and group.
        /// </summary>
        void LoadIaGame_Space()
        {
            LoadIaGame_Space_Layer_Count_Max();
            for (int nSpace = 0; nSpace < m_Data.m_Map.m_Array_Space.Length; nSpace++)
            {
                Data.Map.Space space = m_Data.m_Map.m_Array_Space[nSpace];
                for (int nLayer = 0; nLayer < m_Data.m_MapOption.m_Array_Layer.Length; nLayer++)
                {
                    Data.Map.InfoLayer layer = m_Data.m_MapOption.m_Array_Layer[nLayer];
                    if (space.m_LayerInfo.iInfoHash != layer.iInfoHash) continue;

                    if (!m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(layer.eInfoEnum))
                    {
                        m_Data.m_Map.m_Dictionary_SpaceOfLayer.Add(layer.eInfoEnum, new Data.Map.Space[layer.m_Count_Max]);
                    }
                    // m_Count is the fill position kept on the shared layer info. It must start at
                    // zero for the slots to line up with m_Count_Max.
                    m_Data.m_Map.m_Dictionary_SpaceOfLayer[layer.eInfoEnum][layer.m_Count++] = space;
                    break;
                }

                // Index - Tex Only
                if (space.m_LayerInfo.sInfoName.Contains("_Tex") && space.m_iIndex > 0)
                {
                    // Indexes of 0 and below are not stored. A later space with the same index
                    // replaces the earlier one.
                    m_Data.m_Map.m_SpaceIndex[space.m_iIndex] = space;
                }
                // A group grows by one element per member by copying the old array, so members
                // stay in m_Array_Space order. Item m_iIndex values above 100 refer to these
                // groups.
                if (space.m_iGroup > 0)
                {
                    int nGroup = space.m_iGroup;
                    if (m_Data.m_Map.m_SpaceGroup[nGroup] == null)
                    {
                        m_Data.m_Map.m_SpaceGroup[nGroup] = new Data.Map.Space[1];
                        m_Data.m_Map.m_SpaceGroup[nGroup][0] = space;
                    }
                    else
                    {
                        Data.Map.Space[] stemp = new Data.Map.Space[m_Data.m_Map.m_SpaceGroup[nGroup].Length + 1];
                        System.Array.Copy(m_Data.m_Map.m_SpaceGroup[nGroup], stemp, m_Data.m_Map.m_SpaceGroup[nGroup].Length);
                        m_Data.m_Map.m_SpaceGroup[nGroup] = stemp;
                        m_Data.m_Map.m_SpaceGroup[nGroup][m_Data.m_Map.m_SpaceGroup[nGroup].Length - 1] = space;
                    }
                }
            }
        }
        /// <summary>
        /// Counts spaces per layer, matched by hash, onto m_Count_Max. The counts add to the
        /// existing value, so they assume it starts at zero for this map.
        /// </summary>
        void LoadIaGame_Space_Layer_Count_Max()
        {
            for (int nSpace = 0; nSpace < m_Data.m_Map.m_Array_Space.Length; nSpace++)
            {
                for (int nLayer = 0; nLayer < m_Data.m_MapOption.m_Array_Layer.Length; nLayer++)
                {
                    if (m_Data.m_Map.m_Array_Space[nSpace].m_LayerInfo.iInfoHash == m_Data.m_MapOption.m_Array_Layer[nLayer].iInfoHash)
                    {
                        m_Data.m_MapOption.m_Array_Layer[nLayer].m_Count_Max++;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only in play mode. With m_IsTest set, the client tables are used. Otherwise Story
        /// mode uses the server drop lists, the user modes use the PvP start info, and any other
        /// mode places nothing.
        /// </summary>
        private void LoadInGame_Item()
        {
            if (Application.isPlaying == false)
                return;

            if (m_IsTest)
            {
                Load_InGame_Item_Client();
            }
            else
            {
                switch (ManagerStage.m_Instance.Get_Stage_Mode())
                {
                    case Map_Mode.Story:
                        {
                            Set_DropItemStory();
                            break;
                        }
                    case Map_Mode.User:
                    case Map_Mode.User_Betting:
                    case Map_Mode.User_Clover:
                    case Map_Mode.User_Revival:
                        {
                            Set_DropItemLadder();
                            break;
                        }
                    default:break;
                }
            }
        }
        /// <summary>
        /// Applies server-placed items. bearer_id minus 100 is an index into the space array, so
        /// bearer 105 targets m_Array_Space[5]. A result below zero places the item on the first
        /// Tile_Tex space whose x and y equal the item's position truncated to whole numbers.
        /// </summary>
        private void Set_DropItemLadder()
        {
            for (int i = 0; i < Singleton<ModelManager>.Instance.PVPGameStartInfo.Value.items.Count; ++i)
            {
                int nSpaceIndex = (int)Singleton<ModelManager>.Instance.PVPGameStartInfo.Value.items[i].bearer_id - 100;
                if (nSpaceIndex < 0)
                {
                    // Requires a Tile_Tex entry in the layer dictionary.
                    for(int nBlock=0; nBlock < m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Tile_Tex].Length; nBlock++)
                    {
                        if ((long)Singleton<ModelManager>.Instance.PVPGameStartInfo.Value.items[i].position.x != m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Tile_Tex][nBlock].m_iX)
                        continue;
                        if ((long)Singleton<ModelManager>.Instance.PVPGameStartInfo.Value.items[i].position.y != m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Tile_Tex][nBlock].m_iY)
                        continue;
                        m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Tile_Tex][nBlock].m_Item.m_Res_ID = (int)Singleton<ModelManager>.Instance.PVPGameStartInfo.Value.items[i].item_id;
                        m_Data.m_Map.m_Dictionary_SpaceOfLayer[Map_Layer.Tile_Tex][nBlock].m_Item.m_ID = (int)Singleton<ModelManager>.Instance.PVPGameStartInfo.Value.items[i].id;
                        break;
                    }
                }
                else
                {
                    m_Data.m_Map.m_Array_Space[nSpaceIndex].m_Item.m_Res_ID = (int)Singleton<ModelManager>.Instance.PVPGameStartInfo.Value.items[i].item_id;
                    m_Data.m_Map.m_Array_Space[nSpaceIndex].m_Item.m_ID = (int)Singleton<ModelManager>.Instance.PVPGameStartInfo.Value.items[i].id;
                }
            }
        }
        /// <summary>
        /// The call order sets priority, because each step after the fixed items takes only spaces
        /// that are still empty. Fixed items go first, then treasure and lucci on Monster_Tex, then
        /// random drops and materials on Block_Tex.
        /// </summary>
        private void Set_DropItemStory()
        {
            Set_CompulsionDrop();
            Set_Treasure();
            Set_Lucci();
            Set_InGameItme();
            Set_Material();
        }

        /// <summary>
        /// Places the map's fixed items. An m_iIndex above 100 names group m_iIndex − 100, so 103
        /// means group 3. Any other value, 100 included, names a single indexed space. A missing
        /// target is skipped, and the helper returns false.
        /// </summary>
        void Set_CompulsionDrop()
        {
            for (int nItem = 0; nItem < m_Data.m_Map.m_Array_Item.Length; nItem++)
            {
                Data.Map.Item item = m_Data.m_Map.m_Array_Item[nItem];
                if (item.m_iIndex > 100)
                {
                    LoadInGame_Item_Group(m_Data.m_Map.m_SpaceGroup[item.m_iIndex - 100], item);
                }
                else
                {
                    LoadInGame_Item_Index(m_Data.m_Map.m_SpaceIndex[item.m_iIndex], item);
                }
            }
        }

        void Set_Treasure(){
            // A treasure id below 1 means no treasure.
            int nTreasureid = Singleton<ModelManager>.Instance.m_dropItems.Value.treasure_id;
            if (nTreasureid < 1)
                return;
            Data.Map.Space[] dropArray = Get_CanInputItemSpace(Map_Layer.Monster_Tex);
            if (dropArray == null)
                return;
            if (dropArray.Length < 1)
                return;
            // The treasure goes into the first empty Monster_Tex space. The shuffle then swaps
            // item ids among all of those spaces, so its final position is random.
            dropArray[0].m_Item.m_Res_ID = nTreasureid;
            dropArray = Get_ArraySpaceItemShuffle(dropArray);

        }

        /// <summary>
        /// Spreads lucci ids from 3034 down to 3029 over the empty Monster_Tex spaces using the
        /// server counts. Units that do not fit, plus the held-back share computed below, are
        /// queued in m_SpawnMonsterItem.
        /// </summary>
        void Set_Lucci()
        {
            Data.Map.Space[] arraylucci = Get_CanInputItemSpace(Map_Layer.Monster_Tex);
            if (arraylucci == null)
                return;

            m_SpawnMonsterItem = new List<int>();
            PbDropItems.LucciDrop lucciDrop = Singleton<ModelManager>.Instance.m_dropItems.Value.lucci;

            int nlucciCount = 0;
            float fPlacedLucciCount = 0;
            int queuedLucciCount;
            // An entry name is either m_ followed by digits or digits alone, and both parse to the
            // same id: m_3034 and 3034 both give 3034. A non-numeric name throws in int.Parse, and
            // two entries that parse to the same id make ToDictionary throw.
            Dictionary<int, int> lucci = lucciDrop.values.ToDictionary(entity => 
            {
                if (string.IsNullOrEmpty(entity.name) == false && entity.name.StartsWith("m_"))
                {
                    return int.Parse(entity.name.Substring(2, entity.name.Length - 2));
                }
                else
                {
                    return int.Parse(entity.name);
                }
            } , entity => { return entity.value; });


            // Ids run from 3034 downward, so higher ids claim the earliest spaces. Ids missing
            // from the dictionary are skipped.
            for (int id = 3034; id >= 3029; id--)
            {
                int value = 0;
                if (lucci.TryGetValue(id, out value))
                {
                    // fPlacedLucciCount is 80% of the server value and queuedLucciCount the rest: for 10
                    // it gives 8.0 and 2, so 8 are placed on spaces and 2 are queued for monsters.
                    fPlacedLucciCount = value - (value * 0.2f);
                    queuedLucciCount = value - (int)fPlacedLucciCount;

                    //(서버에서 20%적게 오기때문에 루치 양 맞추기위해)
                    for (int i = 0; i < fPlacedLucciCount; i++)
                    {
                        if (nlucciCount < arraylucci.Length)
                        {
                            // A space already holding an item is skipped without moving
                            // nlucciCount, so the same space is checked again on the next pass of
                            // i and that unit is dropped.
                            if (arraylucci[nlucciCount].m_Item.m_Res_ID > 0)
                                continue;
                            arraylucci[nlucciCount++].m_Item.m_Res_ID = id;
                        }
                        else
                        {
                            // Once all spaces are used, the remaining placed units are queued for
                            // monsters instead.
                            m_SpawnMonsterItem.Add(id);
                        }
                    }
                    for (int i = 0; i < queuedLucciCount; i++)
                    {
                        m_SpawnMonsterItem.Add(id);
                    }
                }
            }
            // Shuffles item ids across the chosen spaces so the final layout does not follow the
            // fill order.
            arraylucci = Get_ArraySpaceItemShuffle(arraylucci);

        }

        /// <summary>
        /// Rolls a drop from the stage master's drop table for each empty Block_Tex space. A roll
        /// of -1 leaves the space empty, and Set_Material can then use it.
        /// </summary>
        void Set_InGameItme()
        {
            Data.Map.Space[] arrayBlock = Get_CanInputItemSpace(Map_Layer.Block_Tex);
            if (arrayBlock == null)
                return;
            for (int nIndex = 0; nIndex < arrayBlock.Length; nIndex++)
                arrayBlock[nIndex].m_Item.m_Res_ID = Get_ItemDropProbability_Random(m_StageMaster.item_drop_table_id);
            arrayBlock = Get_ArraySpaceItemShuffle(arrayBlock);
        }

        /// <summary>
        /// Gives server reward ids, in list order, to Block_Tex spaces still empty after
        /// Set_InGameItme. Placement stops once every reward in the list has been placed.
        /// </summary>
        void Set_Material()
        {
            Data.Map.Space[] arrayBlock = Get_CanInputItemSpace(Map_Layer.Block_Tex);
            PbDropItems Msgclass = Singleton<ModelManager>.Instance.m_dropItems.Value;
            m_MaterialIndex = 0;
            if (arrayBlock == null)
                return;

            for (int nItemIndex = 0; nItemIndex < arrayBlock.Length; nItemIndex++)
            {
                if (arrayBlock[nItemIndex].m_Item.m_Res_ID > 0)
                    continue;

                // reward_prob is on a 10000 scale, drawn from Util's Get_Random. With a value of
                // 2500, draws 0 to 2500 place a reward and higher draws set the space to -1.
                if (Msgclass.reward_prob < Util.m_Instance.Get_Random().Next(10000))
                {
                    arrayBlock[nItemIndex].m_Item.m_Res_ID = -1;
                }
                else
                {
                    arrayBlock[nItemIndex].m_Item.m_Res_ID = Msgclass.rewards[m_MaterialIndex++];
                }

                if (Msgclass.rewards.Count <= m_MaterialIndex)
                    break;
            }
            arrayBlock = Get_ArraySpaceItemShuffle(arrayBlock);
        }

        /// <summary>
        /// Hands out the next queued monster item id. Returns -1 when the queue is empty or
        /// Set_Lucci has not run.
        /// </summary>
        public int Set_SpawnMonsterItem()
        {
            int toItemid = -1;

            if (m_SpawnMonsterItem == null)
                return toItemid;
            
            if (m_SpawnMonsterItem.Count <= 0)
                return toItemid;

            toItemid = m_SpawnMonsterItem[0];
            m_SpawnMonsterItem.RemoveAt(0);

            return toItemid;
        }

        /// <summary>
        /// Client-side placement across Block_Tex and Monster_Tex using local tables and
        /// m_StageMaster. It places fixed items, a chance at one treasure, lucci counts, random
        /// Block_Tex drops, and then materials on spaces still empty, in that priority.
        /// </summary>
        void Load_InGame_Item_Client()
        {
            // Item
            for (int nItem = 0; nItem < m_Data.m_Map.m_Array_Item.Length; nItem++)
            {
                Data.Map.Item item = m_Data.m_Map.m_Array_Item[nItem];
                if (item.m_iIndex > 100)
                {
                    LoadInGame_Item_Group(m_Data.m_Map.m_SpaceGroup[item.m_iIndex - 100], item);
                }
                else
                {
                    LoadInGame_Item_Index(m_Data.m_Map.m_SpaceIndex[item.m_iIndex], item);
                }
            }
            // Item - Treasure
            Load_InGame_Item_Treasure();
            // Item
            LoadInGame_Item_Lucci();
            LoadInGame_Item_Layer(Map_Layer.Block_Tex);
            Load_InGame_Item_Material();
        }

        /// <summary>
        /// Fills the first min(group size, m_iCount) spaces with the numeric item id held in
        /// m_sName. When the group is larger than the count, the shuffle scatters those ids among
        /// all members; with 5 members and a count of 2, two random members end up holding the
        /// item. A non-numeric name throws in Convert.ToInt32.
        /// </summary>
        bool LoadInGame_Item_Group(Data.Map.Space[] space_group, Data.Map.Item item)
        {
            if (space_group == null)
                return false;
            int nItemLength = (space_group.Length <= item.m_iCount) ? space_group.Length : item.m_iCount;
            for (int nIndex = 0; nIndex < nItemLength; nIndex++)
            {
                space_group[nIndex].m_Item.m_Res_ID = System.Convert.ToInt32(item.m_sName);
            }
            if (space_group.Length > item.m_iCount)
                space_group = Get_ArraySpaceItemShuffle(space_group);
            return true;
        }
        /// <summary>
        /// Sets the item id on the single indexed space. Returns false when no space has that
        /// index.
        /// </summary>
        bool LoadInGame_Item_Index(Data.Map.Space space_index, Data.Map.Item item)
        {
            if (space_index == null)
                return false;
            space_index.m_Item.m_Res_ID = System.Convert.ToInt32(item.m_sName);
            return true;
        }

        /// <summary>
        /// Lucci counts come from the local lucci_drop table row whose reward_lucci_id equals the
        /// stage master's lucci_drop_table_id. If no row matches, the loop leaves the last row in
        /// stemplucci.
        /// </summary>
        bool LoadInGame_Item_Lucci()
        {
            Data.Map.Space[] arraylucci = Get_CanInputItemSpace();
            if (arraylucci == null)
                return false;
            if (arraylucci.Length == 0)
                return false;

            DataManager manager = new DataManager();
            StructDropLucci[] lucci_drop = manager.LoadJson<StructDropLucci[]>("Data/Table/lucci_drop");
            StructDropLucci stemplucci = new StructDropLucci();
            for (int nIndex = 0; nIndex < lucci_drop.Length; nIndex++)
            {
                stemplucci = lucci_drop[nIndex];
                if (lucci_drop[nIndex].reward_lucci_id == m_StageMaster.lucci_drop_table_id)
                    break;
            }
            // i walks the empty spaces once across all six ids, so each id continues where the
            // previous one stopped. An id's count ends early once the spaces run out.
            int i = 0;
            for (int n = 0; n < stemplucci.m_3034; n++)
            {
                if (i >= arraylucci.Length)
                    break;
                if (arraylucci[i].m_Item.m_Res_ID < 0)
                    arraylucci[i].m_Item.m_Res_ID = 3034;
                i++;
            }

            //3033
            for (int n = 0; n < stemplucci.m_3033; n++)
            {
                if (i >= arraylucci.Length)
                    break;
                if (arraylucci[i].m_Item.m_Res_ID < 0)
                    arraylucci[i].m_Item.m_Res_ID = 3033;
                i++;
            }
            //3032
            for (int n = 0; n < stemplucci.m_3032; n++)
            {
                if (i >= arraylucci.Length)
                    break;
                if (arraylucci[i].m_Item.m_Res_ID < 0)
                    arraylucci[i].m_Item.m_Res_ID = 3032;
                i++;
            }
            //3031
            for (int n = 0; n < stemplucci.m_3031; n++)
            {
                if (i >= arraylucci.Length)
                    break;
                if (arraylucci[i].m_Item.m_Res_ID < 0)
                    arraylucci[i].m_Item.m_Res_ID = 3031;
                i++;
            }
            //3030
            for (int n = 0; n < stemplucci.m_3030; n++)
            {
                if (i >= arraylucci.Length)
                    break;
                if (arraylucci[i].m_Item.m_Res_ID < 0)
                    arraylucci[i].m_Item.m_Res_ID = 3030;
                i++;
            }
            //3029
            for (int n = 0; n < stemplucci.m_3029; n++)
            {
                if (i >= arraylucci.Length)
                    break;
                if (arraylucci[i].m_Item.m_Res_ID < 0)
                    arraylucci[i].m_Item.m_Res_ID = 3029;
                i++;
            }

            // The shuffle spreads the filled ids among all spaces in the list.
            arraylucci = Get_ArraySpaceItemShuffle(arraylucci);
            return true;
        }
        /// <summary>
        /// Rolls a random drop for each space of the layer whose Res_ID is below zero. It runs on
        /// Block_Tex before materials, so on that layer materials land only where the roll gave -1.
        /// </summary>
        bool LoadInGame_Item_Layer(Map_Layer map_layer)
        {
            if (!m_Data.m_Map.m_Dictionary_SpaceOfLayer.ContainsKey(map_layer))
            {
                return false;
            }
            for (int nIndex = 0; nIndex < m_Data.m_Map.m_Dictionary_SpaceOfLayer[map_layer].Length; nIndex++)
            {
                if (m_Data.m_Map.m_Dictionary_SpaceOfLayer[map_layer][nIndex].m_Item.m_Res_ID >= 0)
                    continue;
                m_Data.m_Map.m_Dictionary_SpaceOfLayer[map_layer][nIndex].m_Item.m_Res_ID = Get_ItemDropProbability_Random(m_StageMaster.item_drop_table_id);
            }
            return true;
        }

        bool Load_InGame_Item_Material()
        {
            // Assigns Get_InGame_Item_Material to each space still empty on Block_Tex and
            // Monster_Tex. A result of 0 is stored as 0, which later Get_CanInputItemSpace calls
            // do not treat as empty.
            Data.Map.Space[] space_block = Get_CanInputItemSpace();
            if (space_block == null)
                return false;
            for (int nIndex = 0; nIndex < space_block.Length; nIndex++)
            {
                if (space_block[nIndex].m_Item.m_Res_ID > 0)
                    continue;
                space_block[nIndex].m_Item.m_Res_ID = Get_InGame_Item_Material();
            }
            space_block = Get_ArraySpaceItemShuffle(space_block);
            return true;
        }

        /// <summary>
        /// treasure_drop_probabillty is on a 10000 scale. With a value of 300, draws 0 to 300 place
        /// the treasure on one random empty space from Get_CanInputItemSpace, and higher draws
        /// place nothing.
        /// </summary>
        bool Load_InGame_Item_Treasure()
        {
            Data.Map.Space[] space_block = Get_CanInputItemSpace();
            if (space_block == null)
                return false;
            if (space_block.Length == 0)
                return false;
            //보물상자 드랍 
            if (m_StageMaster.treasure_drop_probabillty < Util.m_Instance.Get_SeedRandom().Next(10000))
                return false;

            int excIndex = Util.m_Instance.Get_SeedRandom().Next(space_block.Length);
            space_block[excIndex].m_Item.m_Res_ID = m_StageMaster.treasure_drop_id;
            return true;
        }

        /// <summary>
        /// Swaps only m_Item.m_Res_ID between positions, not the spaces themselves. Item ids
        /// therefore move between map spaces while other item fields such as m_ID stay put. Each
        /// position swaps with a position chosen from the whole array, and the same array is
        /// returned.
        /// </summary>
        Data.Map.Space[] Get_ArraySpaceItemShuffle(Data.Map.Space[] space)
        {
            int nIndex = 0;
            int nItemTemp = 0;
            for (nIndex = 0; nIndex < space.Length; nIndex++)
            {
                int nIndexItemToChange = Util.m_Instance.Get_SeedRandom().Next(space.Length);
                nItemTemp = space[nIndex].m_Item.m_Res_ID;
                space[nIndex].m_Item.m_Res_ID = space[nIndexItemToChange].m_Item.m_Res_ID;
                space[nIndexItemToChange].m_Item.m_Res_ID = nItemTemp;
            }
            return space;
        }

        /// <summary>
        /// Cumulative pick over up to ten reward slots on a 10000 scale. Each slot whose id is
        /// above zero adds its probability, and the first running total above the draw wins if
        /// reward_count is still positive; reward_count then drops by one. With probabilities 1000
        /// and 2000 and a draw of 1500, slot 1 reaches 1000, which is not above 1500, and slot 2
        /// reaches 3000, so rewardid_2 is returned.
        /// </summary>
        public int Get_InGame_Item_Material()
        {
            if (m_StageMaster == null)
                return 0;

            int nMaterial = 0;

            int num = 0;
            int numCheck = Util.m_Instance.Get_SeedRandom().Next(10000);

            if (m_StageMaster.rewardid_1 > 0)
            {
                num += m_StageMaster.rewardprobability_1;
                if (num > numCheck)
                {
                    // When reward_count is zero, the winning slot gives nothing. Later slots,
                    // whose totals also exceed the draw, hit the same check, so the result is 0.
                    if (m_StageMaster.reward_count > 0)
                    {
                        nMaterial = m_StageMaster.rewardid_1;
                        m_StageMaster.reward_count--;
                    }
                }
            }
            if (nMaterial > 0)
                return nMaterial;

            if (m_StageMaster.rewardid_2 > 0)
            {
                num += m_StageMaster.rewardprobability_2;
                if (num > numCheck)
                {
                    if (m_StageMaster.reward_count > 0)
                    {
                        nMaterial = m_StageMaster.rewardid_2;
                        m_StageMaster.reward_count--;
                    }
                }
            }
            if (nMaterial > 0)
                return nMaterial;

            if (m_StageMaster.rewardid_3 > 0)
            {
                num += m_StageMaster.rewardprobability_3;
                if (num > numCheck)
                {
                    if (m_StageMaster.reward_count > 0)
                    {
                        nMaterial = m_StageMaster.rewardid_3;
                        m_StageMaster.reward_count--;
                    }
                }
            }
            if (nMaterial > 0)
                return nMaterial;

            if (m_StageMaster.rewardid_4 > 0)
            {
                num += m_StageMaster.rewardprobability_4;
                if (num > numCheck)
                {
                    if (m_StageMaster.reward_count > 0)
                    {
                        nMaterial = m_StageMaster.rewardid_4;
                        m_StageMaster.reward_count--;
                    }
                }
            }
            if (nMaterial > 0)
                return nMaterial;

            if (m_StageMaster.rewardid_5 > 0)
            {
                num += m_StageMaster.rewardprobability_5;
                if (num > numCheck)
                {
                    if (m_StageMaster.reward_count > 0)
                    {
                        nMaterial = m_StageMaster.rewardid_5;
                        m_StageMaster.reward_count--;
                    }
                }
            }
            if (nMaterial > 0)
                return nMaterial;

            if (m_StageMaster.rewardid_6 > 0)
            {
                num += m_StageMaster.rewardprobability_6;
                if (num > numCheck)
                {
                    if (m_StageMaster.reward_count > 0)
                    {
                        nMaterial = m_StageMaster.rewardid_6;
                        m_StageMaster.reward_count--;
                    }
                }
            }
            if (nMaterial > 0)
                return nMaterial;

            if (m_StageMaster.rewardid_7 > 0)
            {
                num += m_StageMaster.rewardprobability_7;
                if (num > numCheck)
                {
                    if (m_StageMaster.reward_count > 0)
                    {
                        nMaterial = m_StageMaster.rewardid_7;
                        m_StageMaster.reward_count--;
                    }
                }
            }
            if (nMaterial > 0)
                return nMaterial;

            if (m_StageMaster.rewardid_8 > 0)
            {
                num += m_StageMaster.rewardprobability_8;
                if (num > numCheck)
                {
                    if (m_StageMaster.reward_count > 0)
                    {
                        nMaterial = m_StageMaster.rewardid_8;
                        m_StageMaster.reward_count--;
                    }
                }
            }
            if (nMaterial > 0)
                return nMaterial;

            if (m_StageMaster.rewardid_9 > 0)
            {
                num += m_StageMaster.rewardprobability_9;
                if (num > numCheck)
                {
                    if (m_StageMaster.reward_count > 0)
                    {
                        nMaterial = m_StageMaster.rewardid_9;
                        m_StageMaster.reward_count--;
                    }
                }
            }
            if (nMaterial > 0)
                return nMaterial;

            if (m_StageMaster.rewardid_10 > 0)
            {
                num += m_StageMaster.rewardprobability_10;
                if (num > numCheck)
                {
                    if (m_StageMaster.reward_count > 0)
                    {
                        nMaterial = m_StageMaster.rewardid_10;
                        m_StageMaster.reward_count--;
                    }
                }
            }
            return nMaterial;
        }
        #endregion

        /////////////////
        #region MapOption
        public int Data_MapOption_Version
        {
            get { return 3; }
        }

        public void Load_MapOption()
        {
            // Loads the layer and mapset info read by map indexing, the editor selection and
            // Compare_Map_Save.
            m_Data.m_MapOption = ManagerFile.m_Instance.LoadBinary_MapOption();
        }
        public void Save_MapOption()
        {
            ManagerFile.m_Instance.SaveBinary_MapOption(ref m_Data.m_MapOption);
        }

        /// <summary>
        /// Returns the first mapset info with the hash, or null.
        /// </summary>
        public Data.Map.InfoMapset Hash2MapsetInfo(int hash)
        {
            Data.Map.InfoMapset mapsetInfo = null;
            for (int nIndex = 0; nIndex < m_Data.m_MapOption.m_Array_Mapset.Length; nIndex++)
            {
                if (m_Data.m_MapOption.m_Array_Mapset[nIndex].iInfoHash != hash)
                {
                    continue;
                }
                mapsetInfo = m_Data.m_MapOption.m_Array_Mapset[nIndex];
                break;
            }
            return mapsetInfo;
        }

        /// <summary>
        /// Returns the first layer info with the hash, or null.
        /// </summary>
        public Data.Map.InfoLayer Hash2LayerInfo(int hash)
        {
            Data.Map.InfoLayer mapLayer = null;
            for (int nIndex = 0; nIndex < m_Data.m_MapOption.m_Array_Layer.Length; nIndex++)
            {
                if (m_Data.m_MapOption.m_Array_Layer[nIndex].iInfoHash != hash)
                {
                    continue;
                }
                mapLayer = m_Data.m_MapOption.m_Array_Layer[nIndex];
                break;
            }
            return mapLayer;
        }

        /// <summary>
        /// Returns the first layer info with the enum value, or null.
        /// </summary>
        public Data.Map.InfoLayer Enum2LayerInfo(Map_Layer enum_maplayer)
        {
            Data.Map.InfoLayer mapLayer = null;
            for (int nIndex = 0; nIndex < m_Data.m_MapOption.m_Array_Layer.Length; nIndex++)
            {
                if (m_Data.m_MapOption.m_Array_Layer[nIndex].eInfoEnum != enum_maplayer)
                {
                    continue;
                }
                mapLayer = m_Data.m_MapOption.m_Array_Layer[nIndex];
                break;
            }
            return mapLayer;
        }
        #endregion

        /////////////////
        #region Quest
        public int Data_Quest_Version
        {
            get { return 1; }
        }

        public void Load_Quest()
        {
            Map_Mode map_mode_enum = ManagerStage.m_Instance.Get_Stage_Mode();
            Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
            int number = ManagerStage.m_Instance.Get_Stage_Number();
            // Quests are keyed by the current stage, like the map.
            m_Data.m_Array_Quest = ManagerFile.m_Instance.LoadBinary_Quest(map_mode_enum, mapset_enum, number);
        }
        public void Save_Quest()
        {
            Map_Mode map_mode_enum = ManagerStage.m_Instance.Get_Stage_Mode();
            Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
            int number = ManagerStage.m_Instance.Get_Stage_Number();
            ManagerFile.m_Instance.SaveBinary_Quest(ref m_Data.m_Array_Quest, map_mode_enum, mapset_enum, number);
        }
        #endregion

        /////////////////
        #region Script
        public int Data_Script_Version
        {
            get { return 5; }
        }

        public void Load_Script()
        {
            Map_Mode map_mode_enum = ManagerStage.m_Instance.Get_Stage_Mode();
            Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
            int number = ManagerStage.m_Instance.Get_Stage_Number();
            // The script is keyed by the current stage's mode, mapset and number.
            m_Data.m_Script = ManagerFile.m_Instance.LoadBinary_Script(map_mode_enum, mapset_enum, number);
        }
        public void Save_Script()
        {
            Map_Mode map_mode_enum = ManagerStage.m_Instance.Get_Stage_Mode();
            Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
            int number = ManagerStage.m_Instance.Get_Stage_Number();
            ManagerFile.m_Instance.SaveBinary_Script(ref m_Data.m_Script, map_mode_enum, mapset_enum, number);
        }
        public void Remove_Script()
        {
            Map_Mode map_mode_enum = ManagerStage.m_Instance.Get_Stage_Mode();
            Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
            int number = ManagerStage.m_Instance.Get_Stage_Number();
            // Deletes the current stage's script file. m_Data.m_Script stays loaded.
            ManagerFile.m_Instance.RemoveBinary_Script(map_mode_enum, mapset_enum, number);
        }

        /// <summary>
        /// Immediate-mode GUI, so it must be called from an OnGUI pass. On the frame the Paste
        /// button is clicked, it appends array_item to the end of array_line through
        /// Util.Array_Inserts.
        /// </summary>
        public void ToolPaste_Script_ArrayLine(ref Data.Script.LineEvent[] array_line, Data.Script.LineEvent[] array_item)
        {
            if (GUILayout.Button("Paste", GUILayout.ExpandWidth(false)))
            {
                Util.m_Instance.Array_Inserts(ref array_line, array_item, array_line.Length);
            }
        }

        /// <summary>
        /// Editor-only generator like CreateEnumCommon. Script_Target and Script_Action take their
        /// values from array positions, and the other enums are fixed text. It returns true
        /// whenever it is not in play mode.
        /// </summary>
        private bool CreateEnumScript()
        {
            if (Application.isPlaying)
            {
                return false;
            }
            DataManager manager = new DataManager();
            OPENMODE mode = manager.Open(OPENMODE.WRITE_TEXT, Application.dataPath + "/_BelteMex/Script/Global/EnumScript.cs");
            if (mode == OPENMODE.WRITE_TEXT)
            {
                manager.Write("namespace GalvaTor");
                manager.Write("{");
                manager.Write("    public class EnumScript { }");
                manager.Write("    public enum Script_Target");
                manager.Write("    {");
                // Both info arrays must be loaded, because the file is regenerated from both
                // whenever either one is saved.
                for (int nTarget = 0; nTarget < m_Data.m_Array_Script_InfoTarget.Length; nTarget++)
                {
                    manager.Write("        " + m_Data.m_Array_Script_InfoTarget[nTarget].sInfoName + " = " + nTarget + ",");
                }
                manager.Write("        Max = " + m_Data.m_Array_Script_InfoTarget.Length);
                manager.Write("    }");

                manager.Write("    public enum Script_Action");
                manager.Write("    {");
                for (int nAction = 0; nAction < m_Data.m_Array_Script_InfoAction.Length; nAction++)
                {
                    manager.Write("        " + m_Data.m_Array_Script_InfoAction[nAction].sInfoName + " = " + nAction + ",");
                }
                manager.Write("        Max = " + m_Data.m_Array_Script_InfoAction.Length);
                manager.Write("    }");
                manager.Write("    public enum ScriptDivision");
                manager.Write("    {");
                manager.Write("        All = 0,");
                manager.Write("        Conditional = 1,");
                manager.Write("        Event = 2,");
                manager.Write("        Max = 3");
                manager.Write("    }");
                manager.Write("    public enum WrapMode");
                manager.Write("    {");
                manager.Write("        None = 0,");
                manager.Write("        Once = 1,");
                manager.Write("        Loop = 2,");
                manager.Write("        Pingpong = 3");
                manager.Write("    }");
                manager.Write("    public enum CheckMode");
                manager.Write("    {");
                manager.Write("        None = 0,");
                manager.Write("        Or = 1,");
                manager.Write("        And = 2");
                manager.Write("    }");
                manager.Write("}");
            }
            manager.Close();
            return true;
        }
        #endregion

        /////////////////
        #region Script_InfoAction
        public int Data_Script_InfoAction_Version
        {
            get { return 2; }
        }

        public void Load_Script_InfoAction()
        {
            m_Data.m_Array_Script_InfoAction = ManagerFile.m_Instance.LoadBinary_Script_InfoAction();
        }
        public void Save_Script_InfoAction()
        {
            ManagerFile.m_Instance.SaveBinary_Script_InfoAction(ref m_Data.m_Array_Script_InfoAction);
            // Regenerates the enum source after saving so Script_Action numbering follows the
            // saved array order.
            CreateEnumScript();
        }

        /// <summary>
        /// Linear search that returns the first action with the hash, or null.
        /// </summary>
        public Data.Script.InfoAction Hash2InfoAction(int hash)
        {
            for (int nIndex = 0; nIndex < m_Data.m_Array_Script_InfoAction.Length; nIndex++)
            {
                if (hash != m_Data.m_Array_Script_InfoAction[nIndex].iInfoHash)
                {
                    continue;
                }
                return m_Data.m_Array_Script_InfoAction[nIndex];
            }
            return null;
        }
        public Data.Script.InfoAction Enum2InfoAction(Script_Action enumAction)
        {
            for (int nIndex = 0; nIndex < m_Data.m_Array_Script_InfoAction.Length; nIndex++)
            {
                if (enumAction != m_Data.m_Array_Script_InfoAction[nIndex].eInfoEnum)
                {
                    continue;
                }
                return m_Data.m_Array_Script_InfoAction[nIndex];
            }
            return null;
        }

        /// <summary>
        /// Converts the name with the ToInfoHash extension, then searches by hash.
        /// </summary>
        public Data.Script.InfoAction String2InfoAction(string name)
        {
            return Hash2InfoAction(name.ToInfoHash());
        }
        #endregion

        /////////////////
        #region Script_InfoTarget
        public int Data_Script_InfoTarget_Version
        {
            get { return 2; }
        }

        public void Load_Script_InfoTarget()
        {
            m_Data.m_Array_Script_InfoTarget = ManagerFile.m_Instance.LoadBinary_Script_InfoTarget();
            // Rebuilds each target's action lists right after loading, so the actions must already
            // be loaded.
            Set_UsingActionList();
        }

        public void Save_Script_InfoTarget()
        {
            // Removes unknown action hashes before writing, so the saved file holds only hashes
            // that resolve.
            Set_UsingActionList();
            ManagerFile.m_Instance.SaveBinary_Script_InfoTarget(ref m_Data.m_Array_Script_InfoTarget);
            CreateEnumScript();
        }

        public Data.Script.InfoTarget Hash2InfoTarget(int hash)
        {
            for (int nIndex = 0; nIndex < m_Data.m_Array_Script_InfoTarget.Length; nIndex++)
            {
                if (hash != m_Data.m_Array_Script_InfoTarget[nIndex].iInfoHash)
                {
                    continue;
                }
                return m_Data.m_Array_Script_InfoTarget[nIndex];
            }
            return null;
        }
        public Data.Script.InfoTarget Enum2InfoTarget(Script_Target enumTarget)
        {
            for (int nIndex = 0; nIndex < m_Data.m_Array_Script_InfoTarget.Length; nIndex++)
            {
                if (enumTarget != m_Data.m_Array_Script_InfoTarget[nIndex].eInfoEnum)
                {
                    continue;
                }
                return m_Data.m_Array_Script_InfoTarget[nIndex];
            }
            return null;
        }
        public Data.Script.InfoTarget String2InfoTarget(string name)
        {
            return Hash2InfoTarget(name.ToInfoHash());
        }

        /// <summary>
        /// For each target, removes hashes from m_UsingHashList that match no loaded action. It
        /// then rebuilds m_UsingList as the resolved actions, in the same order.
        /// </summary>
        void Set_UsingActionList()
        {
            for (int nIndex = 0; nIndex < m_Data.m_Array_Script_InfoTarget.Length; nIndex++)
            {
                int[] listCopy = null;
                Util.m_Instance.Array_Copy(ref listCopy, m_Data.m_Array_Script_InfoTarget[nIndex].m_UsingHashList, m_Data.m_Array_Script_InfoTarget[nIndex].m_UsingHashList.Length);
                int countList = 0;
                for (int nIndex2 = 0; nIndex2 < m_Data.m_Array_Script_InfoTarget[nIndex].m_UsingHashList.Length; nIndex2++)
                {
                    // countList advances only when an entry is kept, because a removal shifts the
                    // next entry into the same slot. With [h1, hX, h2] and hX unknown: h1 is kept
                    // and countList becomes 1; hX is removed, leaving [h1, h2]; then listCopy[1]
                    // is h2, which is kept. The loop makes one pass per original entry.
                    if (Hash2InfoAction(listCopy[countList]) == null)
                    {
                        Util.m_Instance.Array_RemoveAt(ref listCopy, countList);
                    }
                    else
                    {
                        countList++;
                    }
                }
                m_Data.m_Array_Script_InfoTarget[nIndex].m_UsingHashList = listCopy;
                m_Data.m_Array_Script_InfoTarget[nIndex].m_UsingList = new Data.Script.InfoAction[m_Data.m_Array_Script_InfoTarget[nIndex].m_UsingHashList.Length];
                for (int nIndex3 = 0; nIndex3 < m_Data.m_Array_Script_InfoTarget[nIndex].m_UsingList.Length; nIndex3++)
                {
                    m_Data.m_Array_Script_InfoTarget[nIndex].m_UsingList[nIndex3] = Hash2InfoAction(m_Data.m_Array_Script_InfoTarget[nIndex].m_UsingHashList[nIndex3]);
                }
            }
        }
        #endregion

        /////////////////
        #region Space
        private Data.SpaceState.Tile m_DefaultTile;
        private Data.SpaceState.Block m_DefaultBlock;
        private Data.SpaceState.Object m_DefaultObject;

        public int Data_SpaceState_Version
        {
            get { return 1; }
        }

        public void Load_SpaceState()
        {
            Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
            // Space state is keyed by mapset only, so it is shared by every stage of that mapset.
            m_Data.m_SpaceState = ManagerFile.m_Instance.LoadBinary_SpaceState(mapset_enum);
        }
        public void Save_SpaceState(Map_Mapset mapset_enum)
        {
            // Saves under the mapset passed in, not necessarily the current stage's.
            ManagerFile.m_Instance.SaveBinary_SpaceState(ref m_Data.m_SpaceState, mapset_enum);
        }

        /// <summary>
        /// Tiles are matched by string equality of m_Id.
        /// </summary>
        public bool Check_SpaceState_Tile(string id)
        {
            for (int nIndex = 0; nIndex < m_Data.m_SpaceState.m_Array_Tile.Length; nIndex++)
            {
                if (m_Data.m_SpaceState.m_Array_Tile[nIndex].m_Id == id)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Blocks and objects are matched by comparing id.GetHashCode() with the given hash, not by
        /// comparing the strings.
        /// </summary>
        public bool Check_SpaceState_Block(int idhash)
        {
            for (int nIndex = 0; nIndex < m_Data.m_SpaceState.m_Array_Block.Length; nIndex++)
            {
                if (m_Data.m_SpaceState.m_Array_Block[nIndex].m_Id.GetHashCode() == idhash)
                {
                    return true;
                }
            }
            return false;
        }
        public bool Check_SpaceState_Object(int idhash)
        {
            for (int nIndex = 0; nIndex < m_Data.m_SpaceState.m_Array_Object.Length; nIndex++)
            {
                if (m_Data.m_SpaceState.m_Array_Object[nIndex].m_Id.GetHashCode() == idhash)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get-or-create: appends a new tile for an unknown id, then returns the first entry with
        /// that id.
        /// </summary>
        public Data.SpaceState.Tile Get_SpaceState_Tile(string id)
        {
            if (!Check_SpaceState_Tile(id))
            {
                Util.m_Instance.Array_Add(ref m_Data.m_SpaceState.m_Array_Tile, new Data.SpaceState.Tile(id));
            }
            for (int nIndex = 0; nIndex < m_Data.m_SpaceState.m_Array_Tile.Length; nIndex++)
            {
                if (m_Data.m_SpaceState.m_Array_Tile[nIndex].m_Id == id)
                {
                    return m_Data.m_SpaceState.m_Array_Tile[nIndex];
                }
            }
            return null;
        }
        /// <summary>
        /// Get-or-create keyed by the id's hash code. A null id throws at GetHashCode.
        /// </summary>
        public Data.SpaceState.Block Get_SpaceState_Block(string id)
        {
            int nIDHash = id.GetHashCode();

            if (!Check_SpaceState_Block(nIDHash))
            {
                Util.m_Instance.Array_Add(ref m_Data.m_SpaceState.m_Array_Block, new Data.SpaceState.Block(id));
            }
            for (int nIndex = 0; nIndex < m_Data.m_SpaceState.m_Array_Block.Length; nIndex++)
            {
                if (m_Data.m_SpaceState.m_Array_Block[nIndex].m_Id.GetHashCode() == nIDHash)
                {
                    return m_Data.m_SpaceState.m_Array_Block[nIndex];
                }
            }
            return null;
        }
        /// <summary>
        /// Same get-or-create as Get_SpaceState_Block, for objects.
        /// </summary>
        public Data.SpaceState.Object Get_SpaceState_Object(string id)
        {
            int nIDHash = id.GetHashCode();

            if (!Check_SpaceState_Object(nIDHash))
            {
                Util.m_Instance.Array_Add(ref m_Data.m_SpaceState.m_Array_Object, new Data.SpaceState.Object(id));
            }
            for (int nIndex = 0; nIndex < m_Data.m_SpaceState.m_Array_Object.Length; nIndex++)
            {
                if (m_Data.m_SpaceState.m_Array_Object[nIndex].m_Id.GetHashCode() == nIDHash)
                {
                    return m_Data.m_SpaceState.m_Array_Object[nIndex];
                }
            }
            return null;
        }
        #endregion

        /////////////////
        #region Speech
        public void Load_Speech()
        {
            Map_Mode map_mode_enum = ManagerStage.m_Instance.Get_Stage_Mode();
            Map_Mapset mapset_enum = ManagerStage.m_Instance.Get_Stage_Mapset();
            int number = ManagerStage.m_Instance.Get_Stage_Number();
            // Speech is keyed by the current stage.
            m_Data.m_Speech = ManagerFile.m_Instance.LoadJson_Stage_Speech(map_mode_enum, mapset_enum, number);
        }

        public void Load_StageDescription(Map_Mode mode_enum, Map_Mapset theme_enum, int number)
        {
            // Loads a stage description for an explicit mode, mapset and number rather than the
            // current stage.
            m_Data.m_StageDescription = ManagerFile.m_Instance.LoadJson_Stage_Description(mode_enum, theme_enum, number);
        }

        public void Load_StageDescription(Map_Mode mode_enum, int stageid)
        {
            // Splits a stage id into mapset and number as ModelManager does: for 2010053 the
            // mapset is 1 and the number is 5.
            m_Data.m_StageDescription = ManagerFile.m_Instance.LoadJson_Stage_Description(mode_enum, Singleton<ModelManager>.Instance.GetMapset(stageid), Singleton<ModelManager>.Instance.GetStageNumber(stageid));
        }
        #endregion

        #region UserLevel
        public void Load_UserLevel()
        {
            // The lookups below treat this table as ordered by level, with accrued experience
            // rising.
            m_Data.m_UserLevel = ManagerFile.m_Instance.LoadJson_Leve();
        }

        /// <summary>
        /// Experience needed for a level, read from the row that Get_UserLevel2Index finds.
        /// </summary>
        public int Get_UserLevel2NeedExp(int level)
        {
            return m_Data.m_UserLevel[Get_UserLevel2Index(level)].needexp;
        }

        public int Get_UserLevel2NeedAccrueExp(int level)
        {
            return m_Data.m_UserLevel[Get_UserLevel2Index(level)].accrueexp;
        }

        public int Get_NeedAccrueExp2UserLevel(int accrueexp)
        {
            // Returns the level just below the first row whose accrued experience is above the
            // given amount; if no row is above it, the result is the last row's level.
            int level = m_Data.m_UserLevel.Length > 0 ? m_Data.m_UserLevel[m_Data.m_UserLevel.Length - 1].level : 1;
            // Take rows level 1 at 0, level 2 at 100 and level 3 at 300. An input of 150 stops at
            // level 3 and returns 2, 50 stops at level 2 and returns 1, and 500 finds no row and
            // returns 3. Stopping at the first row gives 0, which is returned as 1, and an empty
            // table also returns 1.
            for (int index = 0; index < m_Data.m_UserLevel.Length; index++)
            {
                if (m_Data.m_UserLevel[index].accrueexp > accrueexp)
                {
                    level = m_Data.m_UserLevel[index].level - 1;
                    break;
                }
            }
            return (level == 0) ? 1 : level;
        }

        private int Get_UserLevel2Index(int level)
        {
            // Clamps the level. Above the row count it becomes the row count minus 1, and below 1
            // it becomes 1. With five rows for levels 1 to 5, level 9 becomes 4 and level 5 stays
            // 5.
            if (level > m_Data.m_UserLevel.Length)
            {
                level = m_Data.m_UserLevel.Length - 1;
            }
            else if (level < 1)
            {
                level = 1;
            }

            // Starts the search at index = level, kept inside the array, which lands on the right row when the table is
            // ordered by level with level 1 at index 1; with level 1 at index 0 the search steps
            // down once to find it.
            int index = Mathf.Min(level, m_Data.m_UserLevel.Length - 1);
            // Steps one row at a time toward the level and ends only on a row with exactly that
            // level, so each clamped level must be present. With levels 1 to 5 at indexes 0 to 4,
            // level 3 starts at index 3 (level 4), steps down once and returns 2.
            do
            {
                if (m_Data.m_UserLevel[index].level < level)
                {
                    index++;
                }
                else if (m_Data.m_UserLevel[index].level > level)
                {
                    index--;
                }
            } while (level != m_Data.m_UserLevel[index].level);
            return index;
        }
        #endregion
    }
}
