/*
 * Stores a typed parameter value, raises ValueChanged only when a set value differs from the
 * stored one, and persists the value as a string through converter delegates chosen once at
 * construction. PropertyParameter sends reads to a getter and sends writes both to a setter and to
 * the base field.
 */
using FlareTic.API;
using FlareTic.Runtime;
using FlareTic.Runtime.Serialization;
using System;


namespace FlareTic.Graph.Interface
{
	public class GenericParameter<T> : AbstractParameter, INodeParameter<T>
	{
		private T val;
		private Action<string> deserialize;
		private Func<string> serialize;
		
		
		public override Type ParameterType { get { return typeof(T); } }

		public GenericParameter(StringParameterConverter stringConverter)
		{
			// For a type the converter cannot handle, Persist returns an empty string and
			// SetValueAsString does nothing.
			if (stringConverter.CanSerialize(typeof(T)) )
			{
				deserialize = stringConverter.GetDeserializer<T>(this);
				serialize = stringConverter.GetSerializer<T>(this);
			}
			else
			{
				deserialize = (s) => { };
				serialize = () => ("");
			}
		}

		public Type ValueType { get { return typeof(T); } }

		public override object RawValue { get { return Value; } }

		public virtual T Value
		{
			set 
			{
                
                // For reference types, setting null is ignored and the old value is kept; for
                // value types this check never returns.
                if (value == null) return;
                
                // Compares against the stored field. For example, setting 0 on a fresh int
                // parameter raises nothing, because the field already holds 0.
                bool changed = !value.Equals(val);

                val = value;
                
				
                if (changed) RaiseValueChanged();
                
            }
            get { return val; }
		}
		
		public override string Persist
		{
			get { return serialize(); }
        }

		public override void SetValueAsString(string value)
		{
			deserialize(value);
        }
    }

	public class PropertyParameter<T> : GenericParameter<T>
	{
		readonly Func<T> getproperty;
		readonly Action<T> setproperty;

		public PropertyParameter(StringParameterConverter stringConverter,
		Func<T> getproperty, Action<T> setproperty) : base(stringConverter)
		{
			this.getproperty = getproperty;
			// A null setter becomes a no-op, so writes only update the base field and raise the
			// event.
			this.setproperty = setproperty ?? ((t) => { });
        }
        
		/// <summary>
		/// Reads and writes the property; a write also goes to the base field, which raises
		/// ValueChanged when the value differs from the last one set.
		/// </summary>
		public override T Value
		{
			get { return getproperty();				}
			set
			{
				setproperty(value);
				base.Value = value;
			}
		}
    }
}
