/*
 * Enums, attributes and member-less interfaces that tag parameter kinds and mark code elements:
 * IgnoreAttribute and PropertyNameAttribute apply only to properties, FunctorAttribute only to
 * methods, and FunctorListAttribute and FunctorCategoryAttribute only to classes.
 */
using System;

namespace FlareTic.API
{
    public enum eStringType { String, OSCAdress }

    public enum eBoolType { Bool }

    public enum eIntController { Default }

    public interface ILimit<T>
    {
    }

    public interface IStringType
    {
    }

    public interface IBoolBehaviour
    {
    }

    /// <summary>
    /// Adds no member to INodeParameter; it only lets such a parameter be recognised by its type.
    /// </summary>
    public interface IEnumParameter : INodeParameter
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyNameAttribute : Attribute
    {
        public PropertyNameAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class FunctorListAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class FunctorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class FunctorCategoryAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
