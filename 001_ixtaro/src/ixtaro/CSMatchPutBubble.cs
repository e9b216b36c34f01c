/*
 * Protobuf-net message carrying one required Position submessage under tag 1.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSMatchPutBubble")]
    public class CSMatchPutBubble : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// BalloonFire also uses the Position type, so both messages encode positions in the same
        /// nested form.
        /// </summary>
        private Position _position;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Position position
        {
            get { return _position; }
            set { _position = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
