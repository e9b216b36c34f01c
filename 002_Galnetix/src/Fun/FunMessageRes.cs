namespace Fun
{
    /// <summary>
    /// 服务器消息返回
    /// </summary>
    public class FunMessageRes
    {
        public FunMessageRes()
        {

        }
        /// <summary>
        /// 消息类型
        /// </summary>
        public string MsgType { get; internal set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public object Body { get; internal set; }
    }

}
