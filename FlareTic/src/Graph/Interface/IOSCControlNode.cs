using System;

namespace FlareTic.Graph.Interface
{
    public interface IOSCControlNode
    {
        void PushParameters();

        void PushData();

        // flag to stream all data read to clients or not
        Boolean IsExposed { set; }

        event ControlDataChangedDelegate ControlDataChanged;

        /// <summary>
        /// Receives a message and arguments in the same shape ControlDataChanged sends.
        /// </summary>
        void ProcessContentMessage(string message, params object[] parameters);
    }
}
