/*
 * A field-less request to receive the league season settlement: sending it is the whole request,
 * and unknown wire fields go to the extension object.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>리그 시즌 정산 수령</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSSeasonReward")]
    [global::System.Serializable]
    public class CSSeasonReward : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
