namespace FlareTic.Core.Maths
{
    public static class ValueMap
    {
        /// <summary>
        /// Maps v linearly from [inMin, inMax] to [outMin, outMax], clamping to the output range.
        /// Either range may be reversed; an empty input range gives outMin.
        /// </summary>
        public static float MapClamp(float v, float inMin, float inMax, float outMin, float outMax)
        {
            if (inMax == inMin)
                return outMin;
            float t = (v - inMin) / (inMax - inMin);
            if (t < 0.0f) t = 0.0f;
            if (t > 1.0f) t = 1.0f;
            return outMin + t * (outMax - outMin);
        }
    }
}
