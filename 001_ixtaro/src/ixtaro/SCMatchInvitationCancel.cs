/*
 * Carries only a required match id string, written length-prefixed, plus an extension store for
 * undeclared fields. It uses the same field 1 as SCMatchInvitation.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchInvitationCancel")]
    public class SCMatchInvitationCancel : global::ProtoBuf.IExtensible
    {
        private string _match_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"match_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string match_id
        {
            get { return _match_id; }
            set { _match_id = value; }
        }

        /// <summary>
        /// Created on demand when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
