/*
 * Turns a URI from a picker or the system into a file-system path. Document URIs from the external
 * storage, downloads and media providers are first rewritten: external storage IDs map straight to
 * a path, download IDs become a public-downloads content URI, and media IDs become a MediaStore
 * content URI plus an _id filter. Any content URI left after that is queried for its _data column,
 * file URIs give their own path, and anything else yields null. The three authority checks at the
 * end choose the branch.
 */
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Provider;
using System;
using System.Text.RegularExpressions;
using Uri = Android.Net.Uri;
using Environment = Android.OS.Environment;

namespace ZalmeRex.Droid.Source.Utilities
{
    /// <summary>
    /// Api level specific classes
    /// </summary>
    public class PathUtils
    {
        public static string GetFilePathFromUri(Context context, Uri uri)
        {
            // Fixed to true, so document handling depends only on IsDocumentUri.
            bool isKitKat = true;

            // Stays null unless the media branch sets an _id filter, so other content URIs are
            // queried without a filter.
            String selection = null;

            String[] selectionArgs = null;
            // DocumentProvider
            if (isKitKat && DocumentsContract.IsDocumentUri(context.ApplicationContext, uri))
            {
                if (IsExternalStorageDocument(uri))
                {
                    String docId = DocumentsContract.GetDocumentId(uri);
                    // An ID such as "primary:DCIM/a.jpg" splits into volume and relative path. The
                    // primary volume resolves against external storage, giving
                    // <external>/DCIM/a.jpg. Any other volume, e.g. "ABCD-1234:docs/b.pdf",
                    // becomes /storage/ABCD-1234/docs/b.pdf.
                    String[] split = docId.Split(':');

                    if ("primary".Equals(split[0], StringComparison.OrdinalIgnoreCase))
                    {
                        return Environment.ExternalStorageDirectory + "/" + split[1];
                    }
                    return "/storage/" + split[0] + "/" + split[1];
                }
                else if (IsDownloadsDocument(uri))
                {
                    if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.O && DocumentsContract.GetDocumentId(uri)?.StartsWith("raw:") == true)  // in case of "Picture downloaded from Chrome"
                    {
                        Java.IO.File javaFile = new Java.IO.File(uri.Path);
                        // Keeps the text after the first colon of the URI path, e.g.
                        // /document/raw:/storage/emulated/0/Download/a.pdf gives
                        // /storage/emulated/0/Download/a.pdf; text after any further colon is
                        // dropped.
                        string[] filePathArray = javaFile.Path.Split(":");
                        return filePathArray[1];
                    }
                    else
                    {
                        String id = DocumentsContract.GetDocumentId(uri);

                        if (!string.IsNullOrEmpty(id))
                        {
                            // On this path a raw: prefix is removed once, and whatever remains is
                            // parsed as a number below.
                            if (id.StartsWith("raw:"))
                            {
                                var regex = new Regex(
                                Regex.Escape("raw:"));
                                id = regex.Replace(
                                id,
                                "",
                                1);
                            }

                            try
                            {
                                uri = ContentUris.WithAppendedId(
                                Uri.Parse("content://downloads/public_downloads"),
                                (long)Java.Lang.Long.ValueOf(id));
                            }
                            catch (Java.Lang.NumberFormatException ex)
                            {
                                UtilityDroid.WriteLogD(nameof(PathUtils), (ex != null && !string.IsNullOrEmpty(ex.Message)) ? ex.Message : "NumberFormatException while URI Parse");
                            }
                        }
                    }
                }
                else if (IsMediaDocument(uri))
                {
                    String docId = DocumentsContract.GetDocumentId(uri);
                    String[] split = docId.Split(':');
                    // For "image:42" the part before the colon picks the MediaStore table and the
                    // part after becomes the _id argument; an unrecognised type keeps the document
                    // URI but still gets the same filter.
                    String type = split[0];

                    if ("image".Equals(type))
                    {
                        uri = MediaStore.Images.Media.ExternalContentUri;
                    }
                    else if ("video".Equals(type))
                    {
                        uri = MediaStore.Video.Media.ExternalContentUri;
                    }
                    else if ("audio".Equals(type))
                    {
                        uri = MediaStore.Audio.Media.ExternalContentUri;
                    }

                    selection = "_id=?";
                    selectionArgs = new String[] { split[1] };
                }
            }

            // Returns the _data value of the first row. An empty cursor, or any Java exception
            // including a missing column from GetColumnIndexOrThrow, falls through to null.
            if ("content".Equals(uri.Scheme))
            {
                String[] projection = { "_data" };
                try
                {
                    ICursor cursor = context.ContentResolver.Query(uri, projection,
                            selection, selectionArgs, null);
                    int column_index = cursor.GetColumnIndexOrThrow("_data");

                    if (cursor.MoveToFirst())
                    {
                        return cursor.GetString(column_index);
                    }
                }
                catch (Java.Lang.Exception ex)
                {
                    UtilityDroid.WriteLogD(nameof(GetFilePathFromUri), ex.Message);
                }
            }
            else if ("file".Equals(uri.Scheme))
            {
                return uri.Path;
            }
            return null;
        }


        /// <summary>
        /// Each check is an exact, case-sensitive match of the URI authority against a system
        /// provider's authority.
        /// </summary>
        public static bool IsExternalStorageDocument(Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }
        public static bool IsDownloadsDocument(Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }
        public static bool IsMediaDocument(Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }
    }
}
