/*
 * Turns a JSON task parameter into a list of prepaid plan order-history records and returns them
 * to the plugin host as a JSON string. RunAsync reads the request from the data bag and parses
 * each element into a CommissionPrepaiedHistoryDto. It then stores the serialized list under the
 * activation-history key together with a success status. Exceptions raised while doing this are
 * caught and reported as a failed status carrying the exception message, not rethrown.
 */
using AutoMapper;
using EVBERO.CommissionEngine.Persistence.Interfaces.OT.Tables.Data;
using EVBERO.PluginHost.Common.DataContract;
using EVBERO.PluginHost.Common.DataContract.Adapter;
using EVBERO.PluginHost.Common.DataContract.DataBag;
using EVBERO.PluginHost.Common.DataContract.Plugin;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace EVBERO.CommissionEngine.Plugins.DataManager.PrepaiedHistoryFetch.OT
{
    public class Plugin : IBasePluginAsync
    {
        private readonly IUnitOfWork unitOfWork;
        private int _pluginID;

        public Plugin(IUnitOfWork unitOfWork, ILogger<Plugin> logger, IMapper mapper)
        {
            this.unitOfWork = unitOfWork;
            _logger = logger;

        }

        public int PluginID
        {
            get { return _pluginID; }
            set { _pluginID = value; }
        }

        public ILogger _logger
        {
            get;
        }

        /// <summary>
        /// Every return path yields an AdapterResult whose ContextData holds a process status; on
        /// failure a reason entry is added beside it.
        /// </summary>
        public async Task<AdapterResult> RunAsync(PluginHost.Common.DataContract.DataBag<object> AdapterDataBag)
        {
            AdapterResult result = new AdapterResult();
            try
            {
                List<OrderHistoryFetch.Dtos.CommissionPrepaiedHistoryDto> commissionOrderHistoryView = new List<OrderHistoryFetch.Dtos.CommissionPrepaiedHistoryDto>();

                dynamic requestData;
                // When both keys exist, the Task_Parameter entry nested inside the previous
                // plugin's input is used and the top-level one is ignored.
                if (AdapterDataBag.ContainsKey(PluginHost.Common.DataContract.Constant.Previous_Plugin_Input) && AdapterDataBag.ContainsKey(PluginHost.Common.DataContract.Constant.Task_Parameter))
                {
                    requestData = JsonConvert.DeserializeObject<List<dynamic>>(AdapterDataBag[PluginHost.Common.DataContract.Constant.Previous_Plugin_Input][PluginHost.Common.DataContract.Constant.Task_Parameter]);
                }
                else if (AdapterDataBag.ContainsKey(PluginHost.Common.DataContract.Constant.Task_Parameter))
                {
                    string request = AdapterDataBag[PluginHost.Common.DataContract.Constant.Task_Parameter];
                    // A null parameter gives a null list, which skips the loop and still ends in
                    // success with the JSON text "[]".
                    requestData = request != null ? JsonConvert.DeserializeObject<List<dynamic>>(request) : null;
                }
                else
                {
                    // With neither key present the run fails early with a fixed reason and no
                    // activation-history entry.
                    result.ResultBag.ContextData.Add(PluginHost.Common.DataContract.Constant.Plugin_Process_Status, PluginHost.Common.DataContract.Constant.Plugin_Process_Status_Faild);
                    result.ResultBag.ContextData.Add(PluginHost.Common.DataContract.Constant.Plugin_Process_Status_Faild_Reason, "Ordar history fetch data is empty");
                    return result;
                }

                if (requestData != null)
                {
                    foreach (var item in requestData)
                    {
                        // Each list element is expected to be a JSON string of its own, so it is
                        // deserialized a second time before its fields are read.
                        dynamic itemData = JsonConvert.DeserializeObject(item);
                        string StartDateString = itemData.DateTime;
                        DateTime StartDate;
                        // The TryParseExact result is not checked, so a missing or unparseable
                        // date leaves StartDate at DateTime.MinValue instead of failing the item.
                        DateTime.TryParseExact(StartDateString, Utilities.DateUtils.DATE_FORMATS, CultureInfo.InvariantCulture,
DateTimeStyles.AllowWhiteSpaces, out StartDate);
                        string ContractId = itemData.ContractId;
                        string SoldToParty = itemData.SoldToParty;
                        string ServicePrice = itemData.PlanPrice;
                        // PlanPrice is parsed with the invariant culture, so "12.50" becomes 12.5.
                        // A null or malformed price throws, and the whole run fails, discarding
                        // items already parsed.
                        OrderHistoryFetch.Dtos.CommissionPrepaiedHistoryDto commissionOrderHistory = new OrderHistoryFetch.Dtos.CommissionPrepaiedHistoryDto()
                        {
                            OrderID = itemData.OrderID,
                            Msisdn = itemData.Msisdn,
                            AccountID = itemData.AccountID,
                            UserID = itemData.UserID,
                            PlanName = itemData.PlanName,
                            PlanCode = itemData.PlanCode,
                            PlanPrice = double.Parse(ServicePrice, CultureInfo.InvariantCulture),
                            DateTime = StartDate
                        };
                        commissionOrderHistoryView.Add(commissionOrderHistory);

                    }
                }
              
                // Awaiting the 1 ms delay makes the method yield once before the result is built.
                await LongRunningOperationAsync();
                    string jsonString = JsonConvert.SerializeObject(commissionOrderHistoryView);
                   // The list is serialized even when empty, so consumers always find this key on
                   // success.
                   result.ResultBag.ContextData.Add(PluginHost.Common.DataContract.Constant.Plugin_Process_Key_ActivationHistory, jsonString);
                result.ResultBag.ContextData.Add(PluginHost.Common.DataContract.Constant.Plugin_Process_Status, PluginHost.Common.DataContract.Constant.Plugin_Process_Status_Success);

            }
            catch (Exception ex)
            {
                // Any failure inside the try, including a bad element or price, ends here with the
                // exception message as the reason.
                result.ResultBag.ContextData.Add(PluginHost.Common.DataContract.Constant.Plugin_Process_Status, PluginHost.Common.DataContract.Constant.Plugin_Process_Status_Faild);
                result.ResultBag.ContextData.Add(PluginHost.Common.DataContract.Constant.Plugin_Process_Status_Faild_Reason, ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Completes after a 1 ms Task.Delay and does no other work.
        /// </summary>
        public async Task LongRunningOperationAsync()
        {
            await Task.Delay(1);
        }
    }
}
