/*
 * Asks to move to another match slot; the target slot number is its only payload.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>슬롯 이동</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSMoveMatchSlot")]
    [global::System.Serializable]
    public class CSMoveMatchSlot : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required field 1 and always written; a fresh instance holds 0, so set the slot before
        /// sending unless slot 0 is meant.
        /// </summary>
        private uint _new_slot;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"new_slot", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public uint new_slot
        {
            get { return _new_slot; }
            set { _new_slot = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
