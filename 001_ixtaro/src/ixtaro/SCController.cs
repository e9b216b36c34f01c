/*
 * Carries one required unsigned controller type, written as a varint even when 0, plus an
 * extension store for fields it does not declare.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCController")]
    public class SCController : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The value is passed through unchecked; nothing here limits it to particular controller
        /// types.
        /// </summary>
        private uint _controller_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"controller_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint controller_type
        {
            get { return _controller_type; }
            set { _controller_type = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
