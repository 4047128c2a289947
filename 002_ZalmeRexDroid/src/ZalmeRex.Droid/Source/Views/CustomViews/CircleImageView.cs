using Android.Content;
using Android.Util;
using Android.Widget;

namespace ZalmeRex.Droid.Source.Views.CustomViews
{
    /// <summary>
    /// An image view shown as a circle (the contact's picture)
    /// </summary>
    public class CircleImageView : ImageView
    {
        public CircleImageView(Context context) : base(context)
        {
        }

        public CircleImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CircleImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }
    }
}
