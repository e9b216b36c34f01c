/*
 * Single-field protobuf-net message naming the item used. item_id is required field 1, so it is
 * written even when 0, and unrecognised fields read with it are kept in extensionObject.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSGameItemUse")]
    public partial class CSGameItemUse : global::ProtoBuf.IExtensible
    {
        private int _item_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Returns the unknown-field store, creating it only when asked.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
