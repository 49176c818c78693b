namespace FlareTic.Core.Maths
{
    /// <summary>
    /// The settings of a One-Euro filter (Casiez et al.): the minimum cutoff frequency in Hz,
    /// the speed coefficient beta, and the cutoff in Hz of the derivative's low-pass.
    /// </summary>
    public class OneEuroFilterProperties
    {
        public OneEuroFilterProperties()
        {
            MinCutoff = 1.0f;
            Beta = 0.0f;
            DerivativeCutoff = 1.0f;
        }

        public float MinCutoff { get; set; }
        public float Beta { get; set; }
        public float DerivativeCutoff { get; set; }
    }
}
