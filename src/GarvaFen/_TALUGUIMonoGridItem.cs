using UnityEngine;

namespace GarvaFen
{
    // 网格中的单个元素Mono
    public class _TALUGUIMonoGridItem : MonoBehaviour
    {
    }
}
