// Stands in for FlatBuffers v1 Table and Struct (settable bb/bb_pos), handing reads to Google.FlatBuffers 25.2.10.
namespace FlatBuffers
{
    public struct Table
    {
        public int bb_pos;
        public ByteBuffer bb;

        private Google.FlatBuffers.Table G { get { return new Google.FlatBuffers.Table(bb_pos, bb.Inner); } }

        public int __offset(int vtableOffset) { return G.__offset(vtableOffset); }
        public static int __offset(int vtableOffset, int offset, ByteBuffer bb) { return Google.FlatBuffers.Table.__offset(vtableOffset, offset, bb.Inner); }
        public int __indirect(int offset) { return G.__indirect(offset); }
        public static int __indirect(int offset, ByteBuffer bb) { return Google.FlatBuffers.Table.__indirect(offset, bb.Inner); }
        public string __string(int offset) { return G.__string(offset); }
        public int __vector_len(int offset) { return G.__vector_len(offset); }
        public int __vector(int offset) { return G.__vector(offset); }
        public System.ArraySegment<byte>? __vector_as_arraysegment(int offset) { return G.__vector_as_arraysegment(offset); }
        public T[] __vector_as_array<T>(int offset) where T : struct { return G.__vector_as_array<T>(offset); }
    }

    public struct Struct
    {
        public int bb_pos;
        public ByteBuffer bb;
    }

    public interface IFlatbufferObject
    {
        void __init(int _i, ByteBuffer _bb);
        ByteBuffer ByteBuffer { get; }
    }

    public struct Offset<T> where T : struct
    {
        public int Value;
        public Offset(int value) { Value = value; }
    }

    public struct StringOffset
    {
        public int Value;
        public StringOffset(int value) { Value = value; }
    }

    public struct VectorOffset
    {
        public int Value;
        public VectorOffset(int value) { Value = value; }
    }
}
