/*
 * Protobuf-net message requesting manufacture from one recipe. recipe_id is a required 64-bit
 * field 1 that is always written, and extensionObject keeps field numbers the contract does not
 * define.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSItemManufacture")]
    public partial class CSItemManufacture : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A long, so ids above int.MaxValue fit. As a varint, a value of 300 takes two bytes and
        /// any negative value takes ten.
        /// </summary>
        private long _recipe_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"recipe_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long recipe_id
        {
            get { return _recipe_id; }
            set { _recipe_id = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
