/*
 * A field-less request to view the league season settlement reward; it carries nothing but the
 * extension store protobuf-net uses for unknown fields.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>리그 시즌 정산 보상 조회</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSSeasonRewardShow")]
    [global::System.Serializable]
    public class CSSeasonRewardShow : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
