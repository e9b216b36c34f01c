/*
 * Protobuf-net message with a required mailbox type enum and a repeated list of 64-bit mail ids.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSMailReceive")]
    public class CSMailReceive : global::ProtoBuf.IExtensible
    {
        private MailBoxType _mailbox_type;
        /// <summary>
        /// Encoded as the enum's integer value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mailbox_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MailBoxType mailbox_type
        {
            get { return _mailbox_type; }
            set { _mailbox_type = value; }
        }

        /// <summary>
        /// Getter-only and created up front, so it is never null. An empty list writes no tag-2
        /// entries, and each id is sent as its own unpacked varint field.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _mail_id_list = new global::System.Collections.Generic.List<long>();
        [global::ProtoBuf.ProtoMember(2, Name=@"mail_id_list", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> mail_id_list
        {
            get { return _mail_id_list; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
