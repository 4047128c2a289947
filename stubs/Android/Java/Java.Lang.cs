// Android stand-in: Java.Lang (Object with Xamarin's conversions, Class, ICharSequence, Long, exceptions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Java.Lang
{
    /// <summary>Base of every Java-side object. Holds a boxed .NET value when made from int, string, bool...</summary>
    public class Object : Android.Runtime.IJavaObject
    {
        internal object Boxed;

        public Object() { }
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        /// <summary>
        /// This is always IntPtr.Zero in this stub, unlike Xamarin, where a live peer holds a
        /// non-zero JNI reference.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;

        /// <summary>getClass(): the Java name of the runtime type ([Register] name, else lower-cased namespace + type).</summary>
        public Class Class => Class.Of(GetType());

        /// <summary>
        /// This releases nothing in this stub, unlike Xamarin, whose Dispose frees the JNI
        /// reference to the Java peer.
        /// </summary>
        public virtual void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }

        public override string ToString() => Boxed != null ? Convert.ToString(Boxed, System.Globalization.CultureInfo.InvariantCulture) : base.ToString();
        public override bool Equals(object obj)
        {
            if (Boxed != null && obj is Object other && other.Boxed != null) return Boxed.Equals(other.Boxed);
            return base.Equals(obj);
        }
        public override int GetHashCode() => Boxed != null ? Boxed.GetHashCode() : base.GetHashCode();

        internal static Object Box(object value)
        {
            if (value == null) return null;
            if (value is Object o) return o;
            return value is IConvertible ? new ConvertibleObject { Boxed = value } : new Object { Boxed = value };
        }

        internal static object Unbox(Object value) => value == null ? null : (value.Boxed ?? value);

        public static implicit operator Object(int value) => Box(value);
        public static implicit operator Object(long value) => Box(value);
        public static implicit operator Object(bool value) => Box(value);
        public static implicit operator Object(double value) => Box(value);
        public static implicit operator Object(float value) => Box(value);
        public static implicit operator Object(string value) => Box(value);

        public static explicit operator int(Object value) => value?.Boxed is IConvertible c ? Convert.ToInt32(c) : throw new InvalidCastException();
        public static explicit operator long(Object value) => value?.Boxed is IConvertible c ? Convert.ToInt64(c) : throw new InvalidCastException();
        public static explicit operator bool(Object value) => value?.Boxed is bool b ? b : throw new InvalidCastException();
        public static explicit operator double(Object value) => value?.Boxed is IConvertible c ? Convert.ToDouble(c) : throw new InvalidCastException();
        public static explicit operator float(Object value) => value?.Boxed is IConvertible c ? Convert.ToSingle(c) : throw new InvalidCastException();
        public static explicit operator string(Object value) => value?.ToString();
    }

    /// <summary>A boxed number, bool or string: convertible as Xamarin's Java.Lang.Integer, Long, Boolean... are (Convert.ToInt32(view.Tag)).</summary>
    internal sealed class ConvertibleObject : Object, IConvertible
    {
        private IConvertible Value => (IConvertible)Boxed;
        public TypeCode GetTypeCode() => Value.GetTypeCode();
        public bool ToBoolean(IFormatProvider provider) => Value.ToBoolean(provider);
        public byte ToByte(IFormatProvider provider) => Value.ToByte(provider);
        public char ToChar(IFormatProvider provider) => Value.ToChar(provider);
        public DateTime ToDateTime(IFormatProvider provider) => Value.ToDateTime(provider);
        public decimal ToDecimal(IFormatProvider provider) => Value.ToDecimal(provider);
        public double ToDouble(IFormatProvider provider) => Value.ToDouble(provider);
        public short ToInt16(IFormatProvider provider) => Value.ToInt16(provider);
        public int ToInt32(IFormatProvider provider) => Value.ToInt32(provider);
        public long ToInt64(IFormatProvider provider) => Value.ToInt64(provider);
        public sbyte ToSByte(IFormatProvider provider) => Value.ToSByte(provider);
        public float ToSingle(IFormatProvider provider) => Value.ToSingle(provider);
        public string ToString(IFormatProvider provider) => Value.ToString(provider);
        public object ToType(Type conversionType, IFormatProvider provider) => Value.ToType(conversionType, provider);
        public ushort ToUInt16(IFormatProvider provider) => Value.ToUInt16(provider);
        public uint ToUInt32(IFormatProvider provider) => Value.ToUInt32(provider);
        public ulong ToUInt64(IFormatProvider provider) => Value.ToUInt64(provider);
    }

    public sealed class Class : Object
    {
        private static readonly Dictionary<Type, Class> Cache = new Dictionary<Type, Class>();
        private readonly Type _type;
        private Class(Type type) { _type = type; }

        /// <summary>The Java class of a .NET type (the same Name as instance.Class.Name).</summary>
        public static Class FromType(Type type) => Of(type);

        internal static Class Of(Type type)
        {
            lock (Cache)
            {
                if (!Cache.TryGetValue(type, out var c)) Cache[type] = c = new Class(type);
                return c;
            }
        }

        public string Name
        {
            get
            {
                var register = _type.GetCustomAttribute<Android.Runtime.RegisterAttribute>(false);
                if (register != null) return register.Name.Replace('/', '.');
                var ns = (_type.Namespace ?? "").ToLowerInvariant();
                var name = _type.Name;
                for (var outer = _type.DeclaringType; outer != null; outer = outer.DeclaringType) name = outer.Name + "_" + name;
                return ns.Length == 0 ? name : ns + "." + name;
            }
        }

        public string SimpleName => _type.Name;
        public override string ToString() => "class " + Name;
    }

    public interface ICharSequence : IEnumerable<char>
    {
        char CharAt(int index);
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
        string ToString();
    }

    /// <summary>A plain immutable ICharSequence (Xamarin's Java.Lang.String, kept internal so `String` stays unambiguous).</summary>
    internal class CharSequence : Object, ICharSequence
    {
        private readonly string _text;
        public CharSequence(string text) { _text = text ?? ""; }
        public char CharAt(int index) => _text[index];
        public int Length() => _text.Length;
        public ICharSequence SubSequenceFormatted(int start, int end) => new CharSequence(_text.Substring(start, end - start));
        public override string ToString() => _text;
        public IEnumerator<char> GetEnumerator() => _text.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>java.lang.String as an ICharSequence (for page titles, spans...).</summary>
    public sealed class String : Object, ICharSequence
    {
        private readonly string _text;
        public String(string value) { _text = value ?? ""; }
        public String(char[] value) { _text = new string(value); }
        public char CharAt(int index) => _text[index];
        public int Length() => _text.Length;
        public ICharSequence SubSequenceFormatted(int start, int end) => new String(_text.Substring(start, end - start));
        public override string ToString() => _text;
        public IEnumerator<char> GetEnumerator() => _text.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Long : Object
    {
        private readonly long _value;
        public Long(long value) { _value = value; Boxed = value; }
        /// <summary>
        /// Whitespace around the number is trimmed and a bad number throws FormatException, unlike
        /// Java's Long.valueOf, which rejects whitespace with NumberFormatException.
        /// </summary>
        public static Long ValueOf(string value) => new Long(long.Parse(value.Trim(), System.Globalization.CultureInfo.InvariantCulture));
        public static Long ValueOf(long value) => new Long(value);
        public long LongValue() => _value;
        public int IntValue() => (int)_value;
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class NumberFormatException : IllegalArgumentException
    {
        public NumberFormatException() { }
        public NumberFormatException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }

    public class UnsupportedOperationException : RuntimeException
    {
        public UnsupportedOperationException() { }
        public UnsupportedOperationException(string message) : base(message) { }
    }

    public interface IRunnable
    {
        void Run();
    }
}

namespace Java.Lang.Annotation
{
    /// <summary>Present so `using Java.Lang.Annotation;` resolves.</summary>
    public enum RetentionPolicy { Source, Class, Runtime }
}
