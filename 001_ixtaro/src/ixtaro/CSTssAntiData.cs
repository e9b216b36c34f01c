/*
 * Wraps one required opaque byte payload; the class neither parses nor copies the bytes.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>TSS</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSTssAntiData")]
    [global::System.Serializable]
    public class CSTssAntiData : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The getter hands back the same array it stored, so later changes to that array show in
        /// the message; protobuf-net writes it as a length-delimited field.
        /// </summary>
        private byte[] _anti_data;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"anti_data", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public byte[] anti_data
        {
            get { return _anti_data; }
            set { _anti_data = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
