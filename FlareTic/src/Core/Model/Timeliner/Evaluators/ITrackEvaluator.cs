/*
 * Evaluates a track at a time for its parameter; the generic form also returns the typed value at
 * that time.
 */
using FlareTic.API;

namespace FlareTic.Core.Model.Timeliner.Evaluators
{
    public interface ITrackEvaluator<T> : ITrackEvaluator
    {
        T GetValue(float time);
    }

    public interface ITrackEvaluator
    {
        void Update(float time);
        ITrack Track { get; }
        INodeParameter Parameter { get;}
    }

    
}
