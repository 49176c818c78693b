using System;
using FlareTic.Common.Model;

namespace FlareTic.API
{
    public enum eStringType { String, OSCAdress }

    public enum eBoolType { Bool, Toggle, Bang }

    public enum eIntController { Default }

    public interface ILimit<T>
    {
        T MinValue { get; }
        T MaxValue { get; }
        void SetLimit(T min, T max);
    }

    public interface IStringType
    {
        eStringType StringType { get; }
        void SetStringType(eStringType type);
    }

    public interface IBoolBehaviour
    {
        eBoolType Behaviour { get; }
        void SetBehaviour(eBoolType type);
        void RaiseBang();
    }

    public interface IEnumParameter : INodeParameter<int>
    {
        IEnum EnumType { get; }
        void SetEnum(IEnum e);
        void SetEnum<T>();
        T GetEnum<T>();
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
