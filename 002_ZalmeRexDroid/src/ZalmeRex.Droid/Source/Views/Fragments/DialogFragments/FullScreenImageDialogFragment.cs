/*
 * Shows one image full screen in a dialog, loaded from a URL with Glide. NewInstance stores the
 * URL and whether it is a GIF. OnCreateView wires the close text to Dismiss and starts the load,
 * and OnStart stretches the dialog window to match its parent in both directions.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;

namespace ZalmeRex.Droid.Source.Views.Fragments.DialogFragments
{
    /// <summary>
    /// Shows an image (or an animated GIF) of a chat over the whole screen, with a close button
    /// </summary>
    public class FullScreenImageDialogFragment : Android.Support.V4.App.DialogFragment
    {
        #region Data Members

        ImageView _fullScreenImgView;
        TextView _closeImgTV;

        string _imageUrl;
        bool _isGif;

        #endregion

        #region Constructors

        public FullScreenImageDialogFragment()
        {

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The URL and GIF flag are kept only in fields set here. A dialog made with the
        /// parameterless constructor has a null URL and shows the placeholder.
        /// </summary>
        public static FullScreenImageDialogFragment NewInstance(string imageUrl, bool isGif)
        {
            var fragment = new FullScreenImageDialogFragment();
            fragment._imageUrl = imageUrl;
            fragment._isGif = isGif;
            return fragment;
        }

        #endregion

        #region Overridden Methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.dialog_full_screen_image, container, false);
            _fullScreenImgView = view.FindViewById<ImageView>(Resource.Id.fullScreenImgView);
            _closeImgTV = view.FindViewById<TextView>(Resource.Id.closeImgTV);
            _closeImgTV.Click += (sender, e) => Dismiss();
            ShowImage();
            return view;
        }

        public override void OnStart()
        {
            base.OnStart();

            // The dialog takes the whole screen
            if (Dialog != null && Dialog.Window != null)
            {
                Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            }
        }

        #endregion

        #region Private Methods

        private void ShowImage()
        {
            // A null or empty URL shows the placeholder drawable, and Glide is not called.
            if (string.IsNullOrEmpty(_imageUrl))
            {
                _fullScreenImgView.SetImageResource(Resource.Drawable.image_holder_simple);
                return;
            }

            if (_isGif)
            {
                // GIFs are loaded as animations through AsGif, with no placeholder or fit option.
                Glide.With(Activity)
                    .AsGif()
                    .Load(_imageUrl)
                    .Into(_fullScreenImgView);
            }
            else
            {
                // Still images are scaled to fit inside the view, keeping their aspect ratio, with
                // the placeholder shown while they load.
                RequestOptions options = new RequestOptions();
                options.FitCenter();
                options.Placeholder(Resource.Drawable.image_holder_simple);
                Glide.With(Activity).Load(_imageUrl).Apply(options).Into(_fullScreenImgView);
            }
        }

        #endregion
    }
}
