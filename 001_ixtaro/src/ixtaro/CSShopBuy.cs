/*
 * A shop purchase request carrying one required item id; the class is partial, so members declared
 * in other partial parts belong to the same message.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>상점 구매</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSShopBuy")]
    [global::System.Serializable]
    public partial class CSShopBuy : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Field 1 is always written, and its value goes out unchanged, with no check in this
        /// class.
        /// </summary>
        private int _id;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
