using Fun;
using System;

[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
public class PacketBind : System.Attribute
{
    /// <summary>
    /// custom method
    /// </summary>
    /// <param name="iFunMsgType"></param>
    public PacketBind(string iFunMsgType, TransportProtocol protocol)
    {
        // In the string form, ProtobufMessageType keeps its default value, so test IsProtobuf
        // before reading it.
        MsgType = iFunMsgType;
        Protocol = protocol;
        IsProtobuf = false;
    }
    /// <summary>
    /// protobuf
    /// </summary>
    /// <param name="protobufMessageType"></param>
    public PacketBind(MessageType protobufMessageType, TransportProtocol protocol)
    {
        // In the protobuf form, MsgType stays null.
        ProtobufMessageType = protobufMessageType;
        Protocol = protocol;
        IsProtobuf = true;
    }

    /// <summary>
    /// FunMessage custom MsgType (for PATH system used)
    /// </summary>
    public string MsgType { get; private set; }
    public TransportProtocol Protocol { get; private set; }
    /// <summary>
    /// protobuf MessageType (optional)
    /// </summary>
    public MessageType ProtobufMessageType { get; private set; }
    /// <summary>
    /// true if it is a protobuf
    /// </summary>
    public bool IsProtobuf { get; private set; }

    /// <summary>
    /// Prints every field, including whichever of MsgType or ProtobufMessageType goes unused for
    /// this binding.
    /// </summary>
    public override string ToString()
    {
        return string.Format("[PacketBind: MsgType={0}, Protocol={1}, ProtobufMessageType={2}, IsProtobuf={3}]", MsgType, Protocol, ProtobufMessageType, IsProtobuf);
    }
}
