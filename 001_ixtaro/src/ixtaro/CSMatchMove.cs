/*
 * Protobuf-net message wrapping one CharacterMove as a required submessage under tag 1.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSMatchMove")]
    public class CSMatchMove : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Held by reference, so editing the CharacterMove after assigning it also changes what
        /// this message will encode.
        /// </summary>
        private CharacterMove _move;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"move", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public CharacterMove move
        {
            get { return _move; }
            set { _move = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
