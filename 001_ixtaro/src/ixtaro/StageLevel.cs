namespace ixtaro
{
  /// <summary>
  /// The difficulty of a story stage: the last digit of a leveled stage id, and the best level
  /// cleared in PbStage.Entry.stage_level, where 0 means not cleared yet.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"StageLevel")]
  public enum StageLevel {
    
    [global::ProtoBuf.ProtoEnum(Name=@"EASY", Value=1)]
    EASY = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"NORMAL", Value=2)]
    NORMAL = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"HELL", Value=3)]
    HELL = 3
  }
}
