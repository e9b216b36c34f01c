/*
 * Protobuf-net message with a required controller type and an optional device id string whose
 * presence is tracked by null.
 */
namespace ixtaro
{
    /// <summary>The controller a player uses; the device id goes with the base tutorial only.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSController")]
    public class CSController : global::ProtoBuf.IExtensible
    {
        private uint _controller_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"controller_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint controller_type
        {
            get { return _controller_type; }
            set { _controller_type = value; }
        }

        private string _device_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"device_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string device_id
        {
            // An absent id reads as an empty string, so callers must use device_idSpecified to
            // tell absent from empty.
            get { return _device_id ?? string.Empty; }
            set { _device_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool device_idSpecified
        {
            get { return _device_id != null; }
            // Setting true on an absent id stores an empty string so it gets written; setting
            // false drops it. Assigning device_id = null also makes it absent.
            set { if (value == (_device_id == null)) _device_id = value ? this.device_id : (string)null; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
