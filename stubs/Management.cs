// Stand-in for the host framework's data management types (TorneTec.Hbc.Data.Management), which
// cannot be had: the init info, the container handle and the attributes the host loads plug-ins by.
using System;
using System.Collections.Generic;

namespace TorneTec.Hbc.Data.Management
{
    public interface IInitializationInfo
    {
        /// <summary>Data access used by the data kernel.</summary>
        Access BaseAccess { get; }

        /// <summary>Data access used by data management.</summary>
        Access Access { get; }
    }

    public class InitializationInfo : IInitializationInfo
    {
        public InitializationInfo(Access baseAccess, Access access)
        {
            this.BaseAccess = baseAccess;
            this.Access = access;
        }

        public Access BaseAccess { get; }

        public Access Access { get; }
    }

    /// <summary>A named handle holding objects by name and type.</summary>
    public class Container
    {
        private readonly Dictionary<(string, Type), object> items = new Dictionary<(string, Type), object>();

        public Container(string name, string description)
        {
        }

        public void Add(Type type, object item) => this.Add(null, type, item);

        public void Add(string name, Type type, object item) => this.items[(name ?? "", type)] = item;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PropertySetAttribute : Attribute
    {
        public PropertySetAttribute(string name) { this.Name = name; }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class DataAccessorProviderAttribute : Attribute
    {
        public DataAccessorProviderAttribute(string name = null) { this.Name = name; }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RelationAccessorAttribute : Attribute
    {
        public RelationAccessorAttribute(string name) { this.Name = name; }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RelationAccessorProviderAttribute : Attribute
    {
        public RelationAccessorProviderAttribute(string name) { this.Name = name; }

        public string Name { get; }
    }
}
