namespace ixtaro
{
    /// <summary>
    /// The game mode whose shop the purchase is made in (a ShopMaster.ShopType name); absent for the
    /// lobby shops.
    /// </summary>
    public partial class CSShopBuy
    {
        private string _mode;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
    }
}
