/*
 * Base MonoBehaviour for windows; its static assetPath and objName return null, and static members
 * can only be hidden, not overridden.
 */
using UnityEngine;

namespace GarvaFen
{
    // 界面Mono的基类，子类用同名静态属性声明所在的资源包和对象名
    public abstract class _AALBasicUIWndMono : MonoBehaviour
    {
        public static string assetPath
        {
            get { return null; }
        }

        public static string objName
        {
            get { return null; }
        }
    }
}
