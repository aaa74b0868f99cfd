using System;
using System.Collections.Generic;
using UnityEngine;

namespace RefData
{
    /// <summary>
    /// The tables register themselves before the scene loads; Init loads them all once, however
    /// often it is called. Data files are TextAssets under Resources/RefData.
    /// </summary>
    public static class CLRefDataModule
    {
        private static readonly List<IRefData> m_RefDatas = new List<IRefData>();
        private static bool m_IsInited;

        public static void AddRefData(IRefData refData)
        {
            m_RefDatas.Add(refData);
        }

        public static void Init(Action onInited = null)
        {
            if (!m_IsInited)
            {
                m_IsInited = true;
                for (int i = 0; i < m_RefDatas.Count; i++)
                {
                    m_RefDatas[i].Init();
                }
            }
            onInited?.Invoke();
        }

        /// <summary>
        /// "Item.bytes" reads Resources/RefData/Item; null when there is no such file.
        /// </summary>
        public static byte[] GetFlatBuffersData(string fileName)
        {
            var asset = Resources.Load<TextAsset>("RefData/" + System.IO.Path.GetFileNameWithoutExtension(fileName));
            return asset != null ? asset.bytes : null;
        }
    }
}
