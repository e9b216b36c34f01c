/*
 * Protobuf-net message with two optional flags, each held in a nullable bool so an unset flag can
 * be told apart from an explicit false.
 */
namespace ixtaro
{
    /// <summary>Asks for the game friends, the platform friends or both.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSFriendList")]
    public class CSFriendList : global::ProtoBuf.IExtensible
    {
        private bool? _need_friends;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"need_friends", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool need_friends
        {
            // An unset flag reads as false, the same as an explicit false; check
            // need_friendsSpecified to tell them apart.
            get { return _need_friends ?? default(bool); }
            set { _need_friends = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool need_friendsSpecified
        {
            get { return _need_friends != null; }
            // Setting true on an unset flag stores false and marks it present, and setting false
            // clears it to null. Repeating the current state changes nothing.
            set { if (value == (_need_friends == null)) _need_friends = value ? this.need_friends : (bool?)null; }
        }

        private bool? _need_platform_friends;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"need_platform_friends", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool need_platform_friends
        {
            get { return _need_platform_friends ?? default(bool); }
            set { _need_platform_friends = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool need_platform_friendsSpecified
        {
            get { return _need_platform_friends != null; }
            // Mirrors need_friendsSpecified; with neither flag specified, the encoded message
            // carries no fields at all.
            set { if (value == (_need_platform_friends == null)) _need_platform_friends = value ? this.need_platform_friends : (bool?)null; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
