/*
 * Asks a set of ICustomNodeCollector services in turn, by system name, and uses the first one that
 * claims the name.
 */
using FlareTic.API;
using FlareTic.API.Listers;
using FlareTic.Graph.Interface;
using System.Collections.Generic;
using FlareTic.API.Graph;
using FlareTic.Runtime;

namespace FlareTic.Core.Engine.Collectors
{
    public class CustomNodeCollector
    {
        private readonly IEnumerable<ICustomNodeCollector> collectors; 

        public CustomNodeCollector(IEnumerable<ICustomNodeCollector> collectors)
        {
            this.collectors = collectors;

        }

        /// <summary>
        /// True as soon as any service claims the name; false for an empty set of services.
        /// </summary>
        public bool CanCollect(string systemname)
        {
            foreach (var service in collectors)
            {
                if (service.CanCollect(systemname))
                {
                    return true; 
                }
            }
            return false;
        }

        /// <summary>
        /// Services are tried in enumeration order, so when several claim the same name only the
        /// first one's result is returned. When no service claims it, the result is an empty
        /// string.
        /// </summary>
        public string Collect(string systemname)
        {
           
            foreach (var service in collectors)
            {
                if (service.CanCollect(systemname))
                {
                    return service.Collect(systemname);
                }
            }

            return "";

            
        }

    }
}
