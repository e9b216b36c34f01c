/*
 * Protobuf-net message naming an object by unsigned id and the Direction to push it, both required
 * varints.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSMatchPushBlock")]
    public class CSMatchPushBlock : global::ProtoBuf.IExtensible
    {
        private uint _object_id;
        /// <summary>
        /// Unsigned, so ids above int.MaxValue can still be represented.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"object_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint object_id
        {
            get { return _object_id; }
            set { _object_id = value; }
        }

        private Direction _direction;
        /// <summary>
        /// Direction is sent as its integer value, and CharacterMove uses the same enum, so
        /// changing its numbering affects both messages.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"direction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public Direction direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
