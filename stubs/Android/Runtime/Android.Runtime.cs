// Android stand-in: Android.Runtime (attributes, JavaList, JavaCast) as Xamarin names them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
        public GeneratedEnumAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
        public bool Conditional { get; set; }
    }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2, DoNotRegister = 16 }

    /// <summary>A Java list holding .NET items.</summary>
    public class JavaList<T> : Java.Lang.Object, IList<T>, IList
    {
        /// <summary>
        /// Items live in a plain .NET List here, unlike Xamarin's JavaList, which keeps them in a
        /// Java ArrayList reached through JNI.
        /// </summary>
        private readonly List<T> _items;

        public JavaList() { _items = new List<T>(); }
        public JavaList(IEnumerable<T> items) { _items = new List<T>(items ?? Array.Empty<T>()); }

        public T this[int index] { get => _items[index]; set => _items[index] = value; }
        object IList.this[int index] { get => _items[index]; set => _items[index] = (T)value; }
        public int Count => _items.Count;
        public bool IsReadOnly => false;
        bool IList.IsFixedSize => false;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;

        public void Add(T item) => _items.Add(item);
        int IList.Add(object value) { _items.Add((T)value); return _items.Count - 1; }
        public void Clear() => _items.Clear();
        public bool Contains(T item) => _items.Contains(item);
        bool IList.Contains(object value) => value is T t && _items.Contains(t);
        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
        void ICollection.CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
        public int IndexOf(T item) => _items.IndexOf(item);
        int IList.IndexOf(object value) => value is T t ? _items.IndexOf(t) : -1;
        public void Insert(int index, T item) => _items.Insert(index, item);
        void IList.Insert(int index, object value) => _items.Insert(index, (T)value);
        public bool Remove(T item) => _items.Remove(item);
        void IList.Remove(object value) { if (value is T t) _items.Remove(t); }
        public void RemoveAt(int index) => _items.RemoveAt(index);
    }

    public static class Extensions
    {
        /// <summary>Casts a Java object to another Java type (a plain cast in the stand-in).</summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
            => instance as TResult ?? throw new InvalidCastException();
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
