/*
 * Protobuf-net message naming the stage to start. Its one required field, stage_id, is always
 * written, including 0. Unrecognised field numbers are held in extensionObject so they can be
 * written out again.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSGameStart")]
    public partial class CSGameStart : global::ProtoBuf.IExtensible
    {
        private int _stage_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int stage_id
        {
            get { return _stage_id; }
            set { _stage_id = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Parameterless constructor, so the serializer can create an empty instance before filling
        /// in stage_id.
        /// </summary>
        public CSGameStart()
        {
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
