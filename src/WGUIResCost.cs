using TMPro;
using UnityEngine;

//UI3D格子消费系统
public class WGUIResCost : WorldUIBase
{

}
