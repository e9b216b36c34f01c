/*
 * Protobuf-net request naming a mailbox and a mail type. Both are required enum fields sent as
 * varint integers, so both are written even when a value is 0, and extra field numbers are kept in
 * extensionObject.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSMailList")]
    public partial class CSMailList : global::ProtoBuf.IExtensible
    {
        private MailBoxType _mailbox_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"mailbox_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MailBoxType mailbox_type
        {
            get { return _mailbox_type; }
            set { _mailbox_type = value; }
        }
        /// <summary>
        /// Field 2 is set independently of mailbox_type; the class enforces no pairing between the
        /// two enums.
        /// </summary>
        private MailType _mail_type;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"mail_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MailType mail_type
        {
            get { return _mail_type; }
            set { _mail_type = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
