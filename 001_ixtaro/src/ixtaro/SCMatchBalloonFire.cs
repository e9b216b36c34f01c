/*
 * Protocol-buffer message with three required unsigned fields at tags 1 to 3, followed by a
 * repeated list of BalloonFire messages at tag 4. The required fields are always written, even
 * when 0. An empty list adds nothing to the output.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchBalloonFire")]
    public class SCMatchBalloonFire : global::ProtoBuf.IExtensible
    {
        private uint _ts;
        private uint _bubble_skin;
        private uint _bubble_range;
        /// <summary>
        /// Created once and never reassigned. The getter-only bubbles property exposes it, so
        /// deserialization appends entries here, and a message without bubbles leaves it empty
        /// rather than null.
        /// </summary>
        private readonly List<BalloonFire> _bubbles = new List<BalloonFire>();
        
        public SCMatchBalloonFire() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ts
        {
            get { return _ts; }
            set { _ts = value; }
        }
 
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"bubble_skin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint bubble_skin
        {
            get { return _bubble_skin; }
            set { _bubble_skin = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"bubble_range", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint bubble_range
        {
            get { return _bubble_range; }
            set { _bubble_range = value; }
        }
        /// <summary>
        /// There is no IsRequired here because a repeated field may appear any number of times,
        /// including none.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"bubbles", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<BalloonFire> bubbles
        {
            get { return _bubbles; }
        }

    }

}
