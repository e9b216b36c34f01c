/*
 * Routes gameplay events to quest processing and to a chain of script conditionals built from
 * ManagerData's script bundles; each event is a Script_Target, a Script_Action and an argument
 * list. Init first binds one reflected handler per target. It then flattens every conditional
 * bundle and event bundle into one RunCondtional array, whose slots are the register indices
 * computed while building it. Only the first entry of each conditional bundle is subscribed to
 * m_Conditional. SendConditional runs every subscribed entry: a matching entry unsubscribes
 * itself, subscribes its successor, and for each linked event line subscribes that line's
 * follow-up entry and starts a coroutine that calls the handler after a probability roll and a
 * delay. Counters in Array_Count report through the same path as Count events.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace GalvaTor
{
    /// <summary>
    /// A lazily created singleton. Every public report method ends in SendConditional, so the order
    /// in which callers report events is the order in which conditionals see them.
    /// </summary>
    public class ManagerScript
    {
        /// <summary>
        /// Backing field for m_Instance. Destroy sets it to null, so the next access builds a new
        /// instance with empty arrays that needs Init again.
        /// </summary>
        private static 	ManagerScript	_Instance;
                
        /// <summary>
        /// Indexed by (int)Script_Target. A slot stays null when the executing assembly has no type
        /// named "Event" plus that target's name.
        /// </summary>
        private RunEvent[]  m_Array_RunEvent;

        /// <summary>
        /// Slot positions equal the registerindex values computed in InitRunCondtional. This holds
        /// because AddRunCondtionalArray fills slots in call order starting from m_iIndex 0, and
        /// the build loops add entries in the same order in which they advance listcount.
        /// </summary>
        private RunCondtional[]    m_Array_RunCondtional;


        /// <summary>
        /// Every event line whose action is Spawn, in bundle order and then line order. The array
        /// is sized exactly by Init_Event_Spawn, and it is empty when no line spawns.
        /// </summary>
        public Data.Script.LineEvent[]    m_Array_Spawn;

        /// <summary>
        /// The number of RunCondtional entries stored so far, which is also the next free slot.
        /// </summary>
        private int    m_iIndex;

        /// <summary>
        /// The starting length of m_Array_RunCondtional. AddRunCondtionalArray doubles it each time
        /// the array fills.
        /// </summary>
        private int    m_iCapacity = 8;


        /// <summary>
        /// Holds one delegate for each currently listening RunCondtional. Adding the same slot
        /// twice makes it run twice per event.
        /// </summary>
        private event Conditional m_Conditional;


        /// <summary>
        /// Creates the instance on first read. There is no locking, so the first access is expected
        /// to come from one thread.
        /// </summary>
        public static ManagerScript m_Instance {
            get {
                if (_Instance == null) {
                    _Instance = new ManagerScript();
                }

                return _Instance;
            }
        }



        #region Game
        /// <summary>
        /// Game events carry an empty argument array, so a matching conditional is decided by its
        /// target, its action and whatever fields Check reads before the arguments run out.
        /// </summary>
        public void Game_Init() {
            SendConditional(Script_Target.Game, Script_Action.Init);
        }

        public void Game_Start() {
            SendConditional(Script_Target.Game, Script_Action.Start);
        }

        public void Game_End() {
            SendConditional(Script_Target.Game, Script_Action.End);
        }

        public void Game_Win()
        {
            SendConditional(Script_Target.Game, Script_Action.Win);
        }

        public void Game_Lose()
        {
            SendConditional(Script_Target.Game, Script_Action.Lose);
        }

        public void Game_Draw()
        {
            SendConditional(Script_Target.Game, Script_Action.Draw);
        }

        public void Game_Clear()
        {
            SendConditional(Script_Target.Game, Script_Action.Clear);
        }

        public void Game_Fail()
        {
            SendConditional(Script_Target.Game, Script_Action.Fail);
        }
        #endregion

        #region User
        /// <summary>
        /// User events send id, index, X, Y with no group value. A conditional whose target fields
        /// are not the TargetID/TargetGroup/TargetIndex layout compares its fields to these
        /// arguments one by one, in this order.
        /// </summary>
        public void User_OnMoveComplete(int id, int index, int X, int Y) {
            SendConditional(Script_Target.User, Script_Action.Move, id, index, X, Y);
        }

        public void User_OnEnterPosition(int id, int index, int X, int Y) {
            SendConditional(Script_Target.User, Script_Action.EnterPosition, id, index, X, Y);
        }

        public void User_OnExitPosition(int id, int index, int X, int Y) {
            SendConditional(Script_Target.User, Script_Action.ExitPosition, id, index, X, Y);
        }

        public void User_OnSpeechComplete(int id, int index, int textID) {
            SendConditional(Script_Target.User, Script_Action.Speech, id, index, textID);
        }

        public void User_OnTeleportComplete(int id, int index, int X, int Y) {
            SendConditional(Script_Target.User, Script_Action.Teleport, id, index, X, Y);
        }

        /// <summary>
        /// The bool becomes the int value of ControlState.ON or ControlState.OFF, so Check compares
        /// integers. For example, true sends id, index, (int)ControlState.ON.
        /// </summary>
        public void User_Control(int id, int index, bool value) {
            SendConditional(Script_Target.User, Script_Action.Control, id, index, (value == true ? (int)ControlState.ON : (int)ControlState.OFF));
        }

        public void User_OnEmoticonComplete(int id, int index, int emoticonID) {
            SendConditional(Script_Target.User, Script_Action.Emoticon, id, index, emoticonID);
        }

        public void User_OnDieComplete(int id, int index) {
            SendConditional(Script_Target.User, Script_Action.Die, id, index);
        }

        /// <summary>
        /// The three revive reports share Script_Action.Revive and differ only in the third
        /// argument, a ReviveType value. A conditional can tell them apart only through an action
        /// field that reads that argument.
        /// </summary>
        public void User_ReviveFailPopup(int id, int index)
        {
            SendConditional(Script_Target.User, Script_Action.Revive, id, index, (int)ReviveType.FailPopup);
        }
        public void User_ReviveTicket(int id, int index)
        {
            SendConditional(Script_Target.User, Script_Action.Revive, id, index, (int)ReviveType.Ticket);
        }
        public void User_RevivePet(int id, int index)
        {
            SendConditional(Script_Target.User, Script_Action.Revive, id, index, (int)ReviveType.Pet);
        }
        #endregion

        #region NPC
        /// <summary>
        /// NPC and the other grouped targets send id, group, index before any coordinates. This
        /// matches the three-value layout in Check, where a target field of 0 matches any value.
        /// </summary>
        public void NPC_OnSpawn(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.NPC, Script_Action.Spawn, id, group, index, X, Y);
        }

        public void NPC_OnMoveComplete(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.NPC, Script_Action.Move, id, group, index, X, Y);
        }

        public void NPC_OnEnterPosition(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.NPC, Script_Action.EnterPosition, id, group, index, X, Y);
        }

        public void NPC_OnExitPosition(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.NPC, Script_Action.ExitPosition, id, group, index, X, Y);
        }

        public void NPC_OnSpeechComplete(int id, int group, int index, int textID) {
            SendConditional(Script_Target.NPC, Script_Action.Speech, id, group, index, textID);
        }

        public void NPC_OnTeleportComplete(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.NPC, Script_Action.Teleport, id, group, index, X, Y);
        }

        public void NPC_OnEmoticonComplete(int id, int group, int index, int emoticonID) {
            SendConditional(Script_Target.NPC, Script_Action.Emoticon, id, group, index, emoticonID);
        }

        public void NPC_OnActionComplete(int id, int group, int index)
        {
            SendConditional(Script_Target.NPC, Script_Action.Action, id, group, index);
        }
        #endregion

        #region Monster
        /// <summary>
        /// Same argument order as the NPC reports. Only the Script_Target differs, so conditionals
        /// for monsters must name Script_Target.Monster.
        /// </summary>
        public void Monster_OnSpawn(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Monster, Script_Action.Spawn, id, group, index, X, Y);
        }

        public void Monster_OnMoveComplete(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Monster, Script_Action.Move, id, group, index, X, Y);
        }

        public void Monster_OnEnterPosition(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Monster, Script_Action.EnterPosition, id, group, index, X, Y);
        }

        public void Monster_OnExitPosition(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Monster, Script_Action.ExitPosition, id, group, index, X, Y);
        }

        public void Monster_OnSpeechComplete(int id, int group, int index, int textID)
        {
            SendConditional(Script_Target.Monster, Script_Action.Speech, id, group, index, textID);
        }

        public void Monster_OnTeleportComplete(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Monster, Script_Action.Teleport, id, group, index, X, Y);
        }

        public void Monster_OnEmoticonComplete(int id, int group, int index, int emoticonID)
        {
            SendConditional(Script_Target.Monster, Script_Action.Emoticon, id, group, index, emoticonID);
        }

        public void Monster_OnDieComplete(int id, int group, int index)
        {
            SendConditional(Script_Target.Monster, Script_Action.Die, id, group, index);
        }

        public void Monster_OnActionComplete(int id, int group, int index)
        {
            SendConditional(Script_Target.Monster, Script_Action.Action, id, group, index);
        }
        #endregion

        #region Boss
        /// <summary>
        /// Boss reports follow the grouped layout. The pattern reports add a pattern index as the
        /// fourth argument.
        /// </summary>
        public void Boss_OnSpawn(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Boss, Script_Action.Spawn, id, group, index, X, Y);
        }

        public void Boss_OnMoveComplete(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Boss, Script_Action.Move, id, group, index, X, Y);
        }

        public void Boss_OnEnterPosition(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Boss, Script_Action.EnterPosition, id, group, index, X, Y);
        }

        public void Boss_OnExitPosition(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Boss, Script_Action.ExitPosition, id, group, index, X, Y);
        }

        public void Boss_OnSpeechComplete(int id, int group, int index, int textID)
        {
            SendConditional(Script_Target.Boss, Script_Action.Speech, id, group, index, textID);
        }

        public void Boss_OnTeleportComplete(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Boss, Script_Action.Teleport, id, group, index, X, Y);
        }

        public void Boss_OnEmoticonComplete(int id, int group, int index, int emoticonID)
        {
            SendConditional(Script_Target.Boss, Script_Action.Emoticon, id, group, index, emoticonID);
        }

        public void Boss_OnDieComplete(int id, int group, int index)
        {
            SendConditional(Script_Target.Boss, Script_Action.Die, id, group, index);
        }

        /// <summary>
        /// patternIndex follows id, group and index, so an action field placed here is compared
        /// against argument 3.
        /// </summary>
        public void Boss_OnPatternStartComplete(int id, int group, int index, int patternIndex)
        {
            SendConditional(Script_Target.Boss, Script_Action.Pattern_Start, id, group, index, patternIndex);
        }

        public void Boss_OnPatternEndComplete(int id, int group, int index, int patternIndex)
        {
            SendConditional(Script_Target.Boss, Script_Action.Pattern_End, id, group, index, patternIndex);
        }
        #endregion
        
        #region Block
        /// <summary>
        /// Block reports use the same grouped layout as NPC and Monster.
        /// </summary>
        public void Block_OnSpawn(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.Block, Script_Action.Spawn, id, group, index, X, Y);
        }

        public void Block_OnMoveComplete(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.Block, Script_Action.Move, id, group, index, X, Y);
        }

        public void Block_OnEnterPosition(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.Block, Script_Action.EnterPosition, id, group, index, X, Y);
        }

        public void Block_OnExitPosition(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.Block, Script_Action.ExitPosition, id, group, index, X, Y);
        }

        public void Block_OnSpeechComplete(int id, int group, int index, int textID) {
            SendConditional(Script_Target.Block, Script_Action.Speech, id, group, index, textID);
        }

        public void Block_OnTeleportComplete(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.Block, Script_Action.Teleport, id, group, index, X, Y);
        }

        public void Block_OnEmoticonComplete(int id, int group, int index, int emoticonID) {
            SendConditional(Script_Target.Block, Script_Action.Emoticon, id, group, index, emoticonID);
        }

        /// <summary>
        /// Reported as Script_Action.Brocken with only id, group and index, so no action field of a
        /// conditional has an argument to compare against.
        /// </summary>
        public void Block_OnBlockenComplete(int id, int group, int index) {
            SendConditional(Script_Target.Block, Script_Action.Brocken, id, group, index);
        }
        #endregion

        #region Object
        public void Object_OnSpawn(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.Object, Script_Action.Spawn, id, group, index, X, Y);
        }

        public void Object_OnMoveComplete(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.Object, Script_Action.Move, id, group, index, X, Y);
        }

        public void Object_OnEnterPosition(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.Object, Script_Action.EnterPosition, id, group, index, X, Y);
        }

        public void Object_OnExitPosition(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.Object, Script_Action.ExitPosition, id, group, index, X, Y);
        }

        public void Object_OnSpeechComplete(int id, int group, int index, int textID) {
            SendConditional(Script_Target.Object, Script_Action.Speech, id, group, index, textID);
        }

        public void Object_OnTeleportComplete(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.Object, Script_Action.Teleport, id, group, index, X, Y);
        }

        public void Object_OnEmoticonComplete(int id, int group, int index, int emoticonID) {
            SendConditional(Script_Target.Object, Script_Action.Emoticon, id, group, index, emoticonID);
        }

        public void Object_OnActionComplete(int id, int group, int index)
        {
            SendConditional(Script_Target.Object, Script_Action.Action, id, group, index);
        }

        public void Object_OnDieComplete(int id, int group, int index)
        {
            SendConditional(Script_Target.Object, Script_Action.Die, id, group, index);
        }

        public void Object_OnBlockenComplete(int id, int group, int index)
        {
            SendConditional(Script_Target.Object, Script_Action.Brocken, id, group, index);
        }
        #endregion

        #region Bubble
        /// <summary>
        /// Bubble reports are sent under Script_Target.Balloon. A conditional waiting for them has
        /// to use that target and not a Bubble one.
        /// </summary>
        public void Bubble_OnSpawn(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Balloon, Script_Action.Spawn, id, group, index, X, Y);
        }

        public void Bubble_OnMoveComplete(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Balloon, Script_Action.Move, id, group, index, X, Y);
        }

        public void Bubble_OnEnterPosition(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Balloon, Script_Action.EnterPosition, id, group, index, X, Y);
        }

        public void Bubble_OnExitPosition(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Balloon, Script_Action.ExitPosition, id, group, index, X, Y);
        }

        public void Bubble_OnSpeechComplete(int id, int group, int index, int textID)
        {
            SendConditional(Script_Target.Balloon, Script_Action.Speech, id, group, index, textID);
        }

        public void Bubble_OnTeleportComplete(int id, int group, int index, int X, int Y)
        {
            SendConditional(Script_Target.Balloon, Script_Action.Teleport, id, group, index, X, Y);
        }

        public void Bubble_OnEmoticonComplete(int id, int group, int index, int emoticonID)
        {
            SendConditional(Script_Target.Balloon, Script_Action.Emoticon, id, group, index, emoticonID);
        }
        #endregion

        #region Tile
        /// <summary>
        /// Tile reports include only spawn, action, die and emoticon.
        /// </summary>
        public void Tile_OnSpawn(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.Tile, Script_Action.Spawn, id, group, index, X, Y);
        }

        public void Tile_OnActionComplete(int id, int group, int index) {
            SendConditional(Script_Target.Tile, Script_Action.Action, id, group, index);
        }

        public void Tile_OnDieComplete(int id, int group, int index) {
            SendConditional(Script_Target.Tile, Script_Action.Die, id, group, index);
        }

        public void Tile_OnEmoticonComplete(int id, int group, int index, int emoticonID) {
            SendConditional(Script_Target.Tile, Script_Action.Emoticon, id, group, index, emoticonID);
        }
        #endregion

        #region Item
        public void Item_OnSpawn(int id, int group, int index, int X, int Y) {
            SendConditional(Script_Target.Item, Script_Action.Spawn, id, group, index, X, Y);
        }

        /// <summary>
        /// Taking an item is reported as Script_Action.Get.
        /// </summary>
        public void Item_OnTakenComplete(int id, int group, int index) {
            SendConditional(Script_Target.Item, Script_Action.Get, id, group, index);
        }

        /// <summary>
        /// The four coordinates follow id, group and index. After the three target values, action
        /// fields are compared with startX, startY, endX and endY in that order.
        /// </summary>
        public void Item_OnSprayComplete(int id, int group, int index, int startX, int startY, int endX, int endY) {
            SendConditional(Script_Target.Item, Script_Action.Spray, id, group, index, startX, startY, endX, endY);
        }

        public void Item_OnDieComplete(int id, int group, int index) {
            SendConditional(Script_Target.Item, Script_Action.Die, id, group, index);
        }
        #endregion

        #region Script
        /// <summary>
        /// The arguments are the type tag set in Init_Condtional_Script_End (1 for
        /// conditional-bundle lines, 2 for event-bundle lines), the bundle index and the line
        /// index. Check and RunEvent.Implement call this while another SendConditional may still be
        /// running, so the broadcast is nested.
        /// </summary>
        public void Script_End(int type, int bundle, int index) {
            SendConditional(Script_Target.Script, Script_Action.End, type, bundle, index);
        }

        /// <summary>
        /// On, Off and Delay use the same type, bundle, line triple as Script_End.
        /// </summary>
        public void Script_On(int type, int bundle, int index)
        {
            SendConditional(Script_Target.Script, Script_Action.On, type, bundle, index);
        }

        public void Script_Off(int type, int bundle, int index)
        {
            SendConditional(Script_Target.Script, Script_Action.Off, type, bundle, index);
        }

        public void Script_Delay(int type, int bundle, int index)
        {
            SendConditional(Script_Target.Script, Script_Action.Delay, type, bundle, index);
        }
        #endregion

        #region Count
        /// <summary>
        /// A growable int store addressed by counter index. Reading or writing any index grows the
        /// backing array to reach it, and unset counters read as 0. A negative index throws
        /// IndexOutOfRangeException.
        /// </summary>
        public class Array_Count
        {
            /// <summary>
            /// Stays null until the first read or write.
            /// </summary>
            private int[] iValueArray;

            public Array_Count() {
            }

            /// <summary>
            /// Both accessors call Expend first, so even a read allocates. For example, a fresh
            /// store read at index 5 becomes length 6 and returns 0.
            /// </summary>
            public int this[int index] {
                get {
                    this.Expend(index);
                    return this.iValueArray[index];
                }
                set {
                    this.Expend(index);
                    this.iValueArray[index] = value;
                }
            }


            /// <summary>
            /// Grows to exactly index + 1 and copies the old values; there is no doubling. For
            /// example, [2, 0, 7] grown for index 5 becomes [2, 0, 7, 0, 0, 0].
            /// </summary>
            private void Expend(int index) {
                if (this.iValueArray == null) {
                    this.iValueArray = new int[index + 1];
                    this.iValueArray[index] = 0;
                } else if (this.iValueArray.Length <= index) {
                    int[] count = new int[index + 1];

                    Array.Copy(this.iValueArray, count, this.iValueArray.Length);

                    this.iValueArray = count;
                    this.iValueArray[index] = 0;
                }
            }
        }

        /// <summary>
        /// Belongs to one ManagerScript instance, so after Destroy and a new m_Instance all
        /// counters start at 0 again.
        /// </summary>
        private Array_Count _Array_Count;

        public Array_Count m_Array_Count {
            get {
                if (_Array_Count == null) {
                    _Array_Count = new Array_Count();
                }

                return _Array_Count;
            }
        }

        /// <summary>
        /// The arguments are counter index and current value. Check compares the index with target
        /// field 0 and the value with action field 0 using the relation the action names. For
        /// example, a line with target index 2 and Under 5 matches Count_Under(2, 4).
        /// </summary>
        public void Count_Equal(int index, int value) {
            this.SendConditional(Script_Target.Count, Script_Action.Equal, index, value);
        }

        public void Count_Under(int index, int value) {
            this.SendConditional(Script_Target.Count, Script_Action.Under, index, value);
        }

        public void Count_UnderEqual(int index, int value) {
            this.SendConditional(Script_Target.Count, Script_Action.UnderEqual, index, value);
        }

        public void Count_Over(int index, int value) {
            this.SendConditional(Script_Target.Count, Script_Action.Over, index, value);
        }

        public void Count_OverEqual(int index, int value) {
            this.SendConditional(Script_Target.Count, Script_Action.OverEqual, index, value);
        }
        #endregion

        #region Screen
        /// <summary>
        /// Screen_Move sends two ints. The other screen reports send floats or a Color32 followed
        /// by a duration.
        /// </summary>
        public void Screen_Move(int x, int y) {
            SendConditional(Script_Target.Screen, Script_Action.Move, x, y);
        }

        public void Screen_Shake(float power, float time) {
            SendConditional(Script_Target.Screen, Script_Action.Shake, power, time);
        }

        public void Screen_Quake(float power, float time) {
            SendConditional(Script_Target.Screen, Script_Action.Shake, power, time);
        }

        /// <summary>
        /// Logs the colour, then broadcasts it boxed with the time. Check skips action fields of
        /// kind Time, so a conditional on this event compares only its non-time fields.
        /// </summary>
        public void Screen_FadeIn(Color32 color, float time) {
            Debug.Log("Screen_FadeIn : " + color);
            SendConditional(Script_Target.Screen, Script_Action.FadeIn, color, time);
        }

        public void Screen_FadeOut(Color32 color, float time) {
            SendConditional(Script_Target.Screen, Script_Action.FadeOut, color, time);
        }

        public void Screen_Zoom(float scale, float time) {
            SendConditional(Script_Target.Screen, Script_Action.Zoom, scale, time);
        }
        #endregion


        #region 즉시 완료
        /// <summary>
        /// Forwards any target, action and arguments unchanged. An object[] passed to a params
        /// parameter is used as the array itself and is not wrapped again.
        /// </summary>
        public void ImmediatelyComplete(Script_Target target, Script_Action action, params object[] arg) {
            this.SendConditional(target, action, arg);
        }
        #endregion



        #region ManagerScript
        /// <summary>
        /// Handlers must exist before any conditional can run its events, so InitEventRun goes
        /// first. Both steps do nothing outside play mode, and the second also needs ManagerData's
        /// script to be loaded already.
        /// </summary>
        public void Init() {
            this.InitEventRun();
            this.InitRunCondtional();
        }

        /// <summary>
        /// RemoveAll of a delegate's own invocation list leaves nothing, and the field is then set
        /// to null anyway. After this the old instance hears no events, and the next m_Instance
        /// access returns a new, uninitialized one.
        /// </summary>
        public void Destroy() {
            this.m_Conditional = (Conditional)Delegate.RemoveAll(this.m_Conditional, this.m_Conditional);
            this.m_Conditional = null;
            _Instance = null;
        }

        /// <summary>
        /// Builds m_Array_RunEvent by reflection. Each handler is a parameterless-constructed
        /// instance of a type named "Event" plus the target name, paired with its public method
        /// named RunEvent.
        /// </summary>
        private void InitEventRun()
        {
            if (!UnityEngine.Application.isPlaying)
            {
                return;
            }

            RunEvent    runevent;
            Type        type;

            this.m_Array_RunEvent = new RunEvent[(int)Script_Target.Max];

            // Walks every enum value from None up to but not including Max and stores each handler
            // at (int)target, the same index RunCondtional.RunEvent uses.
            for(Script_Target target = Script_Target.None;target < Script_Target.Max;target = target + 1) {
                type = Assembly.GetExecutingAssembly().GetType("Event" + target);

                // Assembly.GetType needs the full type name, so only a type whose full name is
                // exactly "Event" plus the target name is found. Every target that appears on an
                // event line needs such a type, because RunCondtional.RunEvent calls Implement on
                // this slot without a null test.
                if (type == null) {
                    continue;
                }

                runevent = new RunEvent();
                // Activator.CreateInstance calls the public parameterless constructor, so every
                // handler type needs one.
                runevent.instance = Activator.CreateInstance(type);
                // Implement later invokes this method with one argument, the LineEvent, so the
                // method must take exactly that.
                runevent.method_info = type.GetMethod("RunEvent");
                this.m_Array_RunEvent[(int)target] = runevent;
            }
        }

        /// <summary>
        /// Flattens the script into m_Array_RunCondtional. Conditional bundles come first, then
        /// event bundles, and listcount is the next slot each block will occupy.
        /// </summary>
        private void InitRunCondtional() {
            if (!UnityEngine.Application.isPlaying) {
                return;
            }

            // With no script loaded, nothing is built or subscribed and m_Array_Spawn stays null.
            if (ManagerData.m_Instance.m_Data.m_Script == null) {
                return;
            }
        

            Data.Script.Bundle<Data.Script.LineConditional> bundleconditional;
            Data.Script.Bundle<Data.Script.LineEvent> bundleevent;
            Data.Script.LineConditional[]   linecoditionalarray;
            Data.Script.LineEvent[][]       lineeventarray;
            CheckMode                       checkMode;
            WrapMode                        wrapMode;
            int                             listcount;
            int                             registerindex;
            int                             registerindexnext;
            int                             index;

            // This entry has null line arrays, so its Conditional returns at once. It is never
            // stored in m_Array_RunCondtional, so UnregistrationRunCondtional cannot remove it,
            // and m_Conditional stays non-null from here until Destroy.
            this.m_Conditional  += new Conditional(new RunCondtional(CheckMode.None, -1, -1, null, null).Conditional);
            
            // Tracks the slot where the next entry will land, matching m_iIndex as long as entries
            // are added in this same order.
            listcount   = 0;

            // Tags must be written before any entry can fire, because Check and Implement pass
            // m_Type, m_Bundle and m_Line_Index to Script_End.
            this.Init_Condtional_Script_End();
            this.Init_Event_Spawn();


            // conditional
            for (int i = 0; i < ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList.Length; i++) {
                bundleconditional   = ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i];
                wrapMode            = bundleconditional.eWrapMode;

                // The bundle's check mode decides whether each line becomes its own chained entry
                // (None) or the whole bundle becomes one entry (And, Or).
                switch  (checkMode = bundleconditional.eCheckMode) {
                // Each line becomes one entry, and only the first line is subscribed; each entry
                // hands over to the next when it fires.
                case    CheckMode.None: { // event linker를 검출한다.
                        for (int j = 0; j < ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line.Length; j++) {
                            linecoditionalarray = new Data.Script.LineConditional[1];
                            lineeventarray      = new Data.Script.LineEvent[1][];

                            registerindex   = listcount + j;
                            // The next slot is the following line, and after the last line it is
                            // the bundle's first slot when looping, or -1. For example, three
                            // lines at listcount 4 take slots 4, 5, 6 with next values 5, 6 and
                            // either 4 or -1.
                            registerindexnext   = ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line.Length > (j + 1) ?
                                listcount + j + 1 :
                                wrapMode == WrapMode.Loop ? listcount : -1;

                            linecoditionalarray[0] = ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line[j];
                            lineeventarray[0] = new Data.Script.LineEvent[linecoditionalarray[0].m_iEventLinkerList.Length];

                            for (int k = 0; k < linecoditionalarray[0].m_iEventLinkerList.Length; k++) {
                                lineeventarray[0][k] = ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[linecoditionalarray[0].m_iEventLinkerList[k]].m_Array_Line[0];
                            }

                            this.AddRunCondtionalArray(new RunCondtional(checkMode, registerindex, registerindexnext, linecoditionalarray, lineeventarray));
                        }

                        this.RegistrationRunCondtional(listcount);
                        listcount   += ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line.Length;
                    }
                    break;
                case    CheckMode.Or:
                // The whole bundle occupies one slot. When looping its next index is its own slot,
                // so RunEvent subscribes it again after it fires.
                case    CheckMode.And: { // 전체 event linker를 검출한다.
                        registerindex   = listcount;
                        registerindexnext   = wrapMode == WrapMode.Loop ? listcount : -1;

                        linecoditionalarray = new Data.Script.LineConditional[ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line.Length];
                        lineeventarray      = new Data.Script.LineEvent[ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line.Length][];
    
                        for (int j = 0; j < ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line.Length; j++) {
                            linecoditionalarray[j] = ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line[j];
                            // Every line's event list is built from the linker list of the
                            // bundle's last line, so in And and Or mode every line runs the same
                            // events.
                            lineeventarray[j] = new Data.Script.LineEvent[ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line[ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line.Length - 1].m_iEventLinkerList.Length];

                            for (int k = 0; k < ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line[ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line.Length - 1].m_iEventLinkerList.Length; k++) {
                                lineeventarray[j][k] = ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line[ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line.Length - 1].m_iEventLinkerList[k]].m_Array_Line[0];
                            }
                        }
    
                        this.AddRunCondtionalArray(new RunCondtional(checkMode, registerindex, registerindexnext, linecoditionalarray, lineeventarray));
                        this.RegistrationRunCondtional(listcount);
                        // Advances by one because the bundle took a single slot, however many
                        // lines it has.
                        listcount++;
                    }
                    break;
                }
            }

            // event
            for (int i = 0; i < ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList.Length; i++) {
                // Counts how many entries this event bundle adds, which can be one fewer than its
                // line count.
                index       = 0;
                bundleevent = ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[i];
                wrapMode    = bundleevent.eWrapMode;

                for (int j = 0; j < bundleevent.m_Array_Line.Length; j++) {
                    registerindexnext   = bundleevent.m_Array_Line.Length > (j + 1) ?
                        j + 1 :
                        wrapMode == WrapMode.Loop ? 0 : -1;

                    if (registerindexnext < 0) {
                        break;
                    }

                    // Written into the shared script data so that RunCondtional.RunEvent can
                    // subscribe this slot when the line starts. A non-looping bundle's last line
                    // never gets its m_Index assigned here.
                    bundleevent.m_Array_Line[j].m_Index = listcount + j;
                    
                    // The entry treats the event line itself as a condition, so the report this
                    // line produces starts the next line. Its next index is -1 because the
                    // chaining goes through the event list, not through IndexNext.
                    this.AddRunCondtionalArray(new RunCondtional(CheckMode.None, bundleevent.m_Array_Line[j].m_Index, -1, new Data.Script.LineConditional[] { new Data.Script.LineConditional(bundleevent.m_Array_Line[j]) }, new Data.Script.LineEvent[][] { new Data.Script.LineEvent[] { bundleevent.m_Array_Line[registerindexnext] } }));

                    index++;
                }

                listcount   += index;
            }
        }

        /// <summary>
        /// Counts the spawn lines in one pass and fills them in a second, so the array is sized
        /// exactly.
        /// </summary>
        private void Init_Event_Spawn() {
            if (ManagerData.m_Instance.m_Data.m_Script == null) {
                return;
            }

            int     spawncount      = 0;

            for (int i = 0; i < ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList.Length; i++) {
                for (int j = 0; j < ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[i].m_Array_Line.Length; j++) {
                    if (ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[i].m_Array_Line[j].m_Action.info.eInfoEnum == Script_Action.Spawn) {
                        spawncount++;
                    }
                }
            }

            // When there are no spawn lines this is a zero-length array, not null.
            this.m_Array_Spawn  = new Data.Script.LineEvent[spawncount];

            spawncount  = 0;

            for (int i = 0; i < ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList.Length; i++) {
                for (int j = 0; j < ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[i].m_Array_Line.Length; j++) {
                    if (ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[i].m_Array_Line[j].m_Action.info.eInfoEnum == Script_Action.Spawn) {
                        this.m_Array_Spawn[spawncount++]    = ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[i].m_Array_Line[j];
                    }
                }
            }
        }

        /// <summary>
        /// Gives every line the type, bundle and line triple that Script_End reports. Conditional
        /// lines get type 1 and event lines get type 2.
        /// </summary>
        private void Init_Condtional_Script_End() {
            if (ManagerData.m_Instance.m_Data.m_Script == null) {
                return;
            }

            for (int i = 0; i < ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList.Length; i++) {
                for (int j = 0; j < ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line.Length; j++) {
                    ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line[j].m_Type = 1; // bundle conditional
                    ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line[j].m_Bundle = i;
                    ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[i].m_Array_Line[j].m_Line_Index = j;
                }
            }

            for (int i = 0; i < ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList.Length; i++) {
                for (int j = 0; j < ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[i].m_Array_Line.Length; j++) {
                    ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[i].m_Array_Line[j].m_Type = 2; // bundle event
                    ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[i].m_Array_Line[j].m_Bundle = i;
                    ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[i].m_Array_Line[j].m_Line_Index = j;
                }
            }
        }


        /// <summary>
        /// An out-of-range, negative or empty slot is ignored. Delegates built from the same target
        /// and method compare equal, so UnregistrationRunCondtional can remove this one with a
        /// freshly built delegate.
        /// </summary>
        public void RegistrationRunCondtional(int index) {
            if (index < 0 || this.m_Array_RunCondtional.Length <= index || this.m_Array_RunCondtional[index] == null) {
                return;
            }
                        
            this.m_Conditional  += new Conditional(this.m_Array_RunCondtional[index].Conditional);
        }

        /// <summary>
        /// The -= operator removes only the last matching occurrence, so a slot subscribed twice
        /// stays subscribed once.
        /// </summary>
        public void UnregistrationRunCondtional(int index) {
            if (index < 0 || this.m_Array_RunCondtional.Length <= index || this.m_Array_RunCondtional[index] == null) {
                return;
            }

            this.m_Conditional  -= new Conditional(this.m_Array_RunCondtional[index].Conditional);
        }

        /// <summary>
        /// Quest processing sees the event first. The delegate is immutable, so entries added or
        /// removed while it runs take effect from the next SendConditional call, including nested
        /// calls made from Script_End.
        /// </summary>
        public void SendConditional(Script_Target target, Script_Action action, params object[] arg) {
            ManagerGame.m_Instance.Process_Quest(target, action, arg);
            if (this.m_Conditional != null) this.m_Conditional(target, action, arg);
        }




        /// <summary>
        /// Stores the new total, reports Plus with it, then sends the five comparisons as separate
        /// events. For example, counter 3 plus 2 reports Plus(i, 5) followed by Equal, Under,
        /// UnderEqual, Over and OverEqual, each with 5. An entry subscribed during one comparison
        /// already hears the next one.
        /// </summary>
        public void CountPlus(int index, int value) {
            this.m_Array_Count[index] = this.m_Array_Count[index] + value;
            this.ImmediatelyComplete(Script_Target.Count, Script_Action.Plus, index, this.m_Array_Count[index]);
            this.Count_Equal(index, this.m_Array_Count[index]);
            this.Count_Under(index, this.m_Array_Count[index]);
            this.Count_UnderEqual(index, this.m_Array_Count[index]);
            this.Count_Over(index, this.m_Array_Count[index]);
            this.Count_OverEqual(index, this.m_Array_Count[index]);
        }

        /// <summary>
        /// Same order as CountPlus, but subtracts first and reports Minus with the new total.
        /// </summary>
        public void CountMinus(int index, int value) {
            this.m_Array_Count[index] = this.m_Array_Count[index] - value;
            this.ImmediatelyComplete(Script_Target.Count, Script_Action.Minus, index, this.m_Array_Count[index]);
            this.Count_Equal(index, this.m_Array_Count[index]);
            this.Count_Under(index, this.m_Array_Count[index]);
            this.Count_UnderEqual(index, this.m_Array_Count[index]);
            this.Count_Over(index, this.m_Array_Count[index]);
            this.Count_OverEqual(index, this.m_Array_Count[index]);
        }

        /// <summary>
        /// Overwrites the counter, reports Set with the value, then the five comparisons.
        /// </summary>
        public void CountSet(int index, int value) {
            this.m_Array_Count[index] = value;
            this.ImmediatelyComplete(Script_Target.Count, Script_Action.Set, index, this.m_Array_Count[index]);
            this.Count_Equal(index, this.m_Array_Count[index]);
            this.Count_Under(index, this.m_Array_Count[index]);
            this.Count_UnderEqual(index, this.m_Array_Count[index]);
            this.Count_Over(index, this.m_Array_Count[index]);
            this.Count_OverEqual(index, this.m_Array_Count[index]);
        }

        /// <summary>
        /// Allocates 8 slots on first use and doubles when full. Slots beyond m_iIndex stay null,
        /// which RegistrationRunCondtional treats as nothing to subscribe.
        /// </summary>
        private void AddRunCondtionalArray(RunCondtional registerconditional) {
            if (this.m_Array_RunCondtional == null) {
                this.m_Array_RunCondtional  = new RunCondtional[this.m_iCapacity];
            }

            // For example, the ninth add finds m_iIndex 8 with capacity 8, copies the 8 entries
            // into a 16-slot array and stores the new entry at 8.
            if (this.m_iIndex >= this.m_iCapacity) {
                RunCondtional[] expand = new RunCondtional[this.m_iCapacity * 2];

                Array.Copy(this.m_Array_RunCondtional, expand, this.m_iCapacity);

                this.m_iCapacity    *= 2;
                this.m_Array_RunCondtional  = expand;
            }

            this.m_Array_RunCondtional[this.m_iIndex++] = registerconditional;
        }
        #endregion


        #region Bundle
        /// <summary>
        /// Copies only the linker list, target and action references from the source line. Any
        /// other field keeps whatever the base constructor gives it.
        /// </summary>
        public class BundleConditional : Data.Script.LineConditional
        {
            public BundleConditional(Data.Script.LineConditional lineconditional) : base() {
                this.m_iEventLinkerList = lineconditional.m_iEventLinkerList;
                this.m_Target           = lineconditional.m_Target;
                this.m_Action           = lineconditional.m_Action;
            }
        }

        /// <summary>
        /// A fixed-size list of copied conditional lines. It never grows, so more Add calls than
        /// the capacity throw IndexOutOfRangeException.
        /// </summary>
        public class Bundle
        {
            private BundleConditional[] m_BundleConditional;
            
            private int m_iCapacity;
            private int m_iIndex;

            public Bundle(int capacity) {
                this.m_iCapacity    = capacity;
            }

            /// <summary>
            /// Creates the array on the first Add. Set and Get need that array, so they work only
            /// after at least one Add.
            /// </summary>
            public void Add(Data.Script.LineConditional lineconditional) {
                if (this.m_BundleConditional == null) {
                    this.m_BundleConditional    = new BundleConditional[this.m_iCapacity];
                }

                this.m_BundleConditional[this.m_iIndex++] = new BundleConditional(lineconditional);
            }

            /// <summary>
            /// Replaces a slot with a fresh copy without moving m_iIndex, so a later Add can still
            /// write over it.
            /// </summary>
            public void Set(int index, Data.Script.LineConditional lineconditional) {
                this.m_BundleConditional[index] = new BundleConditional(lineconditional);
            }

            public BundleConditional Get(int index) {
                return this.m_BundleConditional[index];
            }
        }
        #endregion


        #region 클래스
        /// <summary>
        /// The signature shared by SendConditional's broadcast and RunCondtional.Conditional.
        /// </summary>
        private delegate void   Conditional(Script_Target target, Script_Action action, object[] arg);

        /// <summary>
        /// One listening unit: either a single line (None) or a whole bundle (And, Or), together
        /// with the events it starts and the slot it hands over to.
        /// </summary>
        public class RunCondtional
        {
            /// <summary>
            /// m_Index is this entry's own slot, which RunEvent unsubscribes. m_IndexNext is the
            /// slot subscribed after firing, or -1 for none.
            /// </summary>
            private int m_Index;
            private int m_IndexNext;
            private CheckMode m_eCheckMode;
            /// <summary>
            /// Holds one element in None mode and one per bundle line in And and Or mode.
            /// </summary>
            private Data.Script.LineConditional[] m_Array_LineConditional;
            /// <summary>
            /// Events per line, indexed the same way as m_Array_LineConditional.
            /// </summary>
            private Data.Script.LineEvent[][] m_Array_LineEvent;

            public RunCondtional(CheckMode checkmode, int index, int indexnext, Data.Script.LineConditional[] lineconditional, Data.Script.LineEvent[][] lineeventarray) {
                this.m_eCheckMode               = checkmode;
                this.m_Index                    = index;
                this.m_IndexNext                = indexnext;
                this.m_Array_LineConditional    = lineconditional;
                this.m_Array_LineEvent          = lineeventarray;
            }

            /// <summary>
            /// Called for every broadcast while subscribed. It matches lines according to the check
            /// mode and fires RunEvent.
            /// </summary>
            public void Conditional(Script_Target target, Script_Action action, object[] arg) {
                // Only the placeholder entry made in InitRunCondtional has no lines.
                if (this.m_Array_LineConditional == null) {
                    return;
                }

                switch  (this.m_eCheckMode) {
                case    CheckMode.None: {
                        // Inactive lines never match. A match fires the line's events once,
                        // because RunEvent unsubscribes this entry.
                        if (this.m_Array_LineConditional[0] != null && this.m_Array_LineConditional[0].m_InGameActive && this.Check(this.m_Array_LineConditional[0], target, action, arg)) {
                            this.RunEvent(0);
                        }
                        
                    }
                    break;
                case    CheckMode.And: {
                        // Every active line is checked against this one event, and a match sets its
                        // flag until the bundle fires. Inactive lines keep whatever flag
                        // they last had.
                        for (int i = 0; i < this.m_Array_LineConditional.Length; i++) {
                            if (this.m_Array_LineConditional[i] != null && this.m_Array_LineConditional[i].m_InGameActive == true && this.Check(this.m_Array_LineConditional[i], target, action, arg)) {
                                this.m_Array_LineConditional[i].m_bAndChecking   = true;
                            }
                        }

                        // Any non-null line whose flag is still false stops the check; null lines
                        // count as satisfied. For example, with lines A and B, an event matching A
                        // sets A's flag and returns here, and a later event matching B passes.
                        for (int i = 0; i < this.m_Array_LineConditional.Length; i++) {
                            if (this.m_Array_LineConditional[i] !=null ?this.m_Array_LineConditional[i].m_bAndChecking==false:false) {
                                return;
                            }
                        }

                        // Flags are reset before firing so that a looping bundle starts over. An
                        // inactive line keeps a set flag into the next round.
                        for (int i = 0; i < this.m_Array_LineConditional.Length; i++) {
                            if (this.m_Array_LineConditional[i] != null && this.m_Array_LineConditional[i].m_InGameActive == true) {
                                this.m_Array_LineConditional[i].m_bAndChecking   = false;
                            }
                        }

                        // Index 0 is used because every line of an And/Or bundle carries the same
                        // event list.
                        this.RunEvent(0);
                    }
                    break;
                case    CheckMode.Or: {
                        // Each matching line fires on its own, so one event that matches two lines
                        // runs the event list twice in the same call.
                        for (int i = 0; i < this.m_Array_LineConditional.Length; i++) {
                            if (this.m_Array_LineConditional[i] != null && this.m_Array_LineConditional[i].m_InGameActive && this.Check(this.m_Array_LineConditional[i], target, action, arg)) {
                                this.RunEvent(i);
                            }
                        }
                    }
                    break;
                }
            }

            /// <summary>
            /// Target and action must both match exactly. The arguments are then consumed left to
            /// right through argIndex: first by the target fields, then by the action fields.
            /// </summary>
            private bool Check(Data.Script.LineConditional lineconditional, Script_Target target, Script_Action action, object[] arg) {
                int         argIndex   = 0;
                bool        check   = true;

                if (lineconditional.m_Target.info.eInfoEnum != target) {
                    return false;
                }

                if (lineconditional.m_Action.info.eInfoEnum != action) {
                    return false;
                }

                // Count is checked by value relation. Every other target is checked by field
                // equality.
                switch  (lineconditional.m_Target.info.eInfoEnum) {
                // Argument 0 must be this line's counter index. Plus, Minus and Set match on index
                // alone through the default branch.
                case    Script_Target.Count: {
                        if ((int)arg[argIndex++] != (int)lineconditional.m_Target[0]) {
                            return false;
                        }

                        switch  (lineconditional.m_Action.info.eInfoEnum) {
                        case    Script_Action.Equal:        return (int)arg[argIndex++] == (int)lineconditional.m_Action[0];
                        case    Script_Action.Under:        return (int)arg[argIndex++] < (int)lineconditional.m_Action[0];
                        case    Script_Action.UnderEqual:   return (int)arg[argIndex++] <= (int)lineconditional.m_Action[0];
                        case    Script_Action.Over:         return (int)arg[argIndex++] > (int)lineconditional.m_Action[0];
                        case    Script_Action.OverEqual:    return (int)arg[argIndex++] >= (int)lineconditional.m_Action[0];
                        default:                            return true;
                        }
                    }

                // A target with no fields matches any subject. In that case argIndex stays 0, and
                // the action fields are compared from the first argument.
                default: {
                        if (lineconditional.m_Target.info.m_InfoFieldList.Length == 0) {
                            check   = true;
                        } else {
                            // Reads the three leading ints as id, group and index. This branch
                            // indexes fields 1 and 2, so it expects a target with at least three
                            // fields.
                            if (lineconditional.m_Target.info.m_InfoFieldList[0].eInfoEnum == FieldList.TargetID &&
                                lineconditional.m_Target.info.m_InfoFieldList[1].eInfoEnum == FieldList.TargetGroup &&
                                lineconditional.m_Target.info.m_InfoFieldList[2].eInfoEnum == FieldList.TargetIndex) {
                                int[] values = new int[3];
                                
                                for (int i = 0; i < 3; i++) {
                                    values[i] = (int)arg[argIndex++];
                                    
                                    // A stored 0 matches any value. For example, target fields (5,
                                    // 0, 0) accept id 5 in any group and at any index.
                                    if (lineconditional.m_Target[i].Equals(0)) {
                                        continue;
                                    }

                                    if (lineconditional.m_Target[i].Equals(values[i])) {
                                        continue;
                                    }

                                    check   = false;
                                    break;
                                }
                            } else {
                                // Without the ID layout, each target field must equal the argument
                                // in the same position.
                                for (int i = 0; i < lineconditional.m_Target.info.m_InfoFieldList.Length; i++) {
                                    if (lineconditional.m_Target[i].Equals(arg[argIndex++])) {
                                        continue;
                                    }

                                    check   = false;
                                    break;
                                }
                            }
                        }


                        // Action fields of kind Time are skipped without consuming an argument.
                        // When the arguments run out, the remaining fields are treated as matched.
                        // For example, a Move line with fields X, Y compares arguments 3 and 4
                        // after id, group and index.
                        if (check == true) {
                            for (int i = 0; i < lineconditional.m_Action.info.m_InfoFieldList.Length; i++) {
                                // A condition cannot demand a duration, even when the report
                                // carries one.
                                if (lineconditional.m_Action.info.m_InfoFieldList[i].eInfoEnum == FieldList.Time) {
                                    continue;
                                }

                                // Reports with fewer arguments still match on the fields they do
                                // supply.
                                if (arg.Length <= argIndex) {
                                    break;
                                }

                                if (lineconditional.m_Action[i].Equals(arg[argIndex++]) == false) {
                                    return false;
                                }
                            }
                        } else {
                            return false;
                        }

                        // 조건에 부합하였다, 여기서 앞 라인의 script를 끝낸다.
                        if(lineconditional.m_Type == 1)
                            ManagerScript.m_Instance.Script_End(lineconditional.m_Type, lineconditional.m_Bundle, lineconditional.m_Line_Index);
                    }
                    // Reaching this point means the line matched. For a conditional-bundle line, a
                    // nested Script_End has already been broadcast before the caller's RunEvent.
                    return true;
                }
            }

            /// <summary>
            /// Unsubscribes this entry first, then subscribes its successor, then for each active
            /// event line subscribes that line's follow-up and starts its handler. Because the
            /// follow-up is subscribed before the coroutine starts, it is already listening for
            /// that line's own Script_End.
            /// </summary>
            private void RunEvent(int index) {
                if (index < 0) {
                    return;
                }

                if (this.m_Array_LineEvent.Length <= index) {
                    return;
                }
                
                if (this.m_Array_LineEvent == null) {
                    return;
                }
                
                if (this.m_Array_LineEvent[index] == null) {
                    return;
                }

                // 자신을 먼저 해제하고

                ManagerScript.m_Instance.UnregistrationRunCondtional(this.m_Index);

                // event의 wrapmode가 loop일 경우 여기서 다음 인덱스를 넘겨줌.
                if (this.m_IndexNext > -1) {
                    // For a None bundle this is the next line's slot. For a looping And/Or bundle
                    // it is this same slot, so the bundle keeps listening.
                    ManagerScript.m_Instance.RegistrationRunCondtional(this.m_IndexNext);
                }


                // Null or inactive event lines are skipped entirely: no follow-up is subscribed
                // and no handler runs.
                for (int i = 0; i < this.m_Array_LineEvent[index].Length; i++) {
                    if (this.m_Array_LineEvent[index][i] != null && this.m_Array_LineEvent[index][i].m_InGameActive == true) {
                        // Subscribes the entry built for this event line, so that when the line's
                        // own report arrives, the next line of its event bundle starts.
                        ManagerScript.m_Instance.RegistrationRunCondtional(this.m_Array_LineEvent[index][i].m_Index);
                        // The handler is picked by the event line's target. The coroutine runs on
                        // MGameManager.Instance, so it stops if that object's coroutines are
                        // stopped.
                        MGameManager.Instance.StartCoroutine(ManagerScript.m_Instance.m_Array_RunEvent[(int)this.m_Array_LineEvent[index][i].m_Target.info.eInfoEnum].Implement(this.m_Array_LineEvent[index][i]));
                    }
                }
            }
        }

        /// <summary>
        /// Pairs one reflected handler instance with its RunEvent method and runs it as a Unity
        /// coroutine.
        /// </summary>
        public class RunEvent
        {
            private object m_Instance;
            private MethodInfo m_MethodInfo;

            /// <summary>
            /// Created on the first Implement call. Each target's handler has its own generator.
            /// </summary>
            private System.Random _Random;

            private MonoBehaviour   m_MonoBehaviour;

            private System.Random m_Random {
                get {
                    if (this._Random == null) {
                        this._Random = new System.Random();
                    }

                    return this._Random;
                }
            }
           
            public RunEvent() {
            }

            public object instance {
                get { return this.m_Instance; }
                set { this.m_Instance = value; }
            }

            public MethodInfo method_info
            {
                get { return this.m_MethodInfo; }
                set { this.m_MethodInfo = value; }
            }

            /// <summary>
            /// Rolls, broadcasts Script_End right away, waits the line's delay, then invokes the
            /// handler.
            /// </summary>
            public IEnumerator Implement(Data.Script.LineEvent lineevent) {
                // Next(1000) returns 0 to 999, so iProbability is out of 1000. For example, 250
                // runs about one time in four, 1000 or more always runs, and 0 never runs.
                if (lineevent.iProbability > m_Random.Next(1000)) {
                    // Sent before the delay, so conditionals waiting on this line's end react when
                    // the line starts, not after the handler runs. A failed roll sends nothing,
                    // and the follow-up subscribed in RunCondtional.RunEvent keeps waiting.
                    ManagerScript.m_Instance.Script_End(lineevent.m_Type, lineevent.m_Bundle, lineevent.m_Line_Index);
                    // The delay is counted in seconds of scaled game time, as WaitForSeconds
                    // measures it.
                    yield return new WaitForSeconds(lineevent.m_Delay);
                    this.method_info.Invoke(this.instance, new object[] { lineevent });
                }
            }
        }
        #endregion
    }
}
