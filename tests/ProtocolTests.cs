/*
 * Checks the protobuf-net contracts of the client's messages without the running client, which is
 * why the class is not in the "client" collection. Write and Read use the non-generic serializer,
 * so a type looked up at run time in MessageTable can be passed in. FieldsOnWire lists the field
 * numbers of serialized bytes in the order they appear, which shows which optional fields were
 * actually written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fun;
using funapi.management.maintenance_message;
using funapi.network.fun_message;
using funapi.network.ping_message;
using funapi.service.multicast_message;
using ixtaro;
using ProtoBuf;
using Xunit;

public class ProtocolTests
{
    static byte[] Write(object msg)
    {
        using var ms = new MemoryStream();
        Serializer.NonGeneric.Serialize(ms, msg);
        return ms.ToArray();
    }

    static object Read(Type type, byte[] bytes) => Serializer.NonGeneric.Deserialize(type, new MemoryStream(bytes));

    static T RoundTrip<T>(T msg) => (T)Read(typeof(T), Write(msg));

    static List<int> FieldsOnWire(byte[] bytes)
    {
        var fields = new List<int>();
        using var reader = ProtoReader.Create(new MemoryStream(bytes), null, null);
        int field;
        // ReadFieldHeader returns 0 at the end of the stream, which ends the loop.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            fields.Add(field);
            // Skipping the value is needed so that the next header is read from the right place.
            reader.SkipField();
        }
        return fields;
    }

    [Fact]
    public void EveryKindHasAWireNameAndAContract()
    {
        foreach (MessageType kind in Enum.GetValues(typeof(MessageType)))
        {
            // Each enum member's name has to equal the wire name that MessageTable.Lookup gives
            // it.
            Assert.Equal(kind.ToString(), MessageTable.Lookup(kind));
            var type = MessageTable.GetType(kind);
            Assert.NotNull(type);
            // Empty bytes deserialize to a fresh instance of the type, showing that its contract
            // can be read with every field left at its default.
            Assert.IsType(type, Read(type, Array.Empty<byte>()));
        }
        Assert.Equal(typeof(FunMulticastMessage), MessageTable.GetType(MessageType.multicast));
        Assert.Equal(typeof(FunPingMessage), MessageTable.GetType(MessageType.cs_ping));
        Assert.Equal(typeof(MaintenanceMessage), MessageTable.GetType(MessageType.pbuf_maintenance));
    }

    [Fact]
    public void MessageKeepsRequiredOptionalAndRepeatedFields()
    {
        var item = new PbItem { item_id = 2001, item_idx = 7, item_level = 3, item_count = 2, class_id = 1, atk_bonus = 0 };
        item.skills.AddRange(new[] { 11, -1 });
        var bytes = Write(item);

        // Six set properties give six headers. The two skills give field 8 twice, one header per
        // element, so the repeated field is written unpacked. Field 7 is absent because it was
        // never set.
        Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6, 8, 8 }, FieldsOnWire(bytes));
        var back = (PbItem)Read(typeof(PbItem), bytes);
        Assert.Equal((2001, 7, 3, 2, 1), (back.item_id, back.item_idx, back.item_level, back.item_count, back.class_id));
        // atk_bonus was set to 0, its default, yet it still went on the wire and comes back marked
        // as specified.
        Assert.True(back.atk_bonusSpecified);
        Assert.Equal(0, back.atk_bonus);
        // Optional fields that were never set come back unspecified.
        Assert.False(back.hp_bonusSpecified);
        Assert.False(back.item_slotSpecified);
        Assert.Equal(new[] { 11, -1 }, back.skills);
    }

    [Fact]
    public void FunapiMessagesRoundTrip()
    {
        var env = RoundTrip(new funapi.network.fun_message.FunMessage { sid = "s-1", msgtype = "sc_login", seq = 5 });
        // ack was not set, so ackSpecified is false; seq is unsigned, hence 5u.
        Assert.Equal(("s-1", "sc_login", 5u, false), (env.sid, env.msgtype, env.seq, env.ackSpecified));

        var mc = (FunMulticastMessage)Read(MessageTable.GetType(MessageType.multicast), Write(new FunMulticastMessage { channel = "lobby", join = true }));
        Assert.Equal(("lobby", true, false), (mc.channel, mc.join, mc.leaveSpecified));

        var chat = RoundTrip(new FunChatMessage { sender = "kim", text = "hi" });
        Assert.Equal(("kim", "hi"), (chat.sender, chat.text));

        var maint = (MaintenanceMessage)Read(MessageTable.GetType(MessageType.pbuf_maintenance), Write(new MaintenanceMessage { date_start = "01:00", messages = "down" }));
        Assert.Equal(("01:00", "down", false), (maint.date_start, maint.messages, maint.date_endSpecified));

        // A timestamp beyond the int range survives as a 64-bit value.
        var ping = (FunPingMessage)Read(MessageTable.GetType(MessageType.cs_ping), Write(new FunPingMessage { timestamp = 1234567890123L, data = new byte[] { 1, 2 } }));
        Assert.Equal(1234567890123L, ping.timestamp);
        Assert.Equal(new byte[] { 1, 2 }, ping.data);
    }
}
