/*
 * Fans each log call out to every registered console in list order; with an empty list, a message
 * goes nowhere.
 */
using FlareTic.API;
using System.Collections.Generic;

namespace FlareTic.Graph.Interface
{
    public class DefaultConsole : ILogConsole
    {
        public List<ILogConsole> consoles = new List<ILogConsole>();

        public void Log(string message)
        {
            foreach(var c in consoles)
            {
                // The overload without a severity logs at Low severity.
                c.Log(eNotificationSeverity.Low, message);
            }
        }

        public void Log(eNotificationSeverity logtype, string message)
        {
            foreach (var c in consoles)
            {
                c.Log(logtype, message);
            }
        }
    }
}
