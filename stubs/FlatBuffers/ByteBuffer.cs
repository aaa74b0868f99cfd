// Stands in for FlatBuffers v1 ByteBuffer, reading through Google.FlatBuffers 25.2.10.
namespace FlatBuffers
{
    /// <summary>
    /// Only reads are exposed here. The library class also has Put methods for writing.
    /// </summary>
    public class ByteBuffer
    {
        internal readonly Google.FlatBuffers.ByteBuffer Inner;

        internal ByteBuffer(Google.FlatBuffers.ByteBuffer inner) { Inner = inner; }
        public ByteBuffer(byte[] buffer) : this(new Google.FlatBuffers.ByteBuffer(buffer)) { }

        public int Position { get { return Inner.Position; } set { Inner.Position = value; } }
        public int Length { get { return Inner.Length; } }
        public sbyte GetSbyte(int index) { return Inner.GetSbyte(index); }
        public short GetShort(int index) { return Inner.GetShort(index); }
        public int GetInt(int index) { return Inner.GetInt(index); }
        public float GetFloat(int index) { return Inner.GetFloat(index); }
    }
}
