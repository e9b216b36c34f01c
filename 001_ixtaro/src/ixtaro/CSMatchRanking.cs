/*
 * Builds the request for a match ranking list, serialized with protobuf-net. It holds a required
 * ranking type and three optional integers: start, end and platform. Each optional integer is kept
 * in a nullable backing field, so the message can tell "not set" apart from an explicit zero. The
 * matching ...Specified property exposes and switches that state, and protobuf-net reads it to
 * decide whether to write the field. Unknown fields met while reading are kept in the extension
 * object, so they survive a round trip.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>매치 랭킹 리스트</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSMatchRanking")]
    [global::System.Serializable]
    public class CSMatchRanking : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required field 1, so it is written on every serialization, even when it holds the enum's
        /// default value.
        /// </summary>
        private global::ixtaro.RankingType _rank_type;
        /// <summary>
        /// Null means the field is absent and is skipped on the wire; an explicit 0 stored here is
        /// still written.
        /// </summary>
        private int? _start;
        private int? _end;
        private int? _platform;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rank_type", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public global::ixtaro.RankingType rank_type
        {
            get { return _rank_type; }
            set { _rank_type = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"start", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int start
        {
            // Reads 0 while unset, so check startSpecified to tell a missing start from an
            // explicit 0.
            get { return _start.GetValueOrDefault(); }
            set { _start = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool startSpecified
        {
            get { return _start != null; }
            // Acts only when the requested state differs from the current one. Setting true on an
            // unset field stores 0, setting false clears it to null, and repeating the current
            // state changes nothing.
            set { if(value == (_start == null)) _start = value ? this.start : (int?)null; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"end", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int end
        {
            get { return _end.GetValueOrDefault(); }
            set { _end = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool endSpecified
        {
            get { return _end != null; }
            set { if(value == (_end == null)) _end = value ? this.end : (int?)null; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"platform", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int platform
        {
            get { return _platform.GetValueOrDefault(); }
            set { _platform = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool platformSpecified
        {
            get { return _platform != null; }
            set { if(value == (_platform == null)) _platform = value ? this.platform : (int?)null; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
