/*
 * Protobuf-net message whose only field is a repeated list of MatchItem submessages under tag 1.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSMatchBuyItem")]
    public class CSMatchBuyItem : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Filled in place through the getter; decoding into an existing instance appends rather
        /// than replaces.
        /// </summary>
        private readonly global::System.Collections.Generic.List<MatchItem> _items = new global::System.Collections.Generic.List<MatchItem>();
        [global::ProtoBuf.ProtoMember(1, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<MatchItem> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
