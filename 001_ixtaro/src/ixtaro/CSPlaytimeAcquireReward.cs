/*
 * A field-less message for collecting a play-time reward: the request itself is the payload, and
 * the extension object keeps any unknown fields read back.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>플레이시간 보상 수령</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSPlaytimeAcquireReward")]
    [global::System.Serializable]
    public class CSPlaytimeAcquireReward : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
