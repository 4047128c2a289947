/*
 * Lets the user pick an image from device storage as their signature, previews it, uploads it and,
 * on success, saves it locally and goes back to the previous screen. A button click checks storage
 * permission and requests it if needed. Either path opens an image chooser, whose result
 * OnActivityResult validates, turns into a file path, previews and uploads. The upload runs on a
 * background task whose CancellationTokenSource is kept in a field so OnDestroy can cancel it. A
 * successful response is parsed and handed to the copy step, which refreshes
 * StoredSignatureFragment's image view when it is set. The base class's progress state is turned
 * on during these steps and blocks new selections while shown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Load.Engine;
using Com.Bumptech.Glide.Request;
using Com.Bumptech.Glide.Signature;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// Replaces the stored signature: an image picked from the device is uploaded, kept as the stored signature
    /// (the file StoredSignatureFragment shows) and the screen goes back
    /// </summary>
    public class UploadSignatureFragment : ProgressFragment
    {
        #region Variables & Constants

        /// <summary>
        /// Holds the inflated layout from OnCreateView until OnActivityCreated passes it to
        /// SetContentView.
        /// </summary>
        private View _contentView;
        private Context _context;
        private ImageView _signatureImgView;
        private Button _selectSignatureBtn;

        private ProfileAndPreferenceViewModel _profileAndPreferenceViewModel;
        /// <summary>
        /// Created anew for each upload inside the background task, so OnDestroy cancels only the
        /// most recent one; it stays null until the first upload starts.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// OnRequestPermissionsResult acts only on results carrying this code and returns early for
        /// any other code.
        /// </summary>
        public const int StoragePermissionRequestId = 1;
        readonly string[] PermissionsStorage =
        {
                Android.Manifest.Permission.WriteExternalStorage,
                Android.Manifest.Permission.ReadExternalStorage
        };

        /// <summary>
        /// OnActivityResult acts only when this code comes back together with Result.Ok.
        /// </summary>
        public static readonly int PickSignatureImageId = 1002;

        #endregion

        #region Constructor

        public UploadSignatureFragment()
        {
        }

        public static UploadSignatureFragment NewInstance()
        {
            UploadSignatureFragment uploadSignatureFragment = new UploadSignatureFragment { };
            return uploadSignatureFragment;
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Must run before InitializeListeners, because the click handler is attached to
        /// _selectSignatureBtn; the view model comes from the app's Ninject container.
        /// </summary>
        private void Initialization(View rootView)
        {
            _context = Activity;
            _profileAndPreferenceViewModel = ZalmeRexApp.Container.Get<ProfileAndPreferenceViewModel>();
            _signatureImgView = rootView.FindViewById<ImageView>(Resource.Id.signatureImgView);
            _selectSignatureBtn = rootView.FindViewById<Button>(Resource.Id.selectSignatureBtn);
        }

        private void InitializeListeners()
        {
            _selectSignatureBtn.Click += (sender, e) =>
            {
                // Clicks made while progress is showing are dropped, so a second pick cannot start
                // during an upload or save.
                if (!IsProgressShowing)
                {
                    CheckStoragePermissionAndSelectSignatureImage();
                }
            };
        }

        #endregion

        #region Life Cycles

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Turning this on makes the two menu callbacks below run; both clear the menu, and the
            // create callback also resets the toolbar.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_upload_signature, container, false);
            Initialization(_contentView);
            InitializeListeners();
            // The returned view comes from the base class; this fragment's own layout is attached
            // later, in OnActivityCreated.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.emptyText));
            SetContentShown(true);
            SetContentEmpty(false);
            SetTitle();
            // Shows the signature path stored in preferences; nothing is drawn when no path is
            // stored or the file is gone.
            SetSignaturePreview(_profileAndPreferenceViewModel.GetLoggedInUserSignatureFilePathFromPreference());
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // A cancelled chooser or another request code skips straight to the base call.
            if (requestCode == PickSignatureImageId && resultCode == (int)Result.Ok)
            {
                try
                {
                    // data can be null when the chooser returns no intent; a null uri then leads
                    // to the invalid-format alert.
                    Android.Net.Uri uri = data?.Data;

                    if (uri != null && UtilityDroid.ValidateImageFileFromUri(Activity, uri))
                    {
                        // A Uri that maps to no path, or to a path with no file behind it, gives
                        // the select-error alert and nothing is uploaded.
                        string signatureFilePath = PathUtils.GetFilePathFromUri(Activity, uri);
                        if (!string.IsNullOrEmpty(signatureFilePath) && System.IO.File.Exists(signatureFilePath))
                        {
                            // The preview is drawn before the upload starts, so it stays shown
                            // even if the upload later fails.
                            SetSignaturePreview(signatureFilePath);
                            UploadSignatureApiCall(signatureFilePath);
                        }
                        else
                        {
                            UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.ImageFileSelectErrorMsg);
                        }
                    }
                    else
                    {
                        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.ImageFileSelectInvalidFormatMsg);
                    }
                }
                catch (Exception)
                {
                    // Any exception thrown while validating or resolving the Uri ends in the same
                    // select-error alert.
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.ImageFileSelectErrorMsg);
                }
            }

            base.OnActivityResult(requestCode, resultCode, data);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            if (requestCode != StoragePermissionRequestId)
            {
                return;
            }

            // Counts as granted only if at least one result came back and every one is Granted.
            // For example, [Granted, Granted] opens the chooser, while [Granted, Denied] or an
            // empty array shows the denied alert.
            bool storagePermissionGranted = grantResults != null && grantResults.Length > 0;
            if (grantResults != null)
            {
                foreach (Permission grantResult in grantResults)
                {
                    storagePermissionGranted = storagePermissionGranted && grantResult == Permission.Granted;
                }
            }

            if (storagePermissionGranted)
            {
                SelectSignatureImage();
            }
            else
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.StoragePermissionDeniedMsg);
            }
        }

        public override void OnDestroy()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }

            base.OnDestroy();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // Clearing the menu in both callbacks leaves no menu items on the toolbar while this
            // screen is shown.
            menu.Clear();
            SetTitle();
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
        }

        #endregion

        #region Set Title of Fragment

        /// <summary>
        /// Casts the host to MainActivity, so the fragment must be hosted by that activity.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.SignatureScreenTitle);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.font_icon_backArrow), Resources.GetString(Resource.String.icon_backArrow));
        }

        #endregion

        #region Helper Methods

        private void CheckStoragePermissionAndSelectSignatureImage()
        {
            // When permission is missing, the chooser opens later from OnRequestPermissionsResult,
            // and only if every requested permission is granted.
            if (UtilityDroid.IsStoragePermissionGranted(Activity))
            {
                SelectSignatureImage();
            }
            else
            {
                RequestPermissions(PermissionsStorage, StoragePermissionRequestId);
            }
        }

        private void SelectSignatureImage()
        {
            Intent imageIntent = new Intent();
            imageIntent.SetType("image/*");
            imageIntent.SetAction(Intent.ActionGetContent);
            StartActivityForResult(Intent.CreateChooser(imageIntent, ZalmeRexStringResource.SignatureScreenTitle), PickSignatureImageId);
        }

        private void SetSignaturePreview(string signatureFilePath)
        {
            // A null or empty path, or a missing file, leaves the image view as it was.
            if (string.IsNullOrEmpty(signatureFilePath))
            {
                return;
            }

            Java.IO.File file = new Java.IO.File(signatureFilePath);
            if (file != null && file.Exists())
            {
                Glide.With(Activity)
                    .Load(file)
                    .Apply(CreateNoCacheRequestOptions())
                    .Into(_signatureImgView);
            }
        }

        private RequestOptions CreateNoCacheRequestOptions()
        {
            // Glide's memory and disk caches are both off, and a signature key is set, so an image
            // replaced at the same path is decoded again instead of reusing an older bitmap. The
            // key is the current millisecond, 0 to 999, so loads made in different milliseconds
            // get different keys.
            return new RequestOptions()
                    .Apply(RequestOptions.SkipMemoryCacheOf(true))
                    .FitCenter()
                    .Apply(RequestOptions.DiskCacheStrategyOf(DiskCacheStrategy.None))
                    .Apply(RequestOptions.SignatureOf(new ObjectKey(DateTime.Now.Millisecond)));
        }

        /// <summary>
        /// Keeps the uploaded image as the stored signature, shows it on the stored signature screen and goes back
        /// </summary>
        private async void CopyUploadedSignatureInWODirAndSavePrefData(UploadProfilePicResDTO uploadSignatureResDTO, string uploadedFileLocalPath)
        {
            try
            {
                // The check runs both before and after the background work, because the activity
                // can finish while the copy is awaited.
                if (IsActivityNullOrFinishing())
                {
                    return;
                }

                ShownProgress(true);
                // The target folder is the app's internal files directory with /ZalmeRex appended.
                string woFolderFilePath = Context.FilesDir.AbsolutePath + "/ZalmeRex";
                bool isSignatureUpdated = await Task.Run(async () =>
                {
                    // Passes the S3ProfilePicUrl from the response, the local file and the folder
                    // to the view model; false means the signature was not updated.
                    return await _profileAndPreferenceViewModel.CopyUploadedSignatureInWODirAndSavePrefdata(uploadSignatureResDTO.S3ProfilePicUrl, uploadedFileLocalPath, woFolderFilePath);
                });

                if (IsActivityNullOrFinishing())
                {
                    // Returns without hiding progress or navigating, since the activity is already
                    // going away.
                    return;
                }

                ShownProgress(false);

                if (!isSignatureUpdated)
                {
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.ApiCallUploadSignatureErrorMsg);
                    return;
                }

                // The stored signature screen under this one shows the new signature
                if (StoredSignatureFragment._sigantureImageView != null)
                {
                    // Loads the path now stored in preferences with caching off, so an older
                    // cached image for that path is not reused.
                    Glide.With(Activity)
                        .Load(new Java.IO.File(_profileAndPreferenceViewModel.GetLoggedInUserSignatureFilePathFromPreference()))
                        .Apply(CreateNoCacheRequestOptions())
                        .Into(StoredSignatureFragment._sigantureImageView);
                }

                // The user is taken back only after a successful save.
                Activity.OnBackPressed();
            }
            catch (Exception signatureCopyEx)
            {
                // A failure here only hides progress and writes a debug log; the user sees no
                // alert.
                ShownProgress(false);
                UtilityDroid.WriteLogD(Class.Name, signatureCopyEx != null && !string.IsNullOrEmpty(signatureCopyEx.Message) ? signatureCopyEx.Message : "Error while copying signature in WO folder");
            }
        }

        #endregion

        #region Service Calls

        private async void UploadSignatureApiCall(string filePath)
        {
            // Progress stays on until ParseUploadSignatureResponse hides it on failure, or until
            // the copy step takes over.
            ShownProgress(true);
            ResponseDTO<UploadProfilePicResDTO> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // The timeout is 120000 ms, which is two minutes, after which the token is
                // cancelled.
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                return await _profileAndPreferenceViewModel.UploadSignatureApiCall(filePath, cancellationToken);
            });
            // Runs after the await finishes, on the context that started this call.
            ParseUploadSignatureResponse(response, filePath);
        }

        #endregion

        #region Parse Service Response

        private void ParseUploadSignatureResponse(ResponseDTO<UploadProfilePicResDTO> response, string uploadedFileLocalPath)
        {
            // Returns early without touching any views or progress when this check fails.
            if (!ShouldContinueWithSetDataOfFragment(typeof(UploadSignatureFragment)))
            {
                return;
            }

            if (response == null || response.Status != ResponseStatus.Success)
            {
                ShownProgress(false);
                // A null or failed response is shown as an error with the server's message, or
                // with the default upload error when the message is empty.
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallUploadSignatureErrorMsg);
                return;
            }

            if (response.Data == null)
            {
                ShownProgress(false);
                // A successful status with no data is shown as an alert rather than an error, with
                // the same message fallback.
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallUploadSignatureErrorMsg);
                return;
            }

            // Progress is left on here, and the copy step hides it again when it finishes or
            // fails.
            CopyUploadedSignatureInWODirAndSavePrefData(response.Data, uploadedFileLocalPath);
        }

        #endregion
    }
}
