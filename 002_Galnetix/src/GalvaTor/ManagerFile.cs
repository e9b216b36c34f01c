/*
 * Reads and writes the game's data files: stage maps, scripts and quests, AI controller snapshots,
 * map options, the script action and target tables, the field table, per-mapset resource states,
 * and several JSON tables. Each binary format has a public LoadBinary_/SaveBinary_ pair. The pair
 * opens a DataManager, hands it to a private Read_/Write_ routine, then closes it. Every binary
 * record begins with a version int that selects the field layout, and the writers mostly replace
 * null parts with empty defaults inside the object passed by ref. Tool_Load_All fills
 * ManagerData's shared data while the application is not playing, and saving map options also
 * regenerates enum source code.
 */
using System;
using System.Collections.Generic;
using GalvaTor;
using UnityEngine;
using static GalvaTor.Data;
using Action = GalvaTor.Data.Script.Action;
using Data = GalvaTor.Data;

namespace GalvaTor
{
    /// <summary>
    /// Stateless apart from the cached singleton below. Every load, save or remove call builds its
    /// own DataManager, so no file handle stays open between calls.
    /// </summary>
    public class ManagerFile
    {
        /// <summary>
        /// Backing store for m_Instance. It stays null until the first get.
        /// </summary>
        private static ManagerFile _Instance;

        public ManagerFile() { }

        /// <summary>
        /// The getter creates the instance on first use. The setter ignores the assigned value and
        /// only clears the cache, so any assignment makes the next get build a new ManagerFile.
        /// </summary>
        public static ManagerFile m_Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new ManagerFile();
                }

                return _Instance;
            }
            set
            {
                _Instance = null;
            }
        }

        /// <summary>
        /// Fills ManagerData.m_Instance.m_Data for one stage. The common field list, the script
        /// action and target tables, the map options and the item drop table load only when still
        /// null. The space state, script, map, quests and AI balloons of the given mode, mapset and
        /// number are replaced on every call.
        /// </summary>
        public void Tool_Load_All(Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            // Returns without loading anything while the application is playing, so this path only
            // runs outside play mode.
            if (Application.isPlaying == true)
            {
                return;
            }

            // The shared tables are loaded before the stage files. The stage readers turn stored
            // hashes into objects through ManagerData's Hash2InfoTarget, Hash2InfoAction and
            // Hash2LayerInfo lookups.
            if (ManagerData.m_Instance.m_Data.m_Array_InfoField == null)
            {
                ManagerData.m_Instance.m_Data.m_Array_InfoField = LoadBinary_Common_InfoField();
            }
            if (ManagerData.m_Instance.m_Data.m_Array_Script_InfoAction == null)
            {
                ManagerData.m_Instance.m_Data.m_Array_Script_InfoAction = LoadBinary_Script_InfoAction();
            }

            if (ManagerData.m_Instance.m_Data.m_Array_Script_InfoTarget == null)
            {
                ManagerData.m_Instance.m_Data.m_Array_Script_InfoTarget = LoadBinary_Script_InfoTarget();
            }

            if (ManagerData.m_Instance.m_Data.m_MapOption == null)
            {
                ManagerData.m_Instance.m_Data.m_MapOption = LoadBinary_MapOption();
            }

            if (ManagerData.m_Instance.m_Data.m_ItemDrop == null)
            {
                ManagerData.m_Instance.m_Data.m_ItemDrop = LoadJson_ItemPut();
            }

            // The space state is keyed by mapset alone, so stages of the same mapset share one
            // resource file. The four calls after it use mode, mapset and number.
            ManagerData.m_Instance.m_Data.m_SpaceState = LoadBinary_SpaceState(mapset_enum);
            ManagerData.m_Instance.m_Data.m_Script = LoadBinary_Script(mode_enum, mapset_enum, number);
            ManagerData.m_Instance.m_Data.m_Map = LoadBinary_Map(mode_enum, mapset_enum, number);
            ManagerData.m_Instance.m_Data.m_Array_Quest = LoadBinary_Quest(mode_enum, mapset_enum, number);
			ManagerData.m_Instance.m_Data.m_Array_AIBalloon = LoadJson_Stage_AIBalloon(mode_enum, mapset_enum, number);
        }

        /// <summary>
        /// Clears Global.ctrlcommon and Global.graphicdata. Nothing is loaded here.
        /// </summary>
        public void ReLoad()
        {
            Global.ctrlcommon = null;
            Global.graphicdata = null;
        }

        /// <summary>
        /// Runs the map and script load paths for one stage and discards both results, so nothing
        /// lands in ManagerData. The calls only matter for what the load paths do to the files,
        /// such as writing a default record when Open reports WRITE_BINARY.
        /// </summary>
        public void addFile(Map_Mode mode_enum, Map_Mapset mapset_enum, int file_index)
        {
            LoadBinary_Map(mode_enum, mapset_enum, file_index);
            LoadBinary_Script(mode_enum, mapset_enum, file_index);
        }

        /// <summary>
        /// Name prefixes for data files. Converting a member to a string gives its declared name,
        /// so Type.MapOption becomes "MapOption" in paths such as "Data/Map/_MapOption".
        /// </summary>
        public enum Type
        {
            MapOption,
            ScriptOption,
            Map,
            Script,
            speech,
            stage,
            Quest,
            Description,
        }

        /// <summary>
        /// Loads the speech table of one stage from a JSON resource. The number is zero-padded to
        /// four digits, so number 7 becomes "0007" at the end of the path.
        /// </summary>
        public Data.Speech[] LoadJson_Stage_Speech(Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            DataManager tmpDataManager = new DataManager();
            return tmpDataManager.LoadJson<Data.Speech[]>(string.Format("Data/Table/Speech/Speech_{0}_{1}_{2}", mode_enum, mapset_enum, string.Format("{0:D4}", number)));
        }

        /// <summary>
        /// Same naming scheme as the speech table, under the Description folder. It returns
        /// whatever LoadJson yields for that path.
        /// </summary>
        public Data.StageDescription LoadJson_Stage_Description(Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            DataManager tmpDataManager = new DataManager();
            return tmpDataManager.LoadJson<Data.StageDescription>(string.Format("Data/Table/Description/Description_{0}_{1}_{2}", mode_enum, mapset_enum, string.Format("{0:D4}", number)));
        }

        /// <summary>
        /// The item drop table maps an int key to an array of drop probabilities. Tool_Load_All
        /// caches it in m_ItemDrop.
        /// </summary>
        public Dictionary<int, Data.ItemDropProbability[]> LoadJson_ItemPut()
        {
            DataManager tmpDataManager = new DataManager();
            return tmpDataManager.LoadJson<Dictionary<int, Data.ItemDropProbability[]>>("Data/Table/item_drop");
        }

        /// <summary>
        /// 1.몬스터 정보
        /// </summary>
        public Data.Monster[] LoadJson_Monster()
        {
            DataManager tmpDataManager = new DataManager();
            // The format string has no placeholders, so string.Format returns the path unchanged.
            return tmpDataManager.LoadJson<Data.Monster[]>(string.Format("Data/Table/Monster/ca_monster"));
        }

        /// <summary>
        /// 2.캐릭터 레벨별 테이블
        /// </summary>
        public Data.CharacterLevel[] LoadJson_CharacterLevel()
        {
            DataManager tmpDataManager = new DataManager();
            return tmpDataManager.LoadJson<Data.CharacterLevel[]>("Data/Table/ca_characterlevel");
        }

        /// <summary>
        /// 3.캐릭터 가치 테이블
        /// </summary>
        public Data.CharacterLevelTable[] LoadJson_CharacterLevelTable()
        {
            DataManager tmpDataManager = new DataManager();
            return tmpDataManager.LoadJson<Data.CharacterLevelTable[]>("Data/Table/ca_exptable");
        }

        /// <summary>
        /// 4.Boss 정보
        /// </summary>
        /// <param name="index">인덱스</param>
        public Data.Boss[] LoadJson_Boss(int index)
        {
            DataManager tmpDataManager = new DataManager();
            // Boss files are numbered with three digits rather than four, so index 5 opens
            // "Data/Table/Boss/ca_boss_005".
            return tmpDataManager.LoadJson<Data.Boss[]>(string.Format("Data/Table/Boss/ca_boss_{0}", string.Format("{0:D3}", index)));
        }

        /// <summary>
        /// 5.레벨 테이블
        /// </summary>
        public Data.UserLevel[] LoadJson_Leve()
        {
            DataManager tmpDataManager = new DataManager();
            return tmpDataManager.LoadJson<Data.UserLevel[]>("Data/Table/level");
        }

        /// <summary>
        /// Loads the ladder map list from a single fixed JSON path.
        /// </summary>
        public Data.LadderMap[] LoadJson_LadderMapList()
        {
            DataManager tmpDataManager = new DataManager();
            return tmpDataManager.LoadJson<Data.LadderMap[]>("Data/Table/LadderMapList");
        }

        /// <summary>
        /// Builds the "mode_mapset_" prefix from the current ManagerStage values, trailing
        /// underscore included. Callers can then append a number directly.
        /// </summary>
        public string Get_Name_Mode_Mapset()
        {
            return ManagerStage.m_Instance.Get_Stage_Mode() + "_" + ManagerStage.m_Instance.Get_Stage_Mapset() + "_";
        }

        public string Get_Name_Mode_Mapset_Number()
        {
            // Appends the current stage number padded to four digits. For stage 12 the result
            // looks like "<mode>_<mapset>_0012".
            return Get_Name_Mode_Mapset() + string.Format("{0:D4}", ManagerStage.m_Instance.Get_Stage_Number());
        }

        public string Get_Name_Type_Mode_Mapset(Type type)
        {
            // Puts the file type in front of the prefix, as in "Map_<mode>_<mapset>_".
            return type + "_" + Get_Name_Mode_Mapset();
        }

        /// <summary>
        /// The full name for the current stage, as in "Script_&lt;mode&gt;_&lt;mapset&gt;_0012" for
        /// stage 12.
        /// </summary>
        public string Get_Name_Full(Type type)
        {
            return type + "_" + Get_Name_Mode_Mapset_Number();
        }
		
        /// <summary>
        /// Never returns null. When LoadJson yields null, an empty array is created and written to
        /// the same path, and the empty array is returned.
        /// </summary>
        public Data.AIBalloon[] LoadJson_Stage_AIBalloon(Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            DataManager tmpDataManager = new DataManager();
            // The format item {2:D4} pads the number to four digits, the same scheme the other
            // stage files build with a nested string.Format.
            Data.AIBalloon[] array = tmpDataManager.LoadJson<Data.AIBalloon[]>(string.Format("Data/AIBalloon/AIBalloon_{0}_{1}_{2:D4}", mode_enum, mapset_enum, number));
            if (array == null)
            {
                array = new Data.AIBalloon[0];
                // Saving the empty array right away means later loads of this stage read an
                // existing, empty balloon list.
                tmpDataManager.SaveJson(string.Format("Data/AIBalloon/AIBalloon_{0}_{1}_{2:D4}", mode_enum, mapset_enum, number), array);
            }

            return array;
        }

        /// <summary>
        /// Overwrites the AI balloon JSON of one stage with the given array. The path matches the
        /// one LoadJson_Stage_AIBalloon reads.
        /// </summary>
        public void SaveJson_Stage_AIBalloon(Map_Mode mode_enum, Map_Mapset mapset_enum, int number, Data.AIBalloon[] data)
        {
            DataManager tmpDataManager = new DataManager();
            tmpDataManager.SaveJson(string.Format("Data/AIBalloon/AIBalloon_{0}_{1}_{2:D4}", mode_enum, mapset_enum, number), data);
        }

        /// <summary>
        /// Reads the file "_AIController" without a numeric suffix. The result is null only when
        /// Open reports neither binary mode.
        /// </summary>
        public List<Data.AIController[]> LoadBinary_AIController()
        {
            List<Data.AIController[]> result = null;

            DataManager tmpDataManager = new DataManager();
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.READ_BINARY, "_AIController");
            // Open can report a mode other than the one requested. On WRITE_BINARY the writer
            // emits a default record, and the list it creates becomes the return value.
            switch (tmpOpenMode)
            {
                case OPENMODE.READ_BINARY:
                    Read_AIController(ref result, tmpDataManager);
                    break;
                case OPENMODE.WRITE_BINARY:
                    Write_AIController(ref result, tmpDataManager);
                    break;
            }
            tmpDataManager.Close();

            return result;
        }

        /// <summary>
        /// Saves a snapshot under a fresh numbered name instead of overwriting, so repeated saves
        /// create _AIController_0, _AIController_1 and so on. Only the unsuffixed file is read back
        /// by LoadBinary_AIController.
        /// </summary>
        public void SaveBinary_AIController(ref List<Data.AIController[]> result)
        {
            DataManager tmpDataManager = new DataManager();

            int tmpCount = 0;
            string tmpFileName = string.Empty;
            // The counter is post-incremented inside the loop. If _AIController_0 and
            // _AIController_1 exist, the loop stops after trying _AIController_2 and uses that
            // name.
            do
            {
                tmpFileName = string.Format("_AIController_{0}", tmpCount++);
            } while (tmpDataManager.Exists(OPENMODE.WRITE_BINARY, tmpFileName) == true);

            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.WRITE_BINARY, tmpFileName);
            if (tmpOpenMode == OPENMODE.WRITE_BINARY)
            {
                Write_AIController(ref result, tmpDataManager);
            }
            tmpDataManager.Close();
        }

        /// <summary>
        /// Rebuilds the snapshot list. Each object is an array of
        /// ManagerData.Data_AIController_ArrayMax slots, and each slot is prefixed by an active
        /// flag. Inactive slots stay null in the array.
        /// </summary>
        private void Read_AIController(ref List<Data.AIController[]> result, DataManager tmpDataManager)
        {
            int tmpAIController_Version = tmpDataManager.readInt();
            // The list is created before the version check, so an unknown version returns an empty
            // list rather than null.
            result = new List<Data.AIController[]>();
            switch (tmpAIController_Version)
            {
                case 1:

                    // Record layout for version 1: object count, then for every object ArrayMax
                    // slots of flag, x, y, speed, old speed, direction and state.
                    int tmpObject_Length = tmpDataManager.readInt();
                    for (int tmpObject_Count = 0; tmpObject_Count < tmpObject_Length; tmpObject_Count++)
                    {
                        // Slot count comes from the current ManagerData setting, not from the
                        // file. Reading only lines up if ArrayMax equals the value used when the
                        // file was written.
                        Data.AIController[] tmpArray = new Data.AIController[ManagerData.m_Instance.Data_AIController_ArrayMax];
                        for (int tmpArrayCount = 0; tmpArrayCount < ManagerData.m_Instance.Data_AIController_ArrayMax; tmpArrayCount++)
                        {
                            // A false flag means the writer emitted nothing more for this slot, so
                            // the loop moves on without reading any further value.
                            bool tmpActive = tmpDataManager.readBoolean();
                            if (tmpActive == false)
                            {
                                continue;
                            }

                            tmpArray[tmpArrayCount] = new Data.AIController();

                            tmpArray[tmpArrayCount].m_X = tmpDataManager.readFloat();
                            tmpArray[tmpArrayCount].m_Y = tmpDataManager.readFloat();
                            tmpArray[tmpArrayCount].m_Speed = tmpDataManager.readFloat();
                            tmpArray[tmpArrayCount].m_Speed_Old = tmpDataManager.readFloat();
                            tmpArray[tmpArrayCount].m_Direction = tmpDataManager.readString();
                            tmpArray[tmpArrayCount].m_State = tmpDataManager.readString();
                        }

                        result.Add(tmpArray);
                    }


                    break;

                case 2:


                    // tmpObject_Length was declared in the version 1 section but is in scope for
                    // the whole switch block, so this section only assigns it again.
                    tmpObject_Length = tmpDataManager.readInt();
                    for (int tmpObject_Count = 0; tmpObject_Count < tmpObject_Length; tmpObject_Count++)
                    {
                        Data.AIController[] tmpArray = new Data.AIController[ManagerData.m_Instance.Data_AIController_ArrayMax];
                        for (int tmpArrayCount = 0; tmpArrayCount < ManagerData.m_Instance.Data_AIController_ArrayMax; tmpArrayCount++)
                        {
                            bool tmpActive = tmpDataManager.readBoolean();
                            if (tmpActive == false)
                            {
                                continue;
                            }

                            tmpArray[tmpArrayCount] = new Data.AIController();

                            tmpArray[tmpArrayCount].m_X = tmpDataManager.readFloat();
                            tmpArray[tmpArrayCount].m_Y = tmpDataManager.readFloat();
                            tmpArray[tmpArrayCount].m_Speed = tmpDataManager.readFloat();
                            tmpArray[tmpArrayCount].m_Speed_Old = tmpDataManager.readFloat();
                            // Version 2 inserts the previous direction between the old speed and
                            // the direction. This is the only layout difference from version 1.
                            tmpArray[tmpArrayCount].m_Direction_Before = tmpDataManager.readString();
                            tmpArray[tmpArrayCount].m_Direction = tmpDataManager.readString();
                            tmpArray[tmpArrayCount].m_State = tmpDataManager.readString();
                        }

                        result.Add(tmpArray);
                    }

                    break;
            }
        }

        /// <summary>
        /// Writes the snapshot list in the layout of Data_AIController_Version. A null list is
        /// replaced by an empty one that the caller receives through ref. Versions other than 1 and
        /// 2 produce only the version int.
        /// </summary>
        private void Write_AIController(ref List<Data.AIController[]> result, DataManager tmpDataManager)
        {
            // The version int is written before anything else, and the reader relies on that first
            // int to pick the layout.
            tmpDataManager.Write(ManagerData.m_Instance.Data_AIController_Version);
            if (result == null)
            {
                result = new List<Data.AIController[]>();
            }
            switch (ManagerData.m_Instance.Data_AIController_Version)
            {
                case 1:
                    tmpDataManager.Write(result.Count);
                    for (int tmpObjectCount = 0; tmpObjectCount < result.Count; tmpObjectCount++)
                    {
                        for (int tmpArrayCount = 0; tmpArrayCount < ManagerData.m_Instance.Data_AIController_ArrayMax; tmpArrayCount++)
                        {
                            // A slot is written as inactive (a single false) when the shared
                            // m_List_Array_AIController entry at the same position has an empty
                            // direction or state, or when result's slot is null. The shared list
                            // is indexed first, so it needs at least result.Count arrays with
                            // non-null entries.
                            if (ManagerData.m_Instance.m_Data.m_List_Array_AIController[tmpObjectCount][tmpArrayCount].m_Direction == string.Empty ||
                                ManagerData.m_Instance.m_Data.m_List_Array_AIController[tmpObjectCount][tmpArrayCount].m_State == string.Empty ||
                                result[tmpObjectCount][tmpArrayCount] == null)
                            {
                                tmpDataManager.Write(false);
                                continue;
                            }
                            else
                            {
                                tmpDataManager.Write(true);
                            }

                            // Payload order must match the version 1 reader exactly: x, y, speed,
                            // old speed, direction, state.
                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_X);
                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_Y);
                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_Speed);
                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_Speed_Old);
                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_Direction);
                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_State);
                        }
                    }

                    break;

                case 2:
                    tmpDataManager.Write(result.Count);
                    for (int tmpObjectCount = 0; tmpObjectCount < result.Count; tmpObjectCount++)
                    {
                        for (int tmpArrayCount = 0; tmpArrayCount < ManagerData.m_Instance.Data_AIController_ArrayMax; tmpArrayCount++)
                        {
                            if (ManagerData.m_Instance.m_Data.m_List_Array_AIController[tmpObjectCount][tmpArrayCount].m_Direction == string.Empty ||
                                ManagerData.m_Instance.m_Data.m_List_Array_AIController[tmpObjectCount][tmpArrayCount].m_State == string.Empty ||
                                result[tmpObjectCount][tmpArrayCount] == null)
                            {
                                tmpDataManager.Write(false);
                                continue;
                            }
                            else
                            {
                                tmpDataManager.Write(true);
                            }

                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_X);
                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_Y);
                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_Speed);
                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_Speed_Old);
                            // The previous direction goes in before the direction, matching the
                            // version 2 reader.
                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_Direction_Before);
                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_Direction);
                            tmpDataManager.Write(result[tmpObjectCount][tmpArrayCount].m_State);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Loads the common field table from "Data/Common/_InfoFieldList". The open, the read or
        /// write, and the close are each timed through Util's profiling stopwatch.
        /// </summary>
        public Data.Common.InfoField[] LoadBinary_Common_InfoField()
        {
            Data.Common.InfoField[] result = null;

            DataManager tmpDataManager = new DataManager();

            int tmpStart = 0;
            // Profiling_Stopwatch_Start returns a token that is passed back to
            // Profiling_Stopwatch_End together with a label, so each phase is measured separately.
            tmpStart = Util.m_Instance.Profiling_Stopwatch_Start();
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.READ_BINARY, "Data/Common/_InfoFieldList");
            Util.m_Instance.Profiling_Stopwatch_End(tmpStart, "OPENMODE.READ_BINARY");

            tmpStart = Util.m_Instance.Profiling_Stopwatch_Start();
            // Same mode dispatch as the other loaders. On WRITE_BINARY the writer builds and
            // stores an empty table, which is then returned.
            switch (tmpOpenMode)
            {
                case OPENMODE.READ_BINARY:
                    Read_Common_InfoField(ref result, tmpDataManager);
                    break;
                case OPENMODE.WRITE_BINARY:
                    Write_Common_InfoField(ref result, tmpDataManager);
                    break;
            }
            Util.m_Instance.Profiling_Stopwatch_End(tmpStart, "tmpOpenMode");

            tmpStart = Util.m_Instance.Profiling_Stopwatch_Start();
            tmpDataManager.Close();
            Util.m_Instance.Profiling_Stopwatch_End(tmpStart, "Close");

            return result;
        }

        /// <summary>
        /// Overwrites the common field table file. Nothing is written unless Open really reports
        /// WRITE_BINARY, and Close runs in either case.
        /// </summary>
        public void SaveBinary_Common_InfoField(ref Data.Common.InfoField[] result)
        {
            DataManager tmpDataManager = new DataManager();

            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.WRITE_BINARY, "Data/Common/_InfoFieldList");
            if (tmpOpenMode == OPENMODE.WRITE_BINARY)
            {
                Write_Common_InfoField(ref result, tmpDataManager);
            }
            tmpDataManager.Close();
        }

        /// <summary>
        /// Only version 1 is understood. For any other version, result keeps the value it was
        /// passed in with, which is null when called from LoadBinary_Common_InfoField.
        /// </summary>
        private void Read_Common_InfoField(ref Data.Common.InfoField[] result, DataManager tmpDataManager)
        {
            int tmpCommon_InfoField_Version = tmpDataManager.readInt();
            switch (tmpCommon_InfoField_Version)
            {
                case 1:
                    // The entry count is read first and sizes the array. Each entry then holds two
                    // strings: the field name and the name of its field type.
                    result = new Data.Common.InfoField[tmpDataManager.readInt()];
                    for (int tmpCount = 0; tmpCount < result.Length; tmpCount++)
                    {
                        result[tmpCount] = new Data.Common.InfoField();

                        result[tmpCount].sInfoName = tmpDataManager.readString();
                        // A fresh InfoFieldType is attached to hold only its name. Other type
                        // properties are not stored in this file.
                        result[tmpCount].m_InfoFieldType = new InfoFieldType();
                        result[tmpCount].m_InfoFieldType.sInfoName = tmpDataManager.readString();
                    }

                    break;
            }
        }

        /// <summary>
        /// Writes the current Data_Common_InfoField_Version header followed by the count-and-names
        /// layout that the version 1 reader expects.
        /// </summary>
        private void Write_Common_InfoField(ref Data.Common.InfoField[] result, DataManager tmpDataManager)
        {
            tmpDataManager.Write(ManagerData.m_Instance.Data_Common_InfoField_Version);
            if (result == null)
            {
                result = new Data.Common.InfoField[0];
            }
            tmpDataManager.Write(result.Length);
            for (int tmpCount = 0; tmpCount < result.Length; tmpCount++)
            {
                // A null entry is replaced in the caller's array before its names are written.
                if (result[tmpCount] == null)
                {
                    result[tmpCount] = new Data.Common.InfoField();
                }

                tmpDataManager.Write(result[tmpCount].sInfoName);
                tmpDataManager.Write(result[tmpCount].m_InfoFieldType.sInfoName);
            }
        }

        /// <summary>
        /// Loads one stage map from "Data/Map/Map_&lt;mode&gt;_&lt;mapset&gt;_&lt;number&gt;", with
        /// the number padded to four digits. It returns null when the stored version is not 3.
        /// </summary>
        public Data.Map LoadBinary_Map(Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            Data.Map result = null;

            DataManager tmpDataManager = new DataManager();
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.READ_BINARY, "Data/Map/Map_" + mode_enum + "_" + mapset_enum + "_" + string.Format("{0:D4}", number));
            // On WRITE_BINARY, Write_Map creates a blank map, writes it, and that blank map is
            // returned.
            switch (tmpOpenMode)
            {
                case OPENMODE.READ_BINARY:
                    Read_Map(ref result, tmpDataManager);
                    break;
                case OPENMODE.WRITE_BINARY:
                    Write_Map(ref result, tmpDataManager);
                    break;
            }
            tmpDataManager.Close();
            return result;
        }

        /// <summary>
        /// Writes the map to the stage path. Write_Map also reassigns space IDs and calls
        /// ManagerData's sort routines, so saving changes shared state as well as the file.
        /// </summary>
        public void SaveBinary_Map(ref Data.Map result, Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            DataManager tmpDataManager = new DataManager();

            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.WRITE_BINARY, "Data/Map/Map_" + mode_enum + "_" + mapset_enum + "_" + string.Format("{0:D4}", number));
            if (tmpOpenMode == OPENMODE.WRITE_BINARY)
            {
                Write_Map(ref result, tmpDataManager);
            }
            tmpDataManager.Close();
        }

        /// <summary>
        /// Deletes the stage map file through DataManager.Remove. The path is built the same way as
        /// in load and save.
        /// </summary>
        public void RemoveBinary_Map(Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            DataManager tmpDataManager = new DataManager();
            tmpDataManager.Remove("Data/Map/Map_" + mode_enum + "_" + mapset_enum + "_" + string.Format("{0:D4}", number));
        }

        /// <summary>
        /// Parses a version 3 map. Header: mapset hash and the tile counts, sizes and area bounds.
        /// Then spaces, items, ranges, paths and AI move lists, each section prefixed by its
        /// element count.
        /// </summary>
        private void Read_Map(ref Data.Map result, DataManager tmpDataManager)
        {
            int tmpMap_Version = tmpDataManager.readInt();
            switch (tmpMap_Version)
            {
                case 3:
                    result = new Data.Map();
                    // Hashes are resolved back to shared info objects through ManagerData, so the
                    // mapset and layer tables must match the ones used when the file was written.
                    result.m_MapsetInfo = ManagerData.m_Instance.Hash2MapsetInfo(tmpDataManager.readInt());
                    result.m_iNumX = tmpDataManager.readInt();
                    result.m_iNumY = tmpDataManager.readInt();
                    result.m_iSizeX = tmpDataManager.readInt();
                    result.m_iSizeY = tmpDataManager.readInt();
                    result.m_iAreaStartX = tmpDataManager.readInt();
                    result.m_iAreaStartY = tmpDataManager.readInt();
                    result.m_iAreaEndX = tmpDataManager.readInt();
                    result.m_iAreaEndY = tmpDataManager.readInt();

                    // The int the writer stores after the header is read here only so the stream
                    // stays aligned. Its value is not used.
                    int tmpSpaceBackupVersion = tmpDataManager.readInt();

                    result.m_Array_Space = new Data.Map.Space[tmpDataManager.readInt()];
                    for (int i = 0; i < result.m_Array_Space.Length; i++)
                    {
                        result.m_Array_Space[i] = new Data.Map.Space();
                        result.m_Array_Space[i].m_LayerInfo = ManagerData.m_Instance.Hash2LayerInfo(tmpDataManager.readInt());
                        result.m_Array_Space[i].m_sName = tmpDataManager.readString();
                        result.m_Array_Space[i].m_iX = tmpDataManager.readInt();
                        result.m_Array_Space[i].m_iY = tmpDataManager.readInt();
                        result.m_Array_Space[i].m_iIndex = tmpDataManager.readInt();
                        result.m_Array_Space[i].m_iGroup = tmpDataManager.readInt();
                        result.m_Array_Space[i].m_iLevel = tmpDataManager.readInt();
                        result.m_Array_Space[i].m_bInitCreate = tmpDataManager.readBoolean();

                        // Each space gets an item resource ID of -1 and the ID 100 plus its index,
                        // so the fourth space (index 3) gets 103. Write_Map assigns the same
                        // values when saving.
                        result.m_Array_Space[i].m_Item.m_Res_ID = -1;
                        result.m_Array_Space[i].m_SpaceID = 100 + i;

                    }
                    // Item layout per entry: name, layer hash, index, count. The name comes before
                    // the layer hash, the reverse of the space layout.
                    result.m_Array_Item = new Data.Map.Item[tmpDataManager.readInt()];
                    for (int i = 0; i < result.m_Array_Item.Length; i++)
                    {
                        result.m_Array_Item[i] = new Data.Map.Item();
                        result.m_Array_Item[i].m_sName = tmpDataManager.readString();
                        result.m_Array_Item[i].m_LayerInfo = ManagerData.m_Instance.Hash2LayerInfo(tmpDataManager.readInt());
                        result.m_Array_Item[i].m_iIndex = tmpDataManager.readInt();
                        result.m_Array_Item[i].m_iCount = tmpDataManager.readInt();
                    }
                    // Ranges and paths share one shape: a point count followed by x and y int
                    // pairs.
                    result.m_Array_Range = new Data.Map.Range[tmpDataManager.readInt()];
                    for (int i = 0; i < result.m_Array_Range.Length; i++)
                    {
                        result.m_Array_Range[i] = new Data.Map.Range();
                        result.m_Array_Range[i].m_Array_Point = new Point[tmpDataManager.readInt()];
                        for (int x = 0; x < result.m_Array_Range[i].m_Array_Point.Length; x++)
                        {
                            result.m_Array_Range[i].m_Array_Point[x] = new Point();
                            result.m_Array_Range[i].m_Array_Point[x].iX = tmpDataManager.readInt();
                            result.m_Array_Range[i].m_Array_Point[x].iY = tmpDataManager.readInt();
                        }
                    }
                    result.m_Array_Path = new Data.Map.Path[tmpDataManager.readInt()];
                    for (int i = 0; i < result.m_Array_Path.Length; i++)
                    {
                        result.m_Array_Path[i] = new Data.Map.Path();
                        result.m_Array_Path[i].m_Array_Point = new Point[tmpDataManager.readInt()];
                        for (int x = 0; x < result.m_Array_Path[i].m_Array_Point.Length; x++)
                        {
                            result.m_Array_Path[i].m_Array_Point[x] = new Point();
                            result.m_Array_Path[i].m_Array_Point[x].iX = tmpDataManager.readInt();
                            result.m_Array_Path[i].m_Array_Point[x].iY = tmpDataManager.readInt();
                        }
                    }

                    // Each AI move holds a list of move types. Each move type stores an enum name
                    // and a path index.
                    result.m_Array_AiMove = new Data.Map.AiMove[tmpDataManager.readInt()];
                    for (int i = 0; i < result.m_Array_AiMove.Length; i++)
                    {
                        result.m_Array_AiMove[i] = new Data.Map.AiMove();
                        result.m_Array_AiMove[i].m_Array_MoaveType = new Data.Map.AiMoveType[tmpDataManager.readInt()];
                        for (int x = 0; x < result.m_Array_AiMove[i].m_Array_MoaveType.Length; x++)
                        {
                            result.m_Array_AiMove[i].m_Array_MoaveType[x] = new Data.Map.AiMoveType();
                            // Enum.Parse throws on a name that is not a member of
                            // MapMoveAI.ForceMoveAIType. Renaming a member therefore stops older
                            // map files from loading.
                            result.m_Array_AiMove[i].m_Array_MoaveType[x].eMoveType = (MapMoveAI.ForceMoveAIType)Enum.Parse(typeof(MapMoveAI.ForceMoveAIType), tmpDataManager.readString());
                            result.m_Array_AiMove[i].m_Array_MoaveType[x].iPathIndex = tmpDataManager.readInt();
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Writes the map in the layout Read_Map parses. Null arrays become empty arrays inside the
        /// caller's map. The reader only parses version 3, so Data_Map_Version must stay 3 for
        /// saved maps to load.
        /// </summary>
        private void Write_Map(ref Data.Map result, DataManager tmpDataManager)
        {
            if (result == null)
            {
                result = new Data.Map();
            }

            tmpDataManager.Write(ManagerData.m_Instance.Data_Map_Version);
            // result.m_MapsetInfo is dereferenced directly, so a map created here from null relies
            // on Data.Map giving it a value.
            tmpDataManager.Write(result.m_MapsetInfo.iInfoHash);
            tmpDataManager.Write(result.m_iNumX);
            tmpDataManager.Write(result.m_iNumY);
            tmpDataManager.Write(result.m_iSizeX);
            tmpDataManager.Write(result.m_iSizeY);
            tmpDataManager.Write(result.m_iAreaStartX);
            tmpDataManager.Write(result.m_iAreaStartY);
            tmpDataManager.Write(result.m_iAreaEndX);
            tmpDataManager.Write(result.m_iAreaEndY);

            // A constant int written between the header and the spaces. Read_Map consumes it into
            // tmpSpaceBackupVersion and ignores it.
            tmpDataManager.Write(101);//백업버젼 저장

            if (result.m_Array_Space == null)
            {
                result.m_Array_Space = new Data.Map.Space[0];
            }
            // ManagerData.Sort_Map_Save runs before the space count is taken, and Sort_Map_View
            // runs after the whole record is written. Both take no arguments and act on
            // ManagerData's own state.
            ManagerData.m_Instance.Sort_Map_Save();
            tmpDataManager.Write(result.m_Array_Space.Length);
            for (int tmpCount = 0; tmpCount < result.m_Array_Space.Length; tmpCount++)
            {
                tmpDataManager.Write(result.m_Array_Space[tmpCount].m_LayerInfo.iInfoHash);
                tmpDataManager.Write(result.m_Array_Space[tmpCount].m_sName);

                tmpDataManager.Write(result.m_Array_Space[tmpCount].m_iX);
                tmpDataManager.Write(result.m_Array_Space[tmpCount].m_iY);
                tmpDataManager.Write(result.m_Array_Space[tmpCount].m_iIndex);
                tmpDataManager.Write(result.m_Array_Space[tmpCount].m_iGroup);
                tmpDataManager.Write(result.m_Array_Space[tmpCount].m_iLevel);
                tmpDataManager.Write(result.m_Array_Space[tmpCount].m_bInitCreate);
                // While writing, each space also gets the item resource ID of -1 and the ID 100
                // plus its index. After a save, the in-memory map carries the same IDs a reload
                // would give it.
                result.m_Array_Space[tmpCount].m_Item.m_Res_ID = -1;
                result.m_Array_Space[tmpCount].m_SpaceID = 100 + tmpCount; //고유ID 부여
            }
            if (result.m_Array_Item == null)
            {
                result.m_Array_Item = new Data.Map.Item[0];
            }
            tmpDataManager.Write(result.m_Array_Item.Length);
            for (int tmpCount = 0; tmpCount < result.m_Array_Item.Length; tmpCount++)
            {
                tmpDataManager.Write(result.m_Array_Item[tmpCount].m_sName);
                tmpDataManager.Write(result.m_Array_Item[tmpCount].m_LayerInfo.iInfoHash);
                tmpDataManager.Write(result.m_Array_Item[tmpCount].m_iIndex);
                tmpDataManager.Write(result.m_Array_Item[tmpCount].m_iCount);
            }

            if (result.m_Array_Range == null)
            {
                result.m_Array_Range = new Data.Map.Range[0];
            }
            tmpDataManager.Write(result.m_Array_Range.Length);
            for (int tmpCount = 0; tmpCount < result.m_Array_Range.Length; tmpCount++)
            {
                // Null point lists in a range or path are replaced with empty arrays, so a count
                // of 0 is written instead of failing.
                if (result.m_Array_Range[tmpCount].m_Array_Point == null)
                {
                    result.m_Array_Range[tmpCount].m_Array_Point = new Point[0];
                }
                tmpDataManager.Write(result.m_Array_Range[tmpCount].m_Array_Point.Length);
                for (int x = 0; x < result.m_Array_Range[tmpCount].m_Array_Point.Length; x++)
                {
                    tmpDataManager.Write(result.m_Array_Range[tmpCount].m_Array_Point[x].iX);
                    tmpDataManager.Write(result.m_Array_Range[tmpCount].m_Array_Point[x].iY);
                }
            }

            if (result.m_Array_Path == null)
            {
                result.m_Array_Path = new Data.Map.Path[0];
            }
            tmpDataManager.Write(result.m_Array_Path.Length);
            for (int tmpCount = 0; tmpCount < result.m_Array_Path.Length; tmpCount++)
            {
                if (result.m_Array_Path[tmpCount].m_Array_Point == null)
                {
                    result.m_Array_Path[tmpCount].m_Array_Point = new Point[0];
                }
                tmpDataManager.Write(result.m_Array_Path[tmpCount].m_Array_Point.Length);
                for (int x = 0; x < result.m_Array_Path[tmpCount].m_Array_Point.Length; x++)
                {
                    tmpDataManager.Write(result.m_Array_Path[tmpCount].m_Array_Point[x].iX);
                    tmpDataManager.Write(result.m_Array_Path[tmpCount].m_Array_Point[x].iY);
                }
            }

            if (result.m_Array_AiMove == null)
            {
                result.m_Array_AiMove = new Data.Map.AiMove[0];
            }
            tmpDataManager.Write(result.m_Array_AiMove.Length);
            for (int tmpCount = 0; tmpCount < result.m_Array_AiMove.Length; tmpCount++)
            {
                if (result.m_Array_AiMove[tmpCount].m_Array_MoaveType == null)
                {
                    result.m_Array_AiMove[tmpCount].m_Array_MoaveType = new Data.Map.AiMoveType[0];
                }
                tmpDataManager.Write(result.m_Array_AiMove[tmpCount].m_Array_MoaveType.Length);
                for (int x = 0; x < result.m_Array_AiMove[tmpCount].m_Array_MoaveType.Length; x++)
                {
                    // The move type is stored by its enum name, which Read_Map parses back with
                    // Enum.Parse.
                    tmpDataManager.Write(result.m_Array_AiMove[tmpCount].m_Array_MoaveType[x].eMoveType.ToString());
                    tmpDataManager.Write(result.m_Array_AiMove[tmpCount].m_Array_MoaveType[x].iPathIndex);
                }
            }

            // Called after the last section so that ManagerData's view ordering is restored once
            // the save ordering has been written out.
            ManagerData.m_Instance.Sort_Map_View();
        }

        /// <summary>
        /// Loads the global map option record from "Data/Map/_MapOption": layers, mapsets, modes
        /// and custom enums.
        /// </summary>
        public Data.Map.Option LoadBinary_MapOption()
        {
            Data.Map.Option result = null;

            DataManager tmpDataManager = new DataManager();
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.READ_BINARY, "Data/Map/_" + Type.MapOption);
            switch (tmpOpenMode)
            {
                case OPENMODE.READ_BINARY:
                    // On READ_BINARY an Option is always returned, because Read_MapOption creates
                    // one before it checks the version.
                    Read_MapOption(ref result, tmpDataManager);
                    break;
                case OPENMODE.WRITE_BINARY:
                    Write_MapOption(ref result, tmpDataManager);
                    break;
            }
            tmpDataManager.Close();

            return result;
        }

        /// <summary>
        /// After writing the option file, regenerates EnumMapOption.cs from the same data. The
        /// generated enums always reflect the last saved options.
        /// </summary>
        public void SaveBinary_MapOption(ref Data.Map.Option result)
        {
            DataManager tmpDataManager = new DataManager();
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.WRITE_BINARY, "Data/Map/_" + Type.MapOption);
            if (tmpOpenMode == OPENMODE.WRITE_BINARY)
            {
                Write_MapOption(ref result, tmpDataManager);
            }
            tmpDataManager.Close();

            // Runs even if Open did not report WRITE_BINARY, so the enum source is rebuilt from
            // result whether or not the binary file was written.
            CreateEnum_MapOption(result);
        }

        /// <summary>
        /// An unknown version leaves an Option with none of its arrays filled. Only version 3 is
        /// parsed.
        /// </summary>
        private void Read_MapOption(ref Data.Map.Option result, DataManager tmpDataManager)
        {
            result = new Data.Map.Option();

            int tmpMapOption_Version = tmpDataManager.readInt();
            switch (tmpMapOption_Version)
            {
                case 3:
                    Read_MapOption_Version3(ref result, tmpDataManager);

                    break;
            }
        }

        /// <summary>
        /// Writes the map options in the layout of Read_MapOption_Version3, after the current
        /// Data_MapOption_Version header.
        /// </summary>
        private void Write_MapOption(ref Data.Map.Option result, DataManager tmpDataManager)
        {
            if (result == null)
            {
                result = new Data.Map.Option();
            }

            tmpDataManager.Write(ManagerData.m_Instance.Data_MapOption_Version);

            if (result.m_Array_Layer == null)
            {
                result.m_Array_Layer = new Data.Map.InfoLayer[0];
            }
            tmpDataManager.Write(result.m_Array_Layer.Length);
            for (int tmpCount = 0; tmpCount < result.m_Array_Layer.Length; tmpCount++)
            {
                tmpDataManager.Write(result.m_Array_Layer[tmpCount].sInfoName);
                tmpDataManager.Write(result.m_Array_Layer[tmpCount].m_bTex);
                tmpDataManager.Write(result.m_Array_Layer[tmpCount].m_bOnce);
                // Layers flagged m_bTex store no color. The reader makes the same check after
                // reading the flag and then skips the color string.
                if (result.m_Array_Layer[tmpCount].m_bTex == true)
                {
                    continue;
                }
                // Colors are stored as the hex string produced by Util.RGBA2HexColor and turned
                // back with HexColor2RGBA when read.
                tmpDataManager.Write(Util.m_Instance.RGBA2HexColor(result.m_Array_Layer[tmpCount].m_Color));
            }

            if (result.m_Array_Mapset == null)
            {
                result.m_Array_Mapset = new Data.Map.InfoMapset[0];
            }
            tmpDataManager.Write(result.m_Array_Mapset.Length);
            for (int tmpCount = 0; tmpCount < result.m_Array_Mapset.Length; tmpCount++)
            {
                tmpDataManager.Write(result.m_Array_Mapset[tmpCount].sInfoName);
            }

            if (result.m_Array_Mode == null)
            {
                result.m_Array_Mode = new Data.Map.InfoMode[0];
            }
            tmpDataManager.Write(result.m_Array_Mode.Length);
            for (int tmpCount = 0; tmpCount < result.m_Array_Mode.Length; tmpCount++)
            {
                tmpDataManager.Write(result.m_Array_Mode[tmpCount].sInfoName);
            }

            // Each custom enum is written as its name, a value count and the value names. Custom
            // enums whose value list is null are written with zero values.
            if (result.m_Array_CustomEnum == null)
            {
                result.m_Array_CustomEnum = new InfoFieldEnum[0];
            }
            tmpDataManager.Write(result.m_Array_CustomEnum.Length);
            for (int tmpCount = 0; tmpCount < result.m_Array_CustomEnum.Length; tmpCount++)
            {
                tmpDataManager.Write(result.m_Array_CustomEnum[tmpCount].m_sName);

                if (result.m_Array_CustomEnum[tmpCount].m_Array_EnumValue == null)
                {
                    result.m_Array_CustomEnum[tmpCount].m_Array_EnumValue = new InfoFieldEnum_Value[0];
                }
                tmpDataManager.Write(result.m_Array_CustomEnum[tmpCount].m_Array_EnumValue.Length);
                for (int tmpIndex = 0; tmpIndex < result.m_Array_CustomEnum[tmpCount].m_Array_EnumValue.Length; tmpIndex++)
                {
                    tmpDataManager.Write(result.m_Array_CustomEnum[tmpCount].m_Array_EnumValue[tmpIndex].sInfoName);
                }
            }
        }

        /// <summary>
        /// Parses the layer, mapset, mode and custom enum sections in the order Write_MapOption
        /// emits them. Every section starts with its element count.
        /// </summary>
        private void Read_MapOption_Version3(ref Data.Map.Option result, DataManager tmpDataManager)
        {
            // Replaces the Option that Read_MapOption just created with a fresh one, and the
            // caller receives it through ref.
            result = new Data.Map.Option();
            result.m_Array_Layer = new Data.Map.InfoLayer[tmpDataManager.readInt()];
            for (int tmpCount = 0; tmpCount < result.m_Array_Layer.Length; tmpCount++)
            {
                result.m_Array_Layer[tmpCount] = new Data.Map.InfoLayer();
                result.m_Array_Layer[tmpCount].sInfoName = tmpDataManager.readString();
                result.m_Array_Layer[tmpCount].m_bTex = tmpDataManager.readBoolean();
                result.m_Array_Layer[tmpCount].m_bOnce = tmpDataManager.readBoolean();
                if (result.m_Array_Layer[tmpCount].m_bTex == true)
                {
                    continue;
                }
                // Non-texture layers read one more string, the hex color. Texture layers leave
                // m_Color at its default.
                result.m_Array_Layer[tmpCount].m_Color = Util.m_Instance.HexColor2RGBA(tmpDataManager.readString());
            }

            result.m_Array_Mapset = new Data.Map.InfoMapset[tmpDataManager.readInt()];
            for (int tmpCount = 0; tmpCount < result.m_Array_Mapset.Length; tmpCount++)
            {
                result.m_Array_Mapset[tmpCount] = new Data.Map.InfoMapset();
                result.m_Array_Mapset[tmpCount].sInfoName = tmpDataManager.readString();
            }

            result.m_Array_Mode = new Data.Map.InfoMode[tmpDataManager.readInt()];
            for (int tmpCount = 0; tmpCount < result.m_Array_Mode.Length; tmpCount++)
            {
                result.m_Array_Mode[tmpCount] = new Data.Map.InfoMode();
                result.m_Array_Mode[tmpCount].sInfoName = tmpDataManager.readString();
            }

            result.m_Array_CustomEnum = new InfoFieldEnum[tmpDataManager.readInt()];
            for (int tmpCount = 0; tmpCount < result.m_Array_CustomEnum.Length; tmpCount++)
            {
                result.m_Array_CustomEnum[tmpCount] = new InfoFieldEnum();
                result.m_Array_CustomEnum[tmpCount].m_sName = tmpDataManager.readString();
                result.m_Array_CustomEnum[tmpCount].m_Array_EnumValue = new InfoFieldEnum_Value[tmpDataManager.readInt()];
                for (int tmpIndex = 0; tmpIndex < result.m_Array_CustomEnum[tmpCount].m_Array_EnumValue.Length; tmpIndex++)
                {
                    result.m_Array_CustomEnum[tmpCount].m_Array_EnumValue[tmpIndex] = new InfoFieldEnum_Value();
                    result.m_Array_CustomEnum[tmpCount].m_Array_EnumValue[tmpIndex].sInfoName = tmpDataManager.readString();
                }
            }
        }

        /// <summary>
        /// Generates C# source declaring Map_Layer, Map_Mapset, Map_Mode and one enum per custom
        /// enum, and writes it to EnumMapOption.cs under the project data path. Runs only while the
        /// application is not playing.
        /// </summary>
        private void CreateEnum_MapOption(Data.Map.Option option)
        {
            if (Application.isPlaying == true)
            {
                return;
            }

            List<string> tmpLineList = new List<string>();
            tmpLineList.Add("namespace GalvaTor");
            tmpLineList.Add("{");

            // An empty EnumMapOption class is emitted alongside the enums in the GalvaTor
            // namespace.
            tmpLineList.Add("    public class EnumMapOption { }");

            tmpLineList.Add("    public enum Map_Layer");
            tmpLineList.Add("    {");
            // Each value equals its array index, and a closing Max member equals the count. Two
            // layers named Ground and Wall become Ground = 0, Wall = 1, Max = 2.
            for (int tmpCount = 0; tmpCount < option.m_Array_Layer.Length; tmpCount++)
            {
                tmpLineList.Add("        " + option.m_Array_Layer[tmpCount].sInfoName + " = " + tmpCount + ",");
            }
            tmpLineList.Add("        Max = " + option.m_Array_Layer.Length);
            tmpLineList.Add("    }");

            // Map_Mapset and Map_Mode are the same type names this class takes as parameters in
            // the GalvaTor namespace. Reordering or renaming mapsets or modes changes the names
            // and numbers callers compile against, and it changes the file names built from them.
            tmpLineList.Add("    public enum Map_Mapset");
            tmpLineList.Add("    {");
            for (int tmpCount = 0; tmpCount < option.m_Array_Mapset.Length; tmpCount++)
            {
                tmpLineList.Add("        " + option.m_Array_Mapset[tmpCount].sInfoName + " = " + tmpCount + ",");
            }
            tmpLineList.Add("        Max = " + option.m_Array_Mapset.Length);
            tmpLineList.Add("    }");

            tmpLineList.Add("    public enum Map_Mode");
            tmpLineList.Add("    {");
            for (int tmpCount = 0; tmpCount < option.m_Array_Mode.Length; tmpCount++)
            {
                tmpLineList.Add("        " + option.m_Array_Mode[tmpCount].sInfoName + " = " + tmpCount + ",");
            }
            tmpLineList.Add("        Max = " + option.m_Array_Mode.Length);
            tmpLineList.Add("    }");

            // Names are pasted in as identifiers without checks, so every layer, mapset, mode,
            // custom enum and value name must be a valid, unique C# identifier.
            for (int tmpCount = 0; tmpCount < option.m_Array_CustomEnum.Length; tmpCount++)
            {
                tmpLineList.Add("    public enum " + option.m_Array_CustomEnum[tmpCount].m_sName);
                tmpLineList.Add("    {");
                for (int tmpIndex = 0; tmpIndex < option.m_Array_CustomEnum[tmpCount].m_Array_EnumValue.Length; tmpIndex++)
                {
                    tmpLineList.Add("        " + option.m_Array_CustomEnum[tmpCount].m_Array_EnumValue[tmpIndex].sInfoName + " = " + tmpIndex + ",");
                }
                tmpLineList.Add("        Max = " + option.m_Array_CustomEnum[tmpCount].m_Array_EnumValue.Length);
                tmpLineList.Add("    }");
            }

            tmpLineList.Add("}");

            DataManager tmpDataManager = new DataManager();
            // Opened in text mode with a full path from Application.dataPath rather than a
            // data-relative name like the binary files use.
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.WRITE_TEXT, Application.dataPath + "/_NaTool/Script/Global/EnumMapOption.cs");
            if (tmpOpenMode == OPENMODE.WRITE_TEXT)
            {
                // The first line written is a comment holding the number of generated lines, for
                // example //42 when the list has 42 entries.
                tmpDataManager.Write("//" + tmpLineList.Count);
                for (int tmpCount = 0; tmpCount < tmpLineList.Count; tmpCount++)
                {
                    tmpDataManager.Write(tmpLineList[tmpCount]);
                }
            }
            tmpDataManager.Close();
        }

        /// <summary>
        /// Loads the quest array of one stage from
        /// "Data/Quest/Quest_&lt;mode&gt;_&lt;mapset&gt;_&lt;number&gt;". It returns null when the
        /// stored version is not 1.
        /// </summary>
        public Data.Quest[] LoadBinary_Quest(Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            Data.Quest[] result = null;

            DataManager tmpDataManager = new DataManager();
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.READ_BINARY, "Data/Quest/Quest_" + mode_enum + "_" + mapset_enum + "_" + string.Format("{0:D4}", number));
            switch (tmpOpenMode)
            {
                case OPENMODE.READ_BINARY:
                    Read_Quest(ref result, tmpDataManager);
                    break;
                case OPENMODE.WRITE_BINARY:
                    Write_Quest(ref result, tmpDataManager);
                    break;
            }
            tmpDataManager.Close();

            return result;
        }

        /// <summary>
        /// Writes the quest array of one stage. A null array is written as an empty list.
        /// </summary>
        public void SaveBinary_Quest(ref Data.Quest[] result, Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            DataManager tmpDataManager = new DataManager();

            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.WRITE_BINARY, "Data/Quest/Quest_" + mode_enum + "_" + mapset_enum + "_" + string.Format("{0:D4}", number));
            if (tmpOpenMode == OPENMODE.WRITE_BINARY)
            {
                Write_Quest(ref result, tmpDataManager);
            }
            tmpDataManager.Close();
        }

        /// <summary>
        /// Deletes the quest file of one stage. It uses the same path scheme as load and save.
        /// </summary>
        public void RemoveBinary_Quest(Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            DataManager tmpDataManager = new DataManager();
            tmpDataManager.Remove("Data/Quest/Quest_" + mode_enum + "_" + mapset_enum + "_" + string.Format("{0:D4}", number));
        }

        /// <summary>
        /// Dispatches on the stored version. Only version 1 has a reader, and other versions leave
        /// result unchanged.
        /// </summary>
        private void Read_Quest(ref Data.Quest[] result, DataManager tmpDataManager)
        {
            int tmpQuest_Version = tmpDataManager.readInt();
            switch (tmpQuest_Version)
            {
                case 1:
                    Read_Quest_1(ref result, tmpDataManager);
                    break;
            }
        }

        /// <summary>
        /// Writes the current Data_Quest_Version header. The body follows only when that version is
        /// 1.
        /// </summary>
        private void Write_Quest(ref Data.Quest[] result, DataManager tmpDataManager)
        {
            if (result == null)
            {
                result = new Data.Quest[0];
            }

            tmpDataManager.Write(ManagerData.m_Instance.Data_Quest_Version);

            int tmpQuest_Version = ManagerData.m_Instance.Data_Quest_Version;
            switch (tmpQuest_Version)
            {
                case 1:
                    Write_Quest_1(ref result, tmpDataManager);
                    break;
            }
        }

        /// <summary>
        /// Each quest stores a time mode int and a max time float. These are followed by two lists,
        /// success values and fail values, in the same element layout.
        /// </summary>
        private void Read_Quest_1(ref Data.Quest[] result, DataManager tmpDataManager)
        {
            int tmpQuest_Length = tmpDataManager.readInt();
            result = new Data.Quest[tmpQuest_Length];
            for (int tmpQuestCount = 0; tmpQuestCount < tmpQuest_Length; tmpQuestCount++)
            {
                result[tmpQuestCount] = new Data.Quest();

                // The time mode is stored as its underlying int, so reordering EnumQuest.TimeMode
                // changes how existing files decode.
                result[tmpQuestCount].m_TimeMode = (EnumQuest.TimeMode)tmpDataManager.readInt();
                result[tmpQuestCount].m_TimeMax = tmpDataManager.readFloat();

                result[tmpQuestCount].m_Array_Value_Success = new Data.Quest.Value[tmpDataManager.readInt()];
                for (int tmpCount = 0; tmpCount < result[tmpQuestCount].m_Array_Value_Success.Length; tmpCount++)
                {
                    result[tmpQuestCount].m_Array_Value_Success[tmpCount] = new Data.Quest.Value();

                    // The chained assignment stores a new Target in the quest value and keeps a
                    // local typed as Value of InfoTarget. A ref argument must match the parameter
                    // type exactly, so Read_Field needs that local type.
                    Data.Script.Value<Data.Script.InfoTarget> tmpTarget = result[tmpQuestCount].m_Array_Value_Success[tmpCount].m_Target = new Data.Script.Target();
                    // The target info is set before Read_Field runs, because Read_Field walks the
                    // value's m_InfoFieldList to decide how many fields to read and of which type.
                    tmpTarget.info = ManagerData.m_Instance.Hash2InfoTarget(tmpDataManager.readInt());
                    Read_Field(ref tmpTarget, tmpDataManager);

                    Data.Script.Value<Data.Script.InfoAction> tmpAction = result[tmpQuestCount].m_Array_Value_Success[tmpCount].m_Action = new Data.Script.Action();
                    tmpAction.info = ManagerData.m_Instance.Hash2InfoAction(tmpDataManager.readInt());
                    Read_Field(ref tmpAction, tmpDataManager);

                    // Each value ends with its count max int, after the target and action blocks.
                    result[tmpQuestCount].m_Array_Value_Success[tmpCount].m_CountMax = tmpDataManager.readInt();
                }

                // The fail list uses exactly the success list layout: target hash and fields,
                // action hash and fields, count max.
                result[tmpQuestCount].m_Array_Value_Fail = new Data.Quest.Value[tmpDataManager.readInt()];
                for (int tmpCount = 0; tmpCount < result[tmpQuestCount].m_Array_Value_Fail.Length; tmpCount++)
                {
                    result[tmpQuestCount].m_Array_Value_Fail[tmpCount] = new Data.Quest.Value();

                    Data.Script.Value<Data.Script.InfoTarget> tmpTarget = result[tmpQuestCount].m_Array_Value_Fail[tmpCount].m_Target = new Data.Script.Target();
                    tmpTarget.info = ManagerData.m_Instance.Hash2InfoTarget(tmpDataManager.readInt());
                    Read_Field(ref tmpTarget, tmpDataManager);

                    Data.Script.Value<Data.Script.InfoAction> tmpAction = result[tmpQuestCount].m_Array_Value_Fail[tmpCount].m_Action = new Data.Script.Action();
                    tmpAction.info = ManagerData.m_Instance.Hash2InfoAction(tmpDataManager.readInt());
                    Read_Field(ref tmpAction, tmpDataManager);

                    result[tmpQuestCount].m_Array_Value_Fail[tmpCount].m_CountMax = tmpDataManager.readInt();
                }
            }
        }

        /// <summary>
        /// Writes quests in the layout Read_Quest_1 reads. Targets and actions that are null are
        /// replaced with new ones in the caller's data. Each quest's success and fail arrays must
        /// be non-null.
        /// </summary>
        private void Write_Quest_1(ref Data.Quest[] result, DataManager tmpDataManager)
        {
            tmpDataManager.Write(result.Length);
            for (int tmpQuestCount = 0; tmpQuestCount < result.Length; tmpQuestCount++)
            {
                tmpDataManager.Write((int)result[tmpQuestCount].m_TimeMode);
                tmpDataManager.Write(result[tmpQuestCount].m_TimeMax);

                tmpDataManager.Write(result[tmpQuestCount].m_Array_Value_Success.Length);
                for (int tmpCount = 0; tmpCount < result[tmpQuestCount].m_Array_Value_Success.Length; tmpCount++)
                {
                    Data.Script.Value<Data.Script.InfoTarget> tmpTarget = null;
                    if (result[tmpQuestCount].m_Array_Value_Success[tmpCount].m_Target == null)
                    {
                        tmpTarget = result[tmpQuestCount].m_Array_Value_Success[tmpCount].m_Target = new Data.Script.Target();
                    }
                    else
                    {
                        tmpTarget = result[tmpQuestCount].m_Array_Value_Success[tmpCount].m_Target;
                    }
                    // The info hash is written before the fields so the reader can resolve the
                    // info and learn the field list before reading any field value.
                    tmpDataManager.Write(tmpTarget.info.iInfoHash);
                    Write_Field(ref tmpTarget, tmpDataManager);

                    Data.Script.Value<Data.Script.InfoAction> tmpAction = null;
                    if (result[tmpQuestCount].m_Array_Value_Success[tmpCount].m_Action == null)
                    {
                        tmpAction = result[tmpQuestCount].m_Array_Value_Success[tmpCount].m_Action = new Data.Script.Action();
                    }
                    else
                    {
                        tmpAction = result[tmpQuestCount].m_Array_Value_Success[tmpCount].m_Action;
                    }
                    tmpDataManager.Write(tmpAction.info.iInfoHash);
                    Write_Field(ref tmpAction, tmpDataManager);

                    tmpDataManager.Write(result[tmpQuestCount].m_Array_Value_Success[tmpCount].m_CountMax);
                }

                tmpDataManager.Write(result[tmpQuestCount].m_Array_Value_Fail.Length);
                for (int tmpCount = 0; tmpCount < result[tmpQuestCount].m_Array_Value_Fail.Length; tmpCount++)
                {
                    Data.Script.Value<Data.Script.InfoTarget> tmpTarget = null;
                    if (result[tmpQuestCount].m_Array_Value_Fail[tmpCount].m_Target == null)
                    {
                        tmpTarget = result[tmpQuestCount].m_Array_Value_Fail[tmpCount].m_Target = new Data.Script.Target();
                    }
                    else
                    {
                        tmpTarget = result[tmpQuestCount].m_Array_Value_Fail[tmpCount].m_Target;
                    }
                    tmpDataManager.Write(tmpTarget.info.iInfoHash);
                    Write_Field(ref tmpTarget, tmpDataManager);

                    Data.Script.Value<Data.Script.InfoAction> tmpAction = null;
                    if (result[tmpQuestCount].m_Array_Value_Fail[tmpCount].m_Action == null)
                    {
                        tmpAction = result[tmpQuestCount].m_Array_Value_Fail[tmpCount].m_Action = new Data.Script.Action();
                    }
                    else
                    {
                        tmpAction = result[tmpQuestCount].m_Array_Value_Fail[tmpCount].m_Action;
                    }
                    tmpDataManager.Write(tmpAction.info.iInfoHash);
                    Write_Field(ref tmpAction, tmpDataManager);

                    tmpDataManager.Write(result[tmpQuestCount].m_Array_Value_Fail[tmpCount].m_CountMax);
                }
            }
        }

        /// <summary>
        /// Loads the script of one stage from
        /// "Data/Script/Script_&lt;mode&gt;_&lt;mapset&gt;_&lt;number&gt;". On READ_BINARY it
        /// always returns a Script object.
        /// </summary>
        public Data.Script LoadBinary_Script(Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            Data.Script result = null;

            DataManager tmpDataManager = new DataManager();
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.READ_BINARY, "Data/Script/Script_" + mode_enum + "_" + mapset_enum + "_" + string.Format("{0:D4}", number));
            switch (tmpOpenMode)
            {
                case OPENMODE.READ_BINARY:
                    Read_Script(ref result, tmpDataManager);
                    break;
                case OPENMODE.WRITE_BINARY:
                    Write_Script(ref result, tmpDataManager);
                    break;
            }
            tmpDataManager.Close();

            return result;
        }

        /// <summary>
        /// Writes the script of one stage in the layout chosen by the current Data_Script_Version.
        /// </summary>
        public void SaveBinary_Script(ref Data.Script result, Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            DataManager tmpDataManager = new DataManager();
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.WRITE_BINARY, "Data/Script/Script_" + mode_enum + "_" + mapset_enum + "_" + string.Format("{0:D4}", number));
            if (tmpOpenMode == OPENMODE.WRITE_BINARY)
            {
                Write_Script(ref result, tmpDataManager);
            }
            tmpDataManager.Close();
        }

        /// <summary>
        /// Deletes the script file of one stage. It uses the same path scheme as load and save.
        /// </summary>
        public void RemoveBinary_Script(Map_Mode mode_enum, Map_Mapset mapset_enum, int number)
        {
            DataManager tmpDataManager = new DataManager();
            tmpDataManager.Remove("Data/Script/Script_" + mode_enum + "_" + mapset_enum + "_" + string.Format("{0:D4}", number));
        }

        /// <summary>
        /// Parses conditional bundles, then event bundles. There is no version switch here; the
        /// stored version only decides whether each bundle carries an active flag.
        /// </summary>
        private void Read_Script(ref Data.Script result, DataManager tmpDataManager)
        {
            int tmpScript_Version = tmpDataManager.readInt();
            result = new Data.Script();

            result.m_BundleConditionalList = new Data.Script.Bundle<Data.Script.LineConditional>[tmpDataManager.readInt()];
            for (int tmpBundleCount = 0; tmpBundleCount < result.m_BundleConditionalList.Length; tmpBundleCount++)
            {
                Data.Script.Bundle<Data.Script.LineConditional> tmpBundleConditional = result.m_BundleConditionalList[tmpBundleCount] = new Data.Script.Bundle<Data.Script.LineConditional>();
                // Files with a version below 5 carry an extra bool per bundle. Newer files omit
                // it, so skipping this read for old files would shift every later field.
                if (tmpScript_Version < 5)
                {
                    tmpBundleConditional.bActive = tmpDataManager.readBoolean();// D3 버전은 사용하지 않음.
                }
                // Wrap and check modes are stored by name and converted back through
                // Util.String2Enum.
                tmpBundleConditional.eWrapMode = Util.m_Instance.String2Enum<WrapMode>(tmpDataManager.readString());
                tmpBundleConditional.eCheckMode = Util.m_Instance.String2Enum<CheckMode>(tmpDataManager.readString());

                tmpBundleConditional.m_Array_Line = new Data.Script.LineConditional[tmpDataManager.readInt()];
                for (int tmpLineCount = 0; tmpLineCount < tmpBundleConditional.m_Array_Line.Length; tmpLineCount++)
                {
                    Data.Script.LineConditional tmpLineConditional = tmpBundleConditional.m_Array_Line[tmpLineCount] = new Data.Script.LineConditional();

                    tmpLineConditional.iProbability = tmpDataManager.readInt();
                    tmpLineConditional.m_Delay = tmpDataManager.readFloat();
                    // The stored active flag initializes both m_Active and m_InGameActive. Only
                    // m_Active is written back on save.
                    tmpLineConditional.m_InGameActive = tmpLineConditional.m_Active = tmpDataManager.readBoolean();

                    Data.Script.Value<Data.Script.InfoTarget> tmpTarget = tmpLineConditional.m_Target = new Data.Script.Target();
                    tmpTarget.info = ManagerData.m_Instance.Hash2InfoTarget(tmpDataManager.readInt());
                    Read_Field(ref tmpTarget, tmpDataManager);

                    Data.Script.Value<Data.Script.InfoAction> tmpAction = tmpLineConditional.m_Action = new Data.Script.Action();
                    tmpAction.info = ManagerData.m_Instance.Hash2InfoAction(tmpDataManager.readInt());
                    Read_Field(ref tmpAction, tmpDataManager);

                    // Only conditional lines carry event linker ints, stored as a count followed
                    // by the values. Event lines end after their action fields.
                    tmpLineConditional.m_iEventLinkerList = new int[tmpDataManager.readInt()];
                    for (int tmpIndex = 0; tmpIndex < tmpLineConditional.m_iEventLinkerList.Length; tmpIndex++)
                    {
                        tmpLineConditional.m_iEventLinkerList[tmpIndex] = tmpDataManager.readInt();
                    }
                }
            }

            // Event bundles mirror conditional bundles: the same header, lines with probability,
            // delay, active flag, target and action, and no linker list.
            result.m_BundleEventList = new Data.Script.Bundle<Data.Script.LineEvent>[tmpDataManager.readInt()];
            for (int tmpBundleCount = 0; tmpBundleCount < result.m_BundleEventList.Length; tmpBundleCount++)
            {
                Data.Script.Bundle<Data.Script.LineEvent> tmpBundleEvent = result.m_BundleEventList[tmpBundleCount] = new Data.Script.Bundle<Data.Script.LineEvent>();
                if (tmpScript_Version < 5)
                {
                    tmpBundleEvent.bActive = tmpDataManager.readBoolean();// D3 버전은 사용하지 않음.
                }
                tmpBundleEvent.eWrapMode = Util.m_Instance.String2Enum<WrapMode>(tmpDataManager.readString());
                tmpBundleEvent.eCheckMode = Util.m_Instance.String2Enum<CheckMode>(tmpDataManager.readString());

                tmpBundleEvent.m_Array_Line = new Data.Script.LineEvent[tmpDataManager.readInt()];
                for (int tmpLineCount = 0; tmpLineCount < tmpBundleEvent.m_Array_Line.Length; tmpLineCount++)
                {
                    Data.Script.LineEvent tmpLineEvent = tmpBundleEvent.m_Array_Line[tmpLineCount] = new Data.Script.LineEvent();

                    tmpLineEvent.iProbability = tmpDataManager.readInt();
                    tmpLineEvent.m_Delay = tmpDataManager.readFloat();
                    tmpLineEvent.m_InGameActive = tmpLineEvent.m_Active = tmpDataManager.readBoolean();

                    Data.Script.Value<Data.Script.InfoTarget> tmpTarget = tmpLineEvent.m_Target = new Data.Script.Target();
                    tmpTarget.info = ManagerData.m_Instance.Hash2InfoTarget(tmpDataManager.readInt());
                    Read_Field(ref tmpTarget, tmpDataManager);

                    Data.Script.Value<Data.Script.InfoAction> tmpAction = tmpLineEvent.m_Action = new Data.Script.Action();
                    tmpAction.info = ManagerData.m_Instance.Hash2InfoAction(tmpDataManager.readInt());
                    Read_Field(ref tmpAction, tmpDataManager);
                }
            }
        }

        /// <summary>
        /// Writes the script in the layout Read_Script expects. Bundles, lines, targets, actions
        /// and linker lists that are null become empty or new objects in the caller's script before
        /// being written.
        /// </summary>
        private void Write_Script(ref Data.Script result, DataManager tmpDataManager)
        {
            // The version is written first. Read_Script uses it to decide whether the per-bundle
            // active flag is present.
            tmpDataManager.Write(ManagerData.m_Instance.Data_Script_Version);

            if (result == null)
            {
                result = new Data.Script();
            }

            if (result.m_BundleConditionalList == null)
            {
                result.m_BundleConditionalList = new Data.Script.Bundle<Data.Script.LineConditional>[0];
            }
            tmpDataManager.Write(result.m_BundleConditionalList.Length);
            for (int tmpBundleCount = 0; tmpBundleCount < result.m_BundleConditionalList.Length; tmpBundleCount++)
            {
                Data.Script.Bundle<Data.Script.LineConditional> tmpBundleConditional = null;
                if (result.m_BundleConditionalList[tmpBundleCount] == null)
                {
                    tmpBundleConditional = result.m_BundleConditionalList[tmpBundleCount] = new Data.Script.Bundle<Data.Script.LineConditional>();
                }
                else
                {
                    tmpBundleConditional = result.m_BundleConditionalList[tmpBundleCount];
                }
                // Writes the active flag only while the current script version is below 5, keeping
                // the written layout consistent with the version header above.
                if (ManagerData.m_Instance.Data_Script_Version < 5)
                {
                    tmpDataManager.Write(tmpBundleConditional.bActive);// D3 버전은 사용하지 않음.
                }
                tmpDataManager.Write(tmpBundleConditional.eWrapMode.ToString());
                tmpDataManager.Write(tmpBundleConditional.eCheckMode.ToString());

                if (tmpBundleConditional.m_Array_Line == null)
                {
                    tmpBundleConditional.m_Array_Line = new Data.Script.LineConditional[0];
                }
                tmpDataManager.Write(tmpBundleConditional.m_Array_Line.Length);
                for (int tmpLine = 0; tmpLine < tmpBundleConditional.m_Array_Line.Length; tmpLine++)
                {
                    Data.Script.LineConditional tmpLineConditional = null;
                    if (tmpBundleConditional.m_Array_Line[tmpLine] == null)
                    {
                        tmpLineConditional = tmpBundleConditional.m_Array_Line[tmpLine] = new Data.Script.LineConditional();
                    }
                    else
                    {
                        tmpLineConditional = tmpBundleConditional.m_Array_Line[tmpLine];
                    }

                    tmpDataManager.Write(tmpLineConditional.iProbability);
                    tmpDataManager.Write(tmpLineConditional.m_Delay);
                    tmpDataManager.Write(tmpLineConditional.m_Active);

                    Data.Script.Value<Data.Script.InfoTarget> tmpTarget = null;
                    if (tmpLineConditional.m_Target == null)
                    {
                        tmpTarget = tmpLineConditional.m_Target = new Data.Script.Target();
                    }
                    else
                    {
                        tmpTarget = tmpLineConditional.m_Target;
                    }
                    // The info hash is written before Write_Field, matching the reader, which
                    // resolves the info from the hash before reading the fields.
                    tmpDataManager.Write(tmpTarget.info.iInfoHash);
                    Write_Field(ref tmpTarget, tmpDataManager);

                    Data.Script.Value<Data.Script.InfoAction> tmpAction = null;
                    if (tmpLineConditional.m_Action == null)
                    {
                        tmpAction = tmpLineConditional.m_Action = new Data.Script.Action();
                    }
                    else
                    {
                        tmpAction = tmpLineConditional.m_Action;
                    }
                    tmpDataManager.Write(tmpAction.info.iInfoHash);
                    Write_Field(ref tmpAction, tmpDataManager);

                    // A null linker list is written as a count of 0 and stored back as an empty
                    // array.
                    if (tmpLineConditional.m_iEventLinkerList == null)
                    {
                        tmpLineConditional.m_iEventLinkerList = new int[0];
                    }
                    tmpDataManager.Write(tmpLineConditional.m_iEventLinkerList.Length);
                    for (int tmpIndex = 0; tmpIndex < tmpLineConditional.m_iEventLinkerList.Length; tmpIndex++)
                    {
                        tmpDataManager.Write(tmpLineConditional.m_iEventLinkerList[tmpIndex]);
                    }
                }
            }

            if (result.m_BundleEventList == null)
            {
                result.m_BundleEventList = new Data.Script.Bundle<Data.Script.LineEvent>[0];
            }
            tmpDataManager.Write(result.m_BundleEventList.Length);
            for (int tmpBundleCount = 0; tmpBundleCount < result.m_BundleEventList.Length; tmpBundleCount++)
            {
                Data.Script.Bundle<Data.Script.LineEvent> tmpBundleEvent = null;
                if (result.m_BundleEventList[tmpBundleCount] == null)
                {
                    tmpBundleEvent = result.m_BundleEventList[tmpBundleCount] = new Data.Script.Bundle<Data.Script.LineEvent>();
                }
                else
                {
                    tmpBundleEvent = result.m_BundleEventList[tmpBundleCount];
                }
                if (ManagerData.m_Instance.Data_Script_Version < 5)
                {
                    tmpDataManager.Write(tmpBundleEvent.bActive);// D3 버전은 사용하지 않음.
                }
                tmpDataManager.Write(tmpBundleEvent.eWrapMode.ToString());
                tmpDataManager.Write(tmpBundleEvent.eCheckMode.ToString());

                if (tmpBundleEvent.m_Array_Line == null)
                {
                    tmpBundleEvent.m_Array_Line = new Data.Script.LineEvent[0];
                }
                tmpDataManager.Write(tmpBundleEvent.m_Array_Line.Length);
                for (int tmpLine = 0; tmpLine < tmpBundleEvent.m_Array_Line.Length; tmpLine++)
                {
                    Data.Script.LineEvent tmpLineEvent = null;
                    if (tmpBundleEvent.m_Array_Line[tmpLine] == null)
                    {
                        tmpLineEvent = tmpBundleEvent.m_Array_Line[tmpLine] = new Data.Script.LineEvent();
                    }
                    else
                    {
                        tmpLineEvent = tmpBundleEvent.m_Array_Line[tmpLine];
                    }

                    tmpDataManager.Write(tmpLineEvent.iProbability);
                    tmpDataManager.Write(tmpLineEvent.m_Delay);
                    tmpDataManager.Write(tmpLineEvent.m_Active);

                    Data.Script.Value<Data.Script.InfoTarget> tmpTarget = null;
                    if (tmpLineEvent.m_Target == null)
                    {
                        tmpTarget = tmpLineEvent.m_Target = new Data.Script.Target();
                    }
                    else
                    {
                        tmpTarget = tmpLineEvent.m_Target;
                    }
                    tmpDataManager.Write(tmpTarget.info.iInfoHash);
                    Write_Field(ref tmpTarget, tmpDataManager);

                    Data.Script.Value<Data.Script.InfoAction> tmpAction = null;
                    if (tmpLineEvent.m_Action == null)
                    {
                        tmpAction = tmpLineEvent.m_Action = new Data.Script.Action();
                    }
                    else
                    {
                        tmpAction = tmpLineEvent.m_Action;
                    }
                    tmpDataManager.Write(tmpAction.info.iInfoHash);
                    Write_Field(ref tmpAction, tmpDataManager);
                }
            }
        }

        /// <summary>
        /// Reads the field values of a target or action. The loop walks the value's own
        /// m_InfoFieldList, so the info assigned before the call decides how many values are read
        /// and their types.
        /// </summary>
        private void Read_Field<T>(ref Data.Script.Value<T> tmpValue, DataManager tmpDataManager)
        {
            // The stored field count is read only to advance the stream. It is never compared with
            // the current field list, so the file and the info table must agree.
            int tmpValueLength = tmpDataManager.readInt();
            for (int tmpIndex = 0; tmpIndex < tmpValue.m_InfoFieldList.Length; tmpIndex++)
            {
                // A field type outside Int, Float, String and Color reads nothing, so both sides
                // must use the same set of types.
                switch (tmpValue.m_InfoFieldList[tmpIndex].m_InfoFieldType.eInfoEnum)
                {
                    case FieldType.Int:
                        tmpValue[tmpIndex] = tmpDataManager.readInt();
                        break;

                    case FieldType.Float:
                        tmpValue[tmpIndex] = tmpDataManager.readFloat();
                        break;

                    case FieldType.String:
                        tmpValue[tmpIndex] = tmpDataManager.readString();
                        break;

                    case FieldType.Color:
                        // Colors are stored as hex strings and converted to a color through
                        // Util.HexColor2RGBA before being stored in the value.
                        tmpValue[tmpIndex] = Util.m_Instance.HexColor2RGBA(tmpDataManager.readString());
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the field count, then one value per field in the type its field info declares.
        /// Every value that does not fit its type is first replaced in the value's dictionary by a
        /// default, so memory matches what was written.
        /// </summary>
        private void Write_Field<T>(ref Data.Script.Value<T> tmpValue, DataManager tmpDataManager)
        {
            // Without a field list, only a count of 0 is written and no values follow.
            if (tmpValue.m_InfoFieldList == null)
            {
                tmpValue.m_InfoFieldList = new Data.Common.InfoField[0];
            }
            tmpDataManager.Write(tmpValue.m_InfoFieldList.Length);
            for (int tmpIndex = 0; tmpIndex < tmpValue.m_InfoFieldList.Length; tmpIndex++)
            {
                Data.Common.InfoField tmpInfoField = null;
                if (tmpValue.m_InfoFieldList[tmpIndex] == null)
                {
                    tmpInfoField = tmpValue.m_InfoFieldList[tmpIndex] = new Data.Common.InfoField();
                }
                else
                {
                    tmpInfoField = tmpValue.m_InfoFieldList[tmpIndex];
                }
                // A null field entry is replaced by a new InfoField before its type is checked.
                switch (tmpInfoField.m_InfoFieldType.eInfoEnum)
                {
                    case FieldType.Int:
                        // A missing or wrongly typed Int value becomes 0. For example, a string
                        // "5" stored under an Int field is saved, and kept, as 0.
                        tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash] = (tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash] == null || ((tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash] is int) == false)) ? 0 : (int)tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash];
                        tmpDataManager.Write((int)tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash]);
                        break;

                    case FieldType.Float:
                        // Float fields fall back to 0.0f. The is check is strict, so an int stored
                        // under a Float field also becomes 0.0f.
                        tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash] = (tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash] == null || ((tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash] is float) == false)) ? 0.0f : (float)tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash];
                        tmpDataManager.Write((float)tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash]);
                        break;

                    case FieldType.String:
                        // String fields fall back to an empty string when the stored value is null
                        // or not a string.
                        tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash] = (tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash] == null || ((tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash] is string) == false)) ? "" : (string)tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash];
                        tmpDataManager.Write((string)tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash]);
                        break;

                    case FieldType.Color:
                        // Color fields fall back to opaque white (255, 255, 255, 255) and are then
                        // written as a hex string through Util.RGBA2HexColor.
                        tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash] = (tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash] == null || ((tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash] is Color32) == false)) ? new Color32(255, 255, 255, 255) : (Color32)tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash];
                        tmpDataManager.Write(Util.m_Instance.RGBA2HexColor((Color32)tmpValue.m_oValueDictionary[tmpInfoField.iInfoHash]));
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the script action table from "Data/Script/_InfoActionList". Version 1 and version
        /// 2 files are both readable.
        /// </summary>
        public Data.Script.InfoAction[] LoadBinary_Script_InfoAction()
        {
            Data.Script.InfoAction[] result = null;

            DataManager tmpDataManager = new DataManager();
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.READ_BINARY, "Data/Script/_InfoActionList");
            switch (tmpOpenMode)
            {
                case OPENMODE.READ_BINARY:
                    Read_Script_InfoAction(ref result, tmpDataManager);
                    break;
                case OPENMODE.WRITE_BINARY:
                    Write_Script_InfoAction(ref result, tmpDataManager);
                    break;
            }
            tmpDataManager.Close();

            return result;
        }

        /// <summary>
        /// Overwrites the action table file in the current Data_Script_InfoAction_Version layout.
        /// </summary>
        public void SaveBinary_Script_InfoAction(ref Data.Script.InfoAction[] result)
        {
            DataManager tmpDataManager = new DataManager();

            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.WRITE_BINARY, "Data/Script/_InfoActionList");
            if (tmpOpenMode == OPENMODE.WRITE_BINARY)
            {
                Write_Script_InfoAction(ref result, tmpDataManager);
            }

            tmpDataManager.Close();
        }

        /// <summary>
        /// Version 2 adds a quest flag at the end of each entry. Any other version leaves result as
        /// passed in, which is null from the loader.
        /// </summary>
        private void Read_Script_InfoAction(ref Data.Script.InfoAction[] result, DataManager tmpDataManager)
        {
            int tmpScript_InfoAction_Version = tmpDataManager.readInt();
            switch (tmpScript_InfoAction_Version)
            {
                case 1:
                    Read_Script_InfoAction_1(ref result, tmpDataManager);

                    break;
                case 2:
                    Read_Script_InfoAction_2(ref result, tmpDataManager);

                    break;
            }
        }

        /// <summary>
        /// A null table is written as an empty one and handed back through ref. Versions other than
        /// 1 and 2 produce only the header.
        /// </summary>
        private void Write_Script_InfoAction(ref Data.Script.InfoAction[] result, DataManager tmpDataManager)
        {
            if (result == null)
            {
                result = new Data.Script.InfoAction[0];
            }

            tmpDataManager.Write(ManagerData.m_Instance.Data_Script_InfoAction_Version);
            switch (ManagerData.m_Instance.Data_Script_InfoAction_Version)
            {
                case 1:
                    Write_Script_InfoAction_1(ref result, tmpDataManager);

                    break;
                case 2:
                    Write_Script_InfoAction_2(ref result, tmpDataManager);

                    break;
            }
        }

        /// <summary>
        /// Each entry holds a name, a script division name, a list of field hashes resolved through
        /// ManagerData.Hash2InfoField, and a list of using hashes.
        /// </summary>
        private void Read_Script_InfoAction_1(ref Data.Script.InfoAction[] result, DataManager tmpDataManager)
        {
            result = new Data.Script.InfoAction[tmpDataManager.readInt()];
            for (int tmpCount = 0; tmpCount < result.Length; tmpCount++)
            {
                result[tmpCount] = new Data.Script.InfoAction();

                result[tmpCount].sInfoName = tmpDataManager.readString();
                result[tmpCount].m_eScriptDivision = Util.m_Instance.String2Enum<ScriptDivision>(tmpDataManager.readString());

                result[tmpCount].m_InfoFieldList = new Data.Common.InfoField[tmpDataManager.readInt()];
                for (int x = 0; x < result[tmpCount].m_InfoFieldList.Length; x++)
                {
                    result[tmpCount].m_InfoFieldList[x] = ManagerData.m_Instance.Hash2InfoField(tmpDataManager.readInt());
                }

                result[tmpCount].m_UsingHashList = new int[tmpDataManager.readInt()];
                for (int x = 0; x < result[tmpCount].m_UsingHashList.Length; x++)
                {
                    result[tmpCount].m_UsingHashList[x] = tmpDataManager.readInt();
                }

                // Guarantees that the using list contains the hash of "None", placed first. A list
                // of [A, B] becomes [None, A, B], and an empty list becomes [None].
                if (Util.m_Instance.Array_Contains(result[tmpCount].m_UsingHashList, "None".ToInfoHash()) == false)
                {
                    if (result[tmpCount].m_UsingHashList.Length > 0)
                    {
                        Util.m_Instance.Array_Insert<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash(), 0);
                    }
                    else
                    {
                        Util.m_Instance.Array_Add<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash());
                    }
                }
            }
        }

        /// <summary>
        /// Writes the version 1 action layout. Fields are stored by hash, and the using list gets
        /// the same "None" guarantee, applied to the caller's array before writing.
        /// </summary>
        private void Write_Script_InfoAction_1(ref Data.Script.InfoAction[] result, DataManager tmpDataManager)
        {
            tmpDataManager.Write(result.Length);
            for (int tmpCount = 0; tmpCount < result.Length; tmpCount++)
            {
                tmpDataManager.Write(result[tmpCount].sInfoName);
                tmpDataManager.Write(result[tmpCount].m_eScriptDivision.ToString());

                // m_InfoFieldList and m_UsingHashList are read without null checks, so every entry
                // needs both arrays.
                tmpDataManager.Write(result[tmpCount].m_InfoFieldList.Length);
                for (int x = 0; x < result[tmpCount].m_InfoFieldList.Length; x++)
                {
                    tmpDataManager.Write(result[tmpCount].m_InfoFieldList[x].iInfoHash);
                }

                if (Util.m_Instance.Array_Contains(result[tmpCount].m_UsingHashList, "None".ToInfoHash()) == false)
                {
                    if (result[tmpCount].m_UsingHashList.Length > 0)
                    {
                        Util.m_Instance.Array_Insert<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash(), 0);
                    }
                    else
                    {
                        Util.m_Instance.Array_Add<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash());
                    }
                }

                tmpDataManager.Write(result[tmpCount].m_UsingHashList.Length);
                for (int x = 0; x < result[tmpCount].m_UsingHashList.Length; x++)
                {
                    tmpDataManager.Write(result[tmpCount].m_UsingHashList[x]);
                }
            }
        }

        /// <summary>
        /// The same layout as version 1, followed by one extra bool per entry for the quest flag.
        /// </summary>
        private void Read_Script_InfoAction_2(ref Data.Script.InfoAction[] result, DataManager tmpDataManager)
        {
            result = new Data.Script.InfoAction[tmpDataManager.readInt()];
            for (int tmpCount = 0; tmpCount < result.Length; tmpCount++)
            {
                result[tmpCount] = new Data.Script.InfoAction();

                result[tmpCount].sInfoName = tmpDataManager.readString();
                result[tmpCount].m_eScriptDivision = Util.m_Instance.String2Enum<ScriptDivision>(tmpDataManager.readString());

                result[tmpCount].m_InfoFieldList = new Data.Common.InfoField[tmpDataManager.readInt()];
                for (int x = 0; x < result[tmpCount].m_InfoFieldList.Length; x++)
                {
                    result[tmpCount].m_InfoFieldList[x] = ManagerData.m_Instance.Hash2InfoField(tmpDataManager.readInt());
                }

                result[tmpCount].m_UsingHashList = new int[tmpDataManager.readInt()];
                for (int x = 0; x < result[tmpCount].m_UsingHashList.Length; x++)
                {
                    result[tmpCount].m_UsingHashList[x] = tmpDataManager.readInt();
                }

                if (Util.m_Instance.Array_Contains(result[tmpCount].m_UsingHashList, "None".ToInfoHash()) == false)
                {
                    if (result[tmpCount].m_UsingHashList.Length > 0)
                    {
                        Util.m_Instance.Array_Insert<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash(), 0);
                    }
                    else
                    {
                        Util.m_Instance.Array_Add<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash());
                    }
                }

                // The quest flag is the last item of each entry, read after the using hash list
                // has been adjusted.
                result[tmpCount].m_Quest = tmpDataManager.readBoolean();
            }
        }

        /// <summary>
        /// Writes the version 2 action layout, which adds the quest flag after the using hash list.
        /// </summary>
        private void Write_Script_InfoAction_2(ref Data.Script.InfoAction[] result, DataManager tmpDataManager)
        {
            tmpDataManager.Write(result.Length);
            for (int tmpCount = 0; tmpCount < result.Length; tmpCount++)
            {
                tmpDataManager.Write(result[tmpCount].sInfoName);
                tmpDataManager.Write(result[tmpCount].m_eScriptDivision.ToString());

                tmpDataManager.Write(result[tmpCount].m_InfoFieldList.Length);
                for (int x = 0; x < result[tmpCount].m_InfoFieldList.Length; x++)
                {
                    tmpDataManager.Write(result[tmpCount].m_InfoFieldList[x].iInfoHash);
                }

                if (Util.m_Instance.Array_Contains(result[tmpCount].m_UsingHashList, "None".ToInfoHash()) == false)
                {
                    if (result[tmpCount].m_UsingHashList.Length > 0)
                    {
                        Util.m_Instance.Array_Insert<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash(), 0);
                    }
                    else
                    {
                        Util.m_Instance.Array_Add<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash());
                    }
                }

                tmpDataManager.Write(result[tmpCount].m_UsingHashList.Length);
                for (int x = 0; x < result[tmpCount].m_UsingHashList.Length; x++)
                {
                    tmpDataManager.Write(result[tmpCount].m_UsingHashList[x]);
                }

                tmpDataManager.Write(result[tmpCount].m_Quest);
            }
        }

        /// <summary>
        /// Loads the script target table from "Data/Script/_InfoTargetList". The format matches the
        /// action table without the script division.
        /// </summary>
        public Data.Script.InfoTarget[] LoadBinary_Script_InfoTarget()
        {
            Data.Script.InfoTarget[] result = null;

            DataManager tmpDataManager = new DataManager();
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.READ_BINARY, "Data/Script/_InfoTargetList");
            switch (tmpOpenMode)
            {
                case OPENMODE.READ_BINARY:
                    Read_Script_InfoTarget(ref result, tmpDataManager);
                    break;
                case OPENMODE.WRITE_BINARY:
                    Write_Script_InfoTarget(ref result, tmpDataManager);
                    break;
            }
            tmpDataManager.Close();

            return result;
        }

        /// <summary>
        /// Overwrites the target table file in the current Data_Script_InfoTarget_Version layout.
        /// </summary>
        public void SaveBinary_Script_InfoTarget(ref Data.Script.InfoTarget[] result)
        {
            DataManager tmpDataManager = new DataManager();
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.WRITE_BINARY, "Data/Script/_InfoTargetList");
            if (tmpOpenMode == OPENMODE.WRITE_BINARY)
            {
                Write_Script_InfoTarget(ref result, tmpDataManager);
            }
            tmpDataManager.Close();
        }

        /// <summary>
        /// Versions 1 and 2 are read; version 2 appends the quest flag. Other versions leave result
        /// unchanged.
        /// </summary>
        private void Read_Script_InfoTarget(ref Data.Script.InfoTarget[] result, DataManager tmpDataManager)
        {
            int tmpScript_InfoTarget_Version = tmpDataManager.readInt();
            switch (tmpScript_InfoTarget_Version)
            {
                case 1:
                    Read_Script_InfoTarget_1(ref result, tmpDataManager);
                    break;
                case 2:
                    Read_Script_InfoTarget_2(ref result, tmpDataManager);

                    break;
            }
        }

        /// <summary>
        /// A null table is written as an empty one. The header always carries the current target
        /// version, even when no layout branch matches it.
        /// </summary>
        private void Write_Script_InfoTarget(ref Data.Script.InfoTarget[] result, DataManager tmpDataManager)
        {
            if (result == null)
            {
                result = new Data.Script.InfoTarget[0];
            }

            tmpDataManager.Write(ManagerData.m_Instance.Data_Script_InfoTarget_Version);
            switch (ManagerData.m_Instance.Data_Script_InfoTarget_Version)
            {
                case 1:
                    Write_Script_InfoTarget_1(ref result, tmpDataManager);
                    break;
                case 2:
                    Write_Script_InfoTarget_2(ref result, tmpDataManager);

                    break;
            }
        }

        /// <summary>
        /// Each target entry holds a name, field hashes resolved through Hash2InfoField, and the
        /// using hash list, which is forced to start with the "None" hash.
        /// </summary>
        private void Read_Script_InfoTarget_1(ref Data.Script.InfoTarget[] result, DataManager tmpDataManager)
        {
            result = new Data.Script.InfoTarget[tmpDataManager.readInt()];
            for (int tmpCount = 0; tmpCount < result.Length; tmpCount++)
            {
                result[tmpCount] = new Data.Script.InfoTarget();
                result[tmpCount].sInfoName = tmpDataManager.readString();
                result[tmpCount].m_InfoFieldList = new Data.Common.InfoField[tmpDataManager.readInt()];
                for (int x = 0; x < result[tmpCount].m_InfoFieldList.Length; x++)
                {
                    result[tmpCount].m_InfoFieldList[x] = ManagerData.m_Instance.Hash2InfoField(tmpDataManager.readInt());
                }

                result[tmpCount].m_UsingHashList = new int[tmpDataManager.readInt()];
                for (int x = 0; x < result[tmpCount].m_UsingHashList.Length; x++)
                {
                    result[tmpCount].m_UsingHashList[x] = tmpDataManager.readInt();
                }

                if (Util.m_Instance.Array_Contains(result[tmpCount].m_UsingHashList, "None".ToInfoHash()) == false)
                {
                    if (result[tmpCount].m_UsingHashList.Length > 0)
                    {
                        Util.m_Instance.Array_Insert<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash(), 0);
                    }
                    else
                    {
                        Util.m_Instance.Array_Add<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash());
                    }
                }
            }
        }

        /// <summary>
        /// Writes the version 1 target layout: name, field hash count and hashes, then the using
        /// list with "None" ensured first.
        /// </summary>
        private void Write_Script_InfoTarget_1(ref Data.Script.InfoTarget[] result, DataManager tmpDataManager)
        {
            tmpDataManager.Write(result.Length);
            for (int tmpCount = 0; tmpCount < result.Length; tmpCount++)
            {
                tmpDataManager.Write(result[tmpCount].sInfoName);
                tmpDataManager.Write(result[tmpCount].m_InfoFieldList.Length);
                for (int x = 0; x < result[tmpCount].m_InfoFieldList.Length; x++)
                {
                    tmpDataManager.Write(result[tmpCount].m_InfoFieldList[x].iInfoHash);
                }

                if (Util.m_Instance.Array_Contains(result[tmpCount].m_UsingHashList, "None".ToInfoHash()) == false)
                {
                    if (result[tmpCount].m_UsingHashList.Length > 0)
                    {
                        Util.m_Instance.Array_Insert<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash(), 0);
                    }
                    else
                    {
                        Util.m_Instance.Array_Add<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash());
                    }
                }

                tmpDataManager.Write(result[tmpCount].m_UsingHashList.Length);
                for (int x = 0; x < result[tmpCount].m_UsingHashList.Length; x++)
                {
                    tmpDataManager.Write(result[tmpCount].m_UsingHashList[x]);
                }
            }
        }

        /// <summary>
        /// The same as version 1, with a quest flag read at the end of each entry.
        /// </summary>
        private void Read_Script_InfoTarget_2(ref Data.Script.InfoTarget[] result, DataManager tmpDataManager)
        {
            result = new Data.Script.InfoTarget[tmpDataManager.readInt()];
            for (int tmpCount = 0; tmpCount < result.Length; tmpCount++)
            {
                result[tmpCount] = new Data.Script.InfoTarget();
                result[tmpCount].sInfoName = tmpDataManager.readString();
                result[tmpCount].m_InfoFieldList = new Data.Common.InfoField[tmpDataManager.readInt()];
                for (int x = 0; x < result[tmpCount].m_InfoFieldList.Length; x++)
                {
                    result[tmpCount].m_InfoFieldList[x] = ManagerData.m_Instance.Hash2InfoField(tmpDataManager.readInt());
                }

                result[tmpCount].m_UsingHashList = new int[tmpDataManager.readInt()];
                for (int x = 0; x < result[tmpCount].m_UsingHashList.Length; x++)
                {
                    result[tmpCount].m_UsingHashList[x] = tmpDataManager.readInt();
                }

                if (Util.m_Instance.Array_Contains(result[tmpCount].m_UsingHashList, "None".ToInfoHash()) == false)
                {
                    if (result[tmpCount].m_UsingHashList.Length > 0)
                    {
                        Util.m_Instance.Array_Insert<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash(), 0);
                    }
                    else
                    {
                        Util.m_Instance.Array_Add<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash());
                    }
                }

                result[tmpCount].m_Quest = tmpDataManager.readBoolean();
            }
        }

        /// <summary>
        /// Writes the version 2 target layout, ending each entry with the quest flag.
        /// </summary>
        private void Write_Script_InfoTarget_2(ref Data.Script.InfoTarget[] result, DataManager tmpDataManager)
        {
            tmpDataManager.Write(result.Length);
            for (int tmpCount = 0; tmpCount < result.Length; tmpCount++)
            {
                tmpDataManager.Write(result[tmpCount].sInfoName);
                tmpDataManager.Write(result[tmpCount].m_InfoFieldList.Length);
                for (int x = 0; x < result[tmpCount].m_InfoFieldList.Length; x++)
                {
                    tmpDataManager.Write(result[tmpCount].m_InfoFieldList[x].iInfoHash);
                }

                if (Util.m_Instance.Array_Contains(result[tmpCount].m_UsingHashList, "None".ToInfoHash()) == false)
                {
                    if (result[tmpCount].m_UsingHashList.Length > 0)
                    {
                        Util.m_Instance.Array_Insert<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash(), 0);
                    }
                    else
                    {
                        Util.m_Instance.Array_Add<int>(ref result[tmpCount].m_UsingHashList, "None".ToInfoHash());
                    }
                }

                tmpDataManager.Write(result[tmpCount].m_UsingHashList.Length);
                for (int x = 0; x < result[tmpCount].m_UsingHashList.Length; x++)
                {
                    tmpDataManager.Write(result[tmpCount].m_UsingHashList[x]);
                }

                tmpDataManager.Write(result[tmpCount].m_Quest);
            }
        }

        /// <summary>
        /// Loads the resource state of a mapset from "Data/ResourcesState/Resource_&lt;mapset&gt;".
        /// It holds the tile, block and object settings shared by every stage of that mapset.
        /// </summary>
        public Data.SpaceState LoadBinary_SpaceState(Map_Mapset mapset_enum)
        {
            Data.SpaceState result = null;

            DataManager tmpDataManager = new DataManager();
            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.READ_BINARY, "Data/ResourcesState/Resource_" + mapset_enum);
            switch (tmpOpenMode)
            {
                case OPENMODE.READ_BINARY:
                    Read_SpaceState(ref result, tmpDataManager);
                    break;
                case OPENMODE.WRITE_BINARY:
                    Write_SpaceState(ref result, tmpDataManager);
                    break;
            }
            tmpDataManager.Close();
            return result;
        }

        /// <summary>
        /// Overwrites the resource state file of a mapset. Entries with duplicate IDs are collapsed
        /// by the writer.
        /// </summary>
        public void SaveBinary_SpaceState(ref Data.SpaceState result, Map_Mapset mapset_enum)
        {
            DataManager tmpDataManager = new DataManager();

            OPENMODE tmpOpenMode = tmpDataManager.Open(OPENMODE.WRITE_BINARY, "Data/ResourcesState/Resource_" + mapset_enum);
            if (tmpOpenMode == OPENMODE.WRITE_BINARY)
            {
                Write_SpaceState(ref result, tmpDataManager);
            }
            tmpDataManager.Close();
        }

        /// <summary>
        /// Only version 1 is parsed, and other versions return null. Tiles store ID, unique flag
        /// and collider; blocks and objects also store a push flag before the collider.
        /// </summary>
        private void Read_SpaceState(ref Data.SpaceState result, DataManager tmpDataManager)
        {
            int tmpResourcesState_Version = tmpDataManager.readInt();
            switch (tmpResourcesState_Version)
            {
                case 1:
                    result = new Data.SpaceState();
                    result.m_Array_Tile = new Data.SpaceState.Tile[tmpDataManager.readInt()];
                    for (int tmpCount = 0; tmpCount < result.m_Array_Tile.Length; tmpCount++)
                    {
                        // The ID string is passed to the constructor, so it is the first value of
                        // each entry.
                        result.m_Array_Tile[tmpCount] = new Data.SpaceState.Tile(tmpDataManager.readString());
                        result.m_Array_Tile[tmpCount].m_bUnique = tmpDataManager.readBoolean();
                        // Colliders are stored by name. Enum.Parse throws if a name is not a
                        // Resource_Collider member, so renaming a member breaks older files.
                        result.m_Array_Tile[tmpCount].m_eCollider = (Resource_Collider)Enum.Parse(typeof(Resource_Collider), tmpDataManager.readString());
                    }

                    result.m_Array_Block = new Data.SpaceState.Block[tmpDataManager.readInt()];
                    for (int tmpCount = 0; tmpCount < result.m_Array_Block.Length; tmpCount++)
                    {
                        result.m_Array_Block[tmpCount] = new Data.SpaceState.Block(tmpDataManager.readString());
                        result.m_Array_Block[tmpCount].m_bUnique = tmpDataManager.readBoolean();
                        result.m_Array_Block[tmpCount].m_bPush = tmpDataManager.readBoolean();
                        result.m_Array_Block[tmpCount].m_eCollider = (Resource_Collider)Enum.Parse(typeof(Resource_Collider), tmpDataManager.readString());
                    }

                    result.m_Array_Object = new Data.SpaceState.Object[tmpDataManager.readInt()];
                    for (int tmpCount = 0; tmpCount < result.m_Array_Object.Length; tmpCount++)
                    {
                        result.m_Array_Object[tmpCount] = new Data.SpaceState.Object(tmpDataManager.readString());
                        result.m_Array_Object[tmpCount].m_bUnique = tmpDataManager.readBoolean();
                        result.m_Array_Object[tmpCount].m_bPush = tmpDataManager.readBoolean();
                        result.m_Array_Object[tmpCount].m_eCollider = (Resource_Collider)Enum.Parse(typeof(Resource_Collider), tmpDataManager.readString());
                    }

                    break;
            }
        }

        /// <summary>
        /// Writes tiles, blocks and objects, each deduplicated by m_Id. The arrays in memory are
        /// left as they are; only the file loses duplicates.
        /// </summary>
        private void Write_SpaceState(ref Data.SpaceState result, DataManager tmpDataManager)
        {
            if (result == null)
            {
                result = new Data.SpaceState();
            }

            tmpDataManager.Write(ManagerData.m_Instance.Data_SpaceState_Version);

            if (result.m_Array_Tile == null)
            {
                result.m_Array_Tile = new Data.SpaceState.Tile[0];
            }
            // When an ID repeats, the later entry replaces the earlier one. Tiles with IDs a, b, a
            // write a count of 2, and a carries the third element's data.
            Dictionary<string, Data.SpaceState.Tile> tmpDictionaryTile = new Dictionary<string, Data.SpaceState.Tile>();
            for (int tmpCount = 0; tmpCount < result.m_Array_Tile.Length; tmpCount++)
            {
                if (tmpDictionaryTile.ContainsKey(result.m_Array_Tile[tmpCount].m_Id) == true)
                {
                    tmpDictionaryTile[result.m_Array_Tile[tmpCount].m_Id] = result.m_Array_Tile[tmpCount];
                }
                else
                {
                    tmpDictionaryTile.Add(result.m_Array_Tile[tmpCount].m_Id, result.m_Array_Tile[tmpCount]);
                }
            }
            // The count written is the dictionary size, not the array length, so it matches the
            // number of entries that follow. Their order follows the dictionary's enumeration.
            tmpDataManager.Write(tmpDictionaryTile.Count);
            foreach (Data.SpaceState.Tile item in tmpDictionaryTile.Values)
            {
                tmpDataManager.Write(item.m_Id);
                tmpDataManager.Write(item.m_bUnique);
                tmpDataManager.Write(item.m_eCollider.ToString());
            }

            if (result.m_Array_Block == null)
            {
                result.m_Array_Block = new Data.SpaceState.Block[0];
            }
            // Blocks are deduplicated the same way as tiles and add the push flag before the
            // collider name.
            Dictionary<string, Data.SpaceState.Block> tmpDictionaryBlock = new Dictionary<string, Data.SpaceState.Block>();
            for (int tmpCount = 0; tmpCount < result.m_Array_Block.Length; tmpCount++)
            {
                if (tmpDictionaryBlock.ContainsKey(result.m_Array_Block[tmpCount].m_Id) == true)
                {
                    tmpDictionaryBlock[result.m_Array_Block[tmpCount].m_Id] = result.m_Array_Block[tmpCount];
                }
                else
                {
                    tmpDictionaryBlock.Add(result.m_Array_Block[tmpCount].m_Id, result.m_Array_Block[tmpCount]);
                }
            }
            tmpDataManager.Write(tmpDictionaryBlock.Count);
            foreach (Data.SpaceState.Block item in tmpDictionaryBlock.Values)
            {
                tmpDataManager.Write(item.m_Id);
                tmpDataManager.Write(item.m_bUnique);
                tmpDataManager.Write(item.m_bPush);
                tmpDataManager.Write(item.m_eCollider.ToString());
            }

            if (result.m_Array_Object == null)
            {
                result.m_Array_Object = new Data.SpaceState.Object[0];
            }
            // Objects follow the block layout exactly: ID, unique flag, push flag, collider name.
            Dictionary<string, Data.SpaceState.Object> tmpDictionaryObject = new Dictionary<string, Data.SpaceState.Object>();
            for (int tmpCount = 0; tmpCount < result.m_Array_Object.Length; tmpCount++)
            {
                if (tmpDictionaryObject.ContainsKey(result.m_Array_Object[tmpCount].m_Id) == true)
                {
                    tmpDictionaryObject[result.m_Array_Object[tmpCount].m_Id] = result.m_Array_Object[tmpCount];
                }
                else
                {
                    tmpDictionaryObject.Add(result.m_Array_Object[tmpCount].m_Id, result.m_Array_Object[tmpCount]);
                }
            }
            tmpDataManager.Write(tmpDictionaryObject.Count);
            foreach (Data.SpaceState.Object item in tmpDictionaryObject.Values)
            {
                tmpDataManager.Write(item.m_Id);
                tmpDataManager.Write(item.m_bUnique);
                tmpDataManager.Write(item.m_bPush);
                tmpDataManager.Write(item.m_eCollider.ToString());
            }
        }

    }
}
