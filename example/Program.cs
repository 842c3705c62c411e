/*
 * Runs the plugin once from the command line. If a path is given as the first argument, that
 * file's text is put into the bag under the task-parameter key. Every key and value the plugin
 * leaves in its result context is then printed.
 */
using EVBERO.CommissionEngine.Plugins.DataManager.PrepaiedHistoryFetch.OT;
using EVBERO.PluginHost.Common.DataContract;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Example
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            Plugin plugin = new Plugin(null, NullLogger<Plugin>.Instance, null);
            plugin.PluginID = 1;
            DataBag<object> bag = new DataBag<object>();
            // With no argument the bag stays empty, and the tests expect a failed status with a
            // reason in that case.
            if (args.Length > 0)
            {
                bag[Constant.Task_Parameter] = File.ReadAllText(args[0]);
            }
            var result = await plugin.RunAsync(bag);
            foreach (var entry in result.ResultBag.ContextData)
            {
                Console.WriteLine(entry.Key + ": " + entry.Value);
            }
        }
    }
}
