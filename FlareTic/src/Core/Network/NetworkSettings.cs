/*
 * Holds the port numbers and addresses used by the network layer, setting fixed default ports and
 * reading the server IP, the broadcast address and the dump flag from the application's
 * appSettings when constructed.
 */
using System.Configuration;

namespace FlareTic.Core.Network
{
    public class NetworkSettings
    {
        public int ControlSurfaceMessagePort { get; set; }
        public int ControlSurfaceToMasterPort { get; set; }
        public int ControlSurfaceFromMasterPort { get; set; }
        public int PatchMessagePort { get; set; }
        public int PatchDataPort { get; set; }

        public int PatchClientTCPPort { get; set; }

        public string ServerIP { get; set; }

        public string BroadCast { get; set; }

        public bool DumpAfterSend { get; set; }

        public NetworkSettings()
        {
            ControlSurfaceMessagePort = 30000;
            ControlSurfaceToMasterPort = 30001;
            ControlSurfaceFromMasterPort = 30002;

            PatchDataPort = 40001;
            PatchMessagePort = 40002;
            PatchClientTCPPort = 40003;

            ServerIP = ConfigurationManager.AppSettings["ServerIP"];
            BroadCast = ConfigurationManager.AppSettings["BroadCastAddress"];

            try
            {
                // Only the exact, case-sensitive value yes enables the flag; a missing key yields
                // null, which compares false.
                this.DumpAfterSend = ConfigurationManager.AppSettings["DumpAfterSend"] == "yes";
            }
            catch
            {
                this.DumpAfterSend = false;
            }
        }
    }
}
