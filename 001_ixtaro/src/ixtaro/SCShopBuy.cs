/*
 * Defines the protobuf-net message SCShopBuy: a required result, eight optional scalar values at
 * tags 2 to 9, and three repeated lists at tags 10 to 12 holding PbItemIdCountPair, PbTreasure and
 * PbItem. The scalars follow the nullable-field pattern: each getter turns absence into 0, and
 * each Specified property reports or toggles presence. The lists are created once with the object
 * and exposed without setters, so reading a message appends into them, and callers add or clear
 * items rather than replace a list. The class is partial, so more members can sit in another
 * declaration of it.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCShopBuy")]
    public partial class SCShopBuy : global::ProtoBuf.IExtensible
    {
        private int _result;
        /// <summary>
        /// Readonly and created here, so the list is never null. An empty list writes nothing for
        /// tag 10.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PbItemIdCountPair> _reward_items = new global::System.Collections.Generic.List<PbItemIdCountPair>();
        private int? _friend_coin;
        private int? _vip_level;
        /// <summary>
        /// vip_exp, lucci and cash are long, while friend_coin, vip_level and the three delta
        /// fields are int.
        /// </summary>
        private long? _vip_exp;
        private int? _lucci_delta;
        private int? _cash_delta;
        private int? _friend_coin_delta;
        private long? _lucci;
        private long? _cash;
        private readonly global::System.Collections.Generic.List<PbTreasure> _treasures = new global::System.Collections.Generic.List<PbTreasure>();
        private readonly global::System.Collections.Generic.List<PbItem> _get_items = new global::System.Collections.Generic.List<PbItem>();
        private global::ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Required tag 1 with no nullable wrapper, so a value is always written, 0 included.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"friend_coin", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int friend_coin
        {
            get { return _friend_coin ?? default(int); }
            set { _friend_coin = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool friend_coinSpecified
        {
            get { return _friend_coin != null; }
            // Example: with friend_coin unset, setting this to true stores 0, and tag 2 is then
            // written with 0. Setting it to false clears the field to null. Setting it to the
            // state it already has does nothing.
            set { if (value == (_friend_coin == null)) _friend_coin = value ? this.friend_coin : (int?)null; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"vip_level", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int vip_level
        {
            get { return _vip_level ?? default(int); }
            set { _vip_level = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool vip_levelSpecified
        {
            get { return _vip_level != null; }
            set { if (value == (_vip_level == null)) _vip_level = value ? this.vip_level : (int?)null; }
        }

        /// <summary>
        /// ZigZag on a long: -1 is written as 1 and 1 as 2, so small values of either sign stay at
        /// one byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"vip_exp", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long vip_exp
        {
            get { return _vip_exp ?? default(long); }
            set { _vip_exp = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool vip_expSpecified
        {
            get { return _vip_exp != null; }
            set { if (value == (_vip_exp == null)) _vip_exp = value ? this.vip_exp : (long?)null; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"lucci_delta", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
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

        /// <summary>
        /// If the field is absent, reading gives 0, so cash_deltaSpecified is the only way to tell
        /// an unsent delta from a delta of zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"cash_delta", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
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
            set { if (value == (_cash_delta == null)) _cash_delta = value ? this.cash_delta : (int?)null; }
        }

/// <summary>
/// Tag 7, with the same ZigZag int encoding and the same null-for-absent rule as the other delta
/// fields.
/// </summary>
[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"friend_coin_delta", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int friend_coin_delta
        {
            get { return _friend_coin_delta ?? default(int); }
            set { _friend_coin_delta = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool friend_coin_deltaSpecified
        {
            get { return _friend_coin_delta != null; }
            set { if (value == (_friend_coin_delta == null)) _friend_coin_delta = value ? this.friend_coin_delta : (int?)null; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"lucci", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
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
            // Switching this to true on an absent field stores 0, not any earlier value, because
            // clearing the field already discarded that value.
            set { if (value == (_lucci == null)) _lucci = value ? this.lucci : (long?)null; }
        }

        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"cash", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long cash
        {
            get { return _cash ?? default(long); }
            set { _cash = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool cashSpecified
        {
            get { return _cash != null; }
            set { if (value == (_cash == null)) _cash = value ? this.cash : (long?)null; }
        }

        /// <summary>
        /// There is no setter: the serializer adds decoded items to the existing list.
        /// Deserializing into an instance that already holds items keeps those items and appends
        /// the new ones after them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, Name=@"reward_items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PbItemIdCountPair> reward_items
        {
            get { return _reward_items; }
        }

        /// <summary>
        /// Each treasure is written as its own tag 11 entry in list order and read back in that
        /// same order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, Name=@"treasures", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PbTreasure> treasures
        {
            get { return _treasures; }
        }

        /// <summary>
        /// The getter hands out the message's own list, so items added or removed through it change
        /// what this message writes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, Name=@"get_items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PbItem> get_items
        {
            get { return _get_items; }
        }

        /// <summary>
        /// Returns the existing extension store and creates one only when createIfMissing is true.
        /// Tags outside 1 to 12 that are met while reading are kept there.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
