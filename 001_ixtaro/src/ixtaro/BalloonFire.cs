/*
 * Protobuf-net contract for one scheduled shot: which object fires, which bubble id, after what
 * delay, and where. All four fields are required, so each is written even when zero, and the
 * position travels as a nested Position submessage.
 */
namespace ixtaro
{
    /// <summary>One bubble that a balloon object fires after its delay.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BalloonFire")]
    public class BalloonFire : global::ProtoBuf.IExtensible
    {
        private uint _object_index;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"object_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint object_index
        {
            get { return _object_index; }
            set { _object_index = value; }
        }

        private uint _bubble_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"bubble_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint bubble_id
        {
            get { return _bubble_id; }
            set { _bubble_id = value; }
        }

        private uint _fire_delay;
        /// <summary>
        /// The delay is an unsigned varint, so it can never be negative; its unit is not fixed by
        /// this class.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"fire_delay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint fire_delay
        {
            get { return _fire_delay; }
            set { _fire_delay = value; }
        }

        private Position _position;
        /// <summary>
        /// Held by reference, so a Position shared between two messages changes in both when one is
        /// edited.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
