/*
 * Wraps a repeated list of PbDailyMission messages as a single protobuf-net message, with an
 * extension store for undeclared fields.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ixtaro
{
    [global::System.Serializable, ProtoContract(Name = @"PbDailyMissionCandidates")]
    public partial class PbDailyMissionCandidates : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is created once and has no setter, so reading fills this same list and appends
        /// to any entries already in it. An empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PbDailyMission> _candidates = new global::System.Collections.Generic.List<PbDailyMission>();
        [ProtoMember(1, Name = @"candidates", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PbDailyMission> candidates
        {
            get { return _candidates; }
        }

        /// <summary>
        /// Keeps undeclared fields so they are written back out on the next serialize.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
