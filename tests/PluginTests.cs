/*
 * Tests the plugin. Each test builds a bag, runs a new plugin with null dependencies and a logger
 * that discards output, then checks the strings left in the result context. The three tests cover
 * a successful conversion, the previous plugin's input taking priority over the bag's own task
 * parameter, and the failure status with its reason.
 */
using EVBERO.CommissionEngine.Plugins.DataManager.OrderHistoryFetch.Dtos;
using EVBERO.CommissionEngine.Plugins.DataManager.PrepaiedHistoryFetch.OT;
using EVBERO.PluginHost.Common.DataContract;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    public class PluginTests
    {
        /// <summary>
        /// This is a JSON array whose elements are strings, each holding a JSON object. The first
        /// record gives the price as the string 12.5 with a space-separated date. The second gives
        /// the number 30 with a T-separated date. Together they cover both input shapes.
        /// </summary>
        private const string Records = "[\"{\\\"OrderID\\\":\\\"A1\\\",\\\"PlanPrice\\\":\\\"12.5\\\",\\\"DateTime\\\":\\\"2026-12-01 08:30:00\\\"}\",\"{\\\"OrderID\\\":\\\"A2\\\",\\\"PlanPrice\\\":30,\\\"DateTime\\\":\\\"2026-12-02T09:15:00\\\"}\"]";

        private static async Task<Dictionary<string, string>> Run(DataBag<object> bag)
        {
            return (await new Plugin(null, NullLogger<Plugin>.Instance, null).RunAsync(bag)).ResultBag.ContextData;
        }

        [Fact]
        public async Task RecordsBecomeActivationHistory()
        {
            // In this culture the decimal separator is a comma, so parsing 12.5 with the current
            // culture would not yield 12.5.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var data = await Run(new DataBag<object> { [Constant.Task_Parameter] = Records });
            Assert.Equal(Constant.Plugin_Process_Status_Success, data[Constant.Plugin_Process_Status]);
            var history = JsonConvert.DeserializeObject<List<CommissionPrepaiedHistoryDto>>(data[Constant.Plugin_Process_Key_ActivationHistory]);
            Assert.Equal("A1", history[0].OrderID);
            Assert.Equal(12.5, history[0].PlanPrice);
            Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 0), history[0].DateTime);
            Assert.Equal(30, history[1].PlanPrice);
            Assert.Equal(new DateTime(2026, 12, 2, 9, 15, 0), history[1].DateTime);
        }

        [Fact]
        public async Task PreviousPluginInputIsReadFirst()
        {
            var previous = new Dictionary<string, string> { [Constant.Task_Parameter] = Records };
            // The previous input carries two records while the bag's own task parameter is an
            // empty array, so a count of 2 shows the previous input was used.
            var data = await Run(new DataBag<object> { [Constant.Previous_Plugin_Input] = previous, [Constant.Task_Parameter] = "[]" });
            Assert.Equal(2, JsonConvert.DeserializeObject<List<CommissionPrepaiedHistoryDto>>(data[Constant.Plugin_Process_Key_ActivationHistory]).Count);
        }

        [Fact]
        public async Task FailuresGiveTheirReason()
        {
            // A bag with no task parameter must fail, and the reason is matched exactly, spelling
            // included.
            var empty = await Run(new DataBag<object>());
            Assert.Equal(Constant.Plugin_Process_Status_Faild, empty[Constant.Plugin_Process_Status]);
            Assert.Equal("Ordar history fetch data is empty", empty[Constant.Plugin_Process_Status_Faild_Reason]);
            // This record has no price. Its reason is only checked to contain the text, not to
            // equal it.
            var noPrice = await Run(new DataBag<object> { [Constant.Task_Parameter] = "[\"{\\\"OrderID\\\":\\\"A1\\\"}\"]" });
            Assert.Equal(Constant.Plugin_Process_Status_Faild, noPrice[Constant.Plugin_Process_Status]);
            Assert.Contains("Value cannot be null", noPrice[Constant.Plugin_Process_Status_Faild_Reason]);
        }
    }
}
