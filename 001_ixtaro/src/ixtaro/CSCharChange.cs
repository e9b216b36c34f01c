/*
 * Protobuf-net message with one required signed field, a character slot, written as a varint under
 * tag 1 even when it is 0.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSCharChange")]
    public class CSCharChange : global::ProtoBuf.IExtensible
    {
        private int _char_slot;
        /// <summary>
        /// A negative slot would encode as ten bytes, since TwosComplement does not zigzag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"char_slot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_slot
        {
            get { return _char_slot; }
            set { _char_slot = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
