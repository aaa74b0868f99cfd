// Stands in for FlatBuffers v1 FlatBufferBuilder (StartObject/EndObject), building through Google.FlatBuffers 25.2.10.
namespace FlatBuffers
{
    public class FlatBufferBuilder
    {
        private readonly Google.FlatBuffers.FlatBufferBuilder m_Inner;

        public FlatBufferBuilder(int initialSize) { m_Inner = new Google.FlatBuffers.FlatBufferBuilder(initialSize); }

        public int Offset { get { return m_Inner.Offset; } }
        /// <summary>
        /// Each read gives a new wrapper around the same inner buffer, while the library returns
        /// one object each time. Positions still agree, but reference comparison does not.
        /// </summary>
        public ByteBuffer DataBuffer { get { return new ByteBuffer(m_Inner.DataBuffer); } }

        public void Prep(int size, int additionalBytes) { m_Inner.Prep(size, additionalBytes); }
        public void PutInt(int x) { m_Inner.PutInt(x); }
        public void Add<T>(T[] x) where T : struct { m_Inner.Add(x); }
        public void AddOffset(int off) { m_Inner.AddOffset(off); }
        public void StartObject(int numfields) { m_Inner.StartTable(numfields); }
        public int EndObject() { return m_Inner.EndTable(); }
        public void AddSbyte(int o, sbyte x, sbyte d) { m_Inner.AddSbyte(o, x, d); }
        public void AddInt(int o, int x, int d) { m_Inner.AddInt(o, x, d); }
        public void AddFloat(int o, float x, double d) { m_Inner.AddFloat(o, x, d); }
        public void AddOffset(int o, int x, int d) { m_Inner.AddOffset(o, x, d); }
        public void StartVector(int elemSize, int count, int alignment) { m_Inner.StartVector(elemSize, count, alignment); }
        public VectorOffset EndVector() { return new VectorOffset(m_Inner.EndVector().Value); }

        public VectorOffset CreateVectorOfTables<T>(Offset<T>[] offsets) where T : struct
        {
            StartVector(4, offsets.Length, 4);
            for (int i = offsets.Length - 1; i >= 0; i--) AddOffset(offsets[i].Value);
            return EndVector();
        }

        public void Finish(int rootTable) { m_Inner.Finish(rootTable); }
        public void FinishSizePrefixed(int rootTable) { m_Inner.FinishSizePrefixed(rootTable); }
    }
}
