/*
 * Defines the protobuf-net message for one player's result in a match: who played, the outcome,
 * ladder and currency figures, combat stats and an optional winning-streak reward. Each scalar
 * optional field sits in a nullable backing field. Null means the field is absent. Its property
 * returns the type's default when absent, and a paired *Specified property reports or changes
 * presence. protobuf-net honours that *Specified pattern when it writes, so only fields that were
 * set go on the wire. Fields with unknown tags are kept in the extension object that each message
 * class exposes through IExtensible.
 */
using ProtoBuf;


namespace ixtaro
{
  [global::System.Serializable]
  [ProtoContract(Name = "MatchResult")]
  public class MatchResult : global::ProtoBuf.IExtensible
  {
    private string _nickname;
    private int _user_level;
    private MatchResultType _result;
    /// <summary>
    /// Nullable backing fields from here on carry the optional fields: null means the field was
    /// never set or was not present in the received message, which is distinct from an explicit
    /// zero.
    /// </summary>
    private int? _ladder_score;
    private int? _ladder_score_delta;
    private int? _ladder_coin_delta;
    private uint? _kills;
    private uint? _saves;
    private uint? _deaths;
    private uint? _lucci_delta;
    private uint? _cash_delta;
    private long? _lucci;
    private long? _cash;
    private long? _ladder_coin;
    private uint? _clovers;
    private uint? _grade;
    private int _object_id;
    /// <summary>
    /// Being a reference type, the reward needs no Specified flag: null is its absent state, which
    /// the DefaultValue(null) attribute on the property matches.
    /// </summary>
    private MatchResult.WinningStreakReward _winning_streak_reward = null;
    private uint? _winning_streak_count;
    private long? _ladder_bonus_buff;
    private long? _winner_streak_buff;
    /// <summary>
    /// Holds fields read from the wire that this class has no member for, so they can be kept when
    /// the message is written again; it is created only on demand through GetExtensionObject.
    /// </summary>
    private IExtension extensionObject;

    [ProtoMember(1, IsRequired = true, Name = "nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string nickname
    {
      get { return _nickname; }
      set { _nickname = value; }
    }

    /// <summary>
    /// TwosComplement is the plain varint encoding, so a negative level still serializes, but as a
    /// ten-byte varint.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = "user_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int user_level
    {
      get { return _user_level; }
      set { _user_level = value; }
    }

    /// <summary>
    /// A fresh instance reports MRT_WIN here, since that member is value 0 and the field starts at
    /// its default until it is assigned or read.
    /// </summary>
    [ProtoMember(3, IsRequired = true, Name = "result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public MatchResult.MatchResultType result
    {
      get { return _result; }
      set { _result = value; }
    }

    [ProtoMember(4, IsRequired = false, Name = "ladder_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ladder_score
    {
      // An absent score reads as 0, the same as an explicit 0, so callers that must tell the two
      // apart check ladder_scoreSpecified instead.
      get { return _ladder_score ?? default(int); }
      // Assigning any value, including 0, marks the field present.
      set { _ladder_score = value; }
    }

    /// <summary>
    /// Hidden from XmlSerializer and property grids so only the value property shows up there.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ladder_scoreSpecified
    {
      get { return _ladder_score != null; }
      set
      {
        // Acts only when the requested state differs from the current one. With the field absent,
        // setting true stores the getter's 0 and makes it present. With it present, setting false
        // clears it to null. Setting the state it already has leaves the stored value alone, so
        // true on a present 7 keeps 7.
        if (value == (_ladder_score == null))
          _ladder_score = value ? this.ladder_score : (int?)null;
      }
    }

    /// <summary>
    /// Same optional pattern as ladder_score: the getter falls back to 0, and the Specified
    /// property below controls presence.
    /// </summary>
    [ProtoMember(5, IsRequired = false, Name = "ladder_score_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ladder_score_delta
    {
      get { return _ladder_score_delta ?? default(int); }
      set { _ladder_score_delta = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ladder_score_deltaSpecified
    {
      get { return _ladder_score_delta != null; }
      set
      {
        if (value == (_ladder_score_delta == null))
          _ladder_score_delta = value ? this.ladder_score_delta : (int?)null;
      }
    }

    [ProtoMember(6, IsRequired = false, Name = "ladder_coin_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ladder_coin_delta
    {
      get { return _ladder_coin_delta ?? default(int); }
      set { _ladder_coin_delta = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ladder_coin_deltaSpecified
    {
      get { return _ladder_coin_delta != null; }
      set
      {
        if (value == (_ladder_coin_delta == null))
          _ladder_coin_delta = value ? this.ladder_coin_delta : (int?)null;
      }
    }

    /// <summary>
    /// The unsigned stat fields are also written as varints. A uint above int.MaxValue just takes
    /// more bytes, and an absent count reads as 0.
    /// </summary>
    [ProtoMember(7, IsRequired = false, Name = "kills", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint kills
    {
      get { return _kills ?? default(uint); }
      set { _kills = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool killsSpecified
    {
      get { return _kills != null; }
      set
      {
        if (value == (_kills == null))
          _kills = value ? this.kills : (uint?)null;
      }
    }

    [ProtoMember(8, IsRequired = false, Name = "saves", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint saves
    {
      get { return _saves ?? default(uint); }
      set { _saves = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool savesSpecified
    {
      get { return _saves != null; }
      set
      {
        if (value == (_saves == null))
          _saves = value ? this.saves : (uint?)null;
      }
    }

    [ProtoMember(9, IsRequired = false, Name = "deaths", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint deaths
    {
      get { return _deaths ?? default(uint); }
      set { _deaths = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool deathsSpecified
    {
      get { return _deaths != null; }
      set
      {
        if (value == (_deaths == null))
          _deaths = value ? this.deaths : (uint?)null;
      }
    }

    /// <summary>
    /// Tag numbers jump from 11 to 17 and back to 12. The tags, not the order of declaration,
    /// identify a field on the wire, so members can be reordered but their tag numbers must stay as
    /// they are.
    /// </summary>
    [ProtoMember(10, IsRequired = false, Name = "lucci_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint lucci_delta
    {
      get { return _lucci_delta ?? default(uint); }
      set { _lucci_delta = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool lucci_deltaSpecified
    {
      get { return _lucci_delta != null; }
      set
      {
        if (value == (_lucci_delta == null))
          _lucci_delta = value ? this.lucci_delta : (uint?)null;
      }
    }

    [ProtoMember(11, IsRequired = false, Name = "cash_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint cash_delta
    {
      get { return _cash_delta ?? default(uint); }
      set { _cash_delta = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool cash_deltaSpecified
    {
      get { return _cash_delta != null; }
      set
      {
        if (value == (_cash_delta == null))
          _cash_delta = value ? this.cash_delta : (uint?)null;
      }
    }

    /// <summary>
    /// The running balances are long. Their matching deltas above are uint, so a delta and its
    /// total use different value ranges.
    /// </summary>
    [ProtoMember(17, IsRequired = false, Name = "lucci", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long lucci
    {
      get { return _lucci ?? default(long); }
      set { _lucci = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool lucciSpecified
    {
      get { return _lucci != null; }
      set
      {
        if (value == (_lucci == null))
          _lucci = value ? this.lucci : (long?)null;
      }
    }

    [ProtoMember(18, IsRequired = false, Name = "cash", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long cash
    {
      get { return _cash ?? default(long); }
      set { _cash = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool cashSpecified
    {
      get { return _cash != null; }
      set
      {
        if (value == (_cash == null))
          _cash = value ? this.cash : (long?)null;
      }
    }

    [ProtoMember(19, IsRequired = false, Name = "ladder_coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long ladder_coin
    {
      get { return _ladder_coin ?? default(long); }
      set { _ladder_coin = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ladder_coinSpecified
    {
      get { return _ladder_coin != null; }
      set
      {
        if (value == (_ladder_coin == null))
          _ladder_coin = value ? this.ladder_coin : (long?)null;
      }
    }

    [ProtoMember(12, IsRequired = false, Name = "clovers", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint clovers
    {
      get { return _clovers ?? default(uint); }
      set { _clovers = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool cloversSpecified
    {
      get { return _clovers != null; }
      set
      {
        if (value == (_clovers == null))
          _clovers = value ? this.clovers : (uint?)null;
      }
    }

    [ProtoMember(13, IsRequired = false, Name = "grade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint grade
    {
      get { return _grade ?? default(uint); }
      set { _grade = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool gradeSpecified
    {
      get { return _grade != null; }
      set
      {
        if (value == (_grade == null))
          _grade = value ? this.grade : (uint?)null;
      }
    }

    /// <summary>
    /// Required like tags 1 to 3 and given no Specified flag: the int field is always written, and
    /// an unset value goes out as 0.
    /// </summary>
    [ProtoMember(14, IsRequired = true, Name = "object_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int object_id
    {
      get { return _object_id; }
      set { _object_id = value; }
    }

    /// <summary>
    /// Presence of this field is a non-null reference: assign null to leave it out of the message.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(null)]
    [ProtoMember(15, IsRequired = false, Name = "winning_streak_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public MatchResult.WinningStreakReward winning_streak_reward
    {
      get { return _winning_streak_reward; }
      set { _winning_streak_reward = value; }
    }

    /// <summary>
    /// Tag 16 belongs to the streak count, declared next to the reward at tag 15 although the
    /// balances with tags 17 to 19 appear earlier in the file.
    /// </summary>
    [ProtoMember(16, IsRequired = false, Name = "winning_streak_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint winning_streak_count
    {
      get { return _winning_streak_count ?? default(uint); }
      set { _winning_streak_count = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool winning_streak_countSpecified
    {
      get { return _winning_streak_count != null; }
      set
      {
        if (value == (_winning_streak_count == null))
          _winning_streak_count = value ? this.winning_streak_count : (uint?)null;
      }
    }

    /// <summary>
    /// Tags 20 and 21 are the highest in the message, and both buffs follow the same nullable long
    /// pattern as the balances.
    /// </summary>
    [ProtoMember(20, IsRequired = false, Name = "ladder_bonus_buff", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long ladder_bonus_buff
    {
      get { return _ladder_bonus_buff ?? default(long); }
      set { _ladder_bonus_buff = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ladder_bonus_buffSpecified
    {
      get { return _ladder_bonus_buff != null; }
      set
      {
        if (value == (_ladder_bonus_buff == null))
          _ladder_bonus_buff = value ? this.ladder_bonus_buff : (long?)null;
      }
    }

    [ProtoMember(21, IsRequired = false, Name = "winner_streak_buff", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long winner_streak_buff
    {
      get { return _winner_streak_buff ?? default(long); }
      set { _winner_streak_buff = value; }
    }

    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool winner_streak_buffSpecified
    {
      get { return _winner_streak_buff != null; }
      set
      {
        if (value == (_winner_streak_buff == null))
          _winner_streak_buff = value ? this.winner_streak_buff : (long?)null;
      }
    }

    /// <summary>
    /// Nested message for the reward inside a winning_streak_reward field. Its two fields are
    /// required, have no nullable backing and no Specified flags, so both are written whenever the
    /// reward itself is present.
    /// </summary>
    [global::System.Serializable]
    [ProtoContract(Name = "WinningStreakReward")]
    public class WinningStreakReward : global::ProtoBuf.IExtensible
    {
      private uint _reward_id;
      private uint _reward_amount;
      /// <summary>
      /// This extension store is separate from the outer message's one, so unknown fields inside
      /// the reward stay with the reward.
      /// </summary>
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired = true, Name = "reward_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint reward_id
      {
        get { return _reward_id; }
        set { _reward_id = value; }
      }

      [ProtoMember(2, IsRequired = true, Name = "reward_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint reward_amount
      {
        get { return _reward_amount; }
        set { _reward_amount = value; }
      }

      /// <summary>
      /// Implemented explicitly, so the method is reached only through the IExtensible interface.
      /// Extensible.GetExtensionObject creates the store in extensionObject when createIfMissing is
      /// true and none exists yet, passing the field by ref so the new store is kept.
      /// </summary>
      IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// Each member's number equals its protobuf enum value, so the numbers must stay fixed for
    /// messages to decode the same on both ends. MRT_WIN is 0 and therefore the default outcome.
    /// </summary>
    [ProtoContract(Name = @"MatchResultType")]
    public enum MatchResultType
    {
      [global::ProtoBuf.ProtoEnum(Name = @"MRT_WIN", Value = 0)]
      MRT_WIN = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"MRT_LOSE", Value = 1)]
      MRT_LOSE = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"MRT_DRAW", Value = 2)]
      MRT_DRAW = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"MRT_QUIT", Value = 3)]
      MRT_QUIT = 3,
      [global::ProtoBuf.ProtoEnum(Name = @"MRT_PLAYING", Value = 4)]
      MRT_PLAYING = 4
    }

    /// <summary>
    /// Same lazy store as in the nested reward, but it holds unknown fields of the outer match
    /// result only.
    /// </summary>
    IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
