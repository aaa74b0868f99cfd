namespace ALBasicProtocolPack
{
    /// <summary>
    /// 协议包的处理者（连接对象），由调用方实现
    /// </summary>
    public interface _IALProtocolDealer
    {
    }
}
