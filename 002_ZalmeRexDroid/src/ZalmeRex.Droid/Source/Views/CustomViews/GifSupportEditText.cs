using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V13.View.Inputmethod;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views.InputMethods;
using System;

namespace ZalmeRex.Droid.Source.Views.CustomViews
{
    /// <summary>
    /// Edit text that accepts GIF images committed by the keyboard.
    /// </summary>
    public class GifSupportEditText : AppCompatEditText
    {
        /// <summary>
        /// The callback copies this delegate when the input connection is created, so handlers
        /// added later reach only connections created after that.
        /// </summary>
        public event Action<InputContentInfoCompat, int, Bundle> _action;

        public GifSupportEditText(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            // Skipped in the layout editor, which leaves the accepted type list null there.
            if (!IsInEditMode)
            {
                InitView();
            }
        }

        public GifSupportEditText(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            if (!IsInEditMode)
            {
                InitView();
            }
        }

        public GifSupportEditText(Context context) :
            base(context)
        {
            if (!IsInEditMode)
            {
                InitView();
            }
        }

        string[] _imgTypeString;

        private void InitView()
        {
            /*
             EditorInfoCompat and InputContentInfoCompat are support library wrappers for their framework versions.
             These are used to specify the mimeTypes that your application will accept for this EditText.
             Please refer to the Android API reference for further information.
             */

            _imgTypeString = new string[] { "image/gif" };
        }

        public override IInputConnection OnCreateInputConnection(EditorInfo outAttrs)
        {
            var ic = base.OnCreateInputConnection(outAttrs);
            // Tells the keyboard which content types this field accepts.
            EditorInfoCompat.SetContentMimeTypes(outAttrs, _imgTypeString);

            // The wrapper routes the keyboard's content commits to the callback; other input still
            // goes through the base connection.
            var callback = new OnCommitContentCallback(_imgTypeString, _action);
            //InputConnectionCompat.CreateWrapper takes an InputConnection interface and
            //InputConnectionCompat.IOnCommitContentListener interface.Normally, an app would
            //implement custom code for InputConnection.CommitContent(), which is called by the
            //IME to tell the app that it has committed an image to this EditText. With the
            //support library, though, our app can handle a commit by delegating to a
            //callback or listener. Here, we're specifying an OnCommitContentListener
            //defined further down in this file that does just that.The listener passes
            //the InputContentInfo containing commit data to our callback.
            return InputConnectionCompat.CreateWrapper(ic, outAttrs, callback);
        }

        public class OnCommitContentCallback : Java.Lang.Object, InputConnectionCompat.IOnCommitContentListener
        {
            string[] _imgTypeString;
            Action<InputContentInfoCompat, int, Bundle> _action;

            public OnCommitContentCallback(string[] imgTypeString, Action<InputContentInfoCompat, int, Bundle> action)
            {
                _imgTypeString = imgTypeString;
                _action = action;
            }

            public bool OnCommitContent(InputContentInfoCompat inputContentInfo, int flags, Bundle opts)
            {
                /*
                 * Call inputContentInfo.requestPermission() to have access to the
                 * content before reading it.*/

                if (Build.VERSION.SdkInt >= BuildVersionCodes.NMr1 && (int)(flags & InputConnectionCompat.InputContentGrantReadUriPermission) != 0)
                {
                    try
                    {
                        inputContentInfo.RequestPermission();
                    }
                    catch (Exception e)
                    {
                        return false;
                    }
                }

                /*
                 * Verify that the content being inserted is of a supported type.
                 */

                bool supported = false;
                // Accepts the content if its description matches any of the accepted types.
                for (int i = 0; i < _imgTypeString.Length; i++)
                {
                    if (inputContentInfo.Description.HasMimeType(_imgTypeString[i]))
                    {
                        supported = true;
                        break;
                    }
                }
                if (!supported)
                {
                    return false;
                }

                // Runs only after the permission and type checks. The commit is reported as
                // handled even when no handler is attached.
                _action?.Invoke(inputContentInfo, flags, opts);

                /*
                 * Return true if the app handled the content commit.
                 */
                return true;
            }
        }
    }
}
