using Android.Content;
using Android.Util;
using Android.Widget;

namespace ZalmeRex.Droid.Source.Views.CustomViews
{
    /// <summary>
    /// A text view of the app (icon and message texts)
    /// </summary>
    public class CustomTextView : TextView
    {
        public CustomTextView(Context context) : base(context)
        {
        }

        public CustomTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CustomTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }
    }
}
