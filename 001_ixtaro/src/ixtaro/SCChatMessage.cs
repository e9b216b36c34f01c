/*
 * Describes a chat message as a protobuf message with an optional chat type and required sender
 * and text strings. The chat type uses a nullable backing field with a Specified flag, so when
 * unset it is not sent and reads back as default(ChatType). The two strings are always written,
 * length-prefixed.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCChatMessage")]
    public class SCChatMessage : global::ProtoBuf.IExtensible
    {
        private ChatType? _chat_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chat_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ChatType chat_type
        {
            get { return _chat_type ?? default(ChatType); }
            set { _chat_type = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool chat_typeSpecified
        {
            get { return _chat_type != null; }
            // Changes the field only when the flag flips: true on an absent type stores
            // default(ChatType), and false clears it.
            set { if (value == (_chat_type == null)) _chat_type = value ? this.chat_type : (ChatType?)null; }
        }

        private string _from;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"from", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string from
        {
            get { return _from; }
            set { _from = value; }
        }

        private string _msg;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
