/*
 * A field-less request to buy an inventory expansion: no size or count is sent, and the extension
 * object holds only unknown fields read back.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>인벤토리 확장 구매</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSShopBuyInvenSize")]
    [global::System.Serializable]
    public class CSShopBuyInvenSize : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
