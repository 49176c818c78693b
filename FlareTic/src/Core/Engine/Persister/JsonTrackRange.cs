namespace FlareTic.Core.Engine.Persister
{
    /// <summary>
    /// A saved track range: the indices of its keyframes in the track's saved keys.
    /// </summary>
    public class JsonTrackRange
    {
        public int[] Keys { get; set; }
    }
}
