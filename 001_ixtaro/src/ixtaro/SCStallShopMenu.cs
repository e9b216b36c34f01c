/*
 * A protobuf-net message carrying a single required int result under tag 1, plus an extension
 * store that keeps undeclared fields for a round trip.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCStallShopMenu")]
    public class SCStallShopMenu : global::ProtoBuf.IExtensible
    {
        private int _result;
        /// <summary>
        /// Required, so tag 1 is written even when result is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
