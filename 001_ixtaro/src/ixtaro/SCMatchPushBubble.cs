/*
 * Describes a bubble being pushed: the acting user_id, the source and destination Position
 * messages, a Direction and the bubble_id, stamped with ts. Field numbers 1 to 6 fix the wire
 * layout. Every field is required, so each is written even when it is zero.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchPushBubble")]
    public class SCMatchPushBubble : global::ProtoBuf.IExtensible
    {
        private uint _ts;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ts
        {
            get { return _ts; }
            set { _ts = value; }
        }

        private uint _user_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        private Position _source;
        /// <summary>
        /// Position is a nested message written as a length-prefixed submessage. source and
        /// destination share that type and are told apart only by field numbers 3 and 4, so
        /// swapping those numbers swaps their meaning.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"source", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Position source
        {
            get { return _source; }
            set { _source = value; }
        }

        private Position _destination;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"destination", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Position destination
        {
            get { return _destination; }
            set { _destination = value; }
        }

        private Direction _direction;
        /// <summary>
        /// Encoded as a varint of the enum's numeric value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"direction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public Direction direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        private uint _bubble_id;
        /// <summary>
        /// bubble_id is field 6 here, but 3 in SCMatchPutBubble and 5 in SCMatchThrowBubble. Code
        /// that maps between these messages must go by property, not by tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"bubble_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint bubble_id
        {
            get { return _bubble_id; }
            set { _bubble_id = value; }
        }

        /// <summary>
        /// Keeps unknown fields for round-tripping; the store is created lazily.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
