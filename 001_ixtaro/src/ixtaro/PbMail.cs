/*
 * Defines a mail record for protobuf-net. The id, sender and two times are required and always
 * written, while the attached item id and count are optional and sent only when set. The optional
 * pair uses nullable fields with Specified flags, so a mail with no attachment carries neither
 * field. Readers must check item_idSpecified rather than treat 0 as empty.
 */
namespace ixtaro
{
    /// <summary>A mail with its item; times are UTC timestamps.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PbMail")]
    public class PbMail : global::ProtoBuf.IExtensible
    {
        private long _mail_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mail_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long mail_id
        {
            get { return _mail_id; }
            set { _mail_id = value; }
        }

        /// <summary>
        /// Written as a length-prefixed UTF-8 string under DataFormat.Default.
        /// </summary>
        private string _from;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"from", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string from
        {
            get { return _from; }
            set { _from = value; }
        }

        private long _date;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long date
        {
            get { return _date; }
            set { _date = value; }
        }

        /// <summary>
        /// Stored as a 64-bit varint like date, and nothing here checks that it comes after date.
        /// </summary>
        private long _expire_date;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"expire_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long expire_date
        {
            get { return _expire_date; }
            set { _expire_date = value; }
        }

        private int? _item_id;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_id
        {
            get { return _item_id ?? default(int); }
            set { _item_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool item_idSpecified
        {
            get { return _item_id != null; }
            // Setting true on an absent id stores 0, and setting false drops it. The two optional
            // members are independent, so an id can be sent without a count.
            set { if (value == (_item_id == null)) _item_id = value ? this.item_id : (int?)null; }
        }

        private int? _item_count;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"item_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_count
        {
            get { return _item_count ?? default(int); }
            set { _item_count = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool item_countSpecified
        {
            get { return _item_count != null; }
            set { if (value == (_item_count == null)) _item_count = value ? this.item_count : (int?)null; }
        }

        /// <summary>
        /// Keeps unrecognized fields so that a re-serialized mail carries them through.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
