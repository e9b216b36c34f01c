/*
 * A field-less message for staying in a match; the extension object is its only state and keeps
 * unknown fields across a round trip.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>매치 잔류</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSStayInMatch")]
    [global::System.Serializable]
    public class CSStayInMatch : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
