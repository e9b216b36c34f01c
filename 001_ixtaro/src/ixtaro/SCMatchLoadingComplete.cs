/*
 * Carries a single required boolean, written as a varint of 0 or 1 even when false, so a receiver
 * gets the field in every message.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchLoadingComplete")]
    public class SCMatchLoadingComplete : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// No other value travels with this flag except any stored extension data.
        /// </summary>
        private bool _completed;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"completed", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool completed
        {
            get { return _completed; }
            set { _completed = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
