/*
 * A protobuf-net reply with a required int result and an optional nested PbUserProfile that stays
 * null when tag 2 is absent.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCUserProfile")]
    public class SCUserProfile : global::ProtoBuf.IExtensible
    {
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// A null profile is not written; when set it goes on the wire as a length-prefixed
        /// embedded message, so readers see null whenever the sender left it out.
        /// </summary>
        private PbUserProfile _user_profile = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"user_profile", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbUserProfile user_profile
        {
            get { return _user_profile; }
            set { _user_profile = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
