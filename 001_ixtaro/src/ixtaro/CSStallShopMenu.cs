/*
 * Requests a market stall's menu, chosen by one required string type.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>장터 메뉴</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSStallShopMenu")]
    [global::System.Serializable]
    public class CSStallShopMenu : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The getter returns the stored value unchanged, so an unassigned type reads null; assign
        /// it before serializing this required field.
        /// </summary>
        private string _type;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"type", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
