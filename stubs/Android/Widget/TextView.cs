// Android stand-in: TextView and its family (EditText, Button, CompoundButton...), keeping text and raising text events.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.StandIn;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
    /// <summary>
    /// Text widgets keep their text and settings in memory without drawing them. Every text change
    /// goes through ChangeText, which notifies watchers before, during and after the change. The
    /// TextChanged events share one added watcher, and EditableText edits go back through the Text
    /// setter. Checkable buttons raise CheckedChange, and a checked RadioButton reports to its
    /// RadioGroup.
    /// </summary>
    public class TextView : View
    {
        private string _text = "";
        private ICharSequence _formatted;
        private readonly List<ITextWatcher> _watchers = new List<ITextWatcher>();
        private EventWatcher _eventWatcher;
        private EditableImpl _editable;

        public TextView(Context context) : this(context, null) { }
        public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (attrs == null) return;
            var a = XmlAttributes.Of(attrs);
            _text = a.Text("text") ?? "";
            Hint = a.Text("hint");
            var inputType = a.Android("inputType") ?? "";
            if (inputType.Contains("Password")) IsPassword = true;
            if (a.Android("password") == "true") IsPassword = true;
            if (inputType.Contains("number")) InputType = InputTypes.ClassNumber;
            if (inputType.Contains("phone")) InputType = InputTypes.ClassPhone;
            switch (a.Android("imeOptions"))
            {
                case "actionSearch": ImeOptions = ImeAction.Search; break;
                case "actionNext": ImeOptions = ImeAction.Next; break;
                case "actionGo": ImeOptions = ImeAction.Go; break;
                case "actionSend": ImeOptions = ImeAction.Send; break;
                case "actionDone": ImeOptions = ImeAction.Done; break;
            }
            var size = a.Android("textSize");
            if (size != null) TextSize = AppResources.ParseDimension(size);
            var color = a.Android("textColor");
            if (color != null) _textColor = AppResources.ParseColor(color);
        }

        // ---- text ----

        public virtual string Text
        {
            get => _text;
            set => ChangeText(value ?? "", null);
        }

        public virtual ICharSequence TextFormatted
        {
            get => _formatted ?? new CharSequence(_text);
            set => ChangeText(value?.ToString() ?? "", value);
        }

        public void SetText(string text) => Text = text;
        public void SetText(int resid) => Text = Resources.GetString(resid);
        /// <summary>
        /// The buffer type is ignored here.
        /// </summary>
        public void SetText(ICharSequence text, BufferType type) => TextFormatted = text;
        public void Append(string text) => Text = _text + text;
        public int Length() => _text.Length;

        /// <summary>The spans of the formatted text (for tapping links).</summary>
        internal IEnumerable<(object What, int Start, int End)> Spans
            => _formatted is SpannableString s ? s.Spans.Select(r => (r.What, r.Start, r.End)) : Enumerable.Empty<(object, int, int)>();

        private void ChangeText(string text, ICharSequence formatted)
        {
            var old = _text;
            var before = new CharSequence(old);
            // Watchers always see the whole text replaced (start 0, old length, new length). So
            // Append, Insert and Replace on EditableText report the full range, not the edited
            // span that Android's editable reports.
            foreach (var w in _watchers.ToArray()) w.BeforeTextChanged(before, 0, old.Length, text.Length);
            _text = text;
            _formatted = formatted;
            OnTextChanged(new CharSequence(text), 0, old.Length, text.Length);
            var now = new CharSequence(text);
            foreach (var w in _watchers.ToArray()) w.OnTextChanged(now, 0, old.Length, text.Length);
            var editable = EditableText;
            foreach (var w in _watchers.ToArray()) w.AfterTextChanged(editable);
        }

        protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

        public void AddTextChangedListener(ITextWatcher watcher) { if (watcher != null) _watchers.Add(watcher); }
        public void RemoveTextChangedListener(ITextWatcher watcher) => _watchers.Remove(watcher);

        /// <summary>
        /// Every TextView returns an editable here, while Android returns null unless the buffer is
        /// editable, as in an EditText.
        /// </summary>
        public IEditable EditableText => _editable ??= new EditableImpl(this);

        private EventWatcher Events
        {
            get
            {
                if (_eventWatcher == null) { _eventWatcher = new EventWatcher { Sender = this }; _watchers.Add(_eventWatcher); }
                return _eventWatcher;
            }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged { add => Events.Changed += value; remove => Events.Changed -= value; }
        public event EventHandler<TextChangedEventArgs> BeforeTextChanged { add => Events.Before += value; remove => Events.Before -= value; }
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged { add => Events.After += value; remove => Events.After -= value; }

        private sealed class EventWatcher : Java.Lang.Object, ITextWatcher
        {
            public EventHandler<TextChangedEventArgs> Changed, Before;
            public EventHandler<AfterTextChangedEventArgs> After;
            public object Sender;
            public void BeforeTextChanged(ICharSequence s, int start, int count, int after) => Before?.Invoke(Sender, new TextChangedEventArgs(s, start, count, after));
            public void OnTextChanged(ICharSequence s, int start, int before, int count) => Changed?.Invoke(Sender, new TextChangedEventArgs(s, start, before, count));
            public void AfterTextChanged(IEditable s) => After?.Invoke(Sender, new AfterTextChangedEventArgs(s));
        }

        private sealed class EditableImpl : Java.Lang.Object, IEditable
        {
            private readonly TextView _view;
            public EditableImpl(TextView view) { _view = view; }
            public char CharAt(int index) => _view._text[index];
            public int Length() => _view._text.Length;
            public ICharSequence SubSequenceFormatted(int start, int end) => new CharSequence(_view._text.Substring(start, end - start));
            public override string ToString() => _view._text;
            public IEnumerator<char> GetEnumerator() => _view._text.GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
            public void Clear() => _view.Text = "";
            public IEditable Append(string text) { _view.Text = _view._text + text; return this; }
            public IEditable Replace(int start, int end, string text) { _view.Text = _view._text.Substring(0, start) + text + _view._text.Substring(end); return this; }
            public IEditable Insert(int where, string text) { _view.Text = _view._text.Insert(where, text); return this; }
        }

        // ---- editor action ----

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }

        public interface IOnEditorActionListener : Android.Runtime.IJavaObject
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }

        private IOnEditorActionListener _editorActionListener;
        public event EventHandler<EditorActionEventArgs> EditorAction;
        public void SetOnEditorActionListener(IOnEditorActionListener l) => _editorActionListener = l;

        /// <summary>The keyboard's action key (Done, Search...): the EditorAction event, then the listener.</summary>
        public virtual void OnEditorAction(ImeAction actionCode)
        {
            // Only the handlers run here, with a null KeyEvent. When nothing handles Next or Done,
            // Android's TextView also moves the focus or hides the keyboard.
            DispatchEditorAction(actionCode);
        }

        internal bool DispatchEditorAction(ImeAction actionCode)
        {
            if (EditorAction != null)
            {
                var args = new EditorActionEventArgs(true, actionCode, null);
                EditorAction(this, args);
                if (args.Handled) return true;
            }
            // Both the event and the listener are kept, and the listener runs only if no handler
            // set Handled. In Xamarin, both go through the one Java listener, so setting one
            // replaces the other.
            return _editorActionListener != null && _editorActionListener.OnEditorAction(this, actionCode, null);
        }

        internal bool HasEditorActionHandlers => EditorAction != null || _editorActionListener != null;

        // ---- appearance (kept, not drawn) ----

        private int _textColor = unchecked((int)0xFF000000);
        public virtual string Hint { get; set; }
        public void SetHint(int resid) => Hint = Resources.GetString(resid);
        public virtual ICharSequence HintFormatted { get => Hint == null ? null : new CharSequence(Hint); set => Hint = value?.ToString(); }
        public virtual void SetTextColor(Color color) => _textColor = color;
        /// <summary>
        /// Only the list's default color is kept, and its state colors are dropped.
        /// </summary>
        public virtual void SetTextColor(ColorStateList colors) => _textColor = colors?.DefaultColor ?? _textColor;
        public virtual Color CurrentTextColor => new Color(_textColor);
        public virtual ColorStateList TextColors => new ColorStateList(_textColor);
        /// <summary>
        /// This setter and the line, caps, ems and compound-drawable setters below store nothing
        /// here.
        /// </summary>
        public virtual void SetHintTextColor(Color color) { }
        public virtual void SetLinkTextColor(Color color) { }
        public virtual void SetLinkTextColor(ColorStateList colors) { }
        public virtual void SetHighlightColor(Color color) { }
        public virtual float TextSize { get; set; } = 14f;
        public virtual void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics);
        /// <summary>
        /// The number is stored as given, while Android reads it as sp and TextSize reports pixels.
        /// Only the unit overload converts here.
        /// </summary>
        public virtual void SetTextSize(float size) => TextSize = size;
        public virtual Typeface Typeface { get; set; }
        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;
        public virtual void SetTypeface(Typeface tf) => Typeface = tf;
        public virtual PaintFlags PaintFlags { get; set; }
        public TextPaint Paint { get; } = new TextPaint();
        public virtual IMovementMethod MovementMethod { get; set; }
        public virtual ITransformationMethod TransformationMethod
        {
            get => IsPassword ? PasswordTransformationMethod.Instance : null;
            set => IsPassword = value is PasswordTransformationMethod;
        }
        public virtual GravityFlags Gravity { get; set; }
        public virtual InputTypes InputType { get; set; } = InputTypes.ClassText;
        public virtual ImeAction ImeOptions { get; set; } = ImeAction.Unspecified;
        public virtual int MaxLines { get; set; } = int.MaxValue;
        public virtual void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public virtual void SetLines(int lines) { }
        public virtual void SetSingleLine(bool singleLine) { }
        public virtual void SetAllCaps(bool allCaps) { }
        public virtual void SetEms(int ems) { }
        public virtual void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
        public virtual void SetCompoundDrawablesWithIntrinsicBounds(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom) { }
        public virtual bool LinksClickable { get; set; } = true;
        public virtual bool Editable => false;
        public virtual string Error { get; set; }
        public void SetError(string error, Android.Graphics.Drawables.Drawable icon) => Error = error;

        /// <summary>A password field (its text is shown masked on the screen).</summary>
        internal bool IsPassword { get; set; }

        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
    }

    public class EditText : TextView
    {
        private int _selectionStart, _selectionEnd;

        public EditText(Context context) : this(context, null) { }
        public EditText(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            FocusableInTouchMode = true;
            if (ImeOptions == ImeAction.Unspecified) ImeOptions = ImeAction.Done;
        }

        public override bool Editable => true;
        public int SelectionStart => _selectionStart;
        public int SelectionEnd => _selectionEnd;

        public void SetSelection(int index)
        {
            // This throws .NET IndexOutOfRangeException where Android throws
            // IndexOutOfBoundsException. The two-argument overload checks nothing.
            if (index < 0 || index > Length()) throw new IndexOutOfRangeException("setSpan (" + index + " ... " + index + ") ends beyond length " + Length());
            _selectionStart = _selectionEnd = index;
        }

        public void SetSelection(int start, int stop) { _selectionStart = start; _selectionEnd = stop; }
        public void SelectAll() { _selectionStart = 0; _selectionEnd = Length(); }
        public override bool OnCheckIsTextEditor() => true;
    }

    public class Button : TextView
    {
        public Button(Context context) : this(context, null) { }
        public Button(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Clickable = true; }
    }

    public abstract class CompoundButton : Button
    {
        private bool _checked;
        private IOnCheckedChangeListener _listener;

        protected CompoundButton(Context context) : this(context, null) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (attrs != null && XmlAttributes.Of(attrs).Android("checked") == "true") _checked = true;
        }

        public interface IOnCheckedChangeListener : Android.Runtime.IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;

        /// <summary>Setting a new value raises CheckedChange.</summary>
        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                // The RadioGroup unchecks siblings here, before the event and listener run.
                // Android calls the user's listener before the group's.
                OnCheckedChangedInternal();
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                _listener?.OnCheckedChanged(this, value);
            }
        }

        internal virtual void OnCheckedChangedInternal() { }

        public virtual void Toggle() => Checked = !Checked;

        /// <summary>A tap: toggles, then the click listener (Android's order).</summary>
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : this(context, null) { }
        public CheckBox(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : this(context, null) { }
        public RadioButton(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        /// <summary>A radio button only checks itself; its group unchecks the others.</summary>
        public override void Toggle() { if (!Checked) Checked = true; }

        internal override void OnCheckedChangedInternal()
        {
            if (Checked && ParentGroup is RadioGroup group) group.OnChildChecked(this);
        }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : this(context, null) { }
        public ToggleButton(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ToggleButton(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public ToggleButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            var a = XmlAttributes.Of(attrs);
            TextOn = a.Text("textOn") ?? "ON";
            TextOff = a.Text("textOff") ?? "OFF";
        }

        public string TextOn { get; set; }
        public string TextOff { get; set; }
        /// <summary>
        /// Assigned text is discarded, and the label always follows Checked.
        /// </summary>
        public override string Text { get => Checked ? TextOn : TextOff; set { } }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : this(context, null) { }
        public Switch(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public Switch(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public Switch(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : this(context, null) { }
        public ImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            var src = XmlAttributes.Of(attrs).Android("src");
            if (src != null) Source = src;
        }

        /// <summary>What the image shows: "@drawable/x", a URL or file Glide loaded, "file:/x.jpg" for a bitmap.</summary>
        public string Source { get; internal set; }

        public virtual void SetImageResource(int resId) => Source = resId == 0 ? null : AppResources.TryGetName(resId, out var t, out var n) ? "@" + t + "/" + n : "resource#" + resId;
        public virtual void SetImageBitmap(Bitmap bm) { Source = bm?.ToString(); Drawable = bm == null ? null : new Android.Graphics.Drawables.BitmapDrawable(bm); }
        public virtual void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) { Drawable = drawable; Source = drawable?.ToString(); }
        public virtual void SetImageURI(Android.Net.Uri uri) => Source = uri?.ToString();
        public virtual Android.Graphics.Drawables.Drawable Drawable { get; private set; }
        /// <summary>
        /// The scale type and the color filter are ignored here.
        /// </summary>
        public virtual void SetScaleType(ScaleType scaleType) { }
        public virtual void SetColorFilter(Color color) { }
        public virtual bool AdjustViewBounds { get; set; }

        /// <summary>
        /// Only five of Android's scale types exist here. Matrix, FitStart and FitEnd are absent.
        /// </summary>
        public sealed class ScaleType : Java.Lang.Object
        {
            private ScaleType() { }
            public static ScaleType CenterCrop { get; } = new ScaleType();
            public static ScaleType CenterInside { get; } = new ScaleType();
            public static ScaleType FitCenter { get; } = new ScaleType();
            public static ScaleType FitXy { get; } = new ScaleType();
            public static ScaleType Center { get; } = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : this(context, null) { }
        public ImageButton(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Clickable = true; }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : this(context, null) { }
        public ProgressBar(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        /// <summary>
        /// The progress is not clamped to Max, as Android clamps it.
        /// </summary>
        public virtual int Progress { get; set; }
        public virtual int Max { get; set; } = 100;
        public virtual bool Indeterminate { get; set; } = true;
    }

    public enum ToastLength { Short = 0, Long = 1 }

    /// <summary>A toast: Show() puts it on the device's screen until the screen is next printed.</summary>
    public class Toast : Java.Lang.Object
    {
        private Toast(Context context, string text, ToastLength duration) { Context = context; Text = text; Duration = duration; }

        public Context Context { get; }
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }
        public View View { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text, duration);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context, context.Resources.GetString(resId), duration);
        public static Toast MakeText(Context context, ICharSequence text, ToastLength duration) => new Toast(context, text?.ToString(), duration);

        public void SetText(string text) => Text = text;
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        /// <summary>
        /// Only the text reaches the device screen. The duration, gravity and any custom View are
        /// ignored, and Cancel does nothing.
        /// </summary>
        public virtual void Show() => AndroidDevice.ShowToast(Text);
        public virtual void Cancel() { }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7, ImeNull = 0 }

    public class EditorInfo : Java.Lang.Object
    {
        public Android.Text.InputTypes InputType { get; set; }
        public ImeFlags ImeOptions { get; set; }
        public string[] ContentMimeTypes { get; set; }
    }

    [Flags]
    public enum ImeFlags { NoExtractUi = 268435456, NoFullscreen = 33554432 }

    public interface IInputConnection : Android.Runtime.IJavaObject
    {
        bool CommitText(Java.Lang.ICharSequence text, int newCursorPosition);
    }

    public class BaseInputConnection : Java.Lang.Object, IInputConnection
    {
        public BaseInputConnection(View targetView, bool fullEditor) { }
        /// <summary>
        /// This returns true without putting the text into the target view, unlike Android's
        /// BaseInputConnection, which commits it to the editable.
        /// </summary>
        public virtual bool CommitText(Java.Lang.ICharSequence text, int newCursorPosition) => true;
    }

    [Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    [Flags]
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    [Flags]
    public enum ShowSoftInputFlags { None = 0, Implicit = 1, Forced = 2 }

    /// <summary>The soft keyboard: the stand-in has none, so showing and hiding only answer.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager() { }
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, int flags) => windowToken != null;
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
        public bool ShowSoftInput(View view, int flags) => view != null;
        public bool ShowSoftInput(View view, ShowFlags flags) => view != null;
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) { }
        public bool IsActive => true;
    }
}
