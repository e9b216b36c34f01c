/*
 * Protobuf-net message with a required mode string and a required active flag, both written even
 * when empty or false.
 */
namespace ixtaro
{
    /// <summary>mode is the shop type's name; active picks the active gacha, else the buff gacha.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGachaShopBuy")]
    public class CSGachaShopBuy : global::ProtoBuf.IExtensible
    {
        private string _mode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        private bool _active;
        /// <summary>
        /// Required means false is encoded too, so the receiver always gets an explicit value
        /// rather than an absent field.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"active", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool active
        {
            get { return _active; }
            set { _active = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
