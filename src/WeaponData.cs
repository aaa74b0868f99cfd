/*
 * Tracks an upgrade level per base weapon id and derives item table ids as base id plus level. It
 * starts with three base weapons at level 0; ParseData replaces the whole map, so only ids present
 * in saved data remain. Serialization writes the count and then id/level pairs, each as a fixed
 * four-byte int from BinaryWriter, read back with ReadInt32Normal.
 */
using RefData;
using System.Collections.Generic;
using System.IO;

public class WeaponData
{
    /// <summary>
    /// 武器key-id,value-强化等级
    /// </summary>
    private Dictionary<int, int>m_WeaponIds;

    public WeaponData()
    {
        m_WeaponIds = new Dictionary<int, int>();
        m_WeaponIds.Add(3001, 0);
        m_WeaponIds.Add(2001, 0);
        m_WeaponIds.Add(1001, 0);
    }
    /// <summary>
    /// 增加某个武器等级
    /// </summary>
    /// <param name="id"></param>
    /// <param name="addLevel"></param>
    /// <returns></returns>
    public bool AddWeaponLevel(int id,int addLevel)
    {
        int level;
        // Only ids already in the map can be raised; unknown ids return false and are not added.
        // No upper bound is applied here, so a high level can give an item id missing from the
        // table.
        if(m_WeaponIds.TryGetValue(id,out level))
        {
            level += addLevel;
            m_WeaponIds[id] = level;
            return true;
        }
        return false;
    }
    /// <summary>
    /// 获取某个武器的强化等级
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetWeaponLevel(int id)
    {
        // Unknown ids report level 0, the same as an unupgraded weapon.
        int level;
        if (m_WeaponIds.TryGetValue(id, out level))
        {
            return level;
        }
        return 0;
    }
    /// <summary>
    /// 获取某个类型的当前初始武器
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public Item GetWeaponItem(EnumtoolClass type)
    {
        // None and any unlisted type fall back to 1001 with no level added. E.g. a sword at level
        // 2 gives item 1001 + 2 = 1003.
        int id=1001;
        switch (type)
        {
            case EnumtoolClass.sword:
                id = GetWeaponLevel(1001)+1001;
                break;
            case EnumtoolClass.aex:
                id = GetWeaponLevel(2001)+2001;
                break;
            case EnumtoolClass.hoe:
                id = GetWeaponLevel(3001)+3001;
                break;
            case EnumtoolClass.None:
                break;
        }
        return ItemTable.ItemsByKey(id);
    }
    /// <summary>
    /// 获取所有武器原始ids
    /// </summary>
    /// <returns></returns>
    public List<int> GetAllWeaponOriginalIds()
    {
        List<int> list = new List<int>(m_WeaponIds.Count);
        foreach (var id in m_WeaponIds.Keys)
        {
            list.Add(id);
        }
        return list;
    }
    /// <summary>
    /// 获取所有武器excelids
    /// </summary>
    /// <returns></returns>
    public List<int> GetAllWeaponExcelIds()
    {
        List<int> list = new List<int>(m_WeaponIds.Count);
        foreach (var data in m_WeaponIds)
        {
            list.Add(data.Key + data.Value);
        }
        return list;
    }
    /// <summary>
    /// 获取某个武器excelId
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetWeaponExcelId(int id)
    {
        int level;
        if (m_WeaponIds.TryGetValue(id, out level))
        {
            return id + level;
        }
        // Unknown ids give 0 rather than the id itself.
        return 0;
    }

    #region 序列化和反序列化
    public void ParseData(byte[] dataRowBytes, ref int startIndex)
    {
        int count = PlayerDataReaderExtension.ReadInt32Normal(dataRowBytes, ref startIndex);
        // The dictionary is rebuilt from the data, and a duplicate id in the bytes throws from
        // Add.
        m_WeaponIds = new Dictionary<int, int>(count);
        for (int i = 0; i < count; i++)
        {
            int weaponId = PlayerDataReaderExtension.ReadInt32Normal(dataRowBytes, ref startIndex);
            int weaponLevel = PlayerDataReaderExtension.ReadInt32Normal(dataRowBytes, ref startIndex);
            m_WeaponIds.Add(weaponId, weaponLevel);
        }
    }

    public void DataToBytes(BinaryWriter bw)
    {
        bw.Write(m_WeaponIds.Count);
        // Pairs are written in the dictionary's enumeration order; ParseData does not depend on
        // that order.
        foreach(var data in m_WeaponIds)
        {
            bw.Write(data.Key);
            bw.Write(data.Value);
        }
    }
    #endregion
}
