/*
 * Asks to use the item held in one slot, identified by a required unsigned slot index.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>아이템 사용</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSMatchUseItem")]
    [global::System.Serializable]
    public class CSMatchUseItem : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Unsigned, so it can't be negative; under TwosComplement a uint is a plain varint, so
        /// slot 3, for example, takes one byte.
        /// </summary>
        private uint _slot_index;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"slot_index", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public uint slot_index
        {
            get { return _slot_index; }
            set { _slot_index = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
