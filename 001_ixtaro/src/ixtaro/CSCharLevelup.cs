/*
 * Protobuf-net message naming one character by a required signed id under tag 1, with an extension
 * slot for undeclared fields.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSCharLevelup")]
    public class CSCharLevelup : global::ProtoBuf.IExtensible
    {
        private int _char_id;
        /// <summary>
        /// Because the field is required, an id of 0 is still put on the wire rather than omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"char_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_id
        {
            get { return _char_id; }
            set { _char_id = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
