/*
 * Holds designer-tuned display settings as a ScriptableObject asset: curves and timings for the
 * resource-spending animation and the tile-unlock animation, plus a default planet id. The
 * instance getter loads the asset from Resources once and caches it. If the asset is missing it
 * logs an error and returns null, and because the cache stays null, the next access tries to load
 * again.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏内部分表现参数：掉落、消费动画等
/// 游戏里设定好参数，要保证参数与美术同步,因为可能影响美术资源的参数，美术决定
/// </summary>
public class GameDisplayParams : ScriptableObject
{
    static GameDisplayParams m_Instance;
    public static GameDisplayParams instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = Resources.Load<GameDisplayParams>("Build_Res/Configs/GameDisplayParams");
                if (!m_Instance)
                {
                    Debug.LogError("Assets/Resources/Build_Res/Configs/GameDisplayParams.asset 不存在");
                }
            }
            return m_Instance;
        }
    }
    [Header("资源消费表现参数")]
    public ResCostDisplayParams resCostParams;

    [Header("地块解锁表现参数")]
    public TileUnlockDisplayParams tileUnlockParams;
  
    public int defaultPlanetId = 101;

    [Serializable]
    public class ResCostDisplayParams
    {
        public float costDuration;  //创建单个消耗资源动画持续时间
        public AnimationCurve yCurve;  //位置 上下曲线
        public float xRotateSpeed; //创建完毕后资源旋转速度
        /// <summary>
        /// With 0.1 s between spawns, five resources start over 0.4 s, the last one 0.4 s after the
        /// first.
        /// </summary>
        public float interval =0.1f;  // 创建两个资源的间隔时间
        /// <summary>
        /// Random rotation defaults to anywhere between -10 and 10.
        /// </summary>
        public MinMaxValue randomRotateRange = new MinMaxValue()
        {
            min = -10, max = 10,
        };
    }

    [Serializable]
    public class TileUnlockDisplayParams
    {
        [SerializeField]
        public AnimationCurve m_MoveCurve;       // 移动曲线
        [SerializeField]
        public AnimationCurve m_ScaleCurve;      // 缩放曲线
        [SerializeField]
        public float startScale;                        // 创建出来时的初始缩放值
        [SerializeField]
        public float unlockAnimDuration = 1;            // 持续时间
    }

    [Serializable]
    public struct MinMaxValue
    {
        public float min;
        public float max;
    }  
}
