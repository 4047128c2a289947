// Android stand-in: the layout containers (LinearLayout, RelativeLayout, FrameLayout, scroll views, RadioGroup).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Layout containers that keep the layout parameters parsed from XML but do no measuring or
    /// drawing. RadioGroup holds a single checked id: a checked RadioButton calls OnChildChecked,
    /// which unchecks its siblings under a reentry flag and raises CheckedChange once for each new
    /// id.
    /// </summary>
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public enum LayoutRules
    {
        LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7,
        AlignBottom = 8, AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12,
        CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15, StartOf = 16, EndOf = 17, AlignStart = 18,
        AlignEnd = 19, AlignParentStart = 20, AlignParentEnd = 21
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : this(context, null) { }
        public LinearLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (XmlAttributes.Of(attrs).Android("orientation") == "vertical") Orientation = Orientation.Vertical;
        }

        public virtual Orientation Orientation { get; set; }
        /// <summary>
        /// This starts at 0, while Android reports -1 when no weight sum is set.
        /// </summary>
        public virtual float WeightSum { get; set; }
        /// <summary>
        /// The gravity is dropped here, while Android stores it and uses it to place children.
        /// </summary>
        public virtual void SetGravity(GravityFlags gravity) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                var w = XmlAttributes.Of(attrs).Android("layout_weight");
                if (w != null && float.TryParse(w, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f)) Weight = f;
            }

            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : this(context, null) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        public virtual void SetGravity(GravityFlags gravity) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : MarginLayoutParams
        {
            private readonly Dictionary<LayoutRules, int> _rules = new Dictionary<LayoutRules, int>();

            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            /// <summary>
            /// This reads no layout_below or alignParent rules from XML, unlike Android, which
            /// turns them into rules.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }

            public void AddRule(LayoutRules verb) => _rules[verb] = -1;
            public void AddRule(LayoutRules verb, int subject) => _rules[verb] = subject;
            public void RemoveRule(LayoutRules verb) => _rules.Remove(verb);
            public int GetRule(LayoutRules verb) => _rules.TryGetValue(verb, out var v) ? v : 0;
            public int[] GetRules()
            {
                var rules = new int[22];
                foreach (var kv in _rules) rules[(int)kv.Key] = kv.Value;
                return rules;
            }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : this(context, null) { }
        public FrameLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            /// <summary>
            /// This reads no layout_gravity from XML, unlike Android.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : this(context, null) { }
        public ScrollView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        public int ScrollY { get; private set; }
        /// <summary>
        /// This and SmoothScrollTo store y at once, with no clamping, and ignore x. Android
        /// animates the smooth scroll and clamps to the content.
        /// </summary>
        public void ScrollTo(int x, int y) => ScrollY = y;
        public void SmoothScrollTo(int x, int y) => ScrollY = y;
        public bool FullScroll(FocusSearchDirection direction) => true;
        public void Fling(int velocityY) { }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : this(context, null) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        /// <summary>
        /// Both scroll calls are ignored here, unlike Android, which moves the view.
        /// </summary>
        public void SmoothScrollTo(int x, int y) { }
        public void ScrollTo(int x, int y) { }
    }

    public class RadioGroup : LinearLayout
    {
        private int _checkedId = -1;
        private bool _changing;

        public RadioGroup(Context context) : this(context, null) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(RadioGroup group, int checkedId) { Group = group; CheckedId = checkedId; }
            public RadioGroup Group { get; }
            public int CheckedId { get; }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public int CheckedRadioButtonId => _checkedId;

        public void Check(int id)
        {
            // An id with no matching RadioButton changes nothing here, while Android still records
            // it as checked and notifies listeners.
            if (id != -1 && FindViewById(id) is RadioButton button) button.Checked = true;
            else if (id == -1) ClearCheck();
        }

        public void ClearCheck()
        {
            foreach (var b in Children.OfType<RadioButton>()) b.Checked = false;
            SetChecked(-1);
        }

        public override void OnViewAdded(View child)
        {
            if (child is RadioButton b && b.Checked) OnChildChecked(b);
        }

        internal void OnChildChecked(RadioButton button)
        {
            if (_changing) return;
            _changing = true;
            try
            {
                foreach (var other in Children.OfType<RadioButton>()) if (other != button) other.Checked = false;
            }
            finally { _changing = false; }
            SetChecked(button.Id);
        }

        private void SetChecked(int id)
        {
            if (_checkedId == id) return;
            _checkedId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(this, id));
        }
    }
}
