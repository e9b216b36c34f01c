/*
 * An empty message for leaving a match, holding no fields, only the extension store that
 * protobuf-net fills with unrecognized data.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>매치 퇴장</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSQuitMatch")]
    [global::System.Serializable]
    public class CSQuitMatch : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
