/*
 * Draws a pair of bars for each GraphMaker in an equal-width slot, international on the left half
 * and domestic on the right. All bars are scaled to the largest value across both series. A tap is
 * mapped back to its slot and half and reported through ItemClickAction together with the weekly
 * flag stored by SetItems. SetItems also writes an accessibility description and asks for a
 * redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Model.Common;
using ZalmeRex.SharedUtilities;

namespace ZalmeRex.Droid.Source.Views.CustomViews
{
    /// <summary>
    /// Bars of the shipments per week or month: international and domestic side by side
    /// </summary>
    public class BarChartView : View
    {
        /// <summary>
        /// Gets the tapped item's index, whether the data is weekly, and whether the international
        /// half was tapped.
        /// </summary>
        public Action<int, bool, bool> ItemClickAction;
        List<GraphMaker> _items = new List<GraphMaker>();
        bool _isWeekly;

        private Paint _internationalBarPaint;
        private Paint _domesticBarPaint;

        public BarChartView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            InitPaintsObjects();
        }

        public BarChartView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitPaintsObjects();
        }

        public BarChartView(Context context) : base(context)
        {
            InitPaintsObjects();
        }

        /// <summary>
        /// Every constructor calls this, so both fill paints exist before the first draw.
        /// </summary>
        private void InitPaintsObjects()
        {
            _internationalBarPaint = new Paint(PaintFlags.AntiAlias);
            _internationalBarPaint.SetStyle(Paint.Style.Fill);
            _internationalBarPaint.Color = Color.ParseColor("#1E88E5");

            _domesticBarPaint = new Paint(PaintFlags.AntiAlias);
            _domesticBarPaint.SetStyle(Paint.Style.Fill);
            _domesticBarPaint.Color = Color.ParseColor("#43A047");
        }

        public override bool OnTouchEvent(MotionEvent motionEvent)
        {
            try
            {
                // Only the finger-up event counts, and the Width check keeps the slot width from
                // dividing by zero.
                if (motionEvent.Action == MotionEventActions.Up && _items.Count > 0 && Width > 0)
                {
                    float slotWidth = (float)Width / _items.Count;
                    // Clamped because a touch at the right edge would give one past the last slot:
                    // with Width 600 and 4 items each slot is 150, and x 600 maps to 3, not 4.
                    int index = Math.Min(_items.Count - 1, (int)(motionEvent.GetX() / slotWidth));
                    // The left half of a slot is the international bar: x 320 falls in slot 2,
                    // offset 20, which is under 75, so it is international.
                    bool isInternational = motionEvent.GetX() - index * slotWidth < slotWidth / 2;
                    ItemClickAction?.Invoke(index, _isWeekly, isInternational);
                }
            }
            catch (Exception e)
            {
                UtilityDroid.WriteLogD(nameof(BarChartView), string.IsNullOrEmpty(e?.Message) ? "Error while BarChartView OnTouchEvent" : e.Message);
            }
            // Returning true for every event keeps the gesture coming to this view so the Up event
            // arrives.
            return true;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            if (_items.Count == 0)
            {
                return;
            }
            // The floor of 1 keeps the divisor non-zero, so all-zero data draws flat bars.
            float maxValue = Math.Max(1, _items.Max(g => Math.Max(g.ShipmentDetails, g.ShipmentDetailsDomestic)));
            float slotWidth = (float)Width / _items.Count;
            for (int i = 0; i < _items.Count; i++)
            {
                float left = i * slotWidth;
                // The bar's top is measured down from the top edge: Height 200, max 10 and value 5
                // put the top at 100.
                canvas.DrawRect(new RectF(left, Height - Height * _items[i].ShipmentDetails / maxValue, left + slotWidth / 2, Height), _internationalBarPaint);
                canvas.DrawRect(new RectF(left + slotWidth / 2, Height - Height * _items[i].ShipmentDetailsDomestic / maxValue, left + slotWidth, Height), _domesticBarPaint);
            }
        }

        public void SetItems(List<GraphMaker> items, bool isWeekly)
        {
            _items = items ?? new List<GraphMaker>();
            // Kept for OnTouchEvent, which passes it back with each tap.
            _isWeekly = isWeekly;
            // What the bars say, for accessibility: "international/domestic" per week or month
            ContentDescription = "International/domestic: " + string.Join(", ", _items.Select(g =>
                (isWeekly ? ApplicationUtility.GetDateTime(g.ShipmentDate, "dd MMM") : g.Month) + " " + g.ShipmentDetails + "/" + g.ShipmentDetailsDomestic));
            // Schedules OnDraw with the new items.
            Invalidate();
        }

        public List<GraphMaker> GetItems()
        {
            return _items;
        }
    }
}
