/*
 * A purchase request for a market stall: the stall is named by a required string type and the item
 * by a required integer id.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>상점 구매</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSStallShopBuy")]
    [global::System.Serializable]
    public class CSStallShopBuy : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A required string whose getter has no null fallback, so a fresh instance reads null
        /// until type is assigned.
        /// </summary>
        private string _type;
        /// <summary>
        /// Field 2, written even when it is 0.
        /// </summary>
        private int _id;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"type", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
