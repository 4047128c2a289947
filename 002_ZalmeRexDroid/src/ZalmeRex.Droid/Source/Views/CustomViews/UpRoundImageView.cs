/*
 * Clips the image to a rectangle with all four corners rounded by the image_view_radius dimension,
 * then lets ImageView draw inside that clip.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Java.Lang;

namespace ZalmeRex.Droid.Source.Views.CustomViews
{
    public class UpRoundImageView : ImageView
    {
        public UpRoundImageView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
        {
        }

        public UpRoundImageView (Context context, IAttributeSet attrs) : base (context, attrs)
        {
        }

        public UpRoundImageView (Context context) : base (context)
        {
        }

        protected override void OnDraw (Canvas canvas)
        {
            Path clipPath = new Path();
            int w = this.Width;
            int h = this.Height;

            // The same radius is used for the horizontal and vertical parts of each corner. The
            // path is rebuilt on every draw from the view's current size.
            clipPath.AddRoundRect (new RectF (0, 0, w, h), Resources.GetDimensionPixelSize(Resource.Dimension.image_view_radius), Resources.GetDimensionPixelSize(Resource.Dimension.image_view_radius), Path.Direction.Cw);

            canvas.ClipPath (clipPath);
            base.OnDraw (canvas);
        }
    }
}
