/*
 * Defines the protobuf-net message for daily mission progress: a repeated bool list, one optional
 * int with presence tracking, and four required numbers. The optional selected member keeps a
 * nullable field and a Specified flag, like the other messages here, while the required members
 * use plain fields that are written on every serialize.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, ProtoContract(Name = @"PbDailyMissionInfo")]
    public class PbDailyMissionInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This list is read-only, so deserializing appends to it. Without IsPacked, each bool is
        /// written as its own tagged entry.
        /// </summary>
        private readonly global::System.Collections.Generic.List<bool> _reward = new global::System.Collections.Generic.List<bool>();
        [ProtoMember(1, Name = @"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<bool> reward
        {
            get { return _reward; }
        }
  
        /// <summary>
        /// Null means absent and the getter then reads 0, so a selection of 0 and no selection
        /// differ only through selectedSpecified.
        /// </summary>
        private int? _selected;
        [ProtoMember(2, IsRequired = false, Name = @"selected", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int selected
        {
            get { return _selected ?? default(int); }
            set { _selected = value; }
        }

        /// <summary>
        /// Setting true on an absent value stores 0, setting false clears it, and a request that
        /// matches the current state does nothing.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool selectedSpecified { get { return _selected != null; } set { if (value == (_selected == null)) _selected = value ? this.selected : (int?)null; } }

        private int _point;

        [ProtoMember(3, IsRequired = true, Name = @"point", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int point
        {
            get { return _point; }
            set { _point = value; }
        }

        private int _completed_count;

        [ProtoMember(4, IsRequired = true, Name = @"completed_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int completed_count
        {
            get { return _completed_count; }
            set { _completed_count = value; }
        }

        /// <summary>
        /// This required long is written as a varint even when it is 0.
        /// </summary>
        private long _refresh_date;

        [ProtoMember(5, IsRequired = true, Name = @"refresh_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long refresh_date
        {
            get { return _refresh_date; }
            set { _refresh_date = value; }
        }

        private int _refresh_count;

        [ProtoMember(6, IsRequired = true, Name = @"refresh_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int refresh_count
        {
            get { return _refresh_count; }
            set { _refresh_count = value; }
        }

        /// <summary>
        /// Holds fields this class does not declare, so they survive a read and a later write.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
