/*
 * Defines a protobuf-net contract with two optional strings, sid and msgtype, and two optional
 * unsigned integers, seq and ack. Every field stores null to mean "not set". Getters turn that
 * null into string.Empty or 0, and each ...Specified property reports whether the field is set and
 * can also set or clear it.
 */
namespace funapi.network.fun_message {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FunMessage")]
  public class FunMessage : global::ProtoBuf.IExtensible {
    public FunMessage() {}
    
    private string _sid = null;
    private string _msgtype = null;
    /// <summary>
    /// These two are nullable so that a field that was never set can be told apart from one set to
    /// 0. The seq and ack getters cannot show that difference, because both cases return 0.
    /// </summary>
    private uint? _seq = null;
    private uint? _ack = null;
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string sid {
      get { return _sid ?? string.Empty; }
      set { _sid = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool sidSpecified { get { return _sid != null; } set { if (value == (_sid==null)) _sid = value ? this.sid : (string)null; } }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"msgtype", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string msgtype {
      get { return _msgtype ?? string.Empty; }
      set { _msgtype = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool msgtypeSpecified { get { return _msgtype != null; } set { if (value == (_msgtype==null)) _msgtype = value ? this.msgtype : (string)null; } }
    
    /// <summary>
    /// TwosComplement writes the value as a plain varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"seq", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint seq {
      get { return _seq ?? default(uint); }
      set { _seq = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool seqSpecified { get { return _seq != null; } set { if (value == (_seq==null)) _seq = value ? this.seq : (uint?)null; } }
    
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint ack {
      get { return _ack ?? default(uint); }
      set { _ack = value; }
    }
    /// <summary>
    /// Example: with _ack null, setting ackSpecified to true stores this.ack, which is 0, so the
    /// field becomes present as 0. With _ack at 5, setting it to false makes it null again.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ackSpecified { get { return _ack != null; } set { if (value == (_ack==null)) _ack = value ? this.ack : (uint?)null; } }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
