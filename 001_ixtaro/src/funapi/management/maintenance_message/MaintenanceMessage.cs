/*
 * Defines a protobuf-net contract with three optional string fields, numbered 1 to 3. Each field
 * stores null to mean "not set", while its getter returns string.Empty for that case. A matching
 * ...Specified property reports whether the field is set and can also set or clear it.
 * protobuf-net reads that property to decide whether to write the field.
 */
namespace funapi.management.maintenance_message {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MaintenanceMessage")]
  public class MaintenanceMessage : global::ProtoBuf.IExtensible {
    public MaintenanceMessage() {}
    
    private string _date_start = null;
    private string _date_end = null;
    private string _messages = null;
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"date_start", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string date_start {
      get { return _date_start ?? string.Empty; }
      set { _date_start = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool date_startSpecified { get { return _date_start != null; } set { if (value == (_date_start==null)) _date_start = value ? this.date_start : (string)null; } }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"date_end", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string date_end {
      get { return _date_end ?? string.Empty; }
      set { _date_end = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool date_endSpecified { get { return _date_end != null; } set { if (value == (_date_end==null)) _date_end = value ? this.date_end : (string)null; } }
    
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"messages", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string messages {
      get { return _messages ?? string.Empty; }
      set { _messages = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool messagesSpecified { get { return _messages != null; } set { if (value == (_messages==null)) _messages = value ? this.messages : (string)null; } }
    
    /// <summary>
    /// Lets protobuf-net keep fields it does not recognise in extensionObject, creating that object
    /// only when createIfMissing asks for it.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
