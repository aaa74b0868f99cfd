namespace ALBasicProtocolPack
{ 
	/// <summary>
	/// 协议包辅序逻辑处理解析
	/// </summary>
	public interface _IALBasicProtocolSubOrderInterface
	{

		/// <summary>
		/// 处理协议包
		/// </summary>
		/// <param name="_dealer">Dealer.</param>
		/// <param name="_msgBuffer">Message buffer.</param>
		void dealProtocol(_IALProtocolDealer _dealer, ALProtocolBuf _msgBuffer);
		/// <summary>
		/// 获取协议包结构对应的主序
		/// </summary>
		/// <returns>The main order.</returns>
		byte getMainOrder ();
		/// <summary>
		/// 获取协议包结构对应的辅序
		/// </summary>
		/// <returns>The sub order.</returns>
		byte getSubOrder ();

	}
}
