/*
 * Turns an event's property dictionary into a JSON string with LitJson and passes the event name
 * and that string to AppLogService.OnEventV3.
 */
using FenvaDex.Union.LGSDKCore;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class EReportManager
{
    static readonly string s_ohayoo_game_level = "ohayoo_game_level";
    static readonly string s_ohayoo_game_warehouse = "ohayoo_game_warehouse";

    static Dictionary<string, object> m_Dicts = new Dictionary<string, object>();

    public static void EReport(string eventName, Dictionary<string, object> property)
    {
        string json = JsonMapper.ToJson(property);
        AppLogService.OnEventV3(eventName, json);
    }
}
