/*
 * A protobuf-net message with uid as field 1 and shop_id as field 2.
 */
namespace protocolib {

  using ProtoBuf;

  [ProtoContract]
  public class PVPShopBuyReq {
    [ProtoMember (1)]
    public string uid;
    [ProtoMember (2)]
    public int shop_id;
  }
}
