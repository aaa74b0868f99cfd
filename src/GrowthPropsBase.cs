/*
 * Holds a growth prop's type, level and controlled object, all set by the constructor.
 */
using UnityEngine;

public class GrowthPropsBase 
{
    private GrowthPropsType m_Type;
    private GameObject m_controllObj;
    private int m_level;//等级
    private int m_hp;//生命值

    public GrowthPropsBase(GrowthPropsType type,int level, GameObject controllObj)
    {
        m_Type = type;
        m_controllObj = controllObj;
        m_level = level;
    }

    public void harvest()
    {
        _ = m_hp;
    }
}
