/*
 * Carries a required timestamp and a repeated list of nested drop entries, the same element type
 * SCMatchDead uses for its items. The list is readonly and filled in place, so an empty list
 * writes only the timestamp.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchItemSpawn")]
    public class SCMatchItemSpawn : global::ProtoBuf.IExtensible
    {
        private uint _ts;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ts
        {
            get { return _ts; }
            set { _ts = value; }
        }

        /// <summary>
        /// Each element goes out as its own length-delimited submessage under field 2.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ItemDrop> _items = new global::System.Collections.Generic.List<ItemDrop>();
        [global::ProtoBuf.ProtoMember(2, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ItemDrop> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
