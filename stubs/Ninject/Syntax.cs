// Stand-in for Ninject: the binding syntax (To, ToSelf, ToConstant, InSingletonScope) and Get<T>.
using System;

namespace Ninject.Syntax
{
    public interface IResolutionRoot
    {
        object Get(Type service);
    }

    public interface IBindingToSyntax<T>
    {
        IBindingInSyntax<T> To<TImplementation>() where TImplementation : T;
        IBindingInSyntax<T> ToSelf();
        IBindingInSyntax<T> ToConstant(T value);
    }

    public interface IBindingInSyntax<T>
    {
        void InSingletonScope();
    }
}

namespace Ninject
{
    using Ninject.Syntax;

    public static class ResolutionExtensions
    {
        /// <summary>
        /// Unlike Ninject's Get&lt;T&gt;, which also accepts parameters, this stub takes none and
        /// casts whatever the non-generic Get returns.
        /// </summary>
        public static T Get<T>(this IResolutionRoot root)
        {
            return (T)root.Get(typeof(T));
        }
    }

    internal class Binding
    {
        public Type Implementation;
        public bool IsSingleton;
        public object Instance;
    }

    internal class Binding<T> : Binding, IBindingToSyntax<T>, IBindingInSyntax<T>
    {
        public Binding(Type service)
        {
            Implementation = service;
        }

        public IBindingInSyntax<T> To<TImplementation>() where TImplementation : T
        {
            Implementation = typeof(TImplementation);
            return this;
        }

        public IBindingInSyntax<T> ToSelf()
        {
            return this;
        }

        public IBindingInSyntax<T> ToConstant(T value)
        {
            Instance = value;
            IsSingleton = true;
            return this;
        }

        public void InSingletonScope()
        {
            IsSingleton = true;
        }
    }
}
