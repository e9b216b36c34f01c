/*
 * Protocol-buffer message with two required signed fields, a 64-bit value at tag 1 and a 32-bit
 * value at tag 2. Being required, each is always written, even when it is 0.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMailNotification")]
    public class SCMailNotification : global::ProtoBuf.IExtensible
    {
        private long _now_ts;
        
        public SCMailNotification() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Unknown tags are held here; the store is only created when protobuf-net asks with
        /// createIfMissing set to true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Plain two's-complement varint encoding, so a negative value takes ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"now_ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long now_ts
        {
            get { return _now_ts; }
            set { _now_ts = value; }
        }
        private int _mail_count;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"mail_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mail_count
        {
            get { return _mail_count; }
            set { _mail_count = value; }
        }
    }
    
}
