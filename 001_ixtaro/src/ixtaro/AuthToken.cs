/*
 * Protobuf-net contract carrying a token type code and the token string, both marked required,
 * with an extension slot for fields this class does not declare.
 */
namespace ixtaro
{
    /// <summary>A sign-in token handed on at login and signup.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AuthToken")]
    public class AuthToken : global::ProtoBuf.IExtensible
    {
        private int _token_type;
        /// <summary>
        /// A negative type code is still accepted here, but as a TwosComplement varint it takes ten
        /// bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"token_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int token_type
        {
            get { return _token_type; }
            set { _token_type = value; }
        }

        private string _token_value;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"token_value", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string token_value
        {
            get { return _token_value; }
            set { _token_value = value; }
        }

        /// <summary>
        /// Holds fields read from the wire that have no member here, so they are written back out
        /// unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
