/*
 * Declares no fields, so it serializes to an empty message. Anything received under unknown field
 * numbers is held in the extension object and re-emitted on write.
 */
namespace ixtaro
{
    /// <summary>Stall shop state sent with login and signup.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PbSanchoShopInfo")]
    public class PbSanchoShopInfo : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
