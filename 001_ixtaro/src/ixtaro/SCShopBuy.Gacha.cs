/*
 * Adds three optional int fields, tags 13 to 15, to the partial SCShopBuy message. Each pairs a
 * nullable backing field with a Specified flag: the value reads 0 while unset, and protobuf-net
 * writes the tag only when the flag is true, so an unset field and an explicit 0 differ on the
 * wire.
 */
namespace ixtaro
{
    /// <summary>
    /// The gacha result of a shop purchase made in a game mode's shop (CSShopBuy.mode): the item
    /// drawn, its count, and whether it is the active gacha item (above 0) or a buff.
    /// </summary>
    public partial class SCShopBuy
    {
        /// <summary>
        /// Null means the tag was absent; the getter hides this as 0, so read gacha_itemidSpecified
        /// to tell absence from a sent 0.
        /// </summary>
        private int? _gacha_itemid;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"gacha_itemid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gacha_itemid
        {
            get { return _gacha_itemid ?? default(int); }
            set { _gacha_itemid = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool gacha_itemidSpecified
        {
            get { return _gacha_itemid != null; }
            // Acts only when the requested presence differs from the current one: with the field
            // null, setting true stores the getter's 0; with a value held, setting false clears
            // it; otherwise nothing changes.
            set { if (value == (_gacha_itemid == null)) _gacha_itemid = value ? this.gacha_itemid : (int?)null; }
        }

        private int? _gacha_itemcount;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"gacha_itemcount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gacha_itemcount
        {
            get { return _gacha_itemcount ?? default(int); }
            set { _gacha_itemcount = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool gacha_itemcountSpecified
        {
            get { return _gacha_itemcount != null; }
            set { if (value == (_gacha_itemcount == null)) _gacha_itemcount = value ? this.gacha_itemcount : (int?)null; }
        }

        private int? _isactivegacha;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"isactivegacha", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int isactivegacha
        {
            get { return _isactivegacha ?? default(int); }
            set { _isactivegacha = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool isactivegachaSpecified
        {
            get { return _isactivegacha != null; }
            set { if (value == (_isactivegacha == null)) _isactivegacha = value ? this.isactivegacha : (int?)null; }
        }
    }
}
