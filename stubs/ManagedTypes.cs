// Stand-in: the maker's managed classes that the module keeps behind GCHandles and in its configuration
// (BaseServicesNet's Config and the managed data classes), with only the members the module calls.
using System;
using System.Collections.Generic;

namespace BelsaTra.BaseServices.DebugUtils
{
    internal struct ScopedTrace { }
}

namespace BelsaTra.BaseServices.log4NetNativeWrapper
{
    internal struct Log { }
}

namespace BelsaTra.BaseServicesNet
{
    internal interface IConfig
    {
        void Set(string name, bool value);

        double GetDouble(string name);

        bool Is(string name);
    }

    /// <summary>The process's store of named configuration values; an unset name reads as false or 0.</summary>
    internal class Config : IConfig
    {
        internal static readonly IConfig Instance = new Config();

        // The values by name: the store starts empty and holds what is set.
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Set(string name, bool value)
        {
            lock (values)
            {
                values[name] = value;
            }
        }

        public double GetDouble(string name)
        {
            lock (values)
            {
                return values.TryGetValue(name, out object value) ? Convert.ToDouble(value) : 0d;
            }
        }

        public bool Is(string name)
        {
            lock (values)
            {
                return values.TryGetValue(name, out object value) && Convert.ToBoolean(value);
            }
        }
    }
}

namespace MediaManager.Tagging
{
    internal class TagsCollection
    {
    }
}

namespace TormeraItems
{
    internal class ManagedTormeraItemState
    {
    }
}

namespace ManagedInterfaces
{
    internal class DuplicatesInfo
    {
    }
}

namespace TormeraComponents.MM
{
    internal class DownloadingSearchLinkData
    {
    }
}
