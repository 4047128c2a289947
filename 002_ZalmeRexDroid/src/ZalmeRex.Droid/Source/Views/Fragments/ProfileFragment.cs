/*
 * Shows the signed-in user's profile screen. It displays the name and picture, an account settings
 * list and a shipping address, all filled from preference data fetched through the view model once
 * the activity is created. Edits happen in separate fragments that report back through callbacks
 * here; each callback patches the cached preference object, refreshes the views and sends the
 * whole preference back to the server. A new profile picture comes from the camera or the gallery
 * after a chain of runtime permission requests, and is then checked, uploaded and copied into a
 * local folder so the toolbar and this screen can load it from disk. Every network call shows
 * progress, runs on a worker thread with a two-minute cancellation token kept in one shared field,
 * and passes its response to a parse method that hides progress and reports errors in alert
 * dialogs.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Content;
using Android.App;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Content.PM;
using Java.IO;
using Android.Net;
using Com.Bumptech.Glide.Load.Engine;
using Com.Bumptech.Glide.Request;
using Com.Bumptech.Glide.Signature;
using Com.Bumptech.Glide;

using ZalmeRex.ViewModels;
using ZalmeRex.Resources;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Droid.Source.Views.Adapters;

using Ninject;
using Newtonsoft.Json;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// Screen fragment that must be hosted by MainActivity, because several methods cast Activity
    /// to it. It uses members it does not define, such as SetContentView, ShownProgress,
    /// ShouldContinueWithSetDataOfFragment and IsActivityNullOrFinishing, so it depends on the
    /// ProgressFragment base.
    /// </summary>
    public class ProfileFragment : ProgressFragment
    {
        #region Variables & Constants

        /// <summary>
        /// Holds the inflated layout between OnCreateView, which builds it, and OnActivityCreated,
        /// which hands it to the base class as the visible content.
        /// </summary>
        View _contentView;
        /// <summary>
        /// Set to the hosting activity in Initialization. OnActivityCreated reads it, so
        /// Initialization must already have run in OnCreateView.
        /// </summary>
        Context _context;
        ImageView _profileImgView;
        TextView _cameraImgTV, _nameTV;
        RecyclerView _accountSettingsRV;
        AccountSettingsRVAdapter _accountSettingsRVAdapter;
        TextView _addressValueTV, _editAddressImgTV;
        Button _startShippingtBtn;
        
        /// <summary>
        /// Resolved from the application's Ninject container in Initialization. Every data load,
        /// save and profile picture operation goes through it.
        /// </summary>
        ProfileAndPreferenceViewModel _profileAndPreferenceViewModel;
        /// <summary>
        /// Shared by all four service calls. Each call replaces it with a new source, so OnDestroy
        /// can cancel only the most recently started request.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Null until the first successful preference load. The edit callbacks and the account
        /// settings click handler read it without a null check on the object itself.
        /// </summary>
        PreferenceDataResDTO _preferenceDataResDTO;

        /// <summary>
        /// Permission request codes. They are echoed back in OnRequestPermissionsResult to decide
        /// whether the gallery or the camera flow continues.
        /// </summary>
        public const int StoragePermissionRequestId = 1;
        public const int CameraPermissionRequestId = 2;
        public const int StoragePermissionForCameraRequestId = 3;
        /// <summary>
        /// Both storage permissions are requested together, so a result for this request has two
        /// entries.
        /// </summary>
        readonly string[] PermissionsStorage =
        {
                Android.Manifest.Permission.WriteExternalStorage,
                Android.Manifest.Permission.ReadExternalStorage
        };

        readonly string[] PermissionsCamera =
        {
                Android.Manifest.Permission.Camera
        };

        /// <summary>
        /// Target file for the camera app's output. It is set in CaptureImage before the camera
        /// starts and read back in OnActivityResult, so it must survive until the result arrives.
        /// </summary>
        public File _fileCapImage;

        /// <summary>
        /// Activity result codes. They are kept apart from the permission codes because they arrive
        /// through OnActivityResult rather than the permission callback.
        /// </summary>
        public static readonly int PickImageId = 1000;
        public static readonly int CaptureImageId = 1001;
        #endregion


        #region Life Cycles
        public ProfileFragment() { }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        /// <summary>
        /// Inflates the layout and wires views and listeners, but returns the base view. The
        /// inflated view is attached later in OnActivityCreated through SetContentView.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_profile, container, false);
            Initialization(_contentView);
            InitializeListeners();            
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        /// <summary>
        /// The steps here run in order. The content view and empty text are given to the base class
        /// first, then the title and any cached picture and name are shown, and finally the
        /// preference request starts. Its response fills the rest of the screen.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
			base.OnActivityCreated(savedInstanceState);
			SetContentView(_contentView);
			SetEmptyText(_context.GetString(Resource.String.emptyText));
			SetContentShown(true);
			SetContentEmpty(false);
            SetTitle();
            // Runs before any data is loaded, so it shows only the locally saved picture and an
            // empty name.
            SetPersonProfileData();
            GetPreferenceDataApiCall();
        }
        /// <summary>
        /// Handles the camera and gallery results. Each path checks that the image is a JPEG, turns
        /// it into a local file path, checks that the file exists and then starts the upload.
        /// Cancelled results, and request codes other than the two image codes, fall through to the
        /// base call only.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (requestCode == CaptureImageId && resultCode == Result.Ok)
            {
                try
                {
                    var mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                    // The camera wrote into _fileCapImage, so the file path is known here without
                    // reading anything from the returned intent.
                    var contentUri = Android.Net.Uri.FromFile(_fileCapImage);
                    mediaScanIntent.SetData(contentUri);

                    if(UtilityDroid.ValidateJpegImageFileFromUri(Activity, contentUri))
                    {
                        if(contentUri != null)
                        {
                            // Called with the captured file's path before the existence check and
                            // the upload.
                            BitmapHelpers.GetImageResized(contentUri.Path, contentUri);
                            if (ValidateAttachFilePath(contentUri.Path))
                                UploadProfilePicApiCall(contentUri.Path);

                        }

                        // Runs after every JPEG capture, whether or not the upload started.
                        GC.Collect();
                    }
                    else
                    {
                        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.ImageFileSelectInvalidFormatMsg);
                    }
                }
                catch (Exception exception)
                {
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.ImageFileSelectErrorMsg);                                        
                }
            }
            else if (requestCode == PickImageId && resultCode == Result.Ok)
            {
                try
                {
                    // For a gallery pick the image arrives as a content URI in the returned
                    // intent, not as a file path.
                    var uri = data.Data;

                    if(UtilityDroid.ValidateJpegImageFileFromUri(Activity, uri))
                    {
                        if (uri != null)
                        {                            
                            // Resolves the picked content URI to a local file path, because the
                            // upload takes a path rather than a URI.
                            var copiedImageFilePath = PathUtils.GetFilePathFromUri(Activity, uri);
                            if (ValidateAttachFilePath(copiedImageFilePath))
                                UploadProfilePicApiCall(copiedImageFilePath);
                        }
                    }
                    else
                    {
                        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.ImageFileSelectInvalidFormatMsg);
                    }
                }
                catch(Exception exception)
                {
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.ImageFileSelectErrorMsg);
                }
            }


            base.OnActivityResult(requestCode, resultCode, data);
        }
        /// <summary>
        /// Continues the camera or gallery flow once the user answers a permission prompt. The
        /// storage codes resume either the gallery or the camera chain, and the camera code goes on
        /// to the storage check.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            if (requestCode == StoragePermissionRequestId
                || requestCode == StoragePermissionForCameraRequestId)
            {
                bool storagePermissionGranted = false;
                if (grantResults != null && grantResults.Length > 0)
                {
                    // The flag is overwritten on each pass, so it ends up holding only the last
                    // entry's result. For example, [Granted, Denied] gives false and [Denied,
                    // Granted] gives true.
                    for (int i = 0; i < grantResults.Length; i++)
                    {
                        if (grantResults[i] == Permission.Granted)
                        {
                            storagePermissionGranted = true;
                        }
                        else
                        {
                            storagePermissionGranted = false;
                        }
                    }
                }
                if (storagePermissionGranted)
                {
                    //Storage permission granted
                    if (requestCode == StoragePermissionRequestId)
                    {
                        SelectImageFromGallery();
                    }
                    else if(requestCode == StoragePermissionForCameraRequestId)
                    {
                        // Storage was granted during the camera flow. This checks the camera
                        // permission again, then captures.
                        CheckCameraPermissionAndInitiateCaptureImage();
                    }
                }
                else
                {
                    // Storage Permissions Denied.
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.StoragePermissionDeniedMsg);                    
                }
            }
            else if (requestCode == CameraPermissionRequestId)
            {
                bool cameraPermissionGranted = false;
                if (grantResults != null && grantResults.Length > 0)
                {
                    for (int i = 0; i < grantResults.Length; i++)
                    {
                        if (grantResults[i] == Permission.Granted)
                        {
                            cameraPermissionGranted = true;
                        }
                        else
                        {
                            cameraPermissionGranted = false;
                        }
                    }
                }
                if (cameraPermissionGranted)
                {
                    // Camera was granted. The camera flow still needs storage, which may cause a
                    // second prompt with StoragePermissionForCameraRequestId.
                    CheckStoragePermissionAndInitiateCaptureImage();
                }
                else
                {
                    // Camera Permission Denied.
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.CameraPermissionDeniedMsg);
                }
            }
        }
        /// <summary>
        /// Cancels only the token source from the latest service call. Earlier calls whose sources
        /// were replaced are left running.
        /// </summary>
        public override void OnDestroy()
        {
            if (_cancellationTokenSource != null)
                _cancellationTokenSource.Cancel();
            base.OnDestroy();
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Creates the fragment with no arguments; all data is fetched after the activity is
        /// created.
        /// </summary>
        public static ProfileFragment NewInstance()
        {
            ProfileFragment fragment = new ProfileFragment();
            return fragment;
        }
        #endregion


        #region Private Methods

        /// <summary>
        /// Looks up every view used later. It must run before InitializeListeners and before
        /// OnActivityCreated, which read these fields and _context.
        /// </summary>
        private void Initialization(View rootView)
        {
            _context = Activity;
            _profileAndPreferenceViewModel = ZalmeRexApp.Container.Get<ProfileAndPreferenceViewModel>();

            _profileImgView = rootView.FindViewById<ImageView>(Resource.Id.profileImgView);
            _cameraImgTV = rootView.FindViewById<TextView>(Resource.Id.cameraImgTV);
            _nameTV = rootView.FindViewById<TextView>(Resource.Id.nameTV);

            _accountSettingsRV = rootView.FindViewById<RecyclerView>(Resource.Id.accountSettingsRV);

            _addressValueTV = rootView.FindViewById<TextView>(Resource.Id.addressValueTV);
            _editAddressImgTV =rootView.FindViewById<TextView>(Resource.Id.editAddressImgTV);
            _startShippingtBtn = rootView.FindViewById<Button>(Resource.Id.startShippingtBtn);

            // The list gets a vertical layout and the custom divider decoration defined at the end
            // of this class.
            LinearLayoutManager layoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            RecyclerView.ItemDecoration dividerItemDecoration = new DividerItemDecorator(ContextCompat.GetDrawable(Activity, Resource.Drawable.black_divider));
            _accountSettingsRV.SetLayoutManager(layoutManager);
            _accountSettingsRV.SetItemAnimator(new DefaultItemAnimator());
            _accountSettingsRV.AddItemDecoration(dividerItemDecoration);
        }

        private void InitializeListeners()
        {
            // The camera icon opens the camera or gallery choice dialog.
            _cameraImgTV.Click += delegate {
                ShowImagePickerOptions();
                return;
            };
            _editAddressImgTV.Click += delegate {

                // Does nothing until preference data with a Preference has loaded.
                if (_preferenceDataResDTO != null && _preferenceDataResDTO.Preference != null)
                {
                    // Passes the current address fields, the first country in the list (or null
                    // when the list is null or empty), and the full country and state lists.
                    // OnAddressUpdate is passed as the callback that receives the edited values.
                    AddressEditFragment addressEditFragment = AddressEditFragment.NewInstance(_preferenceDataResDTO.Preference.Name, _preferenceDataResDTO.Preference.Address1, _preferenceDataResDTO.Preference.Address2, _preferenceDataResDTO.Preference.Address3, _preferenceDataResDTO.Preference.City, _preferenceDataResDTO.Preference.PostalCode, _preferenceDataResDTO.Countries != null && _preferenceDataResDTO.Countries.Count > 0 ? _preferenceDataResDTO.Countries[0] : null, _preferenceDataResDTO.Preference.State, _preferenceDataResDTO.Countries, _preferenceDataResDTO.States, OnAddressUpdate, false);
                    // Shows the edit fragment through the shared helper, passing this fragment's
                    // class name alongside the new fragment's name.
                    UtilityDroid.SetFragment(Activity.SupportFragmentManager, addressEditFragment, addressEditFragment.Class.Name, Class.Name, null, true, true);
                }

                return;
            };            
            _startShippingtBtn.Click += delegate {
                MainActivity mainActivity = (MainActivity)Activity;
                // Hands navigation to MainActivity with the two flags shown here.
                mainActivity.SetDashboardFrament(false, true);
                return;
            };
        }

        /// <summary>
        /// Sets up the shared toolbar for this screen. It throws InvalidCastException if the host
        /// activity is not a MainActivity.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.ProfileScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.icon_font_back), Resources.GetString(Resource.String.icon_font_location_holo));
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
        }

        /// <summary>
        /// Returns true only when the path is non-empty and names an existing file. Otherwise it
        /// shows the profile picture validation alert and returns false, and the caller then skips
        /// the upload.
        /// </summary>
        private bool ValidateAttachFilePath(string filePath)
        {
            string errorMsg = null;
            if (string.IsNullOrEmpty(filePath))
            {
                errorMsg = ZalmeRexStringResource.ProfilePicSelectValidationMsg;
            }
            else
            {
                File file = new Java.IO.File(filePath);
                if(file == null || (file != null && !file.Exists()))
                {
                    errorMsg = ZalmeRexStringResource.ProfilePicSelectValidationMsg;
                }
            }

            if (!string.IsNullOrEmpty(errorMsg))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, errorMsg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the adapter on the first call and subscribes the click handler once. Later calls
        /// only swap the items and refresh the list, so the handler is never attached twice. A null
        /// list is treated as empty.
        /// </summary>
        private void SetAccountSettingsRVApapter(List<KeyValuePair<string, ListItemDTO>> items)
        {
            if (items == null)
                items = new List<KeyValuePair<string, ListItemDTO>>();

            // Positions 1 and 2 are passed to the adapter; they are the same positions that
            // OnAccountSettingsRVItemClick opens editors for.
            List<int> noDividerPositions = new List<int>();
            noDividerPositions.Add(1);
            noDividerPositions.Add(2);
            if (_accountSettingsRVAdapter == null)
            {
                _accountSettingsRVAdapter = new AccountSettingsRVAdapter(Activity, items, noDividerPositions);
                _accountSettingsRV.SetAdapter(_accountSettingsRVAdapter);
                _accountSettingsRVAdapter.ItemClick += OnAccountSettingsRVItemClick;
            }
            else
            {
                _accountSettingsRVAdapter.SetItems(items);
                _accountSettingsRVAdapter.NotifyDataSetChanged();
            }

        }

        /// <summary>
        /// Position 1 opens the phone editor and position 2 the email editor; other positions do
        /// nothing. The adapter is only created from SetAccountSettingsData after preference data
        /// exists, so _preferenceDataResDTO is set whenever this runs.
        /// </summary>
        private void OnAccountSettingsRVItemClick(object sender, int position)
        {
            if (position == 1)
            {
                // Falls back to empty strings when no Preference has been loaded.
                // OnPhoneNumberUpdate is passed as the callback.
                PhoneNumberEditFragment phoneNumberEditFragment = PhoneNumberEditFragment.NewInstance(_preferenceDataResDTO.Preference != null ? _preferenceDataResDTO.Preference.PhoneDialCode : "", _preferenceDataResDTO.Preference != null ? _preferenceDataResDTO.Preference.Phone : "", OnPhoneNumberUpdate);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, phoneNumberEditFragment, phoneNumberEditFragment.Class.Name, Class.Name, null, true, true);
            }
            else if (position == 2)
            {
                EmailAddressEditFragment emailAddressEditFragment = EmailAddressEditFragment.NewInstance(_preferenceDataResDTO.Preference?.Email ?? "", OnEmailAddressUpdate);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, emailAddressEditFragment, emailAddressEditFragment.Class.Name, Class.Name, null, true, true);
            }

        }

        /// <summary>
        /// Callback from the email editor. It creates a Preference if none exists, stores the new
        /// email, redraws the settings list and then sends the whole preference to the server with
        /// the logo-reset flag off.
        /// </summary>
        private void OnEmailAddressUpdate(string updatedEmailAddress)
        {
            if (_preferenceDataResDTO.Preference == null)
                _preferenceDataResDTO.Preference = new GarroLix.Customer.Preference.PreferenceDTO();

            _preferenceDataResDTO.Preference.Email = updatedEmailAddress;
            SetAccountSettingsData();
            UpdatePreferenceApiCall(_preferenceDataResDTO.Preference, false);
        }

        /// <summary>
        /// Callback from the phone editor. It stores the dial code and number, redraws the list,
        /// then saves the preference in the same way as the email callback.
        /// </summary>
        private void OnPhoneNumberUpdate(string areaCode, string phoneNumber)
        {
            if (_preferenceDataResDTO.Preference == null)
                _preferenceDataResDTO.Preference = new GarroLix.Customer.Preference.PreferenceDTO();

            _preferenceDataResDTO.Preference.Phone = phoneNumber;
            _preferenceDataResDTO.Preference.PhoneDialCode = areaCode;
            SetAccountSettingsData();
            UpdatePreferenceApiCall(_preferenceDataResDTO.Preference, false);
        }

        /// <summary>
        /// Callback from the address editor. It copies the returned name, address lines, city and
        /// state into the preference, updates the name label and the address text, and then saves
        /// the preference.
        /// </summary>
        private void OnAddressUpdate(string nameOfAddress, string addressLine1, string addressLine2, string addressLine3, string city, string postCode, CountryDTO country, StatesDTO state)
        {
            if (_preferenceDataResDTO.Preference == null)
                _preferenceDataResDTO.Preference = new GarroLix.Customer.Preference.PreferenceDTO();
            _preferenceDataResDTO.Preference.Name = nameOfAddress;
            _preferenceDataResDTO.Preference.Address1 = addressLine1;
            _preferenceDataResDTO.Preference.Address2 = addressLine2;
            _preferenceDataResDTO.Preference.Address3 = addressLine3;
            _preferenceDataResDTO.Preference.City = city;
            _preferenceDataResDTO.Preference.State = state;
            // The name label shows Preference.Name, the same field SetPersonProfileData reads, so
            // it is updated here directly.
            _nameTV.Text = nameOfAddress;
            SetAdressData();
            UpdatePreferenceApiCall(_preferenceDataResDTO.Preference, false);
        }

        #region Set Profile Data
        /// <summary>
        /// Fills all three parts of the screen from _preferenceDataResDTO once it has loaded.
        /// </summary>
        private void SetProfileData()
        {
            SetPersonProfileData();
            SetAccountSettingsData();
            SetAdressData();            
        }

        private void SetPersonProfileData()
        {
            SetProfilePic();
            // Shows an empty name until preference data with a Preference exists.
            _nameTV.Text = _preferenceDataResDTO != null && _preferenceDataResDTO.Preference != null ? _preferenceDataResDTO.Preference.Name : "";
        }

        /// <summary>
        /// Builds the three display strings and asks the view model for the list items. It does
        /// nothing before data has loaded.
        /// </summary>
        private void SetAccountSettingsData()
        {
            if (_preferenceDataResDTO == null)
                return;

            string companyName = _preferenceDataResDTO.Preference != null ? _preferenceDataResDTO.Preference.Company : "";
            // The dial code is prefixed with a space only when present. For example, dial code
            // "+44" and phone "7700" give "+44 7700", while an empty dial code gives just "7700".
            string phoneNumber = _preferenceDataResDTO.Preference != null ? (!string.IsNullOrEmpty(_preferenceDataResDTO.Preference.PhoneDialCode) ? _preferenceDataResDTO.Preference.PhoneDialCode + " " : "") + _preferenceDataResDTO.Preference.Phone : "";
            string emailAddress = _preferenceDataResDTO.Preference != null ? _preferenceDataResDTO.Preference.Email : "";
            SetAccountSettingsRVApapter(_profileAndPreferenceViewModel.GetAccountSettingsItems(companyName, phoneNumber, emailAddress));
        }

        private void SetAdressData()
        {
            if (_preferenceDataResDTO == null)
                return;

            // Joins the company, address lines, city, state name and country name through the
            // shared helper. A missing state or country becomes an empty string, and a missing
            // Preference gives an empty address.
            string addressString = _preferenceDataResDTO.Preference != null ? ZalmeRex.SharedUtilities.ApplicationUtility.CreateAddressString(_preferenceDataResDTO.Preference.Company, _preferenceDataResDTO.Preference.Address1, _preferenceDataResDTO.Preference.Address2, _preferenceDataResDTO.Preference.Address3, _preferenceDataResDTO.Preference.City, _preferenceDataResDTO.Preference.State != null ? _preferenceDataResDTO.Preference.State.Name : "", _preferenceDataResDTO.Preference.Country != null ? _preferenceDataResDTO.Preference.Country.Name : "") : "";
            _addressValueTV.Text = addressString;
        }

        /// <summary>
        /// Loads the locally saved profile picture only if its path is set and the file exists.
        /// Otherwise the image view is left as it is.
        /// </summary>
        private void SetProfilePic()
        {
            if (!string.IsNullOrEmpty(_profileAndPreferenceViewModel.GetLoggedInUserProfilePicFilePathFromPreference()))
            {
                File profilePicFile = new File(_profileAndPreferenceViewModel.GetLoggedInUserProfilePicFilePathFromPreference());
                if (profilePicFile != null && profilePicFile.Exists())
                {
                    // Memory and disk caching are both turned off, and the signature key comes
                    // from the current time's millisecond part. Together these make Glide read the
                    // file again each time the picture is replaced under the same path.
                    RequestOptions requestOptions = new RequestOptions()
                              .Apply(RequestOptions.PlaceholderOf(Resource.Drawable.person_holo).Error(Resource.Drawable.person_holo))
                              .Apply(RequestOptions.SkipMemoryCacheOf(true))
                              .Apply(RequestOptions.DiskCacheStrategyOf(DiskCacheStrategy.None))
                              .Apply(RequestOptions.SignatureOf(new ObjectKey(DateTime.Now.Millisecond)));
                    Glide.With(Activity).Load(profilePicFile).Apply(requestOptions).Into(_profileImgView);
                }
            }
        }

        /// <summary>
        /// Offers Camera and Gallery in that order. ImagePickerOptionSelected relies on this order:
        /// index 0 is camera and index 1 is gallery.
        /// </summary>
        private void ShowImagePickerOptions()
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            builder.SetTitle(ZalmeRexStringResource.ChooseOptionText);

            List<string> items = new List<string>();
            items.Add(ZalmeRexStringResource.CameraText);
            items.Add(ZalmeRexStringResource.GalleryText);
            IListAdapter arrayAdapter = new ArrayAdapter<string>(this.Activity, Android.Resource.Layout.SelectDialogItem, items);

            builder.SetAdapter(arrayAdapter, ImagePickerOptionSelected);

            builder.Show();
        }

        private void ImagePickerOptionSelected(object sender, DialogClickEventArgs args)
        {
            if (args.Which == 0)
            {
                CheckStorageCameraPermissionsAndInitiateCaptureImage();
            }
            else if (args.Which == 1)
            {
                CheckStoragePermissionAndOpenGallery();
            }
        }

        /// <summary>
        /// Entry point of the camera flow. If a permission is missing it asks for it and returns;
        /// OnRequestPermissionsResult then continues the chain, and capture starts only when both
        /// permissions are granted.
        /// </summary>
        private void CheckStorageCameraPermissionsAndInitiateCaptureImage()
        {
            if (!UtilityDroid.IsCameraPermissionGranted(Activity))
            {
                RequestPermissions(PermissionsCamera, CameraPermissionRequestId);
                return;
            }
            if (!UtilityDroid.IsStoragePermissionGranted(Activity))
            {
                RequestPermissions(PermissionsStorage, StoragePermissionForCameraRequestId);
                return;
            }

            //Both permissions granted
            CaptureImage();
        }

        /// <summary>
        /// Called after storage is granted during the camera flow; capture starts only once the
        /// camera permission is present.
        /// </summary>
        private void CheckCameraPermissionAndInitiateCaptureImage()
        {
            if (!UtilityDroid.IsCameraPermissionGranted(Activity))
            {
                RequestPermissions(PermissionsCamera, CameraPermissionRequestId);
                return;
            }

            CaptureImage();
        }

        /// <summary>
        /// Called after the camera permission is granted; capture starts only once storage is also
        /// granted.
        /// </summary>
        private void CheckStoragePermissionAndInitiateCaptureImage()
        {
            if (!UtilityDroid.IsStoragePermissionGranted(Activity))
            {
                RequestPermissions(PermissionsStorage, StoragePermissionForCameraRequestId);
                return;
            }

            CaptureImage();
        }

        /// <summary>
        /// Gallery flow. It opens the picker at once if storage is granted, or asks first; a grant
        /// then opens the picker from OnRequestPermissionsResult.
        /// </summary>
        private void CheckStoragePermissionAndOpenGallery()
        {
            if (UtilityDroid.IsStoragePermissionGranted(Activity))
            {
                SelectImageFromGallery();
            }
            else
            {
                RequestPermissions(PermissionsStorage, StoragePermissionRequestId);
            }
        }

        /// <summary>
        /// Creates the output file first so OnActivityResult can find the photo, then asks a camera
        /// app to write into it.
        /// </summary>
        private void CaptureImage()
        {
            _fileCapImage = UtilityDroid.CreateNewProfilePicFilePath();
            var intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {
                var apkUri = FileProvider.GetUriForFile(Activity, this.Activity.ApplicationContext.PackageName + ".provider", _fileCapImage);
                intent.PutExtra(MediaStore.ExtraOutput, apkUri);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            }
            else
            {
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(_fileCapImage));
            }
            StartActivityForResult(intent, CaptureImageId);
        }

        private void SelectImageFromGallery()
        {
            Intent imageIntent = new Intent();
            imageIntent.SetType("image/*");
            imageIntent.SetAction(Intent.ActionGetContent);
            // Wraps the request in a chooser so the user picks the app that supplies the image;
            // the result returns with PickImageId.
            StartActivityForResult(
                Intent.CreateChooser(imageIntent, "Select photo"), PickImageId);
        }

        /// <summary>
        /// Runs after a successful upload. It makes sure the local ZalmeRex folder exists, lets the
        /// view model copy the uploaded picture there and save the preference, then refreshes the
        /// toolbar image and this screen's picture. Finally it stores the server's image name and
        /// URL in the cached preference. Any exception is only logged.
        /// </summary>
        private async void CopyUpdatedProfilePicInWODirAndSavePrefData(UploadProfilePicResDTO uploadProfilePicResDTO, string uploadedFileLocalPath)
        {
            try
            {
                if (IsActivityNullOrFinishing())
                    return;

                ShownProgress(true);
                bool isUpdated = await Task<bool>.Run(async () => {
                    // Folder under the app's internal files directory where the profile picture is
                    // kept locally; the download path uses the same folder.
                    string woFolderFilePath = Context.FilesDir.AbsolutePath + "/ZalmeRex";

                    Java.IO.File woFolder = new Java.IO.File(woFolderFilePath);
                    if (woFolder != null)
                    {
                        if (!woFolder.Exists() || !woFolder.IsDirectory)
                        {
                            woFolder.Mkdir();
                        }
                    }

                    bool isProfilePicUpdated = await _profileAndPreferenceViewModel.CopyUpdatedProfilePicInWODirAndSavePrefdata(uploadProfilePicResDTO.S3ProfilePicUrl, uploadedFileLocalPath, woFolderFilePath);
                    return isProfilePicUpdated;
                });

                ((MainActivity)Activity).SetToolbarProfileImageView();

                SetProfilePic();
                ShownProgress(false);
                _preferenceDataResDTO.Preference.ProfilePicturePath = uploadProfilePicResDTO.ImageName;
                _preferenceDataResDTO.Preference.PreSignedProfilePicturePath = uploadProfilePicResDTO.S3ProfilePicUrl;
            }
            catch (Exception profilePicCopyEx)
            {
                UtilityDroid.WriteLogD(Class.Name, profilePicCopyEx != null && !string.IsNullOrEmpty(profilePicCopyEx.Message) ? profilePicCopyEx.Message : "Error while copying profile pic in WO folder");
            }
        }
        #endregion

        #endregion

        #region Service Calls
        /// <summary>
        /// Fetches the preference data off the UI thread. Progress stays visible until the parse
        /// method or the follow-up picture download hides it.
        /// </summary>
        private async void GetPreferenceDataApiCall()
        {
            ShownProgress(true);
            ResponseDTO<PreferenceDataResDTO> response = await Task<ResponseDTO<PreferenceDataResDTO>>.Run(async () => {
                // A fresh source per call, cancelled automatically after 120000 ms (two minutes),
                // and stored in the shared field so OnDestroy can cancel it.
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                ResponseDTO<PreferenceDataResDTO> preferenceData = await _profileAndPreferenceViewModel.GetPreferenceDataApiCall(cancellationToken);
                return preferenceData;
            });
            ParseGetPreferenceDataResponse(response);
        }

        /// <summary>
        /// Sends the full preference object to the server. The edit callbacks always pass false for
        /// the logo-reset flag.
        /// </summary>
        private async void UpdatePreferenceApiCall(GarroLix.Customer.Preference.PreferenceDTO preference, bool isLogoResetStatus)
        {
            ShownProgress(true);
            ResponseDTO<UpdatePreferenceApiCallResDTO> response = await Task<ResponseDTO<UpdatePreferenceApiCallResDTO>>.Run(async () => {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                ResponseDTO<UpdatePreferenceApiCallResDTO> preferenceResponse = await _profileAndPreferenceViewModel.UpdatePreferenceApiCall(preference, isLogoResetStatus, cancellationToken);
                return preferenceResponse;
            });
            ParseUpdatePreferenceResponse(response);
        }

        /// <summary>
        /// Uploads the file at the given local path. That same path is passed on to the parse step,
        /// which copies the file locally after success.
        /// </summary>
        private async void UploadProfilePicApiCall(string filePath)
        {
            ShownProgress(true);
            ResponseDTO<UploadProfilePicResDTO> response = await Task<ResponseDTO<UploadProfilePicResDTO>>.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                ResponseDTO<UploadProfilePicResDTO> uploadProfileResponse = await _profileAndPreferenceViewModel.UploadProfilePicApiCall(filePath, cancellationToken);
                return uploadProfileResponse;
            });
            ParseUploadProfilePicResponse(response, filePath);
        }

        /// <summary>
        /// Downloads the picture into the same ZalmeRex folder used after uploads. Its result
        /// decides whether the toolbar and screen picture are refreshed.
        /// </summary>
        private async void DownlaodAndSaveProfilePic(string profilePicUrl)
        {
            ShownProgress(true);
            ResponseDTO<bool> response = await Task<ResponseDTO<bool>>.Run(async () => {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                string woFolderFilePath = Context.FilesDir.AbsolutePath + "/ZalmeRex";

                Java.IO.File woFolder = new Java.IO.File(woFolderFilePath);
                if (woFolder != null)
                {
                    if (!woFolder.Exists() || !woFolder.IsDirectory)
                    {
                        woFolder.Mkdir();
                    }
                }

                ResponseDTO<bool> isSuccessfullyDownloaded = await _profileAndPreferenceViewModel.DownlaodAndSaveProfilePic(profilePicUrl, woFolderFilePath);
                return isSuccessfullyDownloaded;
            });
            ParseDownlaodAndSaveProfilePicResponse(response);
        }
        #endregion

        #region Parse Service Response
        /// <summary>
        /// Returns early, without hiding progress, when the base class says the fragment should not
        /// be updated. A failed status and a success with no data each hide progress and show their
        /// own alert.
        /// </summary>
        private void ParseGetPreferenceDataResponse(ResponseDTO<PreferenceDataResDTO> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ProfileFragment)))
                return;

            if (response == null || response.Status != ResponseStatus.Success)
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetPreferenceDataErrorMsg);
                return;
            }

            if (response != null && response.Data == null)
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetPreferenceDataNoDataMsg);
                return;
            }

            // The view model's processed result replaces the cache, and all three sections are
            // redrawn from it.
            _preferenceDataResDTO = _profileAndPreferenceViewModel.HandleGetPreferenceDataApiCallResponse(response);
            SetProfileData();

            // The pre-signed URL has its AWS token stripped so it can be compared with the URL
            // saved for the local picture.
            string preSignedProfilePicUrl = _preferenceDataResDTO != null && _preferenceDataResDTO.Preference != null && !string.IsNullOrEmpty(_preferenceDataResDTO.Preference.PreSignedProfilePicturePath) ? ZalmeRex.SharedUtilities.ApplicationUtility.GetProfilePicURLWithoutAWSToken(_preferenceDataResDTO.Preference.PreSignedProfilePicturePath) : "";

            //Download profile pic
            if ((string.IsNullOrEmpty(preSignedProfilePicUrl) && !string.IsNullOrEmpty(_preferenceDataResDTO?.Preference?.PreSignedProfilePicturePath))
                || (!string.IsNullOrEmpty(preSignedProfilePicUrl) && !preSignedProfilePicUrl.Equals(_profileAndPreferenceViewModel.GetLoggedInUserProfilePicURLFromPreference())
                    && !string.IsNullOrEmpty(_preferenceDataResDTO.Preference.PreSignedProfilePicturePath))
                )
            {
                DownlaodAndSaveProfilePic(_preferenceDataResDTO.Preference.PreSignedProfilePicturePath);
            }
            else
            {
                ShownProgress(false);
            }
        }

        /// <summary>
        /// Hides progress and then shows an error, a no-data alert or a success alert, using the
        /// server's message when one is present.
        /// </summary>
        private void ParseUpdatePreferenceResponse(ResponseDTO<UpdatePreferenceApiCallResDTO> response)
        {
            if (IsActivityNullOrFinishing())
                return;

            ShownProgress(false);
            if (response == null || response.Status != ResponseStatus.Success)
            {                
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallUpdatePreferenceErrorMsg);
                return;
            }

            if (response != null && response.Data == null)
            {                
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallUpdatePreferenceErrorMsg);
                return;
            }

            UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.SuccessText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallUpdatePreferenceSuccessMsg);
        }

        /// <summary>
        /// On success it hands the response data and the local file path to the copy step, which
        /// shows progress again and hides it when done. On failure it hides progress and shows an
        /// alert.
        /// </summary>
        private void ParseUploadProfilePicResponse(ResponseDTO<UploadProfilePicResDTO> response, string uploadedFileLocalPath)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ProfileFragment)))
                return;

            if (response == null || response.Status != ResponseStatus.Success)
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallUploadProfilePicErrorMsg);
                return;
            }

            if (response != null && response.Data == null)
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallUploadProfilePicErrorMsg);
                return;
            }
            
            CopyUpdatedProfilePicInWODirAndSavePrefData(response.Data, uploadedFileLocalPath);
        }
        /// <summary>
        /// Only a non-null response with a non-success status or a false result shows the error.
        /// Any other response, null included, refreshes the toolbar image and the screen picture
        /// from the saved file.
        /// </summary>
        private void ParseDownlaodAndSaveProfilePicResponse(ResponseDTO<bool> response)
        {
            if (IsActivityNullOrFinishing())
                return;

            ShownProgress(false);
            if (response != null  && (response.Status != ResponseStatus.Success || !response.Data))
            {                
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.DownloadAndSaveProfilePicErrorMsg);
                return;
            }

            ((MainActivity)Activity).SetToolbarProfileImageView();
            SetProfilePic();
        }
        #endregion

        #region Nested Classes

        /// <summary>
        /// Item decoration that reserves space above every row except the first and draws the given
        /// drawable as a full-width line under each visible row except the last.
        /// </summary>
        public class DividerItemDecorator : RecyclerView.ItemDecoration
        {
            Drawable _divider;
            public DividerItemDecorator(Drawable divider)
            {
                _divider = divider;
            }

            public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
            {
                base.GetItemOffsets(outRect, view, parent, state);
                // The first row gets no top offset, so no gap appears above the list.
                if (parent.GetChildAdapterPosition(view) == 0)
                {
                    return;
                }

                // Each later row is pushed down by the divider's own height, leaving room for the
                // line drawn in OnDraw.
                outRect.Top = _divider.IntrinsicHeight;
            }

            public override void OnDraw(Canvas canvas, RecyclerView parent, RecyclerView.State state)
            {
                // Lines run between the list's left and right padding.
                int left = parent.PaddingLeft;
                int right = parent.Width - parent.PaddingRight;

                int childCount = parent.ChildCount;
                // Stops one child short, so the last visible row has no line under it. For
                // example, three visible rows give lines under the first two only.
                for (int i = 0; i < childCount - 1; i++)
                {
                    View v = parent.GetChildAt(i);
                    var lp = (RecyclerView.LayoutParams)v.LayoutParameters;

                    // The line starts just below the row's bottom margin and is as tall as the
                    // drawable's intrinsic height, matching the offset reserved in GetItemOffsets.
                    int top = v.Bottom + lp.BottomMargin;
                    int bottom = top + _divider.IntrinsicHeight;
                    _divider.SetBounds(left, top, right, bottom);
                    _divider.Draw(canvas);
                }
            }
        }
        #endregion

    }
}
