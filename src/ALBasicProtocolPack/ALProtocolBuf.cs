/*
 * Reads a byte array forward one byte at a time: each get returns the byte at the read position
 * and then advances it.
 */
namespace ALBasicProtocolPack
{
    /// <summary>
    /// 协议包缓存，按顺序读取
    /// </summary>
    public class ALProtocolBuf
    {
        private byte[] buf;
        private int readPos;

        public ALProtocolBuf(byte[] _buf)
        {
            this.buf = _buf;
            this.readPos = 0;
        }

        /// <summary>
        /// 读取下一个字节
        /// </summary>
        public byte get()
        {
            return this.buf[this.readPos++];
        }
    }
}
