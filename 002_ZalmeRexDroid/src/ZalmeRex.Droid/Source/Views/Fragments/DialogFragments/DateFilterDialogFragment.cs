/*
 * Lets the user pick a from date and a to date in a dialog and returns them through a callback.
 * NewInstance stores the starting dates, the callback and the view model in fields. OnCreateView
 * finds the views, wires the listeners and shows both dates. Tapping a date opens a
 * DatePickerDialogFragment whose result comes back through OnFromDateSet or OnToDateSet.
 * SetFromDate and SetToDate then keep each field and its label in step. Filter asks the view model
 * to validate the pair, then either shows its message or dismisses the dialog and invokes the
 * callback.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Fragments.DialogFragments;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments.DialogFragments
{
    /// <summary>
    /// Picks the from and to dates of a date filter. Filter checks that the from date is not later than the to date
    /// and hands both back.
    /// </summary>
    public class DateFilterDialogFragment : Android.Support.V4.App.DialogFragment
    {
        #region Data Members

        #region Views

        TextView _fromDateTV;
        TextView _toDateTV;
        Button _filterBtn;
        Button _cancelBtn;

        #endregion

        /// <summary>
        /// These start as the values passed to NewInstance and are replaced by each picked date. A
        /// fragment built with the parameterless constructor keeps DateTime default values and a
        /// null callback.
        /// </summary>
        DateTime _fromDate;
        DateTime _toDate;
        Action<DateTime, DateTime> _onFilterDateSelect;
        InvoiceViewModel _invoiceViewModel;

        #endregion

        #region Constructors

        public DateFilterDialogFragment()
        {

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The fields are set only here, after construction. invoiceViewModel may be null, in which
        /// case Initialization resolves one.
        /// </summary>
        public static DateFilterDialogFragment NewInstance(DateTime fromDate, DateTime toDate, Action<DateTime, DateTime> onFilterDateSelect, InvoiceViewModel invoiceViewModel)
        {
            var fragment = new DateFilterDialogFragment();
            fragment._fromDate = fromDate;
            fragment._toDate = toDate;
            fragment._onFilterDateSelect = onFilterDateSelect;
            fragment._invoiceViewModel = invoiceViewModel;
            return fragment;
        }

        #endregion

        #region Overridden Methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.dialog_date_filter, container, false);
            Initialization(view);
            InitializeListeners();
            // Runs after Initialization because SetFromDate and SetToDate write to the text views
            // and read the culture through _invoiceViewModel.
            SetFromDate(_fromDate);
            SetToDate(_toDate);
            return view;
        }

        #endregion

        #region Private Methods

        private void Initialization(View rootView)
        {
            // A null view model from NewInstance is replaced with the one from the app's Ninject
            // container, so the culture lookup and the validation have one to call.
            if (_invoiceViewModel == null)
            {
                _invoiceViewModel = ZalmeRexApp.Container.Get<InvoiceViewModel>();
            }

            _fromDateTV = rootView.FindViewById<TextView>(Resource.Id.fromDateTV);
            _toDateTV = rootView.FindViewById<TextView>(Resource.Id.toDateTV);
            _filterBtn = rootView.FindViewById<Button>(Resource.Id.filterBtn);
            _cancelBtn = rootView.FindViewById<Button>(Resource.Id.cancelBtn);
        }

        private void InitializeListeners()
        {
            _fromDateTV.Click += (sender, e) =>
            {
                // The picker opens on the current from date and reports back to OnFromDateSet. The
                // tags tell the two pickers apart in the fragment manager.
                DatePickerDialogFragment datePickerDialogFragment = new DatePickerDialogFragment(Activity, _fromDate, OnFromDateSet);
                datePickerDialogFragment.Show(Activity.SupportFragmentManager, "FromDatePickerDialogFragment");
            };
            _toDateTV.Click += (sender, e) =>
            {
                DatePickerDialogFragment datePickerDialogFragment = new DatePickerDialogFragment(Activity, _toDate, OnToDateSet);
                datePickerDialogFragment.Show(Activity.SupportFragmentManager, "ToDatePickerDialogFragment");
            };
            _filterBtn.Click += OnFilterBtnClick;
            _cancelBtn.Click += (sender, e) => Dismiss();
        }

        private void SetFromDate(DateTime dateTime)
        {
            _fromDate = dateTime;
            _fromDateTV.Text = ApplicationUtility.GetDateTime(_fromDate, ApplicationUtility.GetDateFormatAccordingToCulture(_invoiceViewModel.GetCultureCodeFromPreference()));
        }

        private void SetToDate(DateTime dateTime)
        {
            _toDate = dateTime;
            _toDateTV.Text = ApplicationUtility.GetDateTime(_toDate, ApplicationUtility.GetDateFormatAccordingToCulture(_invoiceViewModel.GetCultureCodeFromPreference()));
        }

        #endregion

        #region Listener Methods

        /// <summary>
        /// Builds a DateTime at midnight of the picked day from the three parts. The DateTime
        /// constructor throws if they do not form a valid date.
        /// </summary>
        private void OnFromDateSet(int year, int monthOfYear, int dayOfMonth)
        {
            SetFromDate(new DateTime(year, monthOfYear, dayOfMonth));
        }

        private void OnToDateSet(int year, int monthOfYear, int dayOfMonth)
        {
            SetToDate(new DateTime(year, monthOfYear, dayOfMonth));
        }

        private void OnFilterBtnClick(object sender, EventArgs e)
        {
            // A non-empty message means the pair failed validation. The dialog stays open so the
            // user can change a date.
            string errorMsg = _invoiceViewModel.ValidateDateFilterInputs(_fromDate, _toDate);
            if (!string.IsNullOrEmpty(errorMsg))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, errorMsg);
                return;
            }

            // The dialog is dismissed first, then the callback gets the two dates. A null callback
            // is skipped.
            Dismiss();
            _onFilterDateSelect?.Invoke(_fromDate, _toDate);
        }

        #endregion
    }
}
