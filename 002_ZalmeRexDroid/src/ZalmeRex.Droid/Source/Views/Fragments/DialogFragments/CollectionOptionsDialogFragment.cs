/*
 * Books a collection for a tracked shipment in two steps. Opening the dialog loads the carrier's
 * collection details once, which are the billing detail with its lists of choices and the first
 * allowed date. SetData moves an earlier date up to that first date and fills one spinner each for
 * schedule, ready time, close time and pickup location. Every spinner and the date picker write
 * straight into the shared _billingDetail, so it always holds the current choices. The book button
 * copies the location description into it, checks it, and sends it with the tracking id. A
 * successful booking hands back the scheduled time and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Fragments.DialogFragments;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.BookingHistory;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments.DialogFragments
{
    /// <summary>
    /// Books a collection for a shipment that is booked but not collected: the carrier's collection details
    /// (date, ready and close time, where to pick up) are chosen, the collection is booked and the time it is
    /// scheduled for is handed back.
    /// </summary>
    public class CollectionOptionsDialogFragment : Android.Support.V4.App.DialogFragment
    {
        #region Constants

        /// <summary>
        /// The pickup location whose place is described in words
        /// </summary>
        private const string OtherLocationPickUpCode = "OTH";
        /// <summary>
        /// The format of the collection date shown in the dialog and of the first date named in the
        /// validation message.
        /// </summary>
        private const string CollectionDateFormat = "dd MMM yyyy";

        #endregion

        #region Data Members

        #region Views

        TextView _scheduleLabelTV;
        Spinner _scheduleSpinner;
        TextView _collectionDateValueTV;
        TextView _readyTimeLabelTV;
        Spinner _readyTimeSpinner;
        TextView _closeTimeLabelTV;
        Spinner _closeTimeSpinner;
        TextView _pickupLocationLabelTV;
        Spinner _pickupLocationSpinner;
        EditText _locationDescriptionET;
        ProgressBar _progressBar;
        Button _bookBtn;
        Button _cancelBtn;

        #endregion

        TrackingsHistoryData _trackingsHistoryData;
        /// <summary>
        /// Called with the scheduled time of a successful booking, before the dialog closes.
        /// </summary>
        Action<string> _onBookCollectionAction;
        TrackingViewModel _trackingViewModel;
        /// <summary>
        /// Null until the details are loaded; after that it is the one object that every choice is
        /// written into and that is sent to book.
        /// </summary>
        BillingDetailDTO _billingDetail;
        /// <summary>
        /// The first date a collection may be booked for; only its date part is compared.
        /// </summary>
        DateTime _minCollectionDate;
        /// <summary>
        /// Set by ShowProgress; the book button and the date field ignore taps while it is true.
        /// </summary>
        bool _isApiCallInProgress;
        CancellationTokenSource _cancellationTokenSource;

        #endregion

        #region Constructors

        public CollectionOptionsDialogFragment()
        {

        }

        #endregion

        #region Public Methods

        public static CollectionOptionsDialogFragment NewInstance(TrackingsHistoryData trackingsHistoryData, Action<string> onBookCollectionAction)
        {
            var fragment = new CollectionOptionsDialogFragment();
            fragment._trackingsHistoryData = trackingsHistoryData;
            fragment._onBookCollectionAction = onBookCollectionAction;
            return fragment;
        }

        #endregion

        #region Overridden Methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.dialog_collection_options, container, false);
            Initialization(view);
            InitializeListeners();

            // A new view loads the details only when none are held yet; otherwise it shows the
            // ones kept in the field.
            if (_billingDetail == null)
            {
                GetManualCollectionDetailsApiCall();
            }
            else
            {
                SetData();
            }
            return view;
        }

        public override void OnDestroy()
        {
            // Cancels the last call started; a result that still arrives is dropped by
            // IsActivityNullOrFinishing.
            _cancellationTokenSource?.Cancel();

            base.OnDestroy();
        }

        #endregion

        #region Private Methods

        private void Initialization(View rootView)
        {
            _trackingViewModel = ZalmeRexApp.Container.Get<TrackingViewModel>();

            _scheduleLabelTV = rootView.FindViewById<TextView>(Resource.Id.collectionOptionsScheduleLabelTV);
            _scheduleSpinner = rootView.FindViewById<Spinner>(Resource.Id.collectionOptionsScheduleSpinner);
            _collectionDateValueTV = rootView.FindViewById<TextView>(Resource.Id.collectionOptionsDateValueTV);
            _readyTimeLabelTV = rootView.FindViewById<TextView>(Resource.Id.collectionOptionsReadyTimeLabelTV);
            _readyTimeSpinner = rootView.FindViewById<Spinner>(Resource.Id.collectionOptionsReadyTimeSpinner);
            _closeTimeLabelTV = rootView.FindViewById<TextView>(Resource.Id.collectionOptionsCloseTimeLabelTV);
            _closeTimeSpinner = rootView.FindViewById<Spinner>(Resource.Id.collectionOptionsCloseTimeSpinner);
            _pickupLocationLabelTV = rootView.FindViewById<TextView>(Resource.Id.collectionOptionsPickupLocationLabelTV);
            _pickupLocationSpinner = rootView.FindViewById<Spinner>(Resource.Id.collectionOptionsPickupLocationSpinner);
            _locationDescriptionET = rootView.FindViewById<EditText>(Resource.Id.collectionOptionsLocationDescriptionET);
            _progressBar = rootView.FindViewById<ProgressBar>(Resource.Id.collectionOptionsProgressBar);
            _bookBtn = rootView.FindViewById<Button>(Resource.Id.collectionOptionsBookBtn);
            _cancelBtn = rootView.FindViewById<Button>(Resource.Id.collectionOptionsCancelBtn);
        }

        private void InitializeListeners()
        {
            _collectionDateValueTV.Click += OnCollectionDateValueTVClick;
            _bookBtn.Click += OnBookBtnClick;
            _cancelBtn.Click += (sender, e) => Dismiss();
        }

        private void ShowProgress(bool show)
        {
            // Only the progress bar and the flag change; the buttons stay enabled, and the click
            // handlers check the flag.
            _isApiCallInProgress = show;
            if (_progressBar != null)
            {
                _progressBar.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        private bool IsActivityNullOrFinishing()
        {
            return Activity == null || Activity.IsFinishing || !IsAdded;
        }

        private void SetData()
        {
            // The collection is never earlier than the carrier's first collection date
            if (_billingDetail.DateCollection.Date < _minCollectionDate.Date)
            {
                // A held date that is two days before the first allowed date is replaced by the
                // first allowed date, with its time of day dropped.
                _billingDetail.DateCollection = _minCollectionDate.Date;
            }
            SetCollectionDate();

            SetScheduleSpinner();
            // Each spinner writes its choice into the matching field of _billingDetail.
            SetListItemSpinner(_readyTimeLabelTV, _readyTimeSpinner, _billingDetail.ReadyTimeList, _billingDetail.ReadyTime, item => _billingDetail.ReadyTime = item.Value);
            SetListItemSpinner(_closeTimeLabelTV, _closeTimeSpinner, _billingDetail.CloseTimeList, _billingDetail.CloseTime, item => _billingDetail.CloseTime = item.Value);
            SetListItemSpinner(_pickupLocationLabelTV, _pickupLocationSpinner, _billingDetail.LocationPickUpList, _billingDetail.LocationPickUp, item =>
            {
                // A change of pickup location also shows or hides the description field.
                _billingDetail.LocationPickUp = item.Value;
                ManageLocationDescriptionVisibility();
            });
            // Puts the held description in the field before its visibility is set from the chosen
            // location.
            _locationDescriptionET.Text = _billingDetail.LocationDescription;
            ManageLocationDescriptionVisibility();
        }

        private void SetCollectionDate()
        {
            _collectionDateValueTV.Text = ApplicationUtility.GetDateTime(_billingDetail.DateCollection, CollectionDateFormat);
        }

        private void SetScheduleSpinner()
        {
            // The schedule list is copied, so a null list becomes an empty one.
            var scheduleItems = new List<ListItemDTO>();
            if (_billingDetail.CollectionScheduleList != null)
            {
                scheduleItems.AddRange(_billingDetail.CollectionScheduleList);
            }

            // The schedule is shown only when the carrier allows collection options and the list
            // has items; otherwise the schedule choice held in _billingDetail is not changed.
            bool shouldShowSchedule = _billingDetail.IsVisibleCollectionOptions && scheduleItems.Count > 0;
            _scheduleLabelTV.Visibility = shouldShowSchedule ? ViewStates.Visible : ViewStates.Gone;
            _scheduleSpinner.Visibility = shouldShowSchedule ? ViewStates.Visible : ViewStates.Gone;
            if (!shouldShowSchedule)
            {
                return;
            }

            SetListItemSpinner(_scheduleLabelTV, _scheduleSpinner, scheduleItems, _billingDetail.CollectionSchedule, item => _billingDetail.CollectionSchedule = item.Value);
        }

        /// <summary>
        /// Fills a spinner with its list, shows the chosen value (the first item when none is chosen) and writes a new choice with onItemSelect.
        /// A list without items hides the spinner and its label.
        /// </summary>
        private void SetListItemSpinner(TextView labelTV, Spinner spinner, List<ListItemDTO> items, string selectedValue, Action<ListItemDTO> onItemSelect)
        {
            // A null or empty list hides the spinner and its label and writes no value.
            bool hasItems = items != null && items.Count > 0;
            labelTV.Visibility = hasItems ? ViewStates.Visible : ViewStates.Gone;
            spinner.Visibility = hasItems ? ViewStates.Visible : ViewStates.Gone;
            if (!hasItems)
            {
                return;
            }

            var spinnerAdapter = new ArrayAdapter<ListItemDTO>(Activity, Resource.Layout.SpinnerLayout, items);
            spinnerAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            spinner.Adapter = spinnerAdapter;

            // The chosen value is matched by Value: with items A, B and C, a value of B gives
            // position 1, and a null value or one that is not in the list gives 0.
            int position = !string.IsNullOrEmpty(selectedValue) ? items.FindIndex(item => selectedValue.Equals(item.Value)) : -1;
            if (position < 0)
            {
                position = 0;
            }
            spinner.SetSelection(position);
            // The shown item is written back at once, so _billingDetail holds a value from the
            // list even if the spinner is never touched.
            onItemSelect(items[position]);

            // The selection handler is added in a posted runnable, after this method has set the
            // first selection and written its value.
            spinner.Post(() =>
            {
                spinner.ItemSelected += (sender, e) =>
                {
                    // Positions outside the list are ignored.
                    if (e.Position >= 0 && e.Position < items.Count)
                    {
                        onItemSelect(items[e.Position]);
                    }
                };
            });
        }

        private void ManageLocationDescriptionVisibility()
        {
            // The description field is shown only for the pickup location coded OTH.
            _locationDescriptionET.Visibility = OtherLocationPickUpCode.Equals(_billingDetail.LocationPickUp) ? ViewStates.Visible : ViewStates.Gone;
        }

        private bool ValidateInputs()
        {
            // The date is checked again before booking, with the first allowed date named in the
            // message.
            if (_billingDetail.DateCollection.Date < _minCollectionDate.Date)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, string.Format(ZalmeRexStringResource.CollectionDateValidationMsg, ApplicationUtility.GetDateTime(_minCollectionDate, CollectionDateFormat)));
                return false;
            }

            // A shown description must not be blank.
            if (_locationDescriptionET.Visibility == ViewStates.Visible && string.IsNullOrWhiteSpace(_locationDescriptionET.Text))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.FieldEmptyValidationMsg);
                return false;
            }

            return true;
        }

        #endregion

        #region API Calls

        private async void GetManualCollectionDetailsApiCall()
        {
            ShowProgress(true);
            // The carrier of the tracked shipment picks the collection details; with no tracking
            // data an empty string is sent.
            string service = _trackingsHistoryData != null ? _trackingsHistoryData.carrier : "";
            ResponseDTO<GetManualCollectionDetailOutputModel> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var token = _cancellationTokenSource.Token;
                return await _trackingViewModel.GetManualCollectionDetailsApiCall(service, token);
            });

            ParseGetManualCollectionDetailsResponse(response);
        }

        private async void BookCollectionApiCall()
        {
            ShowProgress(true);
            // The whole billing detail, with every current choice, is sent with the tracking id.
            var bookCollectionInputModel = new BookCollectionInputModel { BillingDetail = _billingDetail, TrackingId = _trackingsHistoryData.id };
            ResponseDTO<BookCollectionOutputModel> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var token = _cancellationTokenSource.Token;
                return await _trackingViewModel.BookCollectionApiCall(bookCollectionInputModel, token);
            });

            ParseBookCollectionResponse(response);
        }

        #endregion

        #region Api Responses

        private void ParseGetManualCollectionDetailsResponse(ResponseDTO<GetManualCollectionDetailOutputModel> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShowProgress(false);

            // With no billing detail there is nothing to choose from, so the error is shown and
            // the dialog is closed.
            if (response == null || response.Status != ResponseStatus.Success || response.Data == null || response.Data.BillingDetail == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetManualCollectionDetailsErrorMsg);
                Dismiss();
                return;
            }

            _billingDetail = response.Data.BillingDetail;
            // The first allowed date arrives together with the details and is used by every later
            // date check.
            _minCollectionDate = response.Data.MinCollectionDate;
            SetData();
        }

        private void ParseBookCollectionResponse(ResponseDTO<BookCollectionOutputModel> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShowProgress(false);

            if (response == null || response.Status != ResponseStatus.Success || response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallBookCollectionErrorMsg);
                // A failed booking leaves the dialog open with the choices kept, so booking can be
                // tried again.
                return;
            }

            _onBookCollectionAction?.Invoke(response.Data.Scheduled);
            Dismiss();
        }

        #endregion

        #region Listener Methods

        private void OnCollectionDateValueTVClick(object sender, EventArgs e)
        {
            // There is no date to edit until the details have loaded, and none is changed during a
            // call.
            if (_billingDetail == null || _isApiCallInProgress)
            {
                return;
            }

            var datePickerDialogFragment = new DatePickerDialogFragment(Activity, _billingDetail.DateCollection, OnCollectionDateSet);
            datePickerDialogFragment.Show(Activity.SupportFragmentManager, nameof(DatePickerDialogFragment));
        }

        private void OnCollectionDateSet(int year, int month, int day)
        {
            // DateTime takes the month from 1 to 12 and throws for any other value.
            var collectionDate = new DateTime(year, month, day);
            // An earlier date is refused with the message, and the date held before stays.
            if (collectionDate < _minCollectionDate.Date)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, string.Format(ZalmeRexStringResource.CollectionDateValidationMsg, ApplicationUtility.GetDateTime(_minCollectionDate, CollectionDateFormat)));
                return;
            }

            _billingDetail.DateCollection = collectionDate;
            SetCollectionDate();
        }

        private void OnBookBtnClick(object sender, EventArgs e)
        {
            if (_isApiCallInProgress)
            {
                return;
            }

            // With no details loaded, the book button asks for them again instead of booking.
            if (_billingDetail == null)
            {
                GetManualCollectionDetailsApiCall();
                return;
            }

            UtilityDroid.HideSoftKeyboard(Activity, _bookBtn);

            // A hidden description is sent as an empty string; a shown one is trimmed.
            _billingDetail.LocationDescription = _locationDescriptionET.Visibility == ViewStates.Visible ? _locationDescriptionET.Text.Trim() : "";
            if (ValidateInputs())
            {
                BookCollectionApiCall();
            }
        }

        #endregion
    }
}
