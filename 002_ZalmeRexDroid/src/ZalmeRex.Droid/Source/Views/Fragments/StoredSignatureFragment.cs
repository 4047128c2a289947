/*
 * Shows the stored signature image and offers a link to replace it. OnCreateView inflates the
 * layout and wires the edit text view, which opens UploadSignatureFragment. OnActivityCreated
 * attaches the layout through the ProgressFragment base, sets the toolbar and loads the image. The
 * image path comes from a preference read through ProfileAndPreferenceViewModel, and Glide loads
 * the file with caching turned off.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.ViewModels;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Load.Engine;
using Com.Bumptech.Glide.Request;
using Com.Bumptech.Glide.Signature;
using Ninject;
using System;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class StoredSignatureFragment : ProgressFragment
    {
        private View _contentView;
        private Context _context;
        private TextView _editSignatureImgTV;
        /// <summary>
        /// Static, so every instance shares it and it holds the view from the most recent
        /// Initialization call.
        /// </summary>
        public static ImageView _sigantureImageView;
        private ProfileAndPreferenceViewModel _profileAndPreferenceViewModel;
        #region Constructor
        public StoredSignatureFragment()
        {
        }
        #region Life cycle Methods Of Fragment
        public static StoredSignatureFragment NewInstance()
        {
            StoredSignatureFragment storedSignatureFragment = new StoredSignatureFragment { };
            return storedSignatureFragment;
        }
        /// <summary>
        /// Initialization of views
        /// </summary>
        /// <param name="rootView"></param>
        private void Initialization(View rootView)
        {
            _context = Activity;
            _sigantureImageView = rootView.FindViewById<ImageView>(Resource.Id.sigantureImageView);
            // Resolved from the app's Ninject container.
            _profileAndPreferenceViewModel = ZalmeRexApp.Container.Get<ProfileAndPreferenceViewModel>();
            _editSignatureImgTV = rootView.FindViewById<TextView>(Resource.Id.editSignatureImgTV);
        }
        /// <summary>
        /// Initializing Listeners
        /// </summary>
        private void InitializeListeners()
        {
            _editSignatureImgTV.Click += (s, e) =>
            {
                UploadSignatureFragment fragment = UploadSignatureFragment.NewInstance();
                // The upload screen is opened through UtilityDroid.SetFragment on the activity's
                // support fragment manager, passing this fragment's class name along with the new
                // one's.
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null, true, true);
            };
        }
        #endregion
        #region Events
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
        }
        /// <summary>
        /// ON create view of fragment
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_stored_signature, container, false);
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        /// <summary>
        /// On activity created of fragment 
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.InternetConnectionMsg));
            SetContentShown(true);
            SetContentEmpty(false);
            SetTitle();
            // The image is loaded after the layout is attached. If no path is stored or the file
            // is missing, the ImageView keeps whatever the layout gives it.
            SetSignature();
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
        }
        /// <summary>
        /// on Create options menu of fragment
        /// </summary>
        /// <param name="menu"></param>
        /// <param name="inflater"></param>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // Clearing the menu here and in OnPrepareOptionsMenu leaves no option items, and the
            // toolbar title is reapplied whenever the menu is rebuilt.
            menu.Clear();
            SetTitle();
        }
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
        }
        #endregion
        #endregion
        #region Set Title of Fragment
        /// <summary>
        /// Set title
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRex.Resources.ZalmeRexStringResource.SignatureScreenTitle);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.Cancel), Resources.GetString(Resource.String.Save));
        }
        #endregion
        #region Helper Methods
        private void SetSignature()
        {
            // The path is read from preferences here and again below. A null or empty path skips
            // loading.
            if (!string.IsNullOrEmpty(_profileAndPreferenceViewModel.GetLoggedInUserSignatureFilePathFromPreference()))
            {
                Java.IO.File file = new Java.IO.File(_profileAndPreferenceViewModel.GetLoggedInUserSignatureFilePathFromPreference());
                // A path whose file no longer exists also skips loading.
                if (file != null && file.Exists())
                {
                    // The memory cache is skipped and the disk cache is off. A signature key from
                    // the current millisecond (0–999) also changes the cache key, so Glide decodes
                    // the file afresh rather than reusing an earlier bitmap for the same path.
                    var requestOptions = new RequestOptions()
                            .Apply(RequestOptions.SkipMemoryCacheOf(true))
                            .FitCenter()
                            .Apply(RequestOptions.DiskCacheStrategyOf(DiskCacheStrategy.None))
                            .Apply(RequestOptions.SignatureOf(new ObjectKey(DateTime.Now.Millisecond)));
                    // The request is tied to the activity's lifecycle, and the image is fitted and
                    // centred into the shared static ImageView.
                    Glide.With(Activity)
                        .Load(file)
                        .Apply(requestOptions)
                        .Into(_sigantureImageView);
                }
            }
        }
        #endregion
    }
}
