/*
 * Protocol-buffer message pairing a required unsigned value at tag 1 with a repeated list of
 * ItemDrop messages at tag 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchAirplane")]
    public class SCMatchAirplane : global::ProtoBuf.IExtensible
    {
        private uint _ts;

        /// <summary>
        /// Readonly and created up front, so items is never null. With no setter, protobuf-net
        /// fills the message by adding to this list, and callers must add to it rather than replace
        /// it.
        /// </summary>
        private readonly List<ItemDrop> _items = new List<ItemDrop>();
        
        public SCMatchAirplane() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ts
        {
            get { return _ts; }
            set { _ts = value; }
        }
        [global::ProtoBuf.ProtoMember(2, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ItemDrop> items
        {
            get { return _items; }
        }
    }
    
}
