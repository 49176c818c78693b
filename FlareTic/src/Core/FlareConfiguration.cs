/*
 * Reads the DataPath entry from the application's appSettings once, at construction. Construction
 * throws if the entry is missing or empty, so an existing instance always has a non-empty
 * DataPath.
 */
using System;

namespace FlareTic.Core
{
    public class FlareConfiguration : IFlareConfiguration
    {
        private string datapath;

        public FlareConfiguration()
        {
            datapath = System.Configuration.ConfigurationManager.AppSettings["DataPath"];
            if (String.IsNullOrEmpty(datapath))
            {
                throw new System.Exception("Data Path is not set");
            }
        }

        public string DataPath
        {
            get
            {
                return datapath;
            }
        }
    }
}
