/*
 * Plain mutable holders that each carry one value for persistence: an int, a float, a SharpDX
 * Color4, or an int or float array. Each holder exposes its value through a property over a
 * private field. The array setters keep the reference they are given.
 */
namespace FlareTic.API
{
    public class IntPersistData
    {
        private int _value;

        public int Value { get => _value; set => _value = value; }
    }

    public class FloatPersistData
    {
        private float _value;

        public float Value { get => _value; set => _value = value; }
    }

    public class Color4PersistData
    {
        private SharpDX.Color4 _value;

        public SharpDX.Color4 Value { get => _value; set => _value = value; }
    }

    public class FloatArrayPersistData
    {
        private float[] _values;

        public float[] Values { get => _values; set => _values = value; }
    }

    public class IntArrayPersistData
    {
        private int[] _values;

        public int[] Values { get => _values; set => _values = value; }
    }
}
