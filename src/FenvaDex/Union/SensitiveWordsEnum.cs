/*
 * Three result codes numbered 1 to 3; a default zero value matches none.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace FenvaDex.Union
{
    /// <summary>
    /// 客户端检测返回结果
    /// </summary>
    public enum SensitiveWordsEnum
    {
        PASS = 1,
        REJIECT = 2,
        UNKNOW = 3,
    }
}
