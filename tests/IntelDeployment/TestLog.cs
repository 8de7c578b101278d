using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Intel;
using Xunit;

namespace QuaveLin.Tests.IntelDeployment
{
    /// <summary>
    /// Log's sink is process-wide, so the tests that read it run in one collection, one at a time.
    /// </summary>
    [CollectionDefinition(Name)]
    public class TestLog
    {
        public const string Name = "Intel.Deployment log";

        public static async Task<List<string>> Capture(Func<Task> action)
        {
            var lines = new List<string>();
            var previous = Log.Sink;
            Log.Sink = line => { lock (lines) lines.Add(line); };
            try
            {
                await action();
            }
            finally
            {
                Log.Sink = previous;
            }
            return lines;
        }
    }
}
