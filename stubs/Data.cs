// Stand-in for the host framework's data kernel and data management (TorneTec.Hbc.Data), which
// cannot be had: an in-memory store with only the members that the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorneTec.Hbc.Data
{
    /// <summary>A kernel object.</summary>
    public interface IObjectBase
    {
    }

    /// <summary>What a write returns.</summary>
    public interface IResult
    {
        bool Succeeded { get; }
    }

    public sealed class Result : IResult
    {
        public static readonly IResult Done = new Result(true), Refused = new Result(false);

        private Result(bool succeeded) { this.Succeeded = succeeded; }

        public bool Succeeded { get; }
    }

    public interface IDataAccessor<T>
    {
        T GetValue(IObjectBase obj);

        IResult SetValue(IObjectBase obj, T value);
    }

    public interface IRelationAccessor
    {
        IEnumerable<IObjectBase> Children(IObjectBase parent);

        void Add(IObjectBase parent, IObjectBase child);

        void Remove(IObjectBase parent, IObjectBase child);
    }

    public interface IGenerator<T>
    {
        T Generate();
    }

    /// <summary>One data access; the host makes one for the kernel and one for data management.</summary>
    public class Access
    {
        public DataAspect DataAspect { get; } = new DataAspect();
    }

    /// <summary>Values and relations kept per name: the same name always reaches the same data.</summary>
    public class DataAspect
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, IRelationAccessor> relations = new Dictionary<string, IRelationAccessor>();

        public IDataAccessor<T> GetDataAccessor<T>(string name)
        {
            if (!this.values.TryGetValue(name, out object accessor))
            {
                this.values[name] = accessor = new ValueAccessor<T>();
            }
            return (IDataAccessor<T>)accessor;
        }

        /// <summary>
        /// torneTec_EIF_Redirect, asked with (container, first relation, second relation), gives as
        /// the children of an object the second relation's children of its children in the first.
        /// </summary>
        public IRelationAccessor GetRelationAccessor(string name, params object[] args)
        {
            if (name == "torneTec_EIF_Redirect")
            {
                return new RedirectAccessor((IRelationAccessor)args[1], (IRelationAccessor)args[2]);
            }
            if (!this.relations.TryGetValue(name, out IRelationAccessor relation))
            {
                this.relations[name] = relation = new RelationAccessor();
            }
            return relation;
        }

        public IGenerator<T> GetGenerator<T>(string name)
        {
            return (IGenerator<T>)(object)new ObjectGenerator();
        }

        private sealed class ValueAccessor<T> : IDataAccessor<T>
        {
            private readonly Dictionary<IObjectBase, T> store = new Dictionary<IObjectBase, T>();

            public T GetValue(IObjectBase obj) => this.store.TryGetValue(obj, out T value) ? value : default;

            public IResult SetValue(IObjectBase obj, T value)
            {
                this.store[obj] = value;
                return Result.Done;
            }
        }

        private sealed class RelationAccessor : IRelationAccessor
        {
            private readonly Dictionary<IObjectBase, List<IObjectBase>> children = new Dictionary<IObjectBase, List<IObjectBase>>();

            public IEnumerable<IObjectBase> Children(IObjectBase parent) =>
                this.children.TryGetValue(parent, out List<IObjectBase> list) ? list : Enumerable.Empty<IObjectBase>();

            public void Add(IObjectBase parent, IObjectBase child)
            {
                if (!this.children.TryGetValue(parent, out List<IObjectBase> list))
                {
                    this.children[parent] = list = new List<IObjectBase>();
                }
                list.Add(child);
            }

            public void Remove(IObjectBase parent, IObjectBase child)
            {
                if (this.children.TryGetValue(parent, out List<IObjectBase> list))
                {
                    list.Remove(child);
                }
            }
        }

        private sealed class RedirectAccessor : IRelationAccessor
        {
            private readonly IRelationAccessor first, second;

            public RedirectAccessor(IRelationAccessor first, IRelationAccessor second)
            {
                this.first = first;
                this.second = second;
            }

            public IEnumerable<IObjectBase> Children(IObjectBase parent) => this.first.Children(parent).SelectMany(this.second.Children);

            public void Add(IObjectBase parent, IObjectBase child) => throw new NotSupportedException();

            public void Remove(IObjectBase parent, IObjectBase child) => throw new NotSupportedException();
        }

        private sealed class ObjectGenerator : IGenerator<IObjectBase>
        {
            public IObjectBase Generate() => new KernelObject();
        }

        private sealed class KernelObject : IObjectBase
        {
        }
    }
}
