// Android stand-in: Android.Text (text watchers, spans, Html), Android.Text.Method and Android.Text.Style.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Java.Lang;

namespace Android.Text
{
    public interface ITextWatcher : Android.Runtime.IJavaObject
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public interface ISpanned : ICharSequence { }
    public interface ISpannable : ISpanned { }

    public interface IEditable : ICharSequence
    {
        void Clear();
        IEditable Append(string text);
        IEditable Replace(int start, int end, string text);
        IEditable Insert(int where, string text);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    [Flags]
    public enum SpanTypes
    {
        ExclusiveExclusive = 33, ExclusiveInclusive = 34, InclusiveExclusive = 17, InclusiveInclusive = 18
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
        TextVariationEmailAddress = 32, TextVariationPassword = 128, TextVariationVisiblePassword = 144,
        TextVariationPersonName = 96, TextVariationPostalAddress = 112, NumberVariationPassword = 16,
        NumberFlagDecimal = 8192, NumberFlagSigned = 4096, TextFlagCapSentences = 16384, TextFlagCapWords = 8192,
        TextFlagMultiLine = 131072, TextFlagNoSuggestions = 524288
    }

    public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }

    internal sealed class SpanRecord
    {
        public object What;
        public int Start;
        public int End;
        public SpanTypes Flags;
    }

    /// <summary>Text with spans (the stand-in keeps them; ClickableSpans can be tapped).</summary>
    public class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string _text;
        internal readonly List<SpanRecord> Spans = new List<SpanRecord>();

        public SpannableString(string source) { _text = source ?? ""; }
        public SpannableString(ICharSequence source)
        {
            _text = source?.ToString() ?? "";
            if (source is SpannableString s) Spans.AddRange(s.Spans);
        }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > _text.Length || start > end) throw new IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + _text.Length);
            Spans.Add(new SpanRecord { What = what, Start = start, End = end, Flags = flags });
        }

        public void RemoveSpan(Java.Lang.Object what) => Spans.RemoveAll(s => s.What == what);
        public int GetSpanStart(Java.Lang.Object what) => Spans.FirstOrDefault(s => s.What == what)?.Start ?? -1;
        public int GetSpanEnd(Java.Lang.Object what) => Spans.FirstOrDefault(s => s.What == what)?.End ?? -1;

        public char CharAt(int index) => _text[index];
        public int Length() => _text.Length;
        /// <summary>
        /// Android's subSequence keeps the spans that fall inside the range, but this copy carries
        /// the text only.
        /// </summary>
        public ICharSequence SubSequenceFormatted(int start, int end) => new SpannableString(_text.Substring(start, end - start));
        public override string ToString() => _text;
        public IEnumerator<char> GetEnumerator() => _text.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SpannedString : SpannableString, ISpanned
    {
        public SpannedString(string source) : base(source) { }
        public SpannedString(ICharSequence source) : base(source) { }
    }

    public class SpannableStringBuilder : SpannableString, IEditable
    {
        /// <summary>
        /// Edits change only this string. Spans keep their offsets, and SetSpan still checks bounds
        /// against the constructor's text, whereas Android's SpannableStringBuilder moves spans
        /// along with edits.
        /// </summary>
        private string _value;
        public SpannableStringBuilder() : base("") { _value = ""; }
        public SpannableStringBuilder(string text) : base(text) { _value = text ?? ""; }
        public override string ToString() => _value;
        public new int Length() => _value.Length;
        public new char CharAt(int index) => _value[index];
        public void Clear() => _value = "";
        public IEditable Append(string text) { _value += text; return this; }
        public IEditable Replace(int start, int end, string text) { _value = _value.Substring(0, start) + text + _value.Substring(end); return this; }
        public IEditable Insert(int where, string text) { _value = _value.Insert(where, text); return this; }
    }

    public static class Html
    {
        /// <summary>The text of an HTML fragment: tags dropped (br/p/div become new lines), entities decoded; links kept as URLSpans.</summary>
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

        /// <summary>
        /// flags is ignored, so ModeCompact gives the same text as ModeLegacy. Android separates
        /// paragraphs with one new line in compact mode and two in legacy mode, and it turns b, i
        /// and similar tags into style spans, which never happens here.
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            source ??= "";
            var links = new List<(int Start, int End, string Url)>();
            var sb = new System.Text.StringBuilder();
            var tag = new Regex(@"<(/?)([a-zA-Z0-9]+)([^>]*)>", RegexOptions.Singleline);
            var position = 0;
            var openLinks = new Stack<(int Start, string Url)>();
            foreach (Match m in tag.Matches(source))
            {
                sb.Append(WebUtility.HtmlDecode(Regex.Replace(source.Substring(position, m.Index - position), @"\s+", " ")));
                position = m.Index + m.Length;
                var name = m.Groups[2].Value.ToLowerInvariant();
                var closing = m.Groups[1].Value == "/";
                if (name == "br" || (closing && (name == "p" || name == "div" || name == "li"))) sb.Append('\n');
                else if (name == "a" && !closing)
                {
                    var href = Regex.Match(m.Groups[3].Value, "href\\s*=\\s*[\"']([^\"']*)[\"']");
                    openLinks.Push((sb.Length, href.Success ? WebUtility.HtmlDecode(href.Groups[1].Value) : null));
                }
                else if (name == "a" && closing && openLinks.Count > 0)
                {
                    var open = openLinks.Pop();
                    if (open.Url != null) links.Add((open.Start, sb.Length, open.Url));
                }
            }
            sb.Append(WebUtility.HtmlDecode(Regex.Replace(source.Substring(position), @"\s+", " ")));
            // Android does not trim the result of fromHtml, so a closing paragraph there leaves
            // new lines at the end.
            var text = sb.ToString().Trim();
            var spanned = new SpannedString(text);
            foreach (var link in links)
                if (link.End <= text.Length) spanned.SetSpan(new Android.Text.Style.URLSpan(link.Url), link.Start, link.End, SpanTypes.ExclusiveExclusive);
            return spanned;
        }

        public static string EscapeHtml(ICharSequence text) => WebUtility.HtmlEncode(text?.ToString());
    }

    public static class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
        public static bool IsEmpty(ICharSequence str) => str == null || str.Length() == 0;
        public static string Join(string delimiter, IEnumerable<object> tokens) => string.Join(delimiter, tokens);
    }

    public class TextPaint : Android.Graphics.Paint
    {
        public int LinkColor { get; set; }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod : Android.Runtime.IJavaObject { }
    public interface ITransformationMethod : Android.Runtime.IJavaObject { }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        private static readonly LinkMovementMethod Single = new LinkMovementMethod();
        public static IMovementMethod Instance => Single;
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod { }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        private static readonly PasswordTransformationMethod Single = new PasswordTransformationMethod();
        public static PasswordTransformationMethod Instance => Single;
    }

    public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        private static readonly HideReturnsTransformationMethod Single = new HideReturnsTransformationMethod();
        public static HideReturnsTransformationMethod Instance => Single;
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
        /// <summary>
        /// Android declares this method abstract, while here it is a virtual method that does
        /// nothing.
        /// </summary>
        public virtual void UpdateDrawState(TextPaint tp) { }
    }

    public abstract class ClickableSpan : CharacterStyle
    {
        protected ClickableSpan() { }
        public abstract void OnClick(Android.Views.View widget);
        /// <summary>
        /// The body is empty here, while Android's ClickableSpan sets the paint colour to LinkColor
        /// and underlines the text.
        /// </summary>
        public override void UpdateDrawState(TextPaint ds) { }
    }

    public class URLSpan : ClickableSpan
    {
        public URLSpan(string url) { URL = url; }
        public string URL { get; }

        /// <summary>Opens the link: an ACTION_VIEW intent (to the browser: written to the device log).</summary>
        public override void OnClick(Android.Views.View widget)
            => widget.Context.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(URL)));
    }

    public class UnderlineSpan : CharacterStyle
    {
        public UnderlineSpan() { }
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Android.Graphics.Color color) { ForegroundColor = color; }
        public ForegroundColorSpan(int color) { ForegroundColor = color; }
        public int ForegroundColor { get; }
    }

    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(Android.Graphics.TypefaceStyle style) { Style = style; }
        public Android.Graphics.TypefaceStyle Style { get; }
    }

    public class RelativeSizeSpan : CharacterStyle
    {
        public RelativeSizeSpan(float proportion) { SizeChange = proportion; }
        public float SizeChange { get; }
    }
}
