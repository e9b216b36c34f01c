/*
 * Defines protobuf-net message contracts: ProtoContract and ProtoMember attributes map each
 * property to a numbered protobuf field, so the library can build these objects from the wire and
 * write them back. Optional scalar and string fields sit in nullable backing fields. Their public
 * getter falls back to a default value, and a paired ...Specified property reports or toggles
 * whether the field is present. Repeated fields are read-only lists created with the object and
 * filled in place. Each class also keeps an extension object where fields it does not declare can
 * be held.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace ixtaro
{
    /// <summary>
    /// Message with a required result code, two optional 64-bit values at tags 2 and 4, and a
    /// repeated list of PbItem at tag 3.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCItemManufacture")]
    public class SCItemManufacture : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Backing field for required tag 1; as a plain int it has no absent state, so a result
        /// never assigned reads and serializes as 0.
        /// </summary>
        private int _result;
        /// <summary>
        /// Null means this optional field was not received or has been cleared; the getter hides
        /// that and returns 0, so use lucci_deltaSpecified to tell a real 0 from absence.
        /// </summary>
        private long? _lucci_delta;
        private long? _lucci;
        /// <summary>
        /// Created with the object and, being readonly, never replaced; decoded elements are added
        /// to this same list, so a reference taken earlier sees the filled contents.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PbItem> _getitems = new global::System.Collections.Generic.List<PbItem>();
        /// <summary>
        /// IsRequired = true makes protobuf-net write tag 1 on every serialization, even when the
        /// value is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// TwosComplement stores the long as a plain varint: small positive numbers take one or two
        /// bytes, while any negative value takes ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"lucci_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long lucci_delta
        {
            // Returns 0 when the field is absent, so reading it never fails even though the
            // backing field is nullable.
            get { return _lucci_delta ?? default(long); }
            set { _lucci_delta = value; }
        }
        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing this flag as an element of its own, and
        /// Browsable(false) hides it from property grids; protobuf-net uses the Name plus Specified
        /// pattern to decide whether to write the matching field.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool lucci_deltaSpecified
        {
            get { return _lucci_delta != null; }
            // The guard acts only when the requested state differs from the current one. With the
            // field null, setting true stores this.lucci_delta, which is 0, so the field becomes
            // present with value 0. Setting false on a present field stores null. Setting true on
            // a present field leaves its value untouched.
            set { if (value == (_lucci_delta == null)) _lucci_delta = value ? this.lucci_delta : (long?)null; }
        }
        /// <summary>
        /// Tag 4 sits before tag 3 in the source; protobuf-net matches members by tag number, so
        /// source order does not change how the message is read or written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"lucci", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long lucci
        {
            get { return _lucci ?? default(long); }
            set { _lucci = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool lucciSpecified
        {
            get { return _lucci != null; }
            set { if (value == (_lucci == null)) _lucci = value ? this.lucci : (long?)null; }
        }
        /// <summary>
        /// A repeated field with no IsRequired setting: an empty list writes nothing, and a message
        /// without tag 3 decodes to an empty list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"getitems", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PbItem> getitems
        {
            // Getter only, so callers change contents with Clear and Add instead of assigning a
            // new list.
            get { return _getitems; }
        }

        /// <summary>
        /// Store for fields this contract does not declare; it stays null until GetExtensionObject
        /// is called with createIfMissing set.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface implementation, reachable only through IExtensible; passing the field
        /// by ref lets Extensible create the object on first need and cache it in extensionObject.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Same layout as SCItemManufacture, with an optional sell_item_idx at tag 2 and no repeated
    /// field.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCItemSell")]
    public class SCItemSell : global::ProtoBuf.IExtensible
    {
        private int _result;
        private int? _sell_item_idx;
        /// <summary>
        /// Unlike lucci at tag 4, this delta is a 32-bit int; both travel as varints, so the width
        /// matters only when the value is read into this property.
        /// </summary>
        private int? _lucci_delta;
        private long? _lucci;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"sell_item_idx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sell_item_idx
        {
            get { return _sell_item_idx ?? default(int); }
            set { _sell_item_idx = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool sell_item_idxSpecified
        {
            get { return _sell_item_idx != null; }
            // Turning the flag on for an absent index stores 0. A present index of 0 and an absent
            // index read the same through sell_item_idx, so only this flag separates them.
            set { if (value == (_sell_item_idx == null)) _sell_item_idx = value ? this.sell_item_idx : (int?)null; }
        }
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"lucci_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lucci_delta
        {
            get { return _lucci_delta ?? default(int); }
            set { _lucci_delta = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool lucci_deltaSpecified
        {
            get { return _lucci_delta != null; }
            set { if (value == (_lucci_delta == null)) _lucci_delta = value ? this.lucci_delta : (int?)null; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"lucci", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long lucci
        {
            get { return _lucci ?? default(long); }
            set { _lucci = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool lucciSpecified
        {
            get { return _lucci != null; }
            set { if (value == (_lucci == null)) _lucci = value ? this.lucci : (long?)null; }
        }
        /// <summary>
        /// Per-instance store for undeclared fields, handled the same way as in the other messages.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Login message: only result is required; every other field is a nullable value, a nullable
    /// string or a message reference that stays null when absent.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCLogin")]
    public class SCLogin : global::ProtoBuf.IExtensible
    {
        private int _result;
        /// <summary>
        /// Null marks the optional string as absent; the getter turns that into an empty string, so
        /// test client_download_urlSpecified rather than checking for empty text.
        /// </summary>
        private string _client_download_url;
        /// <summary>
        /// Nested message fields have no Specified flag: presence is just a non-null reference, and
        /// a null reference is not written.
        /// </summary>
        private PbUser _user = null;
        private PbUserProfile _user_profile = null;
        private long? _now_ts;
        private int? _system_mail_count;
        private PbSanchoShopInfo _sancho_shop_info = null;
        private string _last_device_name;
        private int? _attend_count;
        private bool? _attend_rewarded;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"client_download_url", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string client_download_url
        {
            get { return _client_download_url ?? ""; }
            set { _client_download_url = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool client_download_urlSpecified
        {
            get { return _client_download_url != null; }
            // Setting true on an absent string stores the getter's fallback, the empty string, so
            // the field becomes present with length zero.
            set { if (value == (_client_download_url == null)) _client_download_url = value ? this.client_download_url : (string)null; }
        }
        /// <summary>
        /// DefaultValue(null) marks null as this member's default, so a null user is not written,
        /// and after decoding it stays null if tag 3 was not received.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbUser user
        {
            get { return _user; }
            set { _user = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"user_profile", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbUserProfile user_profile
        {
            get { return _user_profile; }
            set { _user_profile = value; }
        }
        /// <summary>
        /// Optional 64-bit varint that reads as 0 when absent; only now_tsSpecified tells that
        /// apart from a real 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"now_ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long now_ts
        {
            get { return _now_ts ?? default(long); }
            set { _now_ts = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool now_tsSpecified
        {
            get { return _now_ts != null; }
            set { if (value == (_now_ts == null)) _now_ts = value ? this.now_ts : (long?)null; }
        }
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"system_mail_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int system_mail_count
        {
            get { return _system_mail_count ?? default(int); }
            set { _system_mail_count = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool system_mail_countSpecified
        {
            get { return _system_mail_count != null; }
            set { if (value == (_system_mail_count == null)) _system_mail_count = value ? this.system_mail_count : (int?)null; }
        }
        /// <summary>
        /// Another nested message reference: null until it is assigned or tag 7 is decoded.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"sancho_shop_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbSanchoShopInfo sancho_shop_info
        {
            get { return _sancho_shop_info; }
            set { _sancho_shop_info = value; }
        }
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"last_device_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string last_device_name
        {
            get { return _last_device_name ?? ""; }
            set { _last_device_name = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool last_device_nameSpecified
        {
            get { return _last_device_name != null; }
            set { if (value == (_last_device_name == null)) _last_device_name = value ? this.last_device_name : (string)null; }
        }
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"attend_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int attend_count
        {
            get { return _attend_count ?? default(int); }
            set { _attend_count = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool attend_countSpecified
        {
            get { return _attend_count != null; }
            set { if (value == (_attend_count == null)) _attend_count = value ? this.attend_count : (int?)null; }
        }
        /// <summary>
        /// With DataFormat.Default, a bool is written as a varint 0 or 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"attend_rewarded", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool attend_rewarded
        {
            // An absent value reads as false, the same as an explicit false;
            // attend_rewardedSpecified is the only way to tell them apart.
            get { return _attend_rewarded ?? default(bool); }
            set { _attend_rewarded = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool attend_rewardedSpecified
        {
            get { return _attend_rewarded != null; }
            // The same toggle rule as the other flags: turning it on for an absent value stores
            // false as a present value.
            set { if (value == (_attend_rewarded == null)) _attend_rewarded = value ? this.attend_rewarded : (bool?)null; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Message with a required result code and two separate repeated PbMail lists at tags 2 and 3,
    /// either of which may decode empty.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCMailList")]
    public class SCMailList : global::ProtoBuf.IExtensible
    {
        private int _result;
        /// <summary>
        /// Readonly and filled in place; each occurrence of tag 2 on the wire is added as one
        /// element, in wire order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PbMail> _system_mails = new global::System.Collections.Generic.List<PbMail>();
        private readonly global::System.Collections.Generic.List<PbMail> _user_mails = new global::System.Collections.Generic.List<PbMail>();
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        [global::ProtoBuf.ProtoMember(2, Name=@"system_mails", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PbMail> system_mails
        {
            get { return _system_mails; }
        }

        /// <summary>
        /// Kept apart from system_mails by tag number alone; both lists share the PbMail element
        /// type.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"user_mails", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PbMail> user_mails
        {
            get { return _user_mails; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Message with a result code, a list of nested MailContent entries at tag 2 and a list of
    /// PbItem values at tag 3.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCMailReceive")]
    public class SCMailReceive : global::ProtoBuf.IExtensible
    {
        private int _result;
        /// <summary>
        /// The element type is the nested SCMailReceive.MailContent declared below, so code outside
        /// this class must qualify it with the outer class name.
        /// </summary>
        private readonly global::System.Collections.Generic.List<MailContent> _mail_list = new global::System.Collections.Generic.List<MailContent>();
        private readonly global::System.Collections.Generic.List<PbItem> _inventory_update = new global::System.Collections.Generic.List<PbItem>();
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        [global::ProtoBuf.ProtoMember(2, Name = @"mail_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<MailContent> mail_list
        {
            get { return _mail_list; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"inventory_update", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PbItem> inventory_update
        {
            get { return _inventory_update; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Nested contract whose three fields are all required; none has a nullable backing field
        /// or a Specified flag, so each always reads as a value.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MailContent")]
        public class MailContent : global::ProtoBuf.IExtensible
        {
            private long _mail_id;
            private bool _is_treasure;
            private PbItem _item;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"mail_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long mail_id
            {
                get { return _mail_id; }
                set { _mail_id = value; }
            }
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"is_treasure", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool is_treasure
            {
                get { return _is_treasure; }
                set { _is_treasure = value; }
            }
            /// <summary>
            /// Required in the contract but typed as a reference; in this class it is null until it
            /// is assigned or decoded.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public PbItem item
            {
                get { return _item; }
                set { _item = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

    }
  
    /// <summary>
    /// Message holding only a repeated list of nested AvailableMode entries at tag 1, with no
    /// result code.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCMatchAvailableModes")]
    public class SCMatchAvailableModes : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Decoded entries are added to this list in wire order; a message with no tag 1 leaves it
        /// empty.
        /// </summary>
        private readonly global::System.Collections.Generic.List<AvailableMode> _match_modes = new global::System.Collections.Generic.List<AvailableMode>();
        [global::ProtoBuf.ProtoMember(1, Name=@"match_modes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<AvailableMode> match_modes
        {
            get { return _match_modes; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Each entry carries five required fields: two unsigned numbers, a MatchMode value and two
        /// flags.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AvailableMode")]
        public class AvailableMode : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A uint with TwosComplement is written as an unsigned varint, so the full range from
            /// 0 to 4294967295 can be carried.
            /// </summary>
            private uint _level;
            private MatchMode _mode;
            private uint _count;
            private bool _is_ffa;
            private bool _locked;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint level
            {
                get { return _level; }
                set { _level = value; }
            }
            /// <summary>
            /// Enum members are written as their numeric value in a varint.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public MatchMode mode
            {
                get { return _mode; }
                set { _mode = value; }
            }
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint count
            {
                get { return _count; }
                set { _count = value; }
            }
            /// <summary>
            /// Required bools are always written, so false goes on the wire explicitly instead of
            /// being left out.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"is_ffa", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool is_ffa
            {
                get { return _is_ffa; }
                set { _is_ffa = value; }
            }
            [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"locked", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool locked
            {
                get { return _locked; }
                set { _locked = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

    }
  
}
