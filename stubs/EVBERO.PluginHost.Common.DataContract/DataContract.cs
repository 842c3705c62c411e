// Stand-in for the EVBERO plugin host's data contract, which is not available here.
using EVBERO.PluginHost.Common.DataContract.Adapter;
using EVBERO.PluginHost.Common.DataContract.DataBag;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EVBERO.PluginHost.Common.DataContract
{
    public static class Constant
    {
        public const string Previous_Plugin_Input = "Previous_Plugin_Input";
        public const string Task_Parameter = "Task_Parameter";
        public const string Plugin_Process_Status = "Plugin_Process_Status";
        public const string Plugin_Process_Status_Success = "Plugin_Process_Status_Success";
        public const string Plugin_Process_Status_Faild = "Plugin_Process_Status_Faild";
        public const string Plugin_Process_Status_Faild_Reason = "Plugin_Process_Status_Faild_Reason";
        public const string Plugin_Process_Key_ActivationHistory = "Plugin_Process_Key_ActivationHistory";
    }

    public class DataBag<T> : Dictionary<string, dynamic>
    {
    }
}

namespace EVBERO.PluginHost.Common.DataContract.DataBag
{
    public class ResultBag
    {
        public Dictionary<string, string> ContextData { get; } = new Dictionary<string, string>();
    }
}

namespace EVBERO.PluginHost.Common.DataContract.Adapter
{
    public class AdapterResult
    {
        public ResultBag ResultBag { get; } = new ResultBag();
    }
}

namespace EVBERO.PluginHost.Common.DataContract.Plugin
{
    public interface IBasePluginAsync
    {
        int PluginID { get; set; }

        Task<AdapterResult> RunAsync(DataBag<object> AdapterDataBag);
    }
}
