// Android stand-in: Dialog, AlertDialog (with Builder) and DatePickerDialog: Show() puts them on top of the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.StandIn;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private bool _created;
        private IDialogInterfaceOnDismissListener _dismissListener;
        private IDialogInterfaceOnCancelListener _cancelListener;

        public Dialog(Context context) : this(context, 0) { }

        public Dialog(Context context, int themeResId)
        {
            Context = context;
            OwnerActivity = context as Activity;
            // The theme resource is ignored here; on Android the dialog's context is themed with
            // it.
            Decor = new FrameLayout(context) { Id = Android.Resource.Id.Content };
            Decor.AttachedTo = this;
            Window.DecorView = Decor;
        }

        protected Dialog(Context context, bool cancelable, EventHandler cancelHandler) : this(context, 0)
        {
            Cancelable = cancelable;
            if (cancelHandler != null) CancelEvent += cancelHandler;
        }

        public Context Context { get; }
        public Activity OwnerActivity { get; set; }
        public Window Window { get; } = new Window();
        public bool IsShowing { get; private set; }
        internal FrameLayout Decor { get; }
        internal bool Cancelable { get; private set; } = true;
        internal string TitleText { get; private set; }
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;

        public virtual void SetContentView(int layoutResID)
        {
            Decor.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, Decor, true);
        }

        public virtual void SetContentView(View view)
        {
            Decor.RemoveAllViews();
            // Detaches the view from its old parent first; on Android, adding a view that still
            // has a parent throws instead.
            if (view.ParentGroup != null) ((ViewGroup)view.ParentGroup).RemoveView(view);
            Decor.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
        }

        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            Decor.RemoveAllViews();
            Decor.AddView(view, @params);
        }

        public View FindViewById(int id) => Decor.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Decor.FindViewById<T>(id);
        public View CurrentFocus => FocusTracker.Focused != null && FocusTracker.Focused.RootView == Decor ? FocusTracker.Focused : null;

        public virtual void SetTitle(string title) => TitleText = title;
        public virtual void SetTitle(int titleId) => TitleText = Context.GetString(titleId);
        public virtual void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// Ignored here; on Android it makes a touch outside the window cancel the dialog.
        /// </summary>
        public virtual void SetCanceledOnTouchOutside(bool cancel) { }
        /// <summary>
        /// Both overloads return true without enabling any feature; on Android they throw once
        /// content has been added.
        /// </summary>
        public bool RequestWindowFeature(int featureId) => true;
        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _dismissListener = listener;
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => _cancelListener = listener;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }

        /// <summary>Shows the dialog on top of the screen (OnCreate the first time, then OnStart).</summary>
        public virtual void Show()
        {
            if (IsShowing) return;
            if (!_created) { _created = true; OnCreate(null); }
            OnStart();
            IsShowing = true;
            AndroidDevice.DialogShown(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Hide()
        {
            if (!IsShowing) return;
            IsShowing = false;
            AndroidDevice.DialogHidden(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            AndroidDevice.DialogHidden(this);
            OnStop();
            DismissEvent?.Invoke(this, EventArgs.Empty);
            _dismissListener?.OnDismiss(this);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            _cancelListener?.OnCancel(this);
            Dismiss();
        }

        /// <summary>Back pressed while the dialog shows: cancels it when cancelable.</summary>
        public virtual void OnBackPressed()
        {
            if (Cancelable) Cancel();
        }
    }

    public class AlertDialog : Dialog
    {
        private readonly LinearLayout _root;
        private readonly TextView _title;
        private readonly TextView _message;
        private readonly FrameLayout _custom;
        private readonly ListView _list;
        private readonly LinearLayout _buttons;
        private readonly Dictionary<int, (Button Button, EventHandler<DialogClickEventArgs> Handler)> _buttonMap = new Dictionary<int, (Button, EventHandler<DialogClickEventArgs>)>();
        private EventHandler<DialogClickEventArgs> _itemHandler;

        protected AlertDialog(Context context) : this(context, 0) { }

        protected AlertDialog(Context context, int themeResId) : base(context, themeResId)
        {
            _root = new LinearLayout(context) { Orientation = Orientation.Vertical };
            _title = new TextView(context) { Id = Android.Resource.Id.Title, Visibility = ViewStates.Gone };
            _message = new TextView(context) { Id = Android.Resource.Id.Message, Visibility = ViewStates.Gone };
            _custom = new FrameLayout(context) { Visibility = ViewStates.Gone };
            _list = new ListView(context) { Id = Android.Resource.Id.List, Visibility = ViewStates.Gone };
            _buttons = new LinearLayout(context);
            _root.AddView(_title);
            _root.AddView(_message);
            _root.AddView(_custom);
            _root.AddView(_list);
            _root.AddView(_buttons);
            base.SetContentView(_root);
            _list.ItemClick += (s, e) =>
            {
                _itemHandler?.Invoke(this, new DialogClickEventArgs(e.Position));
                Dismiss();
            };
        }

        public override void SetTitle(string title)
        {
            base.SetTitle(title);
            _title.Text = title ?? "";
            _title.Visibility = string.IsNullOrEmpty(title) ? ViewStates.Gone : ViewStates.Visible;
        }

        public void SetMessage(string message)
        {
            _message.Text = message ?? "";
            _message.Visibility = string.IsNullOrEmpty(message) ? ViewStates.Gone : ViewStates.Visible;
        }

        public void SetMessage(Java.Lang.ICharSequence message)
        {
            _message.TextFormatted = message;
            _message.Visibility = message == null ? ViewStates.Gone : ViewStates.Visible;
        }

        public void SetView(View view)
        {
            _custom.RemoveAllViews();
            if (view != null) _custom.AddView(view);
            _custom.Visibility = view == null ? ViewStates.Gone : ViewStates.Visible;
        }

        public override void SetContentView(View view) => SetView(view);

        public override void SetContentView(int layoutResID) => SetView(LayoutInflater.From(Context).Inflate(layoutResID, null, false));

        public ListView ListView => _list;

        internal void SetItems(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler)
        {
            _list.Adapter = adapter;
            _itemHandler = handler;
            _list.Visibility = ViewStates.Visible;
        }

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var id = whichButton == DialogButtonType.Positive ? Android.Resource.Id.Button1 : whichButton == DialogButtonType.Negative ? Android.Resource.Id.Button2 : Android.Resource.Id.Button3;
            if (!_buttonMap.TryGetValue(whichButton, out var entry))
            {
                var button = new Button(Context) { Id = id };
                button.Click += (s, e) =>
                {
                    _buttonMap[whichButton].Handler?.Invoke(this, new DialogClickEventArgs(whichButton));
                    Dismiss();
                };
                var index = _buttons.Children.Count(b => b.Id < id);
                _buttons.AddView(button, index);
                entry = (button, handler);
            }
            entry.Button.Text = text ?? "";
            _buttonMap[whichButton] = (entry.Button, handler);
        }

        public Button GetButton(int whichButton) => _buttonMap.TryGetValue(whichButton, out var entry) ? entry.Button : null;

        public class Builder : Java.Lang.Object
        {
            private readonly Context _context;
            private readonly int _theme;
            private string _title;
            private Java.Lang.ICharSequence _message;
            private View _view;
            private int _viewLayout;
            private IListAdapter _adapter;
            private EventHandler<DialogClickEventArgs> _itemHandler;
            private readonly List<(int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> _buttons = new List<(int, string, EventHandler<DialogClickEventArgs>)>();
            private bool _cancelable = true;
            private EventHandler _dismiss;
            private IDialogInterfaceOnCancelListener _cancelListener;
            private IDialogInterfaceOnDismissListener _dismissListener;

            public Builder(Context context) : this(context, 0) { }
            public Builder(Context context, int themeResId) { _context = context; _theme = themeResId; }

            public Context Context => _context;

            public virtual Builder SetTitle(string title) { _title = title; return this; }
            public virtual Builder SetTitle(int titleId) { _title = _context.GetString(titleId); return this; }
            public virtual Builder SetTitle(Java.Lang.ICharSequence title) { _title = title?.ToString(); return this; }
            public virtual Builder SetMessage(string message) { _message = message == null ? null : new Java.Lang.CharSequence(message); return this; }
            public virtual Builder SetMessage(int messageId) => SetMessage(_context.GetString(messageId));
            public virtual Builder SetMessage(Java.Lang.ICharSequence message) { _message = message; return this; }
            /// <summary>
            /// The icon is dropped; on Android the builder shows it beside the title.
            /// </summary>
            public virtual Builder SetIcon(int iconId) => this;
            public virtual Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }
            public virtual Builder SetView(View view) { _view = view; return this; }
            public virtual Builder SetView(int layoutResId) { _viewLayout = layoutResId; return this; }
            public virtual Builder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler) { _adapter = adapter; _itemHandler = handler; return this; }

            public virtual Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                _adapter = new ArrayAdapter<string>(_context, Android.Resource.Layout.SelectDialogItem, items);
                _itemHandler = handler;
                return this;
            }

            public virtual Builder SetItems(int itemsId, EventHandler<DialogClickEventArgs> handler) => SetItems(_context.Resources.GetStringArray(itemsId), handler);

            public virtual Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons.Add((DialogButtonType.Positive, text, handler)); return this; }
            public virtual Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(_context.GetString(textId), handler);
            public virtual Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons.Add((DialogButtonType.Negative, text, handler)); return this; }
            public virtual Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(_context.GetString(textId), handler);
            public virtual Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons.Add((DialogButtonType.Neutral, text, handler)); return this; }
            public virtual Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(_context.GetString(textId), handler);
            public virtual Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { _dismissListener = listener; return this; }
            public virtual Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { _cancelListener = listener; return this; }

            public virtual AlertDialog Create()
            {
                var dialog = new AlertDialog(_context, _theme);
                if (_title != null) dialog.SetTitle(_title);
                if (_message != null) dialog.SetMessage(_message);
                if (_view != null) dialog.SetView(_view);
                else if (_viewLayout != 0) dialog.SetView(LayoutInflater.From(_context).Inflate(_viewLayout, null, false));
                if (_adapter != null) dialog.SetItems(_adapter, _itemHandler);
                foreach (var b in _buttons) dialog.SetButton(b.Which, b.Text, b.Handler);
                dialog.SetCancelable(_cancelable);
                if (_dismiss != null) dialog.DismissEvent += _dismiss;
                if (_cancelListener != null) dialog.SetOnCancelListener(_cancelListener);
                if (_dismissListener != null) dialog.SetOnDismissListener(_dismissListener);
                return dialog;
            }

            public virtual AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>A date picker dialog: the screen shows its date; `type` sets it; OK (button1) reports it.</summary>
    public class DatePickerDialog : AlertDialog
    {
        private readonly DatePicker _picker;
        private readonly EventHandler<DateSetEventArgs> _callBack;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : this(context, 0, callBack, year, monthOfYear, dayOfMonth) { }

        public DatePickerDialog(Context context, int theme, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context, theme)
        {
            _callBack = callBack;
            _picker = new DatePicker(context);
            _picker.UpdateDate(year, monthOfYear, dayOfMonth);
            SetView(_picker);
            SetButton(DialogButtonType.Positive, AppResources.GetString(Android.Resource.String.Ok), (s, e) =>
                _callBack?.Invoke(this, new DateSetEventArgs(_picker, _picker.Year, _picker.Month, _picker.DayOfMonth)));
            SetButton(DialogButtonType.Negative, AppResources.GetString(Android.Resource.String.Cancel), null);
        }

        public DatePicker DatePicker => _picker;
        public void UpdateDate(int year, int monthOfYear, int dayOfMonth) => _picker.UpdateDate(year, monthOfYear, dayOfMonth);

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DatePicker view, int year, int monthOfYear, int dayOfMonth)
            {
                View = view; Year = year; MonthOfYear = monthOfYear; DayOfMonth = dayOfMonth;
            }

            public DatePicker View { get; }
            public int Year { get; }
            public int MonthOfYear { get; }
            public int DayOfMonth { get; }
            public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
        }
    }
}

namespace Android.Widget
{
    /// <summary>A date picker (month 0-based as in Android). The device sets it with a yyyy-MM-dd date.</summary>
    public class DatePicker : FrameLayout
    {
        private DateTime _date = DateTime.Today;

        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }

        public int Year => _date.Year;
        public int Month => _date.Month - 1;
        public int DayOfMonth => _date.Day;
        public DateTime DateTime { get => _date; set => _date = value.Date; }
        /// <summary>
        /// MinDate and MaxDate are only stored: neither UpdateDate nor the DateTime setter keeps
        /// the date within them, while Android's picker does.
        /// </summary>
        public long MinDate { get; set; }
        public long MaxDate { get; set; }

        public void UpdateDate(int year, int month, int dayOfMonth) => _date = new DateTime(year, month + 1, Math.Min(dayOfMonth, DateTime.DaysInMonth(year, month + 1)));
        /// <summary>
        /// The listener is ignored, so date changes are not reported; on Android Init registers it
        /// for them.
        /// </summary>
        public void Init(int year, int monthOfYear, int dayOfMonth, Java.Lang.Object onDateChangedListener) => UpdateDate(year, monthOfYear, dayOfMonth);
    }
}
