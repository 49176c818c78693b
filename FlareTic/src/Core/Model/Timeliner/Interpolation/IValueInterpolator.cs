/*
 * Blends two keyframes of a value type at a time, and offers a default value.
 */
namespace FlareTic.Core.Model.Timeliner.Interpolation
{
    public interface IValueInterpolator<TValue>
    {
        TValue Default { get; }
        TValue Interpolate(float time, Keyframe<TValue> left, Keyframe<TValue> right);
    }
}
