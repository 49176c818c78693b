namespace EvveTo.Modules.Modifiers.StreamOut
{
    /// <summary>
    /// Stream Out module initialization parameters
    /// </summary>
    public class StreamOutModifierProperties
    {
        /// <summary>
        /// Specifies whether the module is enabled
        /// </summary>
        public bool Enabled
        {
            get;
            set;
        }
        /// <summary>
        /// Specifies the maximum element count to hold
        /// </summary>
        public int ElementCount
        {
            get;
            set;
        }

        /// <summary>
        /// Every new instance starts with these defaults; callers change them through the setters
        /// afterwards.
        /// </summary>
        public StreamOutModifierProperties()
        {
            // The stream-out buffer holds up to 20000 elements, and the module starts enabled.
            ElementCount = 20000;
            Enabled = true;
        }
    }
}
