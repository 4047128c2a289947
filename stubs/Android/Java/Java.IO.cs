// Android stand-in: Java.IO (File on the host file system), Java.Util (Locale) and the placeholder namespaces the app imports.
using System;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        private readonly string _path;

        public File(string pathname) { _path = pathname ?? ""; }
        public File(string parent, string child) { _path = Combine(parent, child); }
        public File(File parent, string child) { _path = Combine(parent?.Path, child); }

        private static string Combine(string parent, string child)
        {
            if (string.IsNullOrEmpty(parent)) return child ?? "";
            return parent.TrimEnd('/') + "/" + (child ?? "").TrimStart('/');
        }

        public virtual string Path => _path;
        public virtual string AbsolutePath => System.IO.Path.GetFullPath(_path.Length == 0 ? "." : _path);
        public virtual string Name => System.IO.Path.GetFileName(_path.TrimEnd('/'));
        public virtual string Parent => System.IO.Path.GetDirectoryName(_path.TrimEnd('/'));
        public virtual bool IsDirectory => System.IO.Directory.Exists(_path);
        public virtual bool IsFile => System.IO.File.Exists(_path);
        public virtual long Length() => IsFile ? new System.IO.FileInfo(_path).Length : 0;

        public virtual bool Exists() => System.IO.File.Exists(_path) || System.IO.Directory.Exists(_path);

        public virtual bool Mkdir()
        {
            if (Exists()) return false;
            var parent = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(_path));
            if (parent != null && !System.IO.Directory.Exists(parent)) return false;
            System.IO.Directory.CreateDirectory(_path);
            return true;
        }

        public virtual bool Mkdirs()
        {
            if (Exists()) return false;
            System.IO.Directory.CreateDirectory(_path);
            return true;
        }

        public virtual bool Delete()
        {
            if (System.IO.File.Exists(_path)) { System.IO.File.Delete(_path); return true; }
            // A non-empty directory makes Directory.Delete throw IOException in this stub, unlike
            // Java's File.delete, which returns false.
            if (System.IO.Directory.Exists(_path)) { System.IO.Directory.Delete(_path); return true; }
            return false;
        }

        public virtual bool CreateNewFile()
        {
            if (Exists()) return false;
            System.IO.File.WriteAllBytes(_path, Array.Empty<byte>());
            return true;
        }

        public override string ToString() => _path;
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }
        public FileNotFoundException(string message) : base(message) { }
    }

    /// <summary>An open file (from ContentResolver.OpenAssetFileDescriptor); the stand-in keeps its path.</summary>
    public sealed class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(string path) { FilePath = path; }
        internal string FilePath { get; }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language) : this(language, "") { }
        public Locale(string language, string country)
        {
            Language = language ?? "";
            Country = country ?? "";
        }

        public string Language { get; }
        public string Country { get; }
        /// <summary>
        /// The country is always empty in this stub, unlike Java's Locale.getDefault, which keeps
        /// the region of the system locale.
        /// </summary>
        public static Locale Default => new Locale(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName, "");
        public override string ToString() => Country.Length == 0 ? Language : Language + "_" + Country;
    }
}

namespace Java.Util.Logging
{
    /// <summary>Present so `using Java.Util.Logging;` resolves.</summary>
    public class LogManager : Java.Lang.Object { }
}

namespace Java.Text
{
    /// <summary>Present so `using Java.Text;` resolves.</summary>
    public class SimpleDateFormat : Java.Lang.Object { }
}
