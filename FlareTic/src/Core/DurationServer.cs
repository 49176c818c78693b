/*
 * Receives OSC bundles over UDP and keeps the latest value per track, split by message type into
 * curve, bang, flag, switch and color tables. The receive handler fills the tables and the Get
 * methods read them, both under m_lock so a read never sees a table mid-update. Start must run
 * before Stop or Dispose, since receiver is only created there. A track never sent returns a fixed
 * default: 0, false, black or an empty string.
 */
using FlareTic.Core.OSC;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Interface.Automaton;
using NorroLin.Network;
using SharpDX;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace FlareTic.Core
{
    public class DurationServer : IDisposable
    {
        UdpUniCastReceiver receiver;

        Dictionary<string, Single> curvemessages = new Dictionary<string, float>();
        Dictionary<string, bool> bangmessages = new Dictionary<string, bool>();
        Dictionary<string, string> flagmessages = new Dictionary<string, string>();
        
        Dictionary<string, bool> switchmessages = new Dictionary<string, bool>();
        Dictionary<string, Color4> colormessages = new Dictionary<string, Color4>();
        object m_lock = new object();

        public DurationServer()
        {
        }

        public void Start()
        {
            // Listens on fixed UDP port 12345; the handler is attached before the receiver starts
            // so the first packet is already handled.
            receiver = new UdpUniCastReceiver(12345);
            receiver.DataReceived += new DataReceivedDelegate(receiver_DataReceived);
            receiver.Start();
        }

        public float GetCurveData(string trackid)
        {
            lock (m_lock)
            {
                if (curvemessages.ContainsKey(trackid))
                {
                    return curvemessages[trackid];
                }
                return 0.0f;
            }
        }

        /// <summary>
        /// Bangs are one-shot: true is returned once and then cleared, so a later read with no new
        /// bang gives false.
        /// </summary>
        public bool GetBangData(string trackid)
        {
            lock (m_lock)
            {
                if (bangmessages.ContainsKey(trackid))
                {
                    var b = bangmessages[trackid];
                    bangmessages[trackid] = false;
                    return b;
                }
                return false;
            }
        }

        public bool GetSwitchData(string trackid)
        {
            lock (m_lock)
            {
                if (switchmessages.ContainsKey(trackid))
                {
                    return switchmessages[trackid];
                }
                return false;
            }
        }

        public Color4 GetColorData(string trackid)
        {
            lock (m_lock)
            {
                if (colormessages.ContainsKey(trackid))
                {
                    return colormessages[trackid];
                }
                return (Color4)Color.Black;
            }
        }

        public string GetFlagData(string trackid)
        {
            lock (m_lock)
            {
                if (flagmessages.ContainsKey(trackid))
                {
                    return flagmessages[trackid];
                }
                return "";
            }
        }

        void receiver_DataReceived(byte[] data)
        {
            try
            {
                // Each packet must be a bundle of messages; any other or malformed packet throws
                // and the catch at the end drops it, leaving earlier values in place.
                var osc = (OSCBundle)OSCPacket.Unpack(data);

                lock (m_lock)
                {
                    for (var i = 0; i < osc.Values.Count; i++)
                    {
                        var message = (OSCMessage)osc.Values[i];
                        // Messages at /duration/info carry no track value and are skipped.
                        if (message.Address != "/duration/info")
                        {
                            // The track id is the address with every slash removed, e.g. "/track1"
                            // becomes "track1" and "/a/b" becomes "ab".
                            var trackid = message.Address.Replace("/", "");
                            // The type tag chooses the table: one float, no arguments, one string,
                            // one int, or three ints.
                            if (message.TypeTag == ",f")
                            {
                                curvemessages[trackid] = (float)message.Values[0];
                            }
                            else if (message.TypeTag == ",")
                            {
                                bangmessages[trackid] = true;
                            }
                            else if (message.TypeTag == ",s")
                            {
                                flagmessages[trackid] = message.Values[0].ToString();
                            }
                            else if (message.TypeTag == ",i")
                            {
                                // Any positive int turns the switch on; zero or a negative value
                                // turns it off.
                                switchmessages[trackid] = ((int)message.Values[0]) > 0;
                            }
                            else if (message.TypeTag == ",iii")
                            {
                                var r = (int)message.Values[0];
                                var g = (int)message.Values[1];
                                var b = (int)message.Values[2];
                                // Channels arrive as 0–255 ints and are scaled to 0–1 with full
                                // alpha, e.g. 255, 128, 0 gives 1.0, about 0.502 and 0.0.
                                colormessages[trackid] = new Color4(r / 255.0f, g / 255.0f, b / 255.0f, 1.0f);
                            }
                            else
                            {
                                // Other tags change no table and are only written to debug output.
                                Debug.WriteLine(message.TypeTag);
                            }

                        }
                    }
                }
            }
            catch { };
        }

        public void Stop()
        {
            receiver.Stop();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
