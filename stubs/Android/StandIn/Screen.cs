// Android stand-in: the screen as text (the visible views of the top activity and dialogs) and finding views on it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    /// <summary>What the user sees: rendered as lines of text, and searched by id name for the device's commands.</summary>
    public static class Screen
    {
        private const int MaxText = 240;
        private const int MaxOptions = 12;

        /// <summary>The screen as text (runs on the main thread).</summary>
        public static string Render() => MainThread.Current.Invoke(RenderNow);

        private static string RenderNow()
        {
            var sb = new StringBuilder();
            var top = AndroidDevice.TopActivity;
            if (top == null || top.State < 0)
            {
                sb.AppendLine("(home screen: the app is not running)");
            }
            else
            {
                sb.AppendLine("== " + top.GetType().Name + " ==");
                RenderMenu(sb, top);
                foreach (var child in top.ContentParent.ScreenChildren) RenderView(sb, child, 0);
            }
            foreach (var dialog in AndroidDevice.Dialogs)
            {
                sb.AppendLine("== dialog" + (string.IsNullOrEmpty(dialog.TitleText) || dialog is AlertDialog ? "" : ": " + dialog.TitleText) + " ==");
                foreach (var child in dialog.Decor.ScreenChildren) RenderView(sb, child, 0);
            }
            var request = AndroidDevice.PendingRequest;
            if (request != null) sb.AppendLine("(another app waits: " + (request.Kind == "file" ? "pick a file" : "take a photo") + "; answer with: file PATH)");
            return sb.ToString();
        }

        private static void RenderMenu(StringBuilder sb, Activity activity)
        {
            var menu = activity.OptionsMenu;
            if (menu == null) return;
            foreach (var item in menu.Items.Where(i => i.IsVisible))
            {
                var name = AppResources.IdName(item.ItemId) ?? "-";
                sb.AppendLine("menu " + name + (string.IsNullOrEmpty(item.Title) ? "" : " " + Quote(item.Title)) + (item.IsEnabled ? "" : " (disabled)"));
                if (item.ActionView != null) RenderView(sb, item.ActionView, 1);
            }
        }

        private static void RenderView(StringBuilder sb, View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible) return;
            string line;
            try
            {
                line = Describe(view);
            }
            catch (System.Exception e)
            {
                line = (AppResources.IdName(view.Id) ?? "-") + " " + view.GetType().Name + " (cannot show: " + e.GetType().Name + ": " + e.Message + ")";
            }
            var childDepth = depth;
            if (line != null)
            {
                sb.Append(' ', depth * 2).AppendLine(line);
                childDepth = depth + 1;
            }
            try
            {
                RenderChildren(sb, view, childDepth);
            }
            catch (System.Exception e)
            {
                sb.Append(' ', childDepth * 2).AppendLine("(cannot show: " + e.GetType().Name + ": " + e.Message + ")");
            }
        }

        private static void RenderChildren(StringBuilder sb, View view, int childDepth)
        {
            switch (view)
            {
                case RecyclerView rv:
                    var holders = rv.Holders;
                    for (var i = 0; i < holders.Count; i++)
                    {
                        sb.Append(' ', childDepth * 2).AppendLine("[" + i + "]");
                        RenderView(sb, holders[i].ItemView, childDepth + 1);
                    }
                    return;
                case ListView list:
                    for (var i = 0; i < list.ChildCount; i++)
                    {
                        sb.Append(' ', childDepth * 2).AppendLine("[" + i + "]");
                        RenderView(sb, list.GetChildAt(i), childDepth + 1);
                    }
                    return;
                case AbsSpinner _:
                case Android.Webkit.WebView _:
                    return;
                case AutoCompleteTextView auto:
                    var index = 0;
                    foreach (var suggestion in auto.SuggestionViews())
                    {
                        sb.Append(' ', childDepth * 2).AppendLine("[" + index++ + "] " + Quote(TextOf(suggestion)));
                        if (index >= MaxOptions) break;
                    }
                    return;
                case ViewGroup group:
                    foreach (var child in group.ScreenChildren.ToList()) RenderView(sb, child, childDepth);
                    return;
            }
        }

        private static string Describe(View view)
        {
            var name = AppResources.IdName(view.Id);
            var parts = new List<string>();
            var special = false;
            switch (view)
            {
                case TextView text:
                    var value = text.TextFormatted?.ToString() ?? "";
                    // A password field is shown as one asterisk per character, whereas Android's
                    // password transformation shows dots in its place.
                    if (text.IsPassword && value.Length > 0) value = new string('*', value.Length);
                    if (view is CompoundButton compound) parts.Add(compound.Checked ? "[x]" : "[ ]");
                    if (value.Length > 0) parts.Add(Quote(value));
                    else if (!string.IsNullOrEmpty(text.Hint)) parts.Add("hint=" + Quote(text.Hint));
                    else if (text.Editable) parts.Add("\"\"");
                    if (!string.IsNullOrEmpty(text.Error)) parts.Add("error=" + Quote(text.Error));
                    if (text.Selected) parts.Add("(selected)");
                    var links = text.Spans.Where(s => s.What is Android.Text.Style.ClickableSpan).ToList();
                    if (links.Count > 0 && value.Length > 0)
                        parts.Add("links: " + string.Join(" | ", links.Select((l, i) => i + ":" + Quote(SafeSub(value, l.Start, l.End)))));
                    special = view is CompoundButton || (text.Editable && name != null);
                    break;
                case ImageView image:
                    if (image.Source != null) parts.Add("src=" + image.Source);
                    break;
                case AbsSpinner spinner:
                    special = true;
                    var count = spinner.Count;
                    parts.Add(spinner.SelectedView != null ? Quote(TextOf(spinner.SelectedView)) : "(nothing selected)");
                    parts.Add("(" + count + " options, selected " + spinner.SelectedItemPosition + ")");
                    var options = spinner.DropDownViews().Take(MaxOptions).Select((v, i) => i + ":" + TextOf(v)).ToList();
                    if (options.Count > 0) parts.Add("options: " + string.Join(" | ", options) + (count > MaxOptions ? " | ..." : ""));
                    break;
                case RecyclerView rv:
                    special = true;
                    parts.Add("(" + rv.Holders.Count + " items)");
                    break;
                case ListView list:
                    special = true;
                    parts.Add("(" + list.ChildCount + " items)");
                    break;
                case ViewPager pager:
                    special = pager.Adapter != null;
                    if (pager.Adapter != null) parts.Add("(page " + pager.CurrentItem + " of " + pager.Adapter.Count + ")");
                    break;
                case Android.Support.Design.Widget.TabLayout tabs:
                    special = tabs.TabCount > 0;
                    if (tabs.TabCount > 0) parts.Add("tabs: " + string.Join(" | ", tabs.Tabs.Select(t => t.Position + ":" + (t.Text ?? "") + (t.IsSelected ? "*" : ""))));
                    break;
                case Android.Webkit.WebView web:
                    special = true;
                    parts.Add("url=" + (web.Url ?? "(none)"));
                    if (web.Progress < 100 && web.Url != null) parts.Add("(loading)");
                    if (!string.IsNullOrEmpty(web.Title)) parts.Add("title=" + Quote(web.Title));
                    if (web.Error != null) parts.Add("error=" + Quote(web.Error));
                    if (!string.IsNullOrEmpty(web.PageText)) parts.Add("text=" + Quote(web.PageText));
                    break;
                case Android.Gms.Maps.MapView map:
                    special = true;
                    var markers = map.Map.Markers;
                    parts.Add("(" + markers.Count + " markers)");
                    if (markers.Count > 0) parts.Add("markers: " + string.Join(" | ", markers.Select((m, i) => i + ":" + (m.Title ?? "") + " " + m.Position + (m.IsInfoWindowShown ? " [" + (m.Snippet ?? m.Title) + "]" : ""))));
                    if (map.Map.LastCamera != null) parts.Add("camera=" + map.Map.LastCamera);
                    break;
                case ProgressBar progress:
                    special = true;
                    parts.Add(progress.Indeterminate ? "(busy)" : "(" + progress.Progress + "/" + progress.Max + ")");
                    break;
                case DatePicker picker:
                    special = true;
                    parts.Add(picker.DateTime.ToString("yyyy-MM-dd"));
                    break;
                case AndroidSwipeLayout.SwipeLayout swipe:
                    special = true;
                    parts.Add(swipe.IsOpenNow ? "(open)" : "(closed)");
                    break;
                case Toolbar toolbar:
                    if (!string.IsNullOrEmpty(toolbar.Title) && toolbar.ShowTitle) parts.Add(Quote(toolbar.Title));
                    break;
            }
            // A colour resource the app's code gave the view (a read notification's shade) is part of what the user sees.
            if (view.Background?.Source?.StartsWith("@color/", StringComparison.Ordinal) == true) { parts.Add("bg=" + view.Background.Source); special = true; }
            if (!string.IsNullOrEmpty(view.ContentDescription)) parts.Add("desc=" + Quote(view.ContentDescription));
            if (!view.Enabled) parts.Add("(disabled)");
            if (name == null && parts.Count == 0) return null;
            if (name == null && !special && !(view is TextView) && !(view is ImageView)) return null;
            if (name == null && view is ImageView img && img.Source == null) return null;
            return (name ?? "-") + " " + view.GetType().Name + (parts.Count > 0 ? " " + string.Join(" ", parts) : "");
        }

        private static string SafeSub(string s, int start, int end)
        {
            start = Math.Max(0, Math.Min(start, s.Length));
            end = Math.Max(start, Math.Min(end, s.Length));
            return s.Substring(start, end - start);
        }

        internal static string Quote(string text)
        {
            text = (text ?? "").Replace("\r", "").Replace("\n", "\\n");
            if (text.Length > MaxText) text = text.Substring(0, MaxText) + "…";
            return "\"" + text + "\"";
        }

        /// <summary>All the texts shown in a view, joined (for list rows and spinner entries).</summary>
        internal static string TextOf(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible) return "";
            if (view is TextView t) return t.Text;
            if (view is ViewGroup g) return string.Join(" ", g.ScreenChildren.Select(TextOf).Where(s => s.Length > 0));
            return "";
        }

        /// <summary>A view and its descendants, depth first.</summary>
        internal static IEnumerable<View> Descendants(View view)
        {
            yield return view;
            if (view is ViewGroup g)
                foreach (var c in g.Children.ToList())
                    foreach (var d in Descendants(c)) yield return d;
        }

        // ---- finding views on the screen ----

        internal sealed class Match
        {
            public View View;
            public int Item = -1;
        }

        /// <summary>The roots the user can touch: the top dialog, else the top activity's content and its menu's action views.</summary>
        internal static List<View> TouchableRoots()
        {
            var dialog = AndroidDevice.Dialogs.LastOrDefault();
            if (dialog != null) return new List<View> { dialog.Decor };
            var top = AndroidDevice.TopActivity;
            if (top == null || top.State < 0) return new List<View>();
            var roots = new List<View> { top.ContentParent };
            if (top.OptionsMenu != null) roots.AddRange(top.OptionsMenu.Items.Where(i => i.IsVisible && i.ActionView != null).Select(i => i.ActionView));
            return roots;
        }

        private static void Visible(View view, int item, List<Match> into)
        {
            if (view.Visibility != ViewStates.Visible) return;
            into.Add(new Match { View = view, Item = item });
            switch (view)
            {
                case RecyclerView rv:
                    for (var i = 0; i < rv.Holders.Count; i++) Visible(rv.Holders[i].ItemView, i, into);
                    return;
                case ListView list:
                    for (var i = 0; i < list.ChildCount; i++) Visible(list.GetChildAt(i), i, into);
                    return;
                case AbsSpinner _:
                    return;
                case FrameLayout f: // its children lie on top of one another, the last on top: the topmost first
                    foreach (var c in f.ScreenChildren.Reverse().ToList()) Visible(c, item, into);
                    return;
                case ViewGroup g:
                    foreach (var c in g.ScreenChildren.ToList()) Visible(c, item, into);
                    return;
            }
        }

        /// <summary>
        /// Finds a visible view by id name (or, failing that, by its text), the topmost first (a screen added over another
        /// covers it). With <paramref name="item"/>, a view inside list item ITEM is preferred. Returns null with a reason when there is none.
        /// </summary>
        internal static View Find(string name, int? item, out string error)
        {
            error = null;
            var all = new List<Match>();
            foreach (var root in TouchableRoots()) Visible(root, -1, all);
            var byId = all.Where(m => AppResources.IdName(m.View.Id) == name).ToList();
            if (byId.Count == 0) byId = all.Where(m => string.Equals(AppResources.IdName(m.View.Id), name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (byId.Count == 0) byId = all.Where(m => m.View is TextView t && (string.Equals(t.Text, name, StringComparison.OrdinalIgnoreCase) || string.Equals(t.Hint, name, StringComparison.OrdinalIgnoreCase))).ToList();
            if (byId.Count == 0) byId = all.Where(m => string.Equals(m.View.GetType().Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (byId.Count == 0)
            {
                var covered = AndroidDevice.Dialogs.Count > 0 ? " (a dialog is on top)" : "";
                error = "no visible view '" + name + "' on the screen" + covered;
                return null;
            }
            if (item.HasValue)
            {
                // A spinner inside list items is ID#N (the spinner of item N), not a list whose item N is meant.
                var list = byId.FirstOrDefault(m => IsList(m.View) && !(m.View is AbsSpinner && m.Item >= 0));
                if (list != null) return list.View;
                var inItem = byId.FirstOrDefault(m => m.Item == item.Value);
                if (inItem != null) return inItem.View;
                var withLinks = byId.FirstOrDefault(m => m.View is TextView t && t.Spans.Any(s => s.What is Android.Text.Style.ClickableSpan));
                if (withLinks != null) return withLinks.View;
                error = "no visible view '" + name + "' in item " + item.Value;
                return null;
            }
            return byId[0].View;
        }

        internal static bool IsList(View view) => view is RecyclerView || view is ListView || view is AbsSpinner || view is AutoCompleteTextView
            || view is Android.Support.Design.Widget.TabLayout || view is Android.Gms.Maps.MapView || view is RadioGroup || view is ViewPager;
    }
}
