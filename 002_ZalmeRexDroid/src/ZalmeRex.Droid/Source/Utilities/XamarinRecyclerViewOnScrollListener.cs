/*
 * Raises LoadMoreEvent from a RecyclerView scroll callback once the last adapter item is on
 * screen, using the layout manager given to the constructor to find the first visible position.
 */
using System;
using Android.Support.V7.Widget;

namespace ZalmeRex.Droid.Source.Utilities
{
  public  class XamarinRecyclerViewOnScrollListener : RecyclerView.OnScrollListener
    {
        public event LoadMoreEventHandler LoadMoreEvent;

        LinearLayoutManager _layoutManager;

        public XamarinRecyclerViewOnScrollListener(LinearLayoutManager layoutManager)
        {
            _layoutManager = layoutManager;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
           

            base.OnScrolled(recyclerView, dx, dy);

            int visibleItemCount = recyclerView.ChildCount;
            int totalItemCount = recyclerView.GetAdapter().ItemCount;
            int pastVisiblesItems = _layoutManager.FindFirstVisibleItemPosition();

            // Visible children plus the first visible position reach the item count only when the
            // last item is shown: 8 visible from position 42 of 50 gives 50 ≥ 50. The check runs
            // on every scroll callback, so the event can fire repeatedly.
            if (visibleItemCount + pastVisiblesItems >= totalItemCount)
            {
                // The event is invoked directly, so a handler has to be attached before scrolling
                // starts.
                LoadMoreEvent(this, null);
            }
        }

        public delegate void LoadMoreEventHandler(object sender, EventArgs e);
    }
}
