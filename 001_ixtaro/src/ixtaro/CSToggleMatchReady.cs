/*
 * A field-less message for the ready-state check: it sends no ready flag, only its own type, plus
 * any unknown fields kept in the extension object.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>준비상태 체크</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSToggleMatchReady")]
    [global::System.Serializable]
    public class CSToggleMatchReady : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
