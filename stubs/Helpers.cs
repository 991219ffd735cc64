// Stand-in for the host framework's helpers (TorneTec.Hbc.Data.Helpers), which cannot be had:
// the data accessor decorators, settable functions and generator base that the plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace TorneTec.Hbc.Data.Helpers.Function
{
    public static class SettableFunctions
    {
        /// <summary>Refuses every write.</summary>
        public static readonly Func<IObjectBase, bool> ReadOnly = obj => false;
    }
}

namespace TorneTec.Hbc.Data.Helpers.DataAccessor
{
    /// <summary>Passes reads and writes on to an inner accessor; a write is refused where SettableFunction says no.</summary>
    public class SimpleDecoratorDataAccessor<T> : IDataAccessor<T>
    {
        private readonly IDataAccessor<T> inner;

        public SimpleDecoratorDataAccessor(IDataAccessor<T> inner) { this.inner = inner; }

        /// <summary>Tells whether an object's value may be set; null lets every write through.</summary>
        public Func<IObjectBase, bool> SettableFunction { get; set; }

        public T GetValue(IObjectBase obj) => this.inner.GetValue(obj);

        public IResult SetValue(IObjectBase obj, T value) =>
            this.SettableFunction == null || this.SettableFunction(obj) ? this.inner.SetValue(obj, value) : Result.Refused;
    }

    public class FunctorBasedDataAccessor<T> : IDataAccessor<T>
    {
        private readonly Func<IObjectBase, T> getter;
        private readonly Func<IObjectBase, T, IResult> setter;

        public FunctorBasedDataAccessor(Func<IObjectBase, T> getter, Func<IObjectBase, T, IResult> setter)
        {
            this.getter = getter;
            this.setter = setter;
        }

        public T GetValue(IObjectBase obj) => this.getter(obj);

        public IResult SetValue(IObjectBase obj, T value) => this.setter(obj, value);
    }
}

namespace TorneTec.Hbc.Data.Helpers.Generator
{
    [AttributeUsage(AttributeTargets.Class)]
    public class GeneratorAttribute : Attribute
    {
        public GeneratorAttribute(string name) { this.Name = name; }

        public string Name { get; }
    }

    public abstract class GeneratorBase<T>
    {
        public abstract IEnumerable<T> GenerateMultiple1(int n, IList args);
    }
}

namespace TorneTec.Hbc.Data.Helpers.Decorator.Sequence
{
}

namespace TorneTec.Hbc.Data.Helpers.Decorator.Forest
{
}
