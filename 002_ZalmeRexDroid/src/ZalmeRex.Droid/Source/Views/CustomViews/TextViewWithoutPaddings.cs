/*
 * Draws a TextView's text upper-cased and sized to its measured glyph bounds, widened by fixed
 * pixel margins, instead of the usual TextView padding and font metrics. OnMeasure and OnDraw both
 * call CalculateTextParams, which fills _bounds. OnDraw then shifts those bounds to place the
 * text.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace ZalmeRex.Droid.Source.Views.CustomViews
{
    public class TextViewWithoutPaddings : TextView
    {
        public TextViewWithoutPaddings (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
        {
            if (!IsInEditMode)
            {
                Init (attrs);
            }
        }

        public TextViewWithoutPaddings (Context context, IAttributeSet attrs) : base (context, attrs)
        {
            if (!IsInEditMode)
            {
                Init (attrs);
            }
        }

        public TextViewWithoutPaddings (Context context) : base (context)
        {
            if (!IsInEditMode)
            {
                Init (null);
            }
        }

        private string _fontName;
        private Paint _paint = new Paint ();
        private Rect _bounds = new Rect ();

        private void Init (IAttributeSet attrs)
        {
            if (attrs != null)
            {
                TypedArray typedArray = Context.ObtainStyledAttributes (attrs, Resource.Styleable.CustomTextView);

                _fontName = typedArray.GetString (Resource.Styleable.CustomTextView_fontName);

                if (_fontName != null)
                {
                    // The typeface file is read from the app assets under the Fonts folder using
                    // the name given in the XML attribute.
                    Typeface tf = Typeface.CreateFromAsset (Context.Assets, "Fonts/" + _fontName);
                    this.SetTypeface (tf, TypefaceStyle.Normal);
                }

                typedArray.Recycle ();
            }
        }

        protected override void OnDraw (Canvas canvas)
        {
            // The base OnDraw is not called, so the text is drawn only here, ignoring the view's
            // padding and gravity.
            string text = CalculateTextParams ();
            int xOff = _bounds.Left;
            int yOff = _bounds.Bottom;

            _bounds.Offset (-_bounds.Left, -_bounds.Top);
            _paint.AntiAlias = true;
            Color cr = new Color (CurrentTextColor);
            _paint.Color = cr;

            if (_fontName != null)
            {
                // _paint is separate from the TextView's own paint, so it needs the custom
                // typeface as well.
                Typeface tf = Typeface.CreateFromAsset (Context.Assets, "Fonts/" + _fontName);
                _paint.SetTypeface (tf);
            }

            // For example, if the measured bounds are left 2, top -30, right 100, bottom 8, the
            // adjusted bounds are left -18, top -50, right 160, bottom -12. The offset makes them
            // 0, 0, 178, 38, so the text is drawn at x 18 with its baseline at y 50.
            canvas.DrawText (text, -xOff, _bounds.Bottom - yOff, _paint);
        }

        protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure (widthMeasureSpec, heightMeasureSpec);

            CalculateTextParams ();

            // With the example above, the width is 178 + 1 and the height is 50 + 1. The height
            // runs from the adjusted top down to the baseline.
            SetMeasuredDimension (_bounds.Width () + 1, -_bounds.Top + 1);
        }

        private string CalculateTextParams ()
        {
            var text = Text.ToString ();
            bool capAll = true;
            // capAll is always true, so text is always upper-cased before it is measured and
            // drawn.
            if (capAll)
            {
                text = text.ToUpper ();
            }

            int textLength = text.Length;
            _paint.TextSize = TextSize;

            _paint.GetTextBounds (text, 0, textLength, _bounds);
            _bounds.Left = _bounds.Left - 20;
            _bounds.Top = _bounds.Top - 20;
            _bounds.Right = _bounds.Right + 60;
            _bounds.Bottom = _bounds.Bottom - 20;

            if (textLength == 0)
            {
                // For empty text, the width is zero, so OnMeasure gives a width of 1.
                _bounds.Right = _bounds.Left;
            }

            return text;
        }
    }
}
