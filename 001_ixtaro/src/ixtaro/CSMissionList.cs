/*
 * A field-less request for the mission list: sending an instance is the whole request, and only
 * unknown incoming fields are kept, in the extension object.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>미션 리스트 조회</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSMissionList")]
    [global::System.Serializable]
    public class CSMissionList : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
