/*
 * Each method builds a string-keyed property dictionary and hands it with an event name to
 * EReportManager.EReport. The dictionary keys are the reported field names; ShopBuy, for example,
 * sends num as cost_num.
 */
using System.Collections.Generic;

namespace Utility
{
    /// <summary>
    /// Analytics events of the economy, sent through EReportManager.
    /// </summary>
    public static class Report
    {
        public static void ResourceChange(int id, int num, string reason)
        {
            EReportManager.EReport("resource_change", new Dictionary<string, object>
            {
                { "item_id", id },
                { "num", num },
                { "reason", reason },
            });
        }

        public static void ShopBuy(string shop, int resultId, int needId, int num)
        {
            EReportManager.EReport("shop_buy", new Dictionary<string, object>
            {
                { "shop", shop },
                { "result_id", resultId },
                { "need_id", needId },
                { "cost_num", num },
            });
        }

        /// <summary>
        /// The player's gold and every resource count, keyed by item id.
        /// </summary>
        public static void ReportMedicaments()
        {
            PlayerData data = PlayerDataManager.instance.PlayerData;
            Dictionary<string, object> property = new Dictionary<string, object> { { "gold", data.Base.gold } };
            // Each resource id becomes its decimal string key beside gold. An id returned twice by
            // GetMedicamentIds makes Dictionary.Add throw, and then no event is sent.
            foreach (int id in data.resData.GetMedicamentIds())
            {
                property.Add(id.ToString(), data.resData.GetResCount(id));
            }
            EReportManager.EReport("medicaments", property);
        }
    }
}
