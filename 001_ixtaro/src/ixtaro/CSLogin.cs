/*
 * Login request as a protobuf-net message. version, login_id and platform are required fields 1 to
 * 3, authtoken is a repeated list of AuthToken messages, and device fields 5 to 7 are optional.
 * Each optional field has a nullable backing field, a getter that turns absence into false or an
 * empty string, and a ...Specified flag that is checked before writing. Unrecognised field numbers
 * are kept in extensionObject.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSLogin")]
    public partial class CSLogin : global::ProtoBuf.IExtensible
    {
        private string _version;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string version
        {
            get { return _version; }
            set { _version = value; }
        }
        private string _login_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"login_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string login_id
        {
            get { return _login_id; }
            set { _login_id = value; }
        }
        /// <summary>
        /// Any int is accepted here; the class defines no set of allowed platform values.
        /// </summary>
        private int _platform;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"platform", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int platform
        {
            get { return _platform; }
            set { _platform = value; }
        }
        /// <summary>
        /// There is no setter, so tokens are added to this list. It starts empty, and nothing is
        /// written for field 4 while it stays empty.
        /// </summary>
        private readonly List<AuthToken> _authtoken = new List<AuthToken>();
        [global::ProtoBuf.ProtoMember(4, Name = @"authtoken", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<AuthToken> authtoken
        {
            get { return _authtoken; }
        }

        /// <summary>
        /// Null means field 5 is absent, and the getter then reports false, the same as an explicit
        /// false; only ignore_device_idSpecified tells them apart.
        /// </summary>
        private bool? _ignore_device_id;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"ignore_device_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool ignore_device_id
        {
            get { return _ignore_device_id ?? default(bool); }
            set { _ignore_device_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ignore_device_idSpecified
        {
            get { return _ignore_device_id != null; }
            set { if (value == (_ignore_device_id == null)) _ignore_device_id = value ? this.ignore_device_id : (bool?)null; }
        }

        private string _device_id;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"device_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string device_id
        {
            // Reads as string.Empty when absent, never null. Assigning null through the setter
            // clears the field, which turns device_idSpecified false.
            get { return _device_id ?? string.Empty; }
            set { _device_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool device_idSpecified
        {
            get { return _device_id != null; }
            // Setting true while absent stores the getter's empty string, so field 6 is sent as a
            // zero-length string. Setting false drops the field.
            set { if (value == (_device_id == null)) _device_id = value ? this.device_id : (string)null; }
        }

        private string _device_name;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"device_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string device_name
        {
            // Same empty-string default and null-clears-presence rule as device_id, applied to
            // field 7.
            get { return _device_name ?? string.Empty; }
            set { _device_name = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool device_nameSpecified
        {
            get { return _device_name != null; }
            set { if (value == (_device_name == null)) _device_name = value ? this.device_name : (string)null; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
