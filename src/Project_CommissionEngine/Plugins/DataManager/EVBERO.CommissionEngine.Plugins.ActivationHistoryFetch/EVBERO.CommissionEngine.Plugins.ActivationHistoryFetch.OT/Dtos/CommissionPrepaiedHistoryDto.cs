/*
 * Holds one history record: string identifiers, plan name and code, a double price and a
 * timestamp. The tests deserialize the plugin's JSON output into a list of these.
 */
using System;

namespace EVBERO.CommissionEngine.Plugins.DataManager.OrderHistoryFetch.Dtos
{
    public class CommissionPrepaiedHistoryDto
    {
        public string OrderID { get; set; }
        public string Msisdn { get; set; }
        public string AccountID { get; set; }
        public string UserID { get; set; }
        public string PlanName { get; set; }
        public string PlanCode { get; set; }
        public double PlanPrice { get; set; }
        public DateTime DateTime { get; set; }
    }
}
