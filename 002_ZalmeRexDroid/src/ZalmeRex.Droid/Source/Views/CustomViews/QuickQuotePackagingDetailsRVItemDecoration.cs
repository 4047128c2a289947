/*
 * Adds a left offset to the items at layout positions 1, 3, 5 and so on, and leaves the rest
 * unchanged.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace ZalmeRex.Droid.Source.Views.CustomViews
{
    public class QuickQuotePackagingDetailsRVItemDecoration : RecyclerView.ItemDecoration
    {
        private int _space;

        public QuickQuotePackagingDetailsRVItemDecoration(int space)
        {
            this._space = space;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            // Adding 1 turns odd layout positions into even ones. A view with no position (-1)
            // becomes 0, and the check below skips it.
            int position = parent.GetChildLayoutPosition(view) + 1;

            if (position != 0 && position % 2 == 0)
            {
                outRect.Left = _space;
            }
        }
    }
}
