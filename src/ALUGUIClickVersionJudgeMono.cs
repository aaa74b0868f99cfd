/*
 * Holds three minimum version thresholds that are edited in the Unity inspector; this component
 * has no code of its own that reads or checks them.
 */
using UnityEngine;

public class ALUGUIClickVersionJudgeMono : MonoBehaviour {

    /// <summary>
    /// 需要的最低版本数值（<=0表示任意版本都可以）
    /// </summary>
    [Header("需要的最低版本数值（<=0表示任意版本都可以）")]
    public int needMinVersionNum;

    /// <summary>
    /// 需要的最低Hotfix版本数值（<=0表示任意版本都可以）
    /// </summary>
    [Header("需要的最低Hotfix版本数值（<=0表示任意版本都可以）")]
    public int needMinHotfixVersionNum;

    /// <summary>
    /// 需要的最低服务器版本数值（<=0表示任意版本都可以）
    /// </summary>
    [Header("需要的最低服务器版本数值（<=0表示任意版本都可以）")]
    public int needMinServerVersionNum;
}
