namespace ixtaro
{
    /// <summary>
    /// The daily mission the player has selected, sent beside the candidates; absent while none is.
    /// </summary>
    public partial class PbDailyMissionCandidates
    {
        private PbDailyMission _current;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"current", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public PbDailyMission current
        {
            get { return _current; }
            set { _current = value; }
        }
    }
}
