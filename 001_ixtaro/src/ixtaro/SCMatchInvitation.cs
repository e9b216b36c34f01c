/*
 * Carries a match id and a sender as two required strings, each written length-prefixed as UTF-8.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchInvitation")]
    public class SCMatchInvitation : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The same field name, type and number 1 appear in SCMatchInvitationCancel.
        /// </summary>
        private string _match_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"match_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string match_id
        {
            get { return _match_id; }
            set { _match_id = value; }
        }

        /// <summary>
        /// Nothing here ties this value to a known sender; it is passed through as given.
        /// </summary>
        private string _from;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"from", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string from
        {
            get { return _from; }
            set { _from = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
