/*
 * Wraps an Android AlertDialog.Builder so that the positive button, the optional negative button
 * and cancelling all report through one DialogBtnClick event. Each outcome comes as a
 * DialogBtnType code. Handlers and SetCancelable belong before Show, which builds and shows the
 * dialog.
 */
using System;
using Android.App;
using Android.Text;

namespace ZalmeRex.Droid.Source.Views.CustomViews
{
    /// <summary>
    /// The app's alert: a title, a message and a positive and an optional negative button
    /// </summary>
    public class CustomAlertDialog
    {
        /// <summary>
        /// The codes DialogBtnClick passes to its handlers.
        /// </summary>
        public static class DialogBtnType
        {
            public const int POSITIVE = 0;
            public const int NEGATIVE = 1;
            public const int CANCEL = 2;
        }

        public event EventHandler<int> DialogBtnClick;

        private readonly AlertDialog.Builder _builder;

        /// <summary>
        /// A plain-text message is wrapped in a SpannableString, and a null one becomes empty.
        /// </summary>
        public CustomAlertDialog(Activity activity, string title, string message, string positiveBtnText, string negativeBtnText, bool negativeBtn = true)
            : this(activity, title, new SpannableString(message ?? ""), positiveBtnText, negativeBtnText, negativeBtn)
        {
        }

        public CustomAlertDialog(Activity activity, string title, SpannableString message, string positiveBtnText, string negativeBtnText, bool negativeBtn = true)
        {
            _builder = new AlertDialog.Builder(activity);
            _builder.SetTitle(title);
            _builder.SetMessage(message);
            _builder.SetPositiveButton(positiveBtnText, (sender, e) => DialogBtnClick?.Invoke(this, DialogBtnType.POSITIVE));
            // When negativeBtn is false the dialog has only the positive button and
            // negativeBtnText is ignored.
            if (negativeBtn)
            {
                _builder.SetNegativeButton(negativeBtnText, (sender, e) => DialogBtnClick?.Invoke(this, DialogBtnType.NEGATIVE));
            }
            // Dismissing without a button, such as with Back, reports CANCEL.
            _builder.SetOnCancelListener(new CancelListener(this));
        }

        public void SetCancelable(bool cancelable)
        {
            _builder.SetCancelable(cancelable);
        }

        public void Show()
        {
            // Each call builds and shows a new dialog from the same builder.
            _builder.Show();
        }

        /// <summary>
        /// A Java listener object, because the builder's cancel callback takes a Java interface,
        /// not a C# delegate.
        /// </summary>
        private class CancelListener : Java.Lang.Object, Android.Content.IDialogInterfaceOnCancelListener
        {
            private readonly CustomAlertDialog _dialog;

            public CancelListener(CustomAlertDialog dialog)
            {
                _dialog = dialog;
            }

            public void OnCancel(Android.Content.IDialogInterface dialog)
            {
                _dialog.DialogBtnClick?.Invoke(_dialog, DialogBtnType.CANCEL);
            }
        }
    }
}
