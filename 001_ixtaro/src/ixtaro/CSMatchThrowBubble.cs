/*
 * Carries one thrown water bubble as a required position and a required direction, so both are
 * written on every serialization.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>물풍선 전달</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSMatchThrowBubble")]
    [global::System.Serializable]
    public class CSMatchThrowBubble : global::ProtoBuf.IExtensible
    {
        private global::ixtaro.Position _position;
        private global::ixtaro.Direction _direction;
        private global::ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Field 1 uses the Default data format and is always written because it is marked
        /// required.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"position", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public global::ixtaro.Position position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Field 2 goes out as the enum's integer value, encoded as a varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"direction", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public global::ixtaro.Direction direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        /// <summary>
        /// Creates the unknown-field store only when createIfMissing is true; otherwise it returns
        /// the current store, which may still be null.
        /// </summary>
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
