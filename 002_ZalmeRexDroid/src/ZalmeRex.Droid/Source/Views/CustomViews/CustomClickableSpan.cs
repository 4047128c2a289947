using System;
using Android.Text.Style;
using Android.Views;

namespace ZalmeRex.Droid.Source.Views.CustomViews
{
    /// <summary>
    /// A clickable part of a text that raises Click
    /// </summary>
    public class CustomClickableSpan : ClickableSpan
    {
        public event Action<View> Click;

        public override void OnClick(View widget)
        {
            Click?.Invoke(widget);
        }
    }
}
