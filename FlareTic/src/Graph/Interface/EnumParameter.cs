/*
 * Stores an enum choice as an integer index into the element names of an IEnum, which SetEnum must
 * supply before the value is read as text or as a typed enum. The index is what gets persisted and
 * restored.
 */
using FlareTic.API;
using FlareTic.Common.Model;

namespace FlareTic.Graph.Interface
{
    using FlareTic.API.Graph;
    using FlareTic.Core;
    using System;

    public class EnumParameter : AbstractParameter, IEnumParameter
    {
        private int val;
        private IEnum e;

        public override Type ParameterType
        {
            get { return typeof(int); }
        }

        public Type ValueType
        {
            get { return typeof(IEnum); }
        }

        public IEnum EnumType
        {
            get
            {
                return e;
            }
        }

        public int Value
        {
            get { return this.val; }
            set
            {
                // ValueChanged fires only when the index actually differs, so assigning the
                // current value raises nothing.
                var changed = val != value;
                this.val = value;

                if (changed)
                    RaiseValueChanged();
            }
        }

        public int ElementCount
        {
            get
            {
                if (e.Elements == null)
                    return 0;
                return e.Elements.Length;
            }
        }

        public string ValueAsString
        {
            get
            {
                // Requires an enum to have been set and the index to lie within its elements;
                // otherwise indexing throws.
                return this.e.Elements[this.val];
            }
        }

        public override string Persist
        {
            get
            {
                return this.Value.ToString();
            }
        }

        public override void SetValueAsString(string value)
        {
            // Restores the persisted index by writing the field directly, so no change event is
            // raised; non-numeric text makes int.Parse throw.
            this.val = int.Parse(value);
        }

        public void SetEnum(IEnum e)
        {
            this.e = e;
        }

        public void SetEnum<T>()
        {
            this.e = new StaticEnum<T>();
        }

        public T GetEnum<T>()
        {
            // Parses the current element name as a member name of T, so the IEnum element names
            // must match T's names.
            return (T)Enum.Parse(typeof(T), this.ValueAsString);
        }

        public override object RawValue
        {
            get { return this.val; }
        }
    }
}
