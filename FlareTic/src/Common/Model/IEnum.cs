using System;

namespace FlareTic.Common.Model
{
    /// <summary>
    /// A list of named elements, indexed by position.
    /// </summary>
    public interface IEnum
    {
        string[] Elements { get; }
    }

    /// <summary>
    /// The names of an enum type, in declaration order.
    /// </summary>
    public class StaticEnum<T> : IEnum
    {
        private readonly string[] elements = Enum.GetNames(typeof(T));

        public string[] Elements
        {
            get { return elements; }
        }
    }
}
