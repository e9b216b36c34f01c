/*
 * Protobuf-net message with no fields of its own. An instance with nothing stored in
 * extensionObject serializes to zero bytes.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSMatchAvailableModes")]
    public partial class CSMatchAvailableModes : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension extensionObject;

        public CSMatchAvailableModes()
        {
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
