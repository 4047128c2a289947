/*
 * Shows the confirmation screen for a booked shipment and offers its printable documents. A static
 * factory stores the order model and the booking reply. When the activity is ready, the fragment
 * fills in the addresses, status, carrier logo and tracking numbers. It then calls the shipment
 * API, whose reply replaces the completed-shipment details and refills the screen, which also
 * decides which document buttons are visible. Each button starts a view-model call on a worker
 * thread with a two-minute cancellation source, and a matching Parse method handles the reply once
 * the await returns. Buttons that save PDFs to external storage first ask for storage permission
 * and resume through OnRequestPermissionsResult by request code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.BookingHistory;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;
using Console = System.Console;
using Environment = Android.OS.Environment;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// Extends ProgressFragment, so the inflated layout is placed in the base class's container.
    /// ShownProgress wraps each network call, and SetContentEmpty switches to the empty-text state.
    /// </summary>
    public class ShipmentPrintInfoAndOptionsFragment : ProgressFragment
    {
        /// <summary>
        /// Inflated layout, kept from OnCreateView until OnActivityCreated passes it to
        /// SetContentView; Initialization also reads three views straight from it.
        /// </summary>
        View _contentView;
        /// <summary>
        /// Set to the host activity in Initialization and used for the resource string lookup in
        /// OnActivityCreated.
        /// </summary>
        Context _context;

        /// <summary>
        /// Spacer between the extended-description and indemnity-bond buttons; SetButtonsVisibility
        /// hides it when either of those buttons is hidden.
        /// </summary>
        LinearLayout _spacebetweenExtDesIndenity;

        /// <summary>
        /// Four step indicators, all given the same filled background and state-based text colour
        /// in Initialization.
        /// </summary>
        TextView _packageImgTV;
        TextView _collectionsImgTV;
        TextView _summaryImgTV;
        TextView _printImgTV;

        TextView _shipCodeTV;
        TextView _collectionAddressTV;
        TextView _deliveryAddressTV;
        TextView _statusTV;

        ImageView _serviceCarrierLogoImgView;

        /// <summary>
        /// Its click handler has no body, so toggling it changes only its own checked state.
        /// </summary>
        ToggleButton _keepMeupdatedLabelTB;
        /// <summary>
        /// Its Checked value at click time is sent as the requested watch state, and
        /// ParseUpdateWatchStatusResponse then sets it from the outcome of the reply.
        /// </summary>
        ToggleButton _addToWatchListTB;

        Button _viewLabelsBtn;
        Button _viewReceiptBtn;
        Button _viewManifestBtn;
        Button _viewCommercialInvoiceBtn;
        Button _extDescriptionBtn;
        Button _indemnityBondBtn;
        /// <summary>
        /// Order being shown, set only through NewInstance. When it is null, OnActivityCreated
        /// shows the not-available message and makes no calls.
        /// </summary>
        ShippingOrderModel _shippingOrderModel;
        /// <summary>
        /// Completed-shipment details. They are first resolved from the container and later
        /// replaced by the DoShipment reply; the first list item picks the addresses and which
        /// buttons appear.
        /// </summary>
        ShippingCompletedDTO _shippingCompletedDTO;
        /// <summary>
        /// Booking reply whose TrackingIds holds pairs of a tracking-number key and an int value.
        /// Every action uses the value of the entry with the lowest key.
        /// </summary>
        DoAccountShipmentResDTO _doAccountShipmentRes;

        /// <summary>
        /// Resolved from the container; every network call and download this fragment starts goes
        /// through it.
        /// </summary>
        CustomerExportViewModel _customerExportViewModel;
        /// <summary>
        /// Each call replaces this with a new source, so OnDestroy reaches only the newest one;
        /// older sources are left to expire by their own timeout.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// One request code per action that resumes after the storage grant: 1 for labels, 2 for
        /// the extended description, 3 for the indemnity bond.
        /// </summary>
        public const int StoragePermissionRequestId = 1;
        public const int StoragePermissionRequestIdExtDesc = 2;
        public const int StoragePermissionRequestIdIndemnity = 3;

        /// <summary>
        /// Both permissions are requested together, which is why OnRequestPermissionsResult expects
        /// exactly two grant results.
        /// </summary>
        string[] _permissionsStorage =
        {
            Android.Manifest.Permission.WriteExternalStorage,
            Android.Manifest.Permission.ReadExternalStorage
        };

        /// <summary>
        /// Instances are meant to come from NewInstance, which sets the order and the booking reply
        /// before the lifecycle methods read them.
        /// </summary>
        public ShipmentPrintInfoAndOptionsFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Required for OnCreateOptionsMenu and OnPrepareOptionsMenu to be called; they clear
            // the menu and set up the toolbar.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without attaching to the container, because the ProgressFragment base
            // places it later through SetContentView.
            _contentView = inflater.Inflate(Resource.Layout.fragment_shipment_print_info_and_options, container, false);

            // Views must be bound before listeners are attached, because InitializeListeners
            // subscribes to events on the button fields.
            Initialization(_contentView);
            InitializeListeners();

            // Returns the base class's progress layout, not the inflated content; the content is
            // put inside it in OnActivityCreated.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {

            base.OnActivityCreated(savedInstanceState);

            // Places the layout in the progress container. The generic empty text set next is
            // replaced below when the order is missing.
            SetContentView(_contentView);

            SetEmptyText(_context.GetString(Resource.String.no_data));

            SetContentShown(true);

            SetContentEmpty(false);

            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.ShipScreenTitle);
            ((MainActivity)Activity).ShowToolbarProfilePic();

            // Hides the soft keyboard when this screen opens.
            UtilityDroid.HideSoftKeyboard(Activity);

            // The screen is filled from the data already known, then refreshed from the server;
            // ParseDoShipmentApiCallResponse calls SetData again with the new details.
            if (_shippingOrderModel != null)
            {
               SetData();
               DoShipmentApiCall();
            }
            else
            {
                // With no order there is nothing to show, so the empty state with the
                // not-available message is displayed and no API call is made.
                SetContentShown(true);
                SetEmptyText(ZalmeRexStringResource.ShipmentDetailsNotAvailableValidationMsg);
                SetContentEmpty(true);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Success needs exactly two results, both granted, matching the two entries in
            // _permissionsStorage. A denial, or an empty array from an interrupted prompt, goes to
            // the explanation dialog.
            if (grantResults.Length == 2 && grantResults[0] == Permission.Granted && grantResults[1] == Permission.Granted)
            {
                // The request code tells which action was waiting for the grant, and that action
                // is repeated with the same inputs its click handler would build.
                if (requestCode == StoragePermissionRequestId)
                {
                    HandleViewLabelsBtnClick();
                }
                else if (requestCode == StoragePermissionRequestIdExtDesc)
                {
                    // Same selection as the click handlers: entries ordered by key, then the first
                    // one's int value. For keys "B" and "A" with values 7 and 9, the value 9 is
                    // used.
                    int trackingID = _doAccountShipmentRes.TrackingIds.OrderBy(kvp => kvp.Key).First().Value;
                    // Path to the public Downloads folder under external storage. With tracking
                    // value 42, the file name ends in _EXTDescription_42.pdf.
                    string folderPathPublicDownloads = Environment.ExternalStorageDirectory.AbsolutePath + "/" + Environment.DirectoryDownloads;
                    string localFilePath = folderPathPublicDownloads + "/ZalmeRex_EXTDescription_" + trackingID + ".pdf";
                    // Appending an empty string turns the int tracking value into the string the
                    // call expects.
                    GetExtendedDescriptionApiCall(trackingID+"", localFilePath);
                }
                else if (requestCode == StoragePermissionRequestIdIndemnity)
                {
                    int trackingID = _doAccountShipmentRes.TrackingIds.OrderBy(kvp => kvp.Key).First().Value;
                    string folderPathPublicDownloads = Environment.ExternalStorageDirectory.AbsolutePath + "/" + Environment.DirectoryDownloads;
                    // Same path rule as the extended description, with an indemnity bond file
                    // name.
                    string localFilePath = folderPathPublicDownloads + "/ZalmeRex_IndemnityBond_" + trackingID + ".pdf";
                    DownloadIndemnityBondApiCall(trackingID+"", localFilePath);
                }
            }
            else
            {
                // A denied or missing result for any of the three codes shows the dialog, which
                // can ask again with the same code.
                ShowRequestStoragePermissionAlertDialog(requestCode);
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            // Removes all items so this screen shows no menu actions.
            menu.Clear();

            // The toolbar title and back button are set each time the menu is created.
            SetTitle();
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            // Cleared again on every prepare pass, so the menu stays empty whenever it is shown.
            menu.Clear();
        }

        public override void OnDestroy()
        {
            // Cancels the token of the most recent call only; null when no call has started yet.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            base.OnDestroy();
        }

        public static ShipmentPrintInfoAndOptionsFragment NewInstance(ShippingOrderModel shippingOrderModel, DoAccountShipmentResDTO doAccountShipmentRes)
        {
            // The values are set through an object initializer on fields, not through the
            // arguments bundle, so they exist only in this instance.
            var shipmentPrintInfoAndOptionsFragment = new ShipmentPrintInfoAndOptionsFragment
            {
                _shippingOrderModel = shippingOrderModel,
                _doAccountShipmentRes = doAccountShipmentRes
            };
            return shipmentPrintInfoAndOptionsFragment;
        }

        void Initialization(View rootView)
        {
            // Keeps the host activity for later resource lookups.
            _context = Activity;

            // Both come from the app's Ninject container: the view model handles all calls, and
            // the DTO supplies the first completed-shipment details shown.
            _customerExportViewModel = ZalmeRexApp.Container.Get<CustomerExportViewModel>();
            _shippingCompletedDTO = ZalmeRexApp.Container.Get<ShippingCompletedDTO>();

            _packageImgTV = rootView.FindViewById<TextView>(Resource.Id.packageImgTV);
            // Each step indicator gets the same filled background and a colour state list, so its
            // text colour follows the view's state.
            _packageImgTV.SetBackgroundResource(Resource.Drawable.rounded_background_blue_filled);
            _packageImgTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.textview_btn_txt_colour_selector));

            _collectionsImgTV = rootView.FindViewById<TextView>(Resource.Id.collectionsImgTV);
            _collectionsImgTV.SetBackgroundResource(Resource.Drawable.rounded_background_blue_filled);
            _collectionsImgTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.textview_btn_txt_colour_selector));

            _summaryImgTV = rootView.FindViewById<TextView>(Resource.Id.summaryImgTV);
            _summaryImgTV.SetBackgroundResource(Resource.Drawable.rounded_background_blue_filled);
            _summaryImgTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.textview_btn_txt_colour_selector));

            _printImgTV = rootView.FindViewById<TextView>(Resource.Id.printImgTV);
            _printImgTV.SetBackgroundResource(Resource.Drawable.rounded_background_blue_filled);
            _printImgTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.textview_btn_txt_colour_selector));

            _shipCodeTV = rootView.FindViewById<TextView>(Resource.Id.shipCodeTV);
            _collectionAddressTV = rootView.FindViewById<TextView>(Resource.Id.collectionAddressTV);
            _deliveryAddressTV = rootView.FindViewById<TextView>(Resource.Id.deliveryAddressTV);
            _statusTV = rootView.FindViewById<TextView>(Resource.Id.statusTV);

            _serviceCarrierLogoImgView = rootView.FindViewById<ImageView>(Resource.Id.serviceCarrierLogoImgView);

            _keepMeupdatedLabelTB = rootView.FindViewById<ToggleButton>(Resource.Id.keepMeupdatedLabelTB);
            _addToWatchListTB = rootView.FindViewById<ToggleButton>(Resource.Id.addToWatchListTB);

            _viewLabelsBtn = rootView.FindViewById<Button>(Resource.Id.viewLabelsBtn);
            _viewReceiptBtn = rootView.FindViewById<Button>(Resource.Id.viewReceiptBtn);
            _viewManifestBtn = rootView.FindViewById<Button>(Resource.Id.viewManifestBtn);
            _viewCommercialInvoiceBtn = rootView.FindViewById<Button>(Resource.Id.viewCommercialInvoiceBtn);
            // These three read from _contentView instead of rootView. Initialization is only
            // called with _contentView, so both refer to the same layout.
            _extDescriptionBtn = _contentView.FindViewById<Button>(Resource.Id.extDescriptionBtn);
            _indemnityBondBtn = _contentView.FindViewById<Button>(Resource.Id.indemnityBondBtn);
            _spacebetweenExtDesIndenity = _contentView.FindViewById<LinearLayout>(Resource.Id.spacebetweenExtDesIndenity);
        }

        void InitializeListeners()
        {
            // Labels go through HandleViewLabelsBtnClick so the permission callback can repeat
            // exactly the same path.
            _viewLabelsBtn.Click += (sender, e) =>
            {
                HandleViewLabelsBtnClick();
            };

            _viewReceiptBtn.Click += (sender, e) =>
            {
                // Requests the receipt for the first tracking value and the order's customer, with
                // hidePrice, isAttachment and isWarrantyEnabled all false.
                if (_doAccountShipmentRes != null && _doAccountShipmentRes.TrackingIds!=null)
                {
                    int trackingID = _doAccountShipmentRes.TrackingIds.OrderBy(kvp => kvp.Key).First().Value;
                    GenerateReceiptApiCall(trackingID,_shippingOrderModel.customerId,false,false,false);
                }
            };

            _viewManifestBtn.Click += (sender, e) =>
            {
                // Requests the manifest with the order's customer and service, null service date
                // and completion values, and the tracking value as text.
                if (_doAccountShipmentRes != null && _doAccountShipmentRes.TrackingIds!=null)
                {
                    int trackingID = _doAccountShipmentRes.TrackingIds.OrderBy(kvp => kvp.Key).First().Value;
                    EODManifestReportApiCall(_shippingOrderModel.customerId, _shippingOrderModel.shippingDetail.Service,null, trackingID+"", null);
                }
            };

            _viewCommercialInvoiceBtn.Click += (sender, e) =>
            {
                // Uses the lowest-key entry's value and asks for the invoice with isAttachment
                // false.
                int trackingID = _doAccountShipmentRes.TrackingIds.OrderBy(kvp => kvp.Key).First().Value;
                CommercialInvoiceApiCall(trackingID,false);
            };

            _extDescriptionBtn.Click += (sender, e) =>
            {
                // Without storage permission the request is made and the click ends there;
                // OnRequestPermissionsResult with code 2 starts the download once the grant
                // arrives.
                if (!UtilityDroid.IsStoragePermissionGranted(Activity))
                {
                    RequestPermissions(_permissionsStorage, StoragePermissionRequestIdExtDesc);
                    return;
                }
                int trackingID = _doAccountShipmentRes.TrackingIds.OrderBy(kvp => kvp.Key).First().Value;
                // The view model is given a path in the public Downloads folder, named by the
                // tracking value, and the same path is used later to open the file.
                string folderPathPublicDownloads = Environment.ExternalStorageDirectory.AbsolutePath + "/" + Environment.DirectoryDownloads;
                string localFilePath = folderPathPublicDownloads + "/ZalmeRex_EXTDescription_" + trackingID + ".pdf";
                GetExtendedDescriptionApiCall(trackingID + "", localFilePath);

            };

            _indemnityBondBtn.Click += (sender, e) =>
            {
                // Same flow as the extended description, using request code 3 and an indemnity
                // bond file name.
                if (!UtilityDroid.IsStoragePermissionGranted(Activity))
                {
                    RequestPermissions(_permissionsStorage, StoragePermissionRequestIdIndemnity);
                    return;
                }

                int trackingID = _doAccountShipmentRes.TrackingIds.OrderBy(kvp => kvp.Key).First().Value;
                string folderPathPublicDownloads = Environment.ExternalStorageDirectory.AbsolutePath + "/" + Environment.DirectoryDownloads;
                string localFilePath = folderPathPublicDownloads + "/ZalmeRex_IndemnityBond_" + trackingID + ".pdf";
                DownloadIndemnityBondApiCall(trackingID + "", localFilePath);
            };

            _addToWatchListTB.Click += (o, e) =>
            {
                if (_doAccountShipmentRes != null && _doAccountShipmentRes.TrackingIds!=null)
                {
                    // Both parts of the same lowest-key entry are sent: its int value as the
                    // tracking id and its key as the master tracking number.
                    int trackingID = _doAccountShipmentRes.TrackingIds.OrderBy(kvp => kvp.Key).First().Value;
                    var masterTrackingNumner = _doAccountShipmentRes.TrackingIds.OrderBy(kvp => kvp.Key).First().Key;
                    // A ToggleButton flips its state before Click fires, so Checked already holds
                    // the state the user asked for.
                    UpdateWatchStatusApiCall(trackingID, masterTrackingNumner, _addToWatchListTB.Checked);
                }
            };

            _keepMeupdatedLabelTB.Click += (o, e) =>
            {
            };
        }

        /// <summary>
        /// Sets the toolbar title and shows the back button; called from OnCreateOptionsMenu.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.QuickQuoteScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.no), Resources.GetString(Resource.String.back));
        }

        /// <summary>
        /// Shared by the button and the permission callback; it does nothing when there is no
        /// booking reply or it has no tracking ids.
        /// </summary>
        void HandleViewLabelsBtnClick()
        {
            if (_doAccountShipmentRes!=null && _doAccountShipmentRes.TrackingIds!=null)
            {
                int trackingID = _doAccountShipmentRes.TrackingIds.OrderBy(kvp => kvp.Key).First().Value;
                InitiatePrintViewLabelApiCall(trackingID);
            }
        }

        void ShowRequestStoragePermissionAlertDialog(int requestCode)
        {
            // Skips the dialog when there is no activity or the activity is finishing, since the
            // dialog needs a live activity to show in.
            if (Activity == null || (Activity != null && Activity.IsFinishing))
            {
                return;
            }

            var alertDialog = new CustomAlertDialog(Activity, ZalmeRexStringResource.RequestPermissionText, ZalmeRexStringResource.StoragePermissionRequiredMsg, ZalmeRexStringResource.OkayText, ZalmeRexStringResource.CancelText, true);
            // The dialog cannot be cancelled, so the user must press a button. Button type 0
            // requests the permissions again with the original code; any other type leaves the
            // action undone.
            alertDialog.SetCancelable(false);
            alertDialog.DialogBtnClick += (sender1, type) =>
            {
                if (type == 0)
                {
                    RequestPermissions(_permissionsStorage, requestCode);
                }
            };
            alertDialog.Show();
        }

        void SetData()
        {
            string collecitonAddress = "";
            string deliveryAddress = "";

            // The server's completed-shipment item is used if there is one; otherwise both
            // addresses are built from the order model.
            if (_shippingCompletedDTO != null && _shippingCompletedDTO.ShippingItemList != null && _shippingCompletedDTO.ShippingItemList.Count > 0)
            {
                // Only the first item is read, even when the list holds more than one.
                ShippingCompletedDetailDTO shippingCompletedDTO = _shippingCompletedDTO.ShippingItemList[0];
                collecitonAddress = shippingCompletedDTO.CollectionAddress;
                deliveryAddress = shippingCompletedDTO.DeliveryAddress;
            }
            else
            {
                ShippingAddressDTO collectionAddressDTO = _shippingOrderModel.shippingOrder.CollectionAddress;
                ShippingAddressDTO deliveryAddressDTO = _shippingOrderModel.shippingOrder.DeliveryAddress;

                // The collection address leaves out company and contact by passing empty strings;
                // the delivery address includes both.
                collecitonAddress = ApplicationUtility.CreateCompleteAddressString("", "", collectionAddressDTO.Address1, collectionAddressDTO.Address2, collectionAddressDTO.Address3, collectionAddressDTO.City, collectionAddressDTO.PostalCode, "", "");
                deliveryAddress = ApplicationUtility.CreateCompleteAddressString(deliveryAddressDTO.Company, deliveryAddressDTO.ContactName, deliveryAddressDTO.Address1, deliveryAddressDTO.Address2, deliveryAddressDTO.Address3, deliveryAddressDTO.City, deliveryAddressDTO.PostalCode, "", "");
            }

            _collectionAddressTV.Text = collecitonAddress;
            _deliveryAddressTV.Text = deliveryAddress;
            // The status is fixed text made of two resource strings joined by " - "; it is not
            // read from any reply.
            _statusTV.Text = ZalmeRexStringResource.ShipmentStatusBookedIn + " - " + ZalmeRexStringResource.ShipmentPrintInfoAwatingCollectionText;

            // The logo is looked up by service name and service type code. When none is found, the
            // image view keeps what the layout gave it.
            Bitmap logoBitmap = UtilityDroid.GetServiceCompanyLogoBitmap(Activity, _shippingOrderModel.shippingOrder.PackageShipmentDetail.Service.Name, _shippingOrderModel.shippingOrder.PackageShipmentDetail.ServiceType.Code);
            if (logoBitmap != null)
            {
                _serviceCarrierLogoImgView.SetImageBitmap(logoBitmap);
            }

            // Every tracking key is listed, one per line, in the collection's own order, not in
            // the sorted order the actions use.
            if (_doAccountShipmentRes != null && _doAccountShipmentRes.TrackingIds != null)
            {
                string trackingIDs = "";
                foreach (var kvp in _doAccountShipmentRes.TrackingIds) {
                    trackingIDs += kvp.Key + "\n";
                }
                // Drops the trailing newline. Keys "A" and "B" give "A\nB\n", which is trimmed to
                // "A\nB". A one-character string, which only an empty key produces, is left
                // unchanged.
                trackingIDs = !string.IsNullOrEmpty(trackingIDs) && trackingIDs.Length > 1 ? trackingIDs.Remove(trackingIDs.Length - 1, 1) : trackingIDs;
                _shipCodeTV.Text = trackingIDs;
            }

            // Visibility depends on the same completed-shipment data, so it is worked out again on
            // every SetData call.
            SetButtonsVisibility();
        }

        void SetButtonsVisibility()
        {
            // With a completed item, the receipt button is always shown and each other button
            // follows its own flag on that item.
            if (_shippingCompletedDTO != null && _shippingCompletedDTO.ShippingItemList != null && _shippingCompletedDTO.ShippingItemList.Count > 0)
            {
                ShippingCompletedDetailDTO shipmentModel = _shippingCompletedDTO.ShippingItemList[0];
                _viewReceiptBtn.Visibility = ViewStates.Visible;

                if (shipmentModel.IsViewAirBill)
                {
                    _viewLabelsBtn.Visibility = ViewStates.Visible;
                }
                else
                {
                    _viewLabelsBtn.Visibility = ViewStates.Gone;
                }

                if (shipmentModel.IsExtendedDescription)
                {
                    _extDescriptionBtn.Visibility = ViewStates.Visible;
                }
                else
                {
                    // The spacer is hidden when either neighbouring button is hidden; this method
                    // only ever hides it.
                    _extDescriptionBtn.Visibility = ViewStates.Gone;
                    _spacebetweenExtDesIndenity.Visibility = ViewStates.Gone;
                }

                if (shipmentModel.IsIndemnityBond)
                {
                    _indemnityBondBtn.Visibility = ViewStates.Visible;
                }
                else
                {
                    _indemnityBondBtn.Visibility = ViewStates.Gone;
                    _spacebetweenExtDesIndenity.Visibility = ViewStates.Gone;
                }

                if (shipmentModel.IsCommercialInvoice)
                {
                    _viewCommercialInvoiceBtn.Visibility = ViewStates.Visible;
                }
                else
                {
                    _viewCommercialInvoiceBtn.Visibility = ViewStates.Gone;
                }

                if (shipmentModel.IsManifest)
                {
                    _viewManifestBtn.Visibility = ViewStates.Visible;
                }
                else
                {
                    _viewManifestBtn.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                // Without completed details every document button is hidden, and the spacer is
                // left as it was.
                _viewLabelsBtn.Visibility = ViewStates.Gone;
                _viewManifestBtn.Visibility = ViewStates.Gone;
                _viewReceiptBtn.Visibility = ViewStates.Gone;
                _indemnityBondBtn.Visibility = ViewStates.Gone;
                _extDescriptionBtn.Visibility = ViewStates.Gone;
                _viewCommercialInvoiceBtn.Visibility = ViewStates.Gone;

            }
        }

        /// <summary>
        /// Passes document content to the activity's web-view dialog; receipt, manifest, invoice
        /// and view-label replies end up here.
        /// </summary>
        void ShowDocumentWebViewDialogFragment(string content)
        {
            ((MainActivity)Activity).SetAndOpenDocumentWebViewDialogFragment(content, true, true);
        }

        void InitiatePrintViewLabelApiCall(int trackingId)
        {
            // Saving the label writes to external storage, so permission is checked first; request
            // code 1 comes back here through HandleViewLabelsBtnClick.
            if (!UtilityDroid.IsStoragePermissionGranted(Activity))
            {
                RequestPermissions(_permissionsStorage, StoragePermissionRequestId);
                return;
            }
            PrintViewLabelApiCall(trackingId);
        }

        /// <summary>
        /// Every call method below follows this pattern: show progress, run the request in Task.Run
        /// with a new two-minute cancellation source, then pass the result to its Parse method
        /// after the await.
        /// </summary>
        async void UpdateWatchStatusApiCall(int trackingId, string masterTrackingNumner, bool shouldAddToWatchList)
        {
            ShownProgress(true);

            // The await resumes on the calling context, so the Parse method runs where it can
            // update views.
            var response = await Task.Run(async () =>
            {
                UpdateWatchStatusInputModel inputModel = _customerExportViewModel.CreateUpdateWatchStatusApiCallRequest(trackingId, masterTrackingNumner, shouldAddToWatchList);

                _cancellationTokenSource = new CancellationTokenSource();
                // 120000 ms is two minutes; after that the token is cancelled.
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;
                var response = await _customerExportViewModel.UpdateWatchStatusApiCall(inputModel, cancellationToken);
                return response;

            });
            
            ParseUpdateWatchStatusResponse(response,shouldAddToWatchList);
        }

        /// <summary>
        /// Fetches label content for an id and a customer; ParseViewLabelApiCallResponse shows a
        /// reply that has data in the document dialog.
        /// </summary>
        async void ViewLabelApiCall(int id, int customerId)
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;
                var response = await _customerExportViewModel.ViewLabelApiCall(id,customerId, cancellationToken);
                return response;

            });
            ParseViewLabelApiCallResponse(response);
        }

        /// <summary>
        /// First step of the label flow: it asks for the label file location, and
        /// ParsePrintViewLabelApiCallResponse then downloads that file.
        /// </summary>
        async void PrintViewLabelApiCall(int trackingID)
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;
                var response = await _customerExportViewModel.PrintViewLabelApiCall(trackingID, cancellationToken);
                return response;

            });
            ParsePrintViewLabelApiCallResponse(response);
        }

        /// <summary>
        /// Fetches the commercial invoice; a reply with data is shown in the document dialog.
        /// </summary>
        async void CommercialInvoiceApiCall(int id, bool isAttachment)
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;
                var response = await _customerExportViewModel.CommercialInvoiceApiCall(id,isAttachment,cancellationToken);
                return response;

            });
            ParseCommercialInvoiceApiCallResponse(response);
        }

        /// <summary>
        /// The reply is only a success flag, so the same local path is passed on to the Parse
        /// method to open the file.
        /// </summary>
        async void GetExtendedDescriptionApiCall(string trackingId, string localFilePath)
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;
                var response = await _customerExportViewModel.GetExtendedDescriptionApiCall(trackingId,localFilePath, cancellationToken);
                return response;

            });
            ParseGetExtendedDescriptionApiCallResponse(response,localFilePath);
        }

        async void DownloadIndemnityBondApiCall(string trackingId, string localFilePath)
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;
                var response = await _customerExportViewModel.DownloadIndemnityBondApiCall(trackingId,localFilePath, cancellationToken);
                return response;

            });
            ParseDownloadIndemnityBondApiCallResponse(response,localFilePath);
        }

        /// <summary>
        /// Second step of the label flow: it fetches the URL into the local path, and returns
        /// before showing progress if the activity is gone.
        /// </summary>
        async void DownloadFile(string fileUrl, string localFilePath)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;
                var response = await _customerExportViewModel.DownloadFile(fileUrl,localFilePath);
                return response;

            });
            ParseDownloadFileResponse(response,localFilePath);
        }

        /// <summary>
        /// Fetches receipt content with the given price, attachment and warranty options; the reply
        /// is shown as a document.
        /// </summary>
        async void GenerateReceiptApiCall(int id, int customerId, bool hidePrice, bool isAttachment, bool isWarrantyEnabled)
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;
                var response = await _customerExportViewModel.GenerateReceiptApiCall(id, customerId, hidePrice,isAttachment, isWarrantyEnabled, cancellationToken);
                return response;

            });
            ParseGenerateReceiptApiCallResponse(response);
        }

        /// <summary>
        /// Fetches the end-of-day manifest; any filter arguments the caller passes as null are
        /// forwarded as null.
        /// </summary>
        async void EODManifestReportApiCall(int customerId, string serviceName, string serviceDate, string trackingId, string shipmentCompleted)
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;
                var response = await _customerExportViewModel.EODManifestReportApiCall(customerId,serviceName,serviceDate,trackingId,shipmentCompleted,cancellationToken);
                return response;

            });
            ParseEODManifestReportApiCallResponse(response);
        }

        /// <summary>
        /// Refreshes the completed-shipment details for this booking, sending mode 0, batch index
        /// 0, no extra details, type Manual and the booking's tracking ids.
        /// </summary>
        async void DoShipmentApiCall()
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                DoShipmentInputModel inputModel = new DoShipmentInputModel()
                {
                    SelectedShipmentMode = 0,
                    BatchShipmentIndex = 0,
                    addlShipmentDetail = null,
                    Type = GlobalTypes.ShippingCompletedShipmentType.Manual,
                    TrackingIds = _doAccountShipmentRes.TrackingIds
                };

                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;
                var response = await _customerExportViewModel.DoShipmentApiCall(inputModel, cancellationToken);
                return response;

            });
            ParseDoShipmentApiCallResponse(response);
        }

        /// <summary>
        /// A failed status or missing reply shows an error and sets the toggle to the opposite of
        /// the request. A reply without data, or one carrying a data message, shows that message
        /// and keeps the requested state. Otherwise a fixed confirmation is shown.
        /// </summary>
        void ParseUpdateWatchStatusResponse(ResponseDTO<ResponseDTO<string>> response, bool shouldAddToWatchList)
        {
            // Inherited guard: when it returns false, the reply is dropped without hiding progress
            // or touching any view.
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentPrintInfoAndOptionsFragment)))
            {
                return;
            }

            ShownProgress(false);
            // Status1001 is the only status treated as success. A null reply counts as a failure,
            // and response?.Message avoids dereferencing it.
            if (response == null || response.Status != ResponseStatus.Status1001)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallUpdateWatchStatusErrorMsg);
                _addToWatchListTB.Checked = !shouldAddToWatchList;
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallUpdateWatchStatusErrorMsg);
                _addToWatchListTB.Checked = shouldAddToWatchList;
            }
            else if (response!=null && response.Data!=null && !string.IsNullOrEmpty(response.Data.Message))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, response.Data.Message);
                _addToWatchListTB.Checked = shouldAddToWatchList;
            }
            else
            {
                // Confirmation text depends only on the requested state, not on the reply.
                string message = shouldAddToWatchList ? "Added to Watch List" : "Removed from Watch List" ;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, message);
                _addToWatchListTB.Checked = shouldAddToWatchList;
            }
        }

        void ParseViewLabelApiCallResponse(ResponseDTO<string> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentPrintInfoAndOptionsFragment)))
            {
                return;
            }

            ShownProgress(false);
            // Same three outcomes as the other handlers: error, no data, or show the returned
            // content in the document dialog.
            if (response == null || response.Status != ResponseStatus.Status1001)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallViewLabelErrorMsg);
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallViewLabelNoDataMsg);
            }
            else
            {
                ShowDocumentWebViewDialogFragment(response.Data);
            }
        }

        void ParsePrintViewLabelApiCallResponse(ResponseDTO<PrintViewLabelOutputModel> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentPrintInfoAndOptionsFragment)))
            {
                return;
            }

            ShownProgress(false);
            if (response == null || response.Status != ResponseStatus.Status1001)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallViewLabelErrorMsg);
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallViewLabelNoDataMsg);
            }
            else
            {
                // The file name comes from the file URL. The file is saved in a folder under the
                // external storage root, which is created if it is missing.
                var localFileName = ApplicationUtility.GetFileNameFromURL(response.Data.FilePath);
                var folderPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/ZalmeRex";

                Java.IO.File f = new Java.IO.File(folderPath);
                if (f != null)
                {
                    if (!f.Exists() || !f.IsDirectory)
                    {
                        // Mkdir creates only the last directory level, which is enough because the
                        // parent is the external storage root.
                        f.Mkdir();
                    }
                }

                var localFilePath = f.AbsolutePath + "/" + localFileName;
                // The download is a separate call with its own progress cycle and result handler.
                DownloadFile(response.Data.FilePath, localFilePath);
            }
        }

        void ParseDownloadFileResponse(ResponseDTO<bool> response, string localPath)
        {
            // Checks the activity instead of the fragment guard the other handlers use, because
            // the result needs a live activity for the dialog or intent.
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);
            if (response == null || response.Status != ResponseStatus.Status1001)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.ApiCallDownloadFileErrorMsg);
            }
            else if (response != null && !response.Data)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.ApiCallDownloadFileErrorMsg);
            }
            else
            {
                // Shows the saved path and opens the file with an intent.
                var message = "File Downloaded at " + localPath;
                UtilityDroid.OpenFileIntent(Activity, localPath, message);
            }
        }

        void ParseGenerateReceiptApiCallResponse(ResponseDTO<string> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentPrintInfoAndOptionsFragment)))
            {
                return;
            }

            ShownProgress(false);
            if (response == null || response.Status != ResponseStatus.Status1001)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGenerateReceiptErrorMsg);
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGenerateReceiptNoDataMsg);
            }
            else
            {
                ShowDocumentWebViewDialogFragment(response.Data);
            }
        }

        void ParseEODManifestReportApiCallResponse(ResponseDTO<string> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentPrintInfoAndOptionsFragment)))
            {
                return;
            }

            ShownProgress(false);
            if (response == null || response.Status != ResponseStatus.Status1001)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallEODManifestErrorMsg);
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallEODManifestNoDataMsg);
            }
            else
            {
                ShowDocumentWebViewDialogFragment(response.Data);
            }
        }

        /// <summary>
        /// On success the completed details are replaced, and SetData refills the whole screen and
        /// works out the button visibility again.
        /// </summary>
        void ParseDoShipmentApiCallResponse(ResponseDTO<DoShipmentOutputModel> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentPrintInfoAndOptionsFragment)))
            {
                return;
            }

            ShownProgress(false);
            if (response == null || response.Status != ResponseStatus.Status1001)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallEODManifestErrorMsg);
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallEODManifestNoDataMsg);
            }
            else
            {
                // This overwrites the DTO resolved from the container in Initialization for the
                // rest of this fragment's life.
                _shippingCompletedDTO = response.Data.ShipmentInfo;
                SetData();
            }
        }

        void ParseCommercialInvoiceApiCallResponse(ResponseDTO<string> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentPrintInfoAndOptionsFragment)))
            {
                return;
            }

            ShownProgress(false);
            if (response == null || response.Status != ResponseStatus.Status1001)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallCommercialInvoiceErrorMsg);
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallCommercialInvoiceNoDataMsg);
            }
            else
            {
                ShowDocumentWebViewDialogFragment(response.Data);
            }
        }

        /// <summary>
        /// Data says whether the file was written; only true opens the file at the path chosen
        /// before the call.
        /// </summary>
        void ParseGetExtendedDescriptionApiCallResponse(ResponseDTO<bool> response,string localFilePath)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentPrintInfoAndOptionsFragment)))
            {
                return;
            }

            ShownProgress(false);
            if (response == null || response.Status != ResponseStatus.Status1001)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetExtendedDescriptionErrorMsg);
            }
            else if (response != null && !response.Data)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetExtendedDescriptionErrorMsg);
            }
            else
            {
                var message = "File Downloaded at " + localFilePath;
                UtilityDroid.OpenFileIntent(Activity, localFilePath, message);
            }
        }

        /// <summary>
        /// Same outcomes as the extended-description handler, using the indemnity bond messages.
        /// </summary>
        void ParseDownloadIndemnityBondApiCallResponse(ResponseDTO<bool> response, string localFilePath)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentPrintInfoAndOptionsFragment)))
            {
                return;
            }

            ShownProgress(false);
            if (response == null || response.Status != ResponseStatus.Status1001)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallPrintIndemnityBondErrorMsg);
            }
            else if (response != null && !response.Data)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallPrintIndemnityBondNoDataMsg);
            }
            else
            {
                var message = "File Downloaded at " + localFilePath;
                UtilityDroid.OpenFileIntent(Activity, localFilePath, message);
            }
        }
    }
}
