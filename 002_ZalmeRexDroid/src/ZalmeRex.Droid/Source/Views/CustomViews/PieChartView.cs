/*
 * Draws a ring chart with one coloured slice per GraphMaker, sized by its ShipmentDetails share of
 * the total, and turns a tap on the ring into the index of the slice. OnMeasure fits a square to
 * the smaller side. OnDraw draws the slices and then a filled circle over the centre, leaving a
 * band of the stroke width. Each draw records the slices' start angles in _startAngles.
 * OnTouchEvent compares the tap's angle with those start angles and passes the index to
 * ItemClickAction. SetItems supplies the data and colours and asks for a redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Model.Common;

namespace ZalmeRex.Droid.Source.Views.CustomViews
{
    public class PieChartView : View
    {
        public Action<int> ItemClickAction;
        List<GraphMaker> _items;
        List<string> _colorHexCodes;
        const double Rad2Deg = 180.0 / Math.PI;
        const double Deg2Rad = Math.PI / 180.0;
        RectF _parentRectangle = new RectF();
        RectF _innerCircelRectangle = new RectF();

        private Paint _arcPaint;
        private Paint _inncerCirclePaint;
        private Color _backgroundColor = Color.White;
        private int _strokeWidth = 30;
        private List<double> _startAngles = new List<double>();

        /// <summary>
        /// Sets the angle per unit in DrawArc; SetItems replaces it with the sum of the items'
        /// ShipmentDetails.
        /// </summary>
        float _valuesTotalCount = 190;

        public PieChartView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            if (!IsInEditMode)
            {
                Init(attrs);
            }
        }

        public PieChartView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (!IsInEditMode)
            {
                Init(attrs);
            }
        }

        public PieChartView(Context context) : base(context)
        {
            if (!IsInEditMode)
            {
                Init(null);
            }
        }
        /// <summary>
        /// Reads the background colour and the ring thickness in pixels from XML, falling back to
        /// white and 30. The paints are built after this so the inner circle takes the final
        /// colour.
        /// </summary>
        private void Init(IAttributeSet attrs)
        {
            if (attrs != null)
            {
                TypedArray TypedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.PieChartView);

                if (TypedArray != null)
                {
                    _backgroundColor = TypedArray.GetColor(Resource.Styleable.PieChartView_pcv_backgroundColor, _backgroundColor);
                    _strokeWidth = TypedArray.GetDimensionPixelSize(Resource.Styleable.PieChartView_pcv_strokeWith, _strokeWidth);
                    TypedArray.Recycle();
                }
            }
            InitPaintsObjects();
        }

        private void InitPaintsObjects()
        {
            _inncerCirclePaint = new Paint(PaintFlags.AntiAlias);
            _inncerCirclePaint.SetStyle(Paint.Style.Fill);
            _inncerCirclePaint.Color = _backgroundColor;

            _arcPaint = new Paint(PaintFlags.AntiAlias);
            _arcPaint.SetStyle(Paint.Style.Fill);

        }
        public override bool PerformClick()
        {
            return base.PerformClick();
        }

        public override bool OnTouchEvent(MotionEvent motionEvent)
        {
            try
            {
                float touchPointX = motionEvent.GetX();
                float touchPointY = motionEvent.GetY();
                switch (motionEvent.Action)
                {
                    case MotionEventActions.Up:
                        float touchDeltaX = touchPointX - _parentRectangle.CenterX();
                        float touchDeltaY = touchPointY - _parentRectangle.CenterY();
                        double touchDistance = Math.Sqrt(touchDeltaX * touchDeltaX + touchDeltaY * touchDeltaY);
                        // Despite its name, this is true both for taps in the hole and for taps
                        // outside the outer circle, so only taps on the ring pick a slice.
                        bool isTouchInsideInnerCircle = (touchDistance < _innerCircelRectangle.Width() / 2) ||
                                                        (touchDistance > _parentRectangle.Width() / 2);

                        if (!isTouchInsideInnerCircle)
                        {
                            double angle = GetAngle(touchPointX, touchPointY);
                            // Atan2 gives -180..180 degrees, measured clockwise from the 3 o'clock
                            // direction because screen y grows downward. This matches DrawArc's
                            // angles, and adding 360 to negatives maps them to 0..360. For
                            // example, -90 (straight up) becomes 270.
                            angle = angle < 0 ? (360d + angle) : angle;

                            // Keeps the largest start angle not above the tap. With starts [0, 90,
                            // 200] and angle 150: (0, 90) gives 90, then (90, 200) gives 90, so
                            // index 1. An angle of 250 ends on 200, the last slice. With no slices
                            // drawn, Aggregate throws and the catch below drops the tap.
                            var angleToFind = _startAngles.Aggregate((x1, y1) => x1 <= angle && y1 > angle ? x1 : y1);
                            int index = _startAngles.IndexOf(angleToFind);

                            OnItemClick(index);
                        }
                        break;
                    case MotionEventActions.Down:
                    case MotionEventActions.Move:
                    case MotionEventActions.Cancel:
                        break;
                }
            }
            catch (Exception e)
            {
            }
            // Returns true for every event so that the view keeps the gesture after Down and
            // receives the Up that selects a slice.
            return true;
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            try
            {
                float viewHeight = GetDefaultSize(SuggestedMinimumHeight, heightMeasureSpec);
                float viewWidth = GetDefaultSize(SuggestedMinimumWidth, widthMeasureSpec);

                float minSize = Math.Min(viewWidth, viewHeight);

                var ovalTop = 0f;
                var ovalLeft = 0f;
                var ovalSize = minSize;

                // The chart is a square at the top-left, sized to the smaller side. The inner
                // rectangle is inset by the stroke width on each side, and the tap test uses it
                // for the hole.
                _parentRectangle.Set(ovalLeft, ovalTop, ovalLeft + ovalSize, ovalTop + ovalSize);
                _innerCircelRectangle.Set(_parentRectangle.Left + _strokeWidth, _parentRectangle.Top + _strokeWidth, _parentRectangle.Right - _strokeWidth, _parentRectangle.Bottom - _strokeWidth);
            }
            catch (Exception e)
            {
                UtilityDroid.WriteLogD(nameof(PieChartView), string.IsNullOrEmpty(e?.Message) ? "Error while PieChartVie OnMeasure" : e.Message);
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            try
            {
                InitiateDraw(canvas);
            }
            catch (Exception e)
            {
                UtilityDroid.WriteLogD(nameof(PieChartView), string.IsNullOrEmpty(e?.Message) ? "Error while PieChartView OnDraw" : e.Message);
            }

        }

        private void OnItemClick(int position)
        {
            ItemClickAction?.Invoke(position);
        }

        public double GetAngle(float x, float y)
        {
            float deltaX = x - _parentRectangle.CenterX();
            float deltaY = y - _parentRectangle.CenterY();

            double angle = Math.Atan2(deltaY, deltaX);

            return angle * Rad2Deg;
        }

        private void InitiateDraw(Canvas canvas)
        {
            try
            {
                DrawArc(canvas);
                DrawInnerCircle(canvas);
            }
            catch (ObjectDisposedException e)
            {
                // Rebuilds the paints once if they have been disposed and draws again. A second
                // failure goes to OnDraw's catch and is logged.
                InitPaintsObjects();
                DrawArc(canvas);
                DrawInnerCircle(canvas);
            }
        }

        private void DrawArc(Canvas canvas)
        {
            // Cleared on each draw so the tap lookup uses only the slices drawn last.
            _startAngles.Clear();

            // With no data, the whole disc is drawn gray and no start angles are recorded.
            if (_items == null || _items != null && _items.Count == 0)
            {
                _arcPaint.Color = Color.ParseColor(Resources.GetString(Resource.Color.imgLightGray));
                canvas.DrawArc(_parentRectangle,0, 360, true, _arcPaint);
                return;
            }

            var startAngle = 0f;
            for (int i = 0; i < _items.Count; i++)
            {
                _arcPaint.Color = GetPieChartColor(i);

                // For example, values 30, 60 and 90 give a total of 180 and sweeps of 60, 120 and
                // 180. Their start angles are 0, 60 and 180, ending at 360.
                var sweepAngle = (360f / _valuesTotalCount) * _items[i].ShipmentDetails;
                _startAngles.Add(startAngle);
                canvas.DrawArc(_parentRectangle, startAngle, sweepAngle, true, _arcPaint);

                startAngle += sweepAngle;
            }
        }

        private void DrawInnerCircle(Canvas canvas)
        {
            canvas.DrawCircle(_parentRectangle.CenterX(), _parentRectangle.CenterY(), _parentRectangle.Width() / 2 - _strokeWidth, _inncerCirclePaint);
        }

        private Color GetPieChartColor(int position)
        {
            // Colours repeat when there are more items than colours: with 3 colours, item 4 uses
            // colour 1.
            var colorPos = position < _colorHexCodes.Count() ? position : position % _colorHexCodes.Count();
            var startColor = Color.ParseColor(_colorHexCodes[colorPos]);
            return startColor;
        }

        public void SetItems(List<GraphMaker> items, List<string> colorHexCodes)
        {
            _items = items;
            _colorHexCodes = colorHexCodes;
            // items must not be null here. The total is summed again on each call, so the slices
            // always add up to a full circle for the new data.
            _valuesTotalCount = _items.Sum(g => g.ShipmentDetails);
            Invalidate();
        }

        public List<GraphMaker> GetItems()
        {
            return _items;
        }

    }
}
