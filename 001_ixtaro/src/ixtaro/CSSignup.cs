/*
 * Builds the sign-up request. It holds three required scalars (nickname, login_id and platform), a
 * repeated list of AuthToken entries and two optional device strings. Each optional string uses a
 * null backing field to mean "absent" and reads back as an empty string, while its ...Specified
 * flag exposes and switches that state for protobuf-net. Field numbers run from 2 to 7, and those
 * numbers, not the member names, identify each value on the wire.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>가입</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSSignup")]
    [global::System.Serializable]
    public class CSSignup : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required, but the getter applies no fallback, so a fresh instance returns null here,
        /// unlike the optional strings below.
        /// </summary>
        private string _nickname;
        private string _login_id;
        private int _platform;
        /// <summary>
        /// Created once and never replaced, since the property has no setter. protobuf-net adds
        /// decoded entries to this same list, and an empty list writes no entries.
        /// </summary>
        private readonly List<AuthToken> _authtoken = new List<AuthToken>();
        private string _device_id;
        private string _device_name;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"nickname", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"login_id", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string login_id
        {
            get { return _login_id; }
            set { _login_id = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"platform", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int platform
        {
            get { return _platform; }
            set { _platform = value; }
        }

        [global::ProtoBuf.ProtoMember(5, Name=@"authtoken", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<AuthToken> authtoken
        {
            get { return _authtoken; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"device_id", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string device_id
        {
            // Returns an empty string while unset, so device_idSpecified is the only way to tell
            // absent from empty.
            get { return _device_id ?? string.Empty; }
            set { _device_id = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool device_idSpecified
        {
            get { return _device_id != null; }
            // Setting true on an unset field stores an empty string, which then counts as
            // specified and is written; setting false sets it back to null.
            set { if(value == (_device_id == null)) _device_id = value ? this.device_id : (string)null; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"device_name", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string device_name
        {
            get { return _device_name ?? string.Empty; }
            set { _device_name = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool device_nameSpecified
        {
            get { return _device_name != null; }
            set { if(value == (_device_name == null)) _device_name = value ? this.device_name : (string)null; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
