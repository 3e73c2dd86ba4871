// Stand-in for the LogDNA logging-service client: logs one line per event, its name and every field.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HyperCasualCore.Logging
{
    public static class LogDNA
    {
        public static void Send(string name, Dictionary<string, object> data)
        {
            Debug.Log("LogDNA::" + name + " " + string.Join(" ", data.Select(pair => pair.Key + "=" + pair.Value)));
        }
    }
}
