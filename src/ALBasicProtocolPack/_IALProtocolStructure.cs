using System;

namespace ALBasicProtocolPack
{ 
	/// <summary>
	/// 协议包结构化对象接口
	/// </summary>
	public interface _IALProtocolStructure
	{

		/// <summary>
		/// 获取主序
		/// </summary>
		/// <returns>The main order.</returns>
		byte getMainOrder ();

		/// <summary>
		/// 获取辅序
		/// </summary>
		/// <returns>The sub order.</returns>
		byte getSubOrder ();

		/// <summary>
		/// 获取游戏包大小
		/// </summary>
		/// <returns>The buffer size.</returns>
		int GetBufSize();

		/// <summary>
		/// 获取请求包大小
		/// </summary>
		/// <returns>The full pack buffer size.</returns>
		int GetFullPackBufSize();

		/// <summary>
		/// 包装数据
		/// </summary>
		/// <returns>The package.</returns>
		byte[] makePackage ();

		/// <summary>
		/// 全包装数据
		/// </summary>
		/// <returns>The full package.</returns>
		byte[] makeFullPackage ();

		/// <summary>
		/// 全包装数据
		/// </summary>
		/// <param name="_recBuf">Recipient buffer.</param>
		void makeFullPackage(ALProtocolBuf _recBuf);

		/// <summary>
		/// 读取内容
		/// </summary>
		/// <param name="_buf">Buffer.</param>
		void readPackage(ALProtocolBuf _buf);
	}
}
