/*
 * Defines a protobuf-net message of three required longs, each written on every serialize, even
 * when zero. With TwosComplement, a negative long takes ten bytes on the wire and a value below
 * 128 takes one byte.
 */
using System;
using ProtoBuf;

namespace ixtaro
{
    [global::System.Serializable, ProtoContract(Name = @"PbDailyMission")]
    public class PbDailyMission : global::ProtoBuf.IExtensible
    {
        private long _mission_date;
        private long _id;
        private long _count;
        [ProtoMember(1, IsRequired = true, Name = @"mission_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long mission_date
        {
            get { return _mission_date; }
            set { _mission_date = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long count
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// Keeps fields this class does not declare, so they are written back out unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
