/*
 * Maps a fixed 8-byte inline struct of two ints: ItemId at offset 0 and ItemNum at offset 4, read
 * straight from the buffer.
 */
namespace RefData
{
	using FlatBuffers;

	public struct StructItemlList : IFlatbufferObject
	{
		private Struct __p;
		public ByteBuffer ByteBuffer { get { return __p.bb; } }
		public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
		public StructItemlList __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

		public int ItemId { get { return __p.bb.GetInt(__p.bb_pos + 0); } }
		public int ItemNum { get { return __p.bb.GetInt(__p.bb_pos + 4); } }

		public static Offset<StructItemlList> CreateStructItemlList(FlatBufferBuilder builder, int ItemId, int ItemNum)
		{
			// Aligns to 4 and reserves 8 bytes; ItemNum goes first so ItemId ends up at offset 0.
			builder.Prep(4, 8);
			builder.PutInt(ItemNum);
			builder.PutInt(ItemId);
			return new Offset<StructItemlList>(builder.Offset);
		}
	}
}
