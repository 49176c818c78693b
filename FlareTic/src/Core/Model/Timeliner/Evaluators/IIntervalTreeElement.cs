/*
 * Returns a pair of keyframes as the interval for a given time.
 */
using System;

namespace FlareTic.Core.Model.Timeliner.Evaluators
{
    public interface IIntervalTreeElement<T>
    {
        Tuple<Keyframe<T>,Keyframe<T>> GetInterval(float time);
    }
}
