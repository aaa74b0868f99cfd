/*
 * Reads and writes a FlatBuffers table whose only field is a vector of Building tables.
 * GetRootAsBuildingRefData finds the root table from the offset stored at the buffer's current
 * position, and Buildings, BuildingsLength and BuildingsByKey then read the vector in place from
 * that buffer. To write one, build the Building offsets first, turn them into a vector with
 * CreateBuildingsVector, then call CreateBuildingRefData or the Start/Add/End trio, and finish the
 * buffer.
 */
namespace RefData
{
	using FlatBuffers;

	public struct BuildingRefData : IFlatbufferObject
	{
		private Table __p;
		public ByteBuffer ByteBuffer { get { return __p.bb; } }
		public static BuildingRefData GetRootAsBuildingRefData(ByteBuffer _bb) { return GetRootAsBuildingRefData(_bb, new BuildingRefData()); }
		/// <summary>
		/// The int at the current position is a relative offset to the root table, so a value of 12
		/// at position 0 places the table at byte 12.
		/// </summary>
		public static BuildingRefData GetRootAsBuildingRefData(ByteBuffer _bb, BuildingRefData obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
		public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
		public BuildingRefData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

		/// <summary>
		/// Each vector element is a 4-byte relative offset, so element j sits at vector start plus
		/// j*4 and __indirect follows it to the Building table; an absent field gives null, and
		/// callers are expected to keep j below BuildingsLength.
		/// </summary>
		public Building? Buildings(int j) { int o = __p.__offset(4); return o != 0 ? (Building?)(new Building()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
		/// <summary>
		/// An absent field reads as an empty vector.
		/// </summary>
		public int BuildingsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
		/// <summary>
		/// Hands the vector start to Building's own key lookup; gives null when the field is
		/// absent.
		/// </summary>
		public Building? BuildingsByKey(int key) { int o = __p.__offset(4); return o != 0 ? Building.__lookup_by_key(__p.__vector(o), key, __p.bb) : null; }

		public static Offset<BuildingRefData> CreateBuildingRefData(FlatBufferBuilder builder,
			VectorOffset BuildingsOffset = default(VectorOffset))
		{
			// One field slot; slot 0 is the vtable entry that Buildings reads through __offset(4).
			builder.StartObject(1);
			BuildingRefData.AddBuildings(builder, BuildingsOffset);
			return BuildingRefData.EndBuildingRefData(builder);
		}

		public static void StartBuildingRefData(FlatBufferBuilder builder) { builder.StartObject(1); }
		public static void AddBuildings(FlatBufferBuilder builder, VectorOffset BuildingsOffset) { builder.AddOffset(0, BuildingsOffset.Value, 0); }
		/// <summary>
		/// The builder writes from the end of the buffer toward the front, so elements are added
		/// last to first to leave data[0] first in memory.
		/// </summary>
		public static VectorOffset CreateBuildingsVector(FlatBufferBuilder builder, Offset<Building>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
		/// <summary>
		/// Writes the whole array in one call instead of element by element.
		/// </summary>
		public static VectorOffset CreateBuildingsVectorBlock(FlatBufferBuilder builder, Offset<Building>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
		public static void StartBuildingsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
		public static Offset<BuildingRefData> EndBuildingRefData(FlatBufferBuilder builder) {
			int o = builder.EndObject();
			return new Offset<BuildingRefData>(o);
		}
		public static void FinishBuildingRefDataBuffer(FlatBufferBuilder builder, Offset<BuildingRefData> offset) { builder.Finish(offset.Value); }
		/// <summary>
		/// Puts a 4-byte length ahead of the root offset.
		/// </summary>
		public static void FinishSizePrefixedBuildingRefDataBuffer(FlatBufferBuilder builder, Offset<BuildingRefData> offset) { builder.FinishSizePrefixed(offset.Value); }
	}
}
