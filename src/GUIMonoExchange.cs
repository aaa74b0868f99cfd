/*
 * Exposes the exchange window's asset bundle path and object name as static properties that hide
 * the base class's members of the same name.
 */
using System;
using System.Xml.Serialization;
using DG.Tweening;
using GarvaFen;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GUIMonoExchange : _AALBasicUIWndMono
{
    new public static string assetPath
    {
        get
        {
            return "gui/exchange.unity3d";
        }
    }

    new public static string objName
    {
        get
        {
            return "exchange";
        }
    }
}
