/*
 * Carries no fields of its own, so it serializes to an empty protobuf message. Any fields received
 * are kept in the extension object and written back unchanged.
 */
namespace ixtaro
{
    /// <summary>Hidden stage state of the user.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PbHiddenStage")]
    public class PbHiddenStage : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
