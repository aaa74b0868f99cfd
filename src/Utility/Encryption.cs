namespace Utility
{
    public static class Encryption
    {
        /// <summary>
        /// XORs the bytes in place with the key repeated over them; applying it twice restores
        /// them.
        /// </summary>
        public static byte[] GetSelfXorBytes(byte[] bytes, byte[] code)
        {
            if (bytes == null || code == null || code.Length == 0)
            {
                return bytes;
            }
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] ^= code[i % code.Length];
            }
            return bytes;
        }
    }
}
