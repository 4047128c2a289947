/*
 * Draws a divider below each visible RecyclerView child, inset on both sides by a padding
 * dimension. Rows held by the shipment-history group-item holder get a full-width divider instead.
 * No item offsets are set, so the divider takes no space of its own.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Support.V7.Widget;
using ZalmeRex.Droid.Source.Views.Adapters;

namespace ZalmeRex.Droid.Source.Views.CustomViews
{
	public class ShipmentHistoryRVItemDecoration : RecyclerView.ItemDecoration
	{
		Context _context;
		Drawable _divider;

		public ShipmentHistoryRVItemDecoration(Context context, Drawable drawable)
		{
			_context = context;
			_divider = drawable;
		}

		public override void OnDraw(Canvas c, RecyclerView parent, RecyclerView.State state)
		{
			var childCount = parent.ChildCount;
			for (var i = 0; i < childCount; i++)
			{
				var child = parent.GetChildAt(i);

				RecyclerView.LayoutParams layoutParams = (RecyclerView.LayoutParams)child.LayoutParameters;

				var horizontalMargins = _context.Resources.GetDimensionPixelOffset(Resource.Dimension.list_item_details_padding_right);
				var left = horizontalMargins;
				var right = parent.Width - horizontalMargins;
				if (parent.GetChildViewHolder(child).GetType() == typeof(ShipmentHistoryRVAdapter.ShipmentHistoryGroupItemViewHolder))
				{
					left = 0;
					right = parent.Width;
				}
				// The divider starts under the child's bottom margin and is as tall as the
				// drawable's intrinsic height.
				var top = child.Bottom + layoutParams.BottomMargin;
				var bottom = top + _divider.IntrinsicHeight;

				_divider.SetBounds(left, top, right, bottom);
				_divider.Draw(c);
			}
		}
	}
}
