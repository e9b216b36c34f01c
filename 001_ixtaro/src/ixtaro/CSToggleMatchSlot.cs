/*
 * A slot request carrying one required unsigned slot number.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>슬롯 요청</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSToggleMatchSlot")]
    [global::System.Serializable]
    public class CSToggleMatchSlot : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Unsigned, so negatives are impossible; it is encoded as a plain varint, where slot 200,
        /// for example, takes two bytes because it is above 127.
        /// </summary>
        private uint _slot;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"slot", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public uint slot
        {
            get { return _slot; }
            set { _slot = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
