using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace ZalmeRex.Droid.Source.Views.CustomViews
{
    public class HorizontalRVSpacingItemDecoration : RecyclerView.ItemDecoration
    {
        private Context _context;
        private int _spanCount;
        private int _spacing;
        private bool _includeEdge; //spacing on left and right sides

        public HorizontalRVSpacingItemDecoration(Context context, int spanCount,int spacing, bool includeEdge)
        {
            _context = context;
            _spanCount = spanCount;
            _spacing = spacing;
            _includeEdge = includeEdge;
        }

        /// <summary>
        /// Uses the same arithmetic as GridSpacingItemDecoration. Column is position % spanCount
        /// whatever the orientation, so spanCount must be non-zero.
        /// </summary>
        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            int position = parent.GetChildLayoutPosition(view); // item position
            int column = position % _spanCount; // item column

            if (_includeEdge)
            {
                // Example with spanCount 2 and spacing 16: column 0 gets 16/8 and column 1 gets
                // 8/16, so the gap between them is 16.
                outRect.Left = _spacing - column * _spacing / _spanCount; // spacing - column * ((1f / spanCount) * spacing)
                outRect.Right = (column + 1) * _spacing / _spanCount; // (column + 1) * ((1f / spanCount) * spacing)

                // Only the first spanCount positions get top spacing; every item gets bottom
                // spacing, so rows are 16 apart.
                if (position < _spanCount)
                { // top edge
                    outRect.Top = _spacing;
                }
                outRect.Bottom = _spacing; // item bottom
            }
            else
            {
                outRect.Left = column * _spacing / _spanCount; // column * ((1f / spanCount) * spacing)
                outRect.Right = _spacing - (column + 1) * _spacing / _spanCount; // spacing - (column + 1) * ((1f / spanCount) * spacing)

                // In this mode the first row has no top offset and no item gets a bottom offset.
                if (position >= _spanCount)
                {
                    outRect.Top = _spacing; // item top
                }
            }
        }
    }
}
