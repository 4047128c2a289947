/*
 * Gives fragments one root that holds a progress bar, an empty text and a container for their own
 * content, and switches among them from three flags. Subclasses return this class's OnCreateView
 * root and then place their view with SetContentView. They drive the display with SetContentShown,
 * SetContentEmpty and ShownProgress, each of which recomputes visibility in UpdateViews.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// Base of the app's fragments: shows the fragment's content, a progress bar while it loads, or an empty text
    /// </summary>
    public class ProgressFragment : Android.Support.V4.App.Fragment
    {
        #region Fields

        private View _progressView;
        private ProgressBar _progressBar;
        private TextView _emptyTextTV;
        private FrameLayout _contentContainer;
        private View _contentView;
        private bool _isContentShown;
        private bool _isContentEmpty;

        /// <summary>
        /// Set by ShownProgress. Subclasses read it, for example to block actions while a request
        /// runs.
        /// </summary>
        public bool IsProgressShowing { get; private set; }

        #endregion

        #region Lifecycle

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _progressView = inflater.Inflate(Resource.Layout.fragment_progress, container, false);
            _progressBar = _progressView.FindViewById<ProgressBar>(Resource.Id.progressBar);
            _emptyTextTV = _progressView.FindViewById<TextView>(Resource.Id.emptyTextTV);
            _contentContainer = _progressView.FindViewById<FrameLayout>(Resource.Id.contentContainer);
            return _progressView;
        }

        #endregion

        #region Content

        /// <summary>
        /// Needs OnCreateView to have run, since _contentContainer is set there. An earlier content
        /// view is removed, so the container holds only the latest.
        /// </summary>
        public void SetContentView(View view)
        {
            if (_contentView != null)
            {
                _contentContainer.RemoveView(_contentView);
            }
            _contentView = view;
            _contentContainer.AddView(view);
        }

        public void SetEmptyText(string text)
        {
            _emptyTextTV.Text = text;
        }

        public void SetContentShown(bool show)
        {
            _isContentShown = show;
            UpdateViews();
        }

        public void SetContentEmpty(bool empty)
        {
            _isContentEmpty = empty;
            UpdateViews();
        }

        public void ShownProgress(bool show)
        {
            IsProgressShowing = show;
            UpdateViews();
        }

        public void SetEmptyViewMargin(int left, int top, int right, int bottom)
        {
            var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            layoutParams.SetMargins(left, top, right, bottom);
            _emptyTextTV.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// Before OnCreateView the flags are stored but nothing is shown. They take effect on the
        /// next setter call after the views exist.
        /// </summary>
        private void UpdateViews()
        {
            if (_progressView == null)
            {
                return;
            }
            // Progress shows while loading or while content is hidden. The empty text needs shown
            // and empty; the container needs shown and not empty. Example: shown true, empty false
            // and progress true shows both the bar and the content.
            _progressBar.Visibility = IsProgressShowing || !_isContentShown ? ViewStates.Visible : ViewStates.Gone;
            _emptyTextTV.Visibility = _isContentShown && _isContentEmpty ? ViewStates.Visible : ViewStates.Gone;
            _contentContainer.Visibility = _isContentShown && !_isContentEmpty ? ViewStates.Visible : ViewStates.Gone;
        }

        #endregion

        #region State

        public bool IsActivityNullOrFinishing()
        {
            return Activity == null || Activity.IsFinishing;
        }

        /// <summary>
        /// An answer that arrives after the fragment has left its screen is dropped
        /// </summary>
        public bool ShouldContinueWithSetDataOfFragment(Type fragmentType)
        {
            // True only when the host activity is alive, the fragment is attached, and the
            // fragment is of the given type or derives from it.
            return !IsActivityNullOrFinishing() && IsAdded && fragmentType.IsInstanceOfType(this);
        }

        #endregion
    }
}
