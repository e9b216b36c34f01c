/*
 * Returns a ranking: a signed result code, an optional rank_type, a list of Entry rows and an
 * optional total_player_count. Each optional scalar pairs a nullable backing field with a
 * Specified property. This lets a reader tell "not sent" from "sent as zero", although the plain
 * getter returns the default in both cases.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchRanking")]
    public class SCMatchRanking : global::ProtoBuf.IExtensible
    {
        private int _result;
        /// <summary>
        /// As a two's-complement varint, a negative result such as -1 takes ten bytes on the wire,
        /// while 0 to 127 take one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Null means field 2 was not sent. The getter then reports default(RankingType), which is
        /// the value 0 cast to the enum.
        /// </summary>
        private RankingType? _rank_type;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rank_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public RankingType rank_type
        {
            get { return _rank_type ?? default(RankingType); }
            set { _rank_type = value; }
        }
        /// <summary>
        /// Hidden from XML output and property grids. protobuf-net reads it to decide whether field
        /// 2 is written.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool rank_typeSpecified
        {
            get { return _rank_type != null; }
            // Acts only when the requested state differs from the current one. Setting true on an
            // absent value stores the default, and setting false on a present value clears it.
            // With 3 stored, setting true keeps 3.
            set { if (value == (_rank_type == null)) _rank_type = value ? this.rank_type : (RankingType?)null; }
        }

        /// <summary>
        /// The list is not packed, so each Entry is its own length-prefixed field-3 record in list
        /// order. It is appended to in place on deserialization and is never null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Entry> _ranks = new global::System.Collections.Generic.List<Entry>();
        [global::ProtoBuf.ProtoMember(3, Name=@"ranks", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Entry> ranks
        {
            get { return _ranks; }
        }

        private int? _total_player_count;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"total_player_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int total_player_count
        {
            // Assigning through this setter, even 0, marks field 4 as present.
            get { return _total_player_count ?? default(int); }
            set { _total_player_count = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool total_player_countSpecified
        {
            get { return _total_player_count != null; }
            set { if (value == (_total_player_count == null)) _total_player_count = value ? this.total_player_count : (int?)null; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// One ranking row. rank, openid, nickname and score are required. The two platform strings
        /// are optional and read as an empty string when absent, so their presence must be checked
        /// through their Specified properties.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Entry")]
        public class Entry : global::ProtoBuf.IExtensible
        {
            private int _rank;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int rank
            {
                get { return _rank; }
                set { _rank = value; }
            }

            private string _openid;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string openid
            {
                get { return _openid; }
                set { _openid = value; }
            }

            private string _nickname;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string nickname
            {
                get { return _nickname; }
                set { _nickname = value; }
            }

            private double _score;
            /// <summary>
            /// FixedSize writes the double as eight bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
            public double score
            {
                get { return _score; }
                set { _score = value; }
            }

            private string _platform_nickname;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"platform_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string platform_nickname
            {
                // Both null and "" read as "", but only null leaves field 5 unwritten; assigning
                // "" marks the field present.
                get { return _platform_nickname ?? string.Empty; }
                set { _platform_nickname = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool platform_nicknameSpecified
            {
                get { return _platform_nickname != null; }
                // Setting true on an absent string stores "" through the getter. Setting false
                // drops any text that was there.
                set { if (value == (_platform_nickname == null)) _platform_nickname = value ? this.platform_nickname : (string)null; }
            }

            private string _platform_picture;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"platform_picture", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string platform_picture
            {
                get { return _platform_picture ?? string.Empty; }
                set { _platform_picture = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool platform_pictureSpecified
            {
                get { return _platform_picture != null; }
                set { if (value == (_platform_picture == null)) _platform_picture = value ? this.platform_picture : (string)null; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
