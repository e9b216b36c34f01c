/*
 * Carries the client's report at the end of a stage as a protobuf-net message. The stage id and
 * clear flag are always written. Three optional integers and a nested GameMission are written only
 * when present, and two repeated lists of item id/count pairs follow as fields 7 and 8. Each
 * optional scalar has a nullable backing field, a getter that turns absence into 0, and a paired
 * ...Specified property that reports or toggles presence; protobuf-net checks that flag before
 * writing the field. GameMission repeats the same pattern for four counters, and both classes keep
 * unrecognised field numbers in their own extension object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSGameEnd")]
    public partial class CSGameEnd : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Required field 1, so protobuf-net writes it even when it is 0. TwosComplement sends it
        /// as a plain varint, so a negative id takes ten bytes.
        /// </summary>
        private int _stage_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int stage_id
        {
            get { return _stage_id; }
            set { _stage_id = value; }
        }
        /// <summary>
        /// Required field 2, so a false result is still written explicitly.
        /// </summary>
        private bool _isclear;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"isclear", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool isclear
        {
            get { return _isclear; }
            set { _isclear = value; }
        }
        /// <summary>
        /// Null means field 3 was never set or received; the public getter reads that as 0, so only
        /// map_lucciSpecified separates absence from a real 0.
        /// </summary>
        private int? _map_lucci;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"map_lucci", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int map_lucci
        {
            get { return _map_lucci ?? default(int); }
            set { _map_lucci = value; }
        }
        /// <summary>
        /// XmlIgnore keeps XmlSerializer from emitting this flag as data, and Browsable(false)
        /// hides it from property grids; protobuf-net uses it to decide whether field 3 is written.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool map_lucciSpecified
        {
            get { return _map_lucci != null; }
            // The setter acts only when the flag changes state. If _map_lucci is null, setting
            // true stores this.map_lucci, which is 0, so a 0 is now sent. If 7 is stored, setting
            // false clears it and field 3 is dropped; setting true again stores 0, not 7.
            set { if (value == (_map_lucci == null)) _map_lucci = value ? this.map_lucci : (int?)null; }
        }

        private int? _boss_treasure_id;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"boss_treasure_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int boss_treasure_id
        {
            get { return _boss_treasure_id ?? default(int); }
            set { _boss_treasure_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool boss_treasure_idSpecified
        {
            get { return _boss_treasure_id != null; }
            set { if (value == (_boss_treasure_id == null)) _boss_treasure_id = value ? this.boss_treasure_id : (int?)null; }
        }

        private int? _char_exp;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"char_exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_exp
        {
            // Any assignment through this property, 0 included, makes field 5 present; only
            // char_expSpecified = false removes it.
            get { return _char_exp ?? default(int); }
            set { _char_exp = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool char_expSpecified
        {
            get { return _char_exp != null; }
            set { if (value == (_char_exp == null)) _char_exp = value ? this.char_exp : (int?)null; }
        }

        /// <summary>
        /// Presence here is simply non-null. DefaultValue(null) marks null as the default, and a
        /// null mission leaves field 6 out.
        /// </summary>
        private GameMission _game_mission;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"game_mission", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public GameMission game_mission
        {
            get { return _game_mission; }
            set { _game_mission = value; }
        }

        /// <summary>
        /// There is no setter, so this one list is created once and filled in place; while it is
        /// empty, nothing is written for field 7.
        /// </summary>
        private readonly List<PbItemIdCountPair> _drop_items = new List<PbItemIdCountPair>();
        [global::ProtoBuf.ProtoMember(7, Name = @"drop_items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PbItemIdCountPair> drop_items
        {
            get { return _drop_items; }
        }

        /// <summary>
        /// Items consumed during the stage, field 8, with the same add-only list rules as
        /// drop_items.
        /// </summary>
        private readonly List<PbItemIdCountPair> _use_items = new List<PbItemIdCountPair>();
        [global::ProtoBuf.ProtoMember(8, Name = @"use_items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PbItemIdCountPair> use_items
        {
            get { return _use_items; }
        }

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GameMission")]
        public partial class GameMission : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// GameMission is carried in field 6. All four of its counters are optional, use a
            /// nullable backing field and a Specified toggle, and read as 0 when absent.
            /// </summary>
            private int? _needle;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"needle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int needle
            {
                get { return _needle ?? default(int); }
                set { _needle = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool needleSpecified
            {
                get { return _needle != null; }
                set { if (value == (_needle == null)) _needle = value ? this.needle : (int?)null; }
            }

            private int? _shield;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"shield", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int shield
            {
                get { return _shield ?? default(int); }
                set { _shield = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool shieldSpecified
            {
                get { return _shield != null; }
                set { if (value == (_shield == null)) _shield = value ? this.shield : (int?)null; }
            }

            private int? _monster;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"monster", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int monster
            {
                get { return _monster ?? default(int); }
                set { _monster = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool monsterSpecified
            {
                get { return _monster != null; }
                set { if (value == (_monster == null)) _monster = value ? this.monster : (int?)null; }
            }

            private int? _block;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"block", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int block
            {
                get { return _block ?? default(int); }
                set { _block = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool blockSpecified
            {
                get { return _block != null; }
                set { if (value == (_block == null)) _block = value ? this.block : (int?)null; }
            }

            /// <summary>
            /// Stays null until an extension store is requested with createIfMissing true; it then
            /// holds GameMission fields that match none of the four members.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;

            public GameMission()
            {
            }

            /// <summary>
            /// The field is passed by ref so that Extensible.GetExtensionObject can create the
            /// store in place when asked; otherwise it returns the current value, which may be
            /// null.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        private global::ProtoBuf.IExtension extensionObject;

        public CSGameEnd()
        {
        }

        /// <summary>
        /// The implementation is explicit, so it is reachable only through the IExtensible
        /// interface. It uses the outer message's own store, separate from GameMission's.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
