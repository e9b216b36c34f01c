/*
 * Protobuf-net contract for a movement step: a required Direction and two required float
 * coordinates.
 */
namespace ixtaro
{
    /// <summary>A move: direction and position.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CharacterMove")]
    public class CharacterMove : global::ProtoBuf.IExtensible
    {
        private Direction _dir;
        /// <summary>
        /// Sent as the enum's integer value in a varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"dir", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public Direction dir
        {
            get { return _dir; }
            set { _dir = value; }
        }

        private float _posX;
        /// <summary>
        /// FixedSize encodes each float as exactly four bytes, so a coordinate costs the same
        /// whatever its value, and NaN or infinity pass through unchanged.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"posX", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float posX
        {
            get { return _posX; }
            set { _posX = value; }
        }

        private float _posY;
        /// <summary>
        /// Same four-byte encoding as posX, under tag 3.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"posY", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float posY
        {
            get { return _posY; }
            set { _posY = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
