/*
 * A field-less message reporting that shopping-time loading has finished; only the message type is
 * sent, and unknown incoming fields go to the extension object.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>쇼핑타임 로딩 완료</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSToggleMatchShopping")]
    [global::System.Serializable]
    public class CSToggleMatchShopping : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
