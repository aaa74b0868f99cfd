/*
 * Keeps the building table in static state and serves lookups by id and by index. Register runs
 * before the first scene loads and hands an instance to CLRefDataModule; Init calls LoadData,
 * which reads the file bytes, wraps them as the root table and fills a dictionary keyed by each
 * record's Id. Until a file is read, the root's ByteBuffer is null, so lookups treat the data as
 * absent. A failed lookup logs an error and returns the fallback record from FakeData.
 */
using System.Collections.Generic;
using FlatBuffers;
using UnityEngine;

namespace RefData
{
    public class BuildingTable : IRefData
    {
        private static string dataFile = "Building.bytes";
        /// <summary>
        /// Filled only by LoadData; maps Id to record.
        /// </summary>
        private static Dictionary<int, Building> _DataDic = new Dictionary<int, Building>();
        /// <summary>
        /// Stays a default struct with a null ByteBuffer until data loads, which every lookup uses
        /// as its "not loaded" test.
        /// </summary>
        static BuildingRefData _m_RefData;
        /// <summary>
        /// Caches the fallback record after its first use.
        /// </summary>
        static Building _m_FakeData;
        static bool isLoaded = false;
        public static bool IsLoaded { get { return isLoaded; } }
        static BuildingTable _m_instace;

        public static bool ContainsKey(int _key)
        {
            if (_m_RefData.ByteBuffer == null)
                return false;
            return _DataDic.ContainsKey(_key);
        }

        public static Building BuildingsByKey(int _key)
        {
            if (_m_RefData.ByteBuffer != null && _DataDic.ContainsKey(_key))
            {
                return _DataDic[_key];
            }
            UnityEngine.Debug.LogErrorFormat(" key = {0} 的数据不存在", _key);
            return FakeData();
        }

        public static int Count
        {
            get 
            {
                int count = 0;
                if (_m_RefData.ByteBuffer != null)
                    count = _m_RefData.BuildingsLength;
                return count;
            }
        }

        public static Building Buildings(int _index)
        {
            // An index at or past BuildingsLength goes to the fallback.
            if (_m_RefData.ByteBuffer != null && _index < _m_RefData.BuildingsLength)
            {
                var _data = _m_RefData.Buildings(_index);
                if (_data.HasValue)
                    return _data.Value;
            }
            UnityEngine.Debug.LogErrorFormat(" 下标 = {0} 的数据不存在", _index);
            return FakeData();
        }

        /// <summary>
        /// Falls back to the first record and caches it; with no record loaded it gives the unset
        /// record, as for a table not loaded.
        /// </summary>
        static Building FakeData()
        {
            if (_m_FakeData.ByteBuffer != null || Count == 0)
                return _m_FakeData;
            _m_FakeData = _m_RefData.Buildings(0).Value;
            return _m_FakeData;
        }
        
        /// <summary>
        /// Unity calls this before the first scene loads, so the table is registered before any
        /// scene code runs.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Register()
        {
            _m_instace = new BuildingTable();
            CLRefDataModule.AddRefData(_m_instace);
        }

        static void LoadData()
        {
            byte[] data = CLRefDataModule.GetFlatBuffersData(dataFile);
            // If no bytes come back, the table stays empty and IsLoaded stays false.
            if (data != null)
            {
                _m_RefData = BuildingRefData.GetRootAsBuildingRefData(new ByteBuffer(data));
                var count = Count;
                for (int i = 0; i < count; i++)
                {
                    var _data = Buildings(i);
                    // On a repeated Id the first record is kept and each later one is only logged.
                    if (_DataDic.ContainsKey(_data.Id))
                        Debug.LogFormat("{0} Key重复!", _data.Id);
                    else
                        _DataDic.Add(_data.Id, _data);
                }
                isLoaded = true;
            }
        }

        public void Init()
        {
            LoadData();
        }
    }
}
