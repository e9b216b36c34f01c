/*
 * Protocol-buffer message with one optional unsigned field (tag 1), kept in a nullable backing
 * field so an unset value can be told apart from an explicit 0. The property and its Specified
 * flag share that field, and unknown tags are kept through the extension object.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using ProtoBuf.Meta;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCJoinMatch")]
    public class SCJoinMatch : global::ProtoBuf.IExtensible
    {
        private uint? _estimated;
       
        public SCJoinMatch() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"estimated", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint estimated
        {
            get { return _estimated ?? default(uint); }
            set { _estimated = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool estimatedSpecified
        {
            get { return _estimated != null; }
            set
            {
                // Acts only when the requested state differs from the current one. Setting true on
                // an absent value stores the getter's 0, setting false clears it to null, and a
                // repeated call changes nothing.
                if (value == (_estimated == null)) _estimated = value ? this.estimated : (uint?)null;
            }
        }
    }
}
