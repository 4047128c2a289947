// Android stand-in: the user's finger and keyboard: tap, type, enter, select, menu, back, swipe (each on the main thread).
using System;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Android.StandIn
{
    /// <summary>
    /// What the user does to the screen. Each method runs on the main thread and returns null when done,
    /// or a short reason why nothing happened (no such view, disabled...).
    /// </summary>
    public static class Touch
    {
        /// <summary>Taps the view NAME (an id name or a shown text); ITEM picks a list item, spinner option, tab, marker or text link.</summary>
        public static string Tap(string name, int? item = null) => MainThread.Current.Invoke(() =>
        {
            var view = Find(name, item, out var error);
            if (view == null) return error;
            if (item.HasValue && Screen.IsList(view)) return TapItem(view, item.Value);
            // Span links fire here whatever the text view's movement method. On Android, a
            // ClickableSpan reacts to taps only when the TextView has a movement method such as
            // LinkMovementMethod.
            if (view is TextView text && text.Spans.Any(s => s.What is ClickableSpan) && (item.HasValue || !Clickable(view)))
            {
                var links = text.Spans.Where(s => s.What is ClickableSpan).ToList();
                var index = item ?? 0;
                if (index < 0 || index >= links.Count) return "no link " + index + " in '" + name + "'";
                ((ClickableSpan)links[index].What).OnClick(text);
                return null;
            }
            return TapView(view);
        });

        /// <summary>Touches the view NAME at its point (X, Y), in pixels from its top left corner (a chart picks what is drawn there).</summary>
        public static string TapAt(string name, int x, int y) => MainThread.Current.Invoke(() =>
        {
            var view = Find(name, null, out var error);
            if (view == null) return error;
            if (!view.Enabled) return "'" + name + "' is disabled";
            return view.DispatchTap(x, y) ? null : "nothing happens on '" + name + "' (nothing clickable there)";
        });

        private static View Find(string name, int? item, out string error) => Screen.Find(name, item, out error);

        private static bool Clickable(View v) => v.HasOnClickListeners || v is CompoundButton || HasTouchOverride(v);

        private static bool HasTouchOverride(View v)
        {
            var m = v.GetType().GetMethod("OnTouchEvent", new[] { typeof(MotionEvent) });
            return m != null && m.DeclaringType.Assembly != typeof(View).Assembly;
        }

        /// <summary>A tap lands on the view, or on the nearest clickable view around it (as a touch does on Android).</summary>
        private static string TapView(View view)
        {
            if (view is EditText edit && edit.Enabled) edit.RequestFocus();
            for (var v = view; v != null; v = v.ParentGroup)
            {
                if (v.ParentGroup is ListView list)
                {
                    var position = list.IndexOfChild(v);
                    list.PerformItemClick(v, position, list.Adapter?.GetItemId(position) ?? position);
                    return null;
                }
                if (v is RecyclerView || v is AbsSpinner) break;
                if (!Clickable(v)) continue;
                if (!v.Enabled) return "'" + Name(v) + "' is disabled";
                v.DispatchTap();
                return null;
            }
            if (view is AbsSpinner) return "a spinner opens its options: use select " + Name(view) + " N";
            if (view is EditText) return null;
            return "nothing happens on '" + Name(view) + "' (nothing clickable there)";
        }

        private static string TapItem(View view, int item)
        {
            switch (view)
            {
                case RecyclerView rv:
                    if (item < 0 || item >= rv.Holders.Count) return "no item " + item + " in '" + Name(view) + "' (" + rv.Holders.Count + " items)";
                    var itemView = rv.Holders[item].ItemView;
                    if (Clickable(itemView)) return TapView(itemView);
                    var inner = Screen.Descendants(itemView).FirstOrDefault(v => v.IsShown && Clickable(v));
                    return inner != null ? TapView(inner) : "nothing clickable in item " + item + " of '" + Name(view) + "'";
                case ListView list:
                    if (item < 0 || item >= list.ChildCount) return "no item " + item + " in '" + Name(view) + "'";
                    list.PerformItemClick(list.GetChildAt(item), item, list.Adapter?.GetItemId(item) ?? item);
                    return null;
                case AbsSpinner spinner:
                    return Select(spinner, item);
                case AutoCompleteTextView auto:
                    if (!auto.IsPopupShowing || auto.Adapter == null || item < 0 || item >= auto.Adapter.Count) return "no suggestion " + item + " under '" + Name(view) + "'";
                    auto.PickSuggestion(item);
                    return null;
                case Android.Support.Design.Widget.TabLayout tabs:
                    var tab = tabs.GetTabAt(item);
                    if (tab == null) return "no tab " + item + " in '" + Name(view) + "'";
                    tab.Select();
                    return null;
                case Android.Gms.Maps.MapView map:
                    var markers = map.Map.Markers;
                    if (item < 0 || item >= markers.Count) return "no marker " + item + " on '" + Name(view) + "'";
                    map.Map.TapMarker(markers[item]);
                    return null;
                default:
                    return Select(view, item);
            }
        }

        /// <summary>Types TEXT into an editable field (focus first; the text replaces what was there). A date picker takes yyyy-MM-dd.</summary>
        public static string Type(string name, string text, int? item = null) => MainThread.Current.Invoke(() =>
        {
            var view = Screen.Find(name, item, out var error);
            if (view == null) return error;
            if (!view.Enabled) return "'" + name + "' is disabled";
            if (view is DatePicker picker)
            {
                if (!DateTime.TryParseExact(text.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)) return "a date is typed as yyyy-MM-dd";
                picker.DateTime = date;
                return null;
            }
            if (!(view is TextView field) || !field.Editable) return "'" + name + "' is not a text field";
            field.RequestFocus();
            // The whole text is set in one assignment and the caret is put at its end. On Android,
            // a keyboard delivers text key by key through the input method.
            field.Text = text;
            if (field is EditText edit) edit.SetSelection(edit.Length());
            return null;
        });

        /// <summary>Presses the keyboard's action key in a field: EditorAction (its IME action), else the Enter key.</summary>
        public static string Enter(string name, int? item = null) => MainThread.Current.Invoke(() =>
        {
            var view = Screen.Find(name, item, out var error);
            if (view == null) return error;
            if (!(view is TextView field)) return "'" + name + "' is not a text field";
            field.RequestFocus();
            var action = field.ImeOptions == ImeAction.Unspecified ? ImeAction.Done : field.ImeOptions;
            if (field.DispatchEditorAction(action)) return null;
            var handled = field.DispatchKey(Keycode.Enter, new KeyEvent(KeyEventActions.Down, Keycode.Enter));
            field.DispatchKey(Keycode.Enter, new KeyEvent(KeyEventActions.Up, Keycode.Enter));
            return handled || field.HasEditorActionHandlers || field.HasKeyHandlers ? null : "nothing happens on Enter in '" + name + "'";
        });

        /// <summary>Selects option N of a spinner (or tab N, page N, radio button N).</summary>
        public static string Select(string name, int position, int? item = null) => MainThread.Current.Invoke(() =>
        {
            var view = Screen.Find(name, item, out var error);
            return view == null ? error : Select(view, position);
        });

        private static string Select(View view, int position)
        {
            switch (view)
            {
                case AbsSpinner spinner:
                    if (position < 0 || position >= spinner.Count) return "no option " + position + " in '" + Name(view) + "' (" + spinner.Count + " options)";
                    if (!spinner.Enabled) return "'" + Name(view) + "' is disabled";
                    spinner.SetSelection(position);
                    return null;
                case Android.Support.Design.Widget.TabLayout tabs:
                    var tab = tabs.GetTabAt(position);
                    if (tab == null) return "no tab " + position;
                    tab.Select();
                    return null;
                case ViewPager pager:
                    if (pager.Adapter == null || position < 0 || position >= pager.Adapter.Count) return "no page " + position;
                    pager.SetCurrentItem(position, true);
                    return null;
                case RadioGroup group:
                    var buttons = Screen.Descendants(group).OfType<RadioButton>().Where(b => b.IsShown).ToList();
                    if (position < 0 || position >= buttons.Count) return "no radio button " + position;
                    return TapView(buttons[position]);
                default:
                    return "'" + Name(view) + "' has nothing to select";
            }
        }

        /// <summary>Chooses a menu item of the top activity (by id name or title); "home" is the toolbar's up button.</summary>
        public static string Menu(string name) => MainThread.Current.Invoke(() =>
        {
            var activity = AndroidDevice.TopActivity;
            if (activity == null) return "the app is not running";
            if (AndroidDevice.Dialogs.Count > 0) return "a dialog is on top";
            if (name == "home")
            {
                var home = new OptionsMenu(activity).Add(0, Android.Resource.Id.Home, 0, "home");
                return activity.DispatchOptionsItemSelected(home) ? null : "nothing handles the home button";
            }
            var items = activity.OptionsMenu?.Items.Where(i => i.IsVisible).ToList();
            var menuItem = items?.FirstOrDefault(i => AppResources.IdName(i.ItemId) == name)
                ?? items?.FirstOrDefault(i => string.Equals(i.Title, name, StringComparison.OrdinalIgnoreCase));
            if (menuItem == null) return "no menu item '" + name + "'";
            if (!menuItem.IsEnabled) return "menu item '" + name + "' is disabled";
            if (menuItem.ActionView != null)
            {
                var target = Clickable(menuItem.ActionView) ? menuItem.ActionView : Screen.Descendants(menuItem.ActionView).FirstOrDefault(v => v.IsShown && Clickable(v));
                if (target != null) return TapView(target);
            }
            activity.DispatchOptionsItemSelected(menuItem);
            return null;
        });

        /// <summary>The back button: the top dialog first, else the top activity's OnBackPressed.</summary>
        public static string Back() => MainThread.Current.Invoke(() =>
        {
            var dialog = AndroidDevice.Dialogs.LastOrDefault();
            if (dialog != null) { dialog.OnBackPressed(); return null; }
            var activity = AndroidDevice.TopActivity;
            if (activity == null) return "the app is not running";
            activity.OnBackPressed();
            return null;
        });

        /// <summary>Swipes a swipe layout open (or closed when open); ITEM picks the row of a list.</summary>
        public static string Swipe(string name, int? item = null) => MainThread.Current.Invoke(() =>
        {
            var view = Screen.Find(name, item, out var error);
            if (view == null) return error;
            if (item.HasValue && view is RecyclerView rv)
            {
                if (item.Value < 0 || item.Value >= rv.Holders.Count) return "no item " + item.Value + " in '" + name + "' (" + rv.Holders.Count + " items)";
                view = rv.Holders[item.Value].ItemView;
            }
            var swipe = view as AndroidSwipeLayout.SwipeLayout ?? Screen.Descendants(view).OfType<AndroidSwipeLayout.SwipeLayout>().FirstOrDefault();
            if (swipe == null) return "'" + name + "' does not swipe";
            swipe.Toggle();
            return null;
        });

        /// <summary>Answers the pending file or camera request with a file (null or "cancel" cancels it).</summary>
        public static string File(string path) => MainThread.Current.Invoke(() =>
        {
            if (AndroidDevice.PendingRequest == null) return "no app waits for a file";
            AndroidDevice.AnswerPendingRequest(path == null || path == "cancel" ? null : path);
            return null;
        });

        private static string Name(View v) => AppResources.IdName(v.Id) ?? v.GetType().Name;
    }
}
