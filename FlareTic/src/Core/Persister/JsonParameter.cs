/*
 * Stores one node parameter for JSON persistence: its name, its persisted string value, and
 * whether the project exposes it.
 */
namespace FlareTic.Core.Persister
{
    public class JsonParameter
    {
        string _name;
        string _value;
        /// <summary>
        /// Set from project.IsExposed when captured; on load it makes the parameter exposed on the
        /// project.
        /// </summary>
        bool _exposed;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public bool Exposed
        {
            get { return _exposed; }
            set { _exposed = value; }
        }

        /// <summary>
        /// The copy always has Exposed false, whatever this instance holds; only the name and value
        /// carry over.
        /// </summary>
        public JsonParameter Clone()
        {
            return new JsonParameter()
                {
                    Name = Name,
                    Value = Value,
                    Exposed = false
                };
        }
    }
}
