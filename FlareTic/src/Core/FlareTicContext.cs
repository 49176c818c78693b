/*
 * Holds settings for a run: a NetworkSettings object made with each context, a client flag, and a
 * data path shared by every context. DataPath reads the DataPath app setting on first access and
 * keeps it in a static field, so later configuration changes are not seen.
 */
using Newtonsoft.Json;
using System;
using System.Configuration;
using FlareTic.API;
using FlareTic.Core.IO;
using FlareTic.Core.Network;
using FlareTic.Core.OSC;
using FlareTic.Core.Runtime.Logging;
using FlareTic.Core.Runtime.Loading;


namespace FlareTic.Core
{
    public class FlareTicContext
    {
        public NetworkSettings NetworkSettings { get; protected set; }

        public bool IsClient { get; set; }
        public FlareTicContext()
        {
            
            NetworkSettings = new NetworkSettings();
            
        }

        static string datapath = null;
        
        public static string DataPath
        {
            get
            {
                // A null field means not yet read, and AppSettings yields null for a missing key,
                // so a missing setting is looked up again on every access.
                if (datapath == null)
                {
                    try
                    {
                        datapath = ConfigurationManager.AppSettings["DataPath"];
                    }
                    catch (Exception e)
                    {
                        datapath = "";
                    }
                }
                
                return datapath;
            }
        }
    }
}
