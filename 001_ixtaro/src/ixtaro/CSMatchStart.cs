/*
 * An empty protobuf-net message that signals a match start: it carries no fields of its own, and
 * the extension object only holds unknown fields read from the wire.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>매치 시작</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSMatchStart")]
    [global::System.Serializable]
    public class CSMatchStart : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
