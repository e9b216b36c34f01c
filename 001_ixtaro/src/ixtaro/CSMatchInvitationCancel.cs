/*
 * Protobuf-net message for cancelling a match invitation. Both fields, match_id and slot_index,
 * are optional, so an instance with neither set is valid and writes nothing beyond any stored
 * unknown fields. Each field uses a nullable backing field and a ...Specified flag, and absent
 * values read as an empty string and 0.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSMatchInvitationCancel")]
    public partial class CSMatchInvitationCancel : global::ProtoBuf.IExtensible
    {
        private string _match_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"match_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string match_id
        {
            // Null means absent. An explicit empty string counts as present and is written as a
            // zero-length field 1.
            get { return _match_id ?? string.Empty; }
            set { _match_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool match_idSpecified
        {
            get { return _match_id != null; }
            set { if (value == (_match_id == null)) _match_id = value ? this.match_id : (string)null; }
        }

        private uint? _slot_index;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"slot_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint slot_index
        {
            // Slot 0 and an absent slot both read as 0 here; slot_indexSpecified separates them.
            get { return _slot_index ?? default(uint); }
            set { _slot_index = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool slot_indexSpecified
        {
            get { return _slot_index != null; }
            set { if (value == (_slot_index == null)) _slot_index = value ? this.slot_index : (uint?)null; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
