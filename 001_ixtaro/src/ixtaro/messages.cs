/*
 * Declares protobuf-net message contracts: a shop purchase reply for inventory size, a signup
 * reply, and a stall shop purchase reply. Each type carries a required integer result as field 1.
 * Optional scalar and string fields are held in nullable backing fields, and each has a paired
 * presence property ending in "Specified". Their getters return a default value when a field is
 * absent, so callers must check the presence property to tell zero from missing. Each type
 * implements IExtensible so that fields it does not recognise survive a deserialize and
 * reserialize round trip.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace ixtaro
{
/// <summary>
/// Carries the required result plus three optional integers (capacity, cash_delta, cash), each with
/// its own presence flag.
/// </summary>
[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCShopBuyInvenSize")]
    public class SCShopBuyInvenSize : global::ProtoBuf.IExtensible
    {
        public SCShopBuyInvenSize() {}
        
        /// <summary>
        /// Not nullable because IsRequired is true, so the serializer writes field 1 on every
        /// message, even when the value is 0.
        /// </summary>
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// A null here means field 2 is absent, and protobuf-net then skips it when writing,
        /// because it honours the matching capacitySpecified member.
        /// </summary>
        private int? _capacity = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"capacity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int capacity
        {
            // Returns 0 when the field is absent, so a received capacity of 0 reads the same as no
            // capacity at all; check capacitySpecified to tell them apart.
            get { return _capacity ?? default(int); }
            // Storing any value, including 0, marks the field as present.
            set { _capacity = value; }
        }
        /// <summary>
        /// XmlIgnore and Browsable(false) keep this presence flag out of XML serialization and
        /// property grids, leaving it only for protobuf and code.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool capacitySpecified
        {
            get { return _capacity != null; }
            // Acts only when the requested state differs from the current one. With _capacity
            // null, setting true stores 0 (the getter's default). With _capacity 5, setting false
            // clears it to null. Setting true while it holds 5 leaves the 5 unchanged.
            set { if (value == (_capacity == null)) _capacity = value ? this.capacity : (int?)null; }
        }
        private int? _cash_delta = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cash_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int cash_delta
        {
            get { return _cash_delta ?? default(int); }
            set { _cash_delta = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool cash_deltaSpecified
        {
            get { return _cash_delta != null; }
            // Same toggle as capacitySpecified: setting true while absent stores 0, and setting
            // false drops the value.
            set { if (value == (_cash_delta == null)) _cash_delta = value ? this.cash_delta : (int?)null; }
        }
        private int? _cash = null;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"cash", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int cash
        {
            get { return _cash ?? default(int); }
            set { _cash = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool cashSpecified
        {
            get { return _cash != null; }
            // Same toggle rule; clearing it means cash is omitted from the next serialized
            // message.
            set { if (value == (_cash == null)) _cash = value ? this.cash : (int?)null; }
        }
        /// <summary>
        /// Filled lazily with the raw bytes of any unrecognised fields read during deserialization.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface member used by protobuf-net. It creates the store only when
        /// createIfMissing is true; otherwise it returns whatever is held, which may be null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Holds the required result plus optional scalars, a string and three nested messages.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCSignup")]
    public class SCSignup : global::ProtoBuf.IExtensible
    {
        public SCSignup() {}
        
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        private string _client_download_url = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"client_download_url", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string client_download_url
        {
            // Returns an empty string rather than null when absent, so a null check cannot detect
            // a missing field; use client_download_urlSpecified.
            get { return _client_download_url ?? ""; }
            set { _client_download_url = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool client_download_urlSpecified
        {
            get { return _client_download_url != null; }
            // Setting true while absent stores the getter's empty string, which then makes the
            // field present on the wire.
            set { if (value == (_client_download_url == null)) _client_download_url = value ? this.client_download_url : (string)null; }
        }
        /// <summary>
        /// Nested messages have no Specified pair: null itself means absent and the getter passes
        /// null through, so callers must null-check user, user_profile and sancho_shop_info.
        /// </summary>
        private PbUser _user = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"user", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbUser user
        {
            get { return _user; }
            set { _user = value; }
        }
        private PbUserProfile _user_profile = null;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"user_profile", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbUserProfile user_profile
        {
            get { return _user_profile; }
            set { _user_profile = value; }
        }
        /// <summary>
        /// TwosComplement encodes as a plain varint, so a negative now_ts costs ten bytes on the
        /// wire.
        /// </summary>
        private long? _now_ts = null;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"now_ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
        private int? _system_mail_count = null;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"system_mail_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
        private PbSanchoShopInfo _sancho_shop_info = null;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"sancho_shop_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbSanchoShopInfo sancho_shop_info
        {
            get { return _sancho_shop_info; }
            set { _sancho_shop_info = value; }
        }
        private int? _attend_count = null;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"attend_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
        /// The nullable bool gives three states, but the getter folds absent into false; only
        /// attend_rewardedSpecified separates "false" from "not sent".
        /// </summary>
        private bool? _attend_rewarded = null;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"attend_rewarded", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool attend_rewarded
        {
            get { return _attend_rewarded ?? default(bool); }
            set { _attend_rewarded = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool attend_rewardedSpecified
        {
            get { return _attend_rewarded != null; }
            // Setting true while absent stores false, so the field becomes present with a false
            // value.
            set { if (value == (_attend_rewarded == null)) _attend_rewarded = value ? this.attend_rewarded : (bool?)null; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Carries only the required result field, plus the extension store.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCStallShopBuy")]
    public class SCStallShopBuy : global::ProtoBuf.IExtensible
    {
        public SCStallShopBuy() {}
        
        /// <summary>
        /// Always serialized because of IsRequired; a default instance still sends result 0.
        /// </summary>
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }
        /// <summary>
        /// Keeps unknown fields, so a message from a newer schema can be reserialized without
        /// losing them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
