/*
 * Carries one required signed error code, always written even when 0. A negative code is encoded
 * as a ten-byte varint.
 */
namespace ixtaro
{
    /// <summary>Refusal of a create, join or cancel-join request.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchJoinFailure")]
    public class SCMatchJoinFailure : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Any int is accepted and sent as given; nothing in this class restricts it to particular
        /// codes.
        /// </summary>
        private int _error_code;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"error_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int error_code
        {
            get { return _error_code; }
            set { _error_code = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
