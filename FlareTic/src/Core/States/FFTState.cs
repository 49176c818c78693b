namespace FlareTic.Core.States
{
    /// <summary>
    /// A spectrum frame: the FFT bin values.
    /// </summary>
    public class FFTState
    {
        public float[] Data { get; set; }
    }
}
