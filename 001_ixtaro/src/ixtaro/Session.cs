/*
 * Session-level protobuf-net messages: client requests with empty bodies, a check-alive pair in
 * which both directions carry the same required uint check_type under tag 1, and a resume reply
 * carrying a required long now_ts. Each class holds an extension store, so tags it does not
 * declare survive a read and rewrite.
 */
namespace ixtaro
{
    /// <summary>Echo request with no body.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSDummy")]
    public class CSDummy : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Filled only by undeclared tags; otherwise this request stays empty on the wire.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// No fields: serialises to zero bytes unless the extension store holds kept tags.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSLogout")]
    public class CSLogout : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>Answers SCCheckAlive with its check_type.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSCheckAlive")]
    public class CSCheckAlive : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Encoded as an unsigned varint, so 300 takes two bytes; TwosComplement here only means no
        /// zigzag encoding.
        /// </summary>
        private uint _check_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"check_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint check_type
        {
            get { return _check_type; }
            set { _check_type = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Same tag, type and encoding as CSCheckAlive, so the check_type read here can be copied
    /// straight into the reply.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCCheckAlive")]
    public class SCCheckAlive : global::ProtoBuf.IExtensible
    {
        private uint _check_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"check_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint check_type
        {
            get { return _check_type; }
            set { _check_type = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSApplicationResume")]
    public class CSApplicationResume : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCApplicationResume")]
    public class SCApplicationResume : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required long: written even when 0, and as a plain varint a negative value takes ten
        /// bytes.
        /// </summary>
        private long _now_ts;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"now_ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long now_ts
        {
            get { return _now_ts; }
            set { _now_ts = value; }
        }

        /// <summary>
        /// Stays null until protobuf-net meets an undeclared tag or a caller asks with
        /// createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
