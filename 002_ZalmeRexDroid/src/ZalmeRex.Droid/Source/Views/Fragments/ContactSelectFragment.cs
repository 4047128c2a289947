/*
 * Shows the customer's saved contacts ten at a time, lets the list be searched and paged, and
 * fetches the full details of the contact that is tapped. A search or save starts over from the
 * first page through SearchContacts, and the load-more row asks for the next page with skip set to
 * the number of contacts already held. Each page call and each details call runs the view model
 * call on a worker task and parses the result back on the fragment, which drops results that come
 * in once the activity is finishing or the fragment is detached. A picked contact's details either
 * go back through the address select action, followed by a back press, or open AddressAddFragment
 * for editing when no action was given. The list, paging state and adapter live in fields, so a
 * new view reuses them instead of loading again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Model.Customer.Recipient;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;
using DividerItemDecoration = Android.Support.V7.Widget.DividerItemDecoration;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// The address book tab of AddressSelectFragment: the customer's contacts, searched and paged, and the one
    /// picked is handed back with its full details (or opened for editing when nothing waits for an address)
    /// </summary>
    public class ContactSelectFragment : ProgressFragment
    {
        #region === Class Members ===

        #region --- Constants ---

        /// <summary>
        /// Both the page size sent to the server and the count that marks a page as full: a page
        /// with fewer contacts is taken as the last one.
        /// </summary>
        private const short PageSize = 10;
        /// <summary>
        /// Sent unchanged as the sort order of every page call.
        /// </summary>
        private const string SortValue = "name asc";
        /// <summary>
        /// No search criterion: the text is looked for in every field of a contact (name, company, address, postcode...)
        /// </summary>
        private static readonly short? SearchByValue = null;

        #endregion

        #region --- Views ---

        private View _contentView;
        private Context _context;

        private EditText _searchET;
        private TextView _searchIconImgTV;
        private TextView _noDataTV;
        private RecyclerView _contactsRV;

        #endregion

        #region --- Model View ---

        /// <summary>
        /// Set only by NewInstance, and passed unchanged to every page call (the three flags and
        /// the order type) or to the add/edit screen (countries, fill-form flag).
        /// </summary>
        private int _shippingOrderType;
        private bool _isDeliveryAddress;
        private bool _isFillForm;
        private RecipientDTO _selectedRecipient;
        private List<CountryDTO> _preDefinedCountries;
        private ZalmeRexApp.AddressSelectAction _addressSelectAction;

        private ContactRVAdapter _contactRVAdapter;
        /// <summary>
        /// Every contact loaded so far, all pages in order; a first page replaces it and a later
        /// page is appended, so its count is the skip of the next page.
        /// </summary>
        private List<GetRecipientResult> _contacts = new List<GetRecipientResult>();
        /// <summary>
        /// Whether the adapter should offer a row that loads the next page.
        /// </summary>
        private bool _hasMoreContacts;
        /// <summary>
        /// The trimmed text of the last search; an empty string lists contacts without a filter and
        /// picks the plain empty-list message.
        /// </summary>
        private string _searchText = "";
        /// <summary>
        /// Kept from the tap until the details arrive, so that a missing country or state can be
        /// matched by this contact's ids and code.
        /// </summary>
        private GetRecipientResult _pickedContact;

        private CustomerExportViewModel _customerExportViewModel;
        /// <summary>
        /// Replaced by each call, so OnDestroy cancels only the one started last.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        #endregion

        #endregion

        #region === Constructors ===

        public ContactSelectFragment()
        {
        }

        #endregion

        #region === Functions ===

        /// <summary>
        /// The arguments are kept only in the new instance's fields, not in a Bundle.
        /// </summary>
        public static ContactSelectFragment NewInstance(int shippingOrderType, RecipientDTO selectedRecipient, bool isDeliveryAddress, List<CountryDTO> preDefinedCountries, ZalmeRexApp.AddressSelectAction addressSelectAction, bool isFillForm)
        {
            var fragment = new ContactSelectFragment();
            fragment._shippingOrderType = shippingOrderType;
            fragment._selectedRecipient = selectedRecipient;
            fragment._isDeliveryAddress = isDeliveryAddress;
            fragment._preDefinedCountries = preDefinedCountries;
            fragment._addressSelectAction = addressSelectAction;
            fragment._isFillForm = isFillForm;
            return fragment;
        }

        private void Initialization(View rootView)
        {
            _context = Activity;

            _customerExportViewModel = ZalmeRexApp.Container.Get<CustomerExportViewModel>();

            _searchET = rootView.FindViewById<EditText>(Resource.Id.contactSearchET);
            _searchIconImgTV = rootView.FindViewById<TextView>(Resource.Id.contactSearchIconImgTV);
            _noDataTV = rootView.FindViewById<TextView>(Resource.Id.contactNoDataTV);
            _contactsRV = rootView.FindViewById<RecyclerView>(Resource.Id.contactsRV);

            // A vertical list whose rows are split by a 2dp divider drawable.
            var contactsRVLayoutManager = new LinearLayoutManager(((Context)Activity).ApplicationContext);
            _contactsRV.SetLayoutManager(contactsRVLayoutManager);
            _contactsRV.SetItemAnimator(new DefaultItemAnimator());
            DividerItemDecoration contactsDividerItemDecoration = new DividerItemDecoration(_contactsRV.Context, contactsRVLayoutManager.Orientation);
            contactsDividerItemDecoration.SetDrawable(Android.Support.V4.Content.ContextCompat.GetDrawable(Activity, Resource.Drawable.recyclerview_item_divider_2dp));
            _contactsRV.AddItemDecoration(contactsDividerItemDecoration);
        }

        private void InitializeListeners()
        {
            // Tapping the search icon and pressing Done or Search on the keyboard both hide the
            // keyboard and start the search.
            _searchIconImgTV.Click += delegate
            {
                UtilityDroid.HideSoftKeyboard((Activity)Activity, _searchIconImgTV);
                SearchContacts();
            };

            _searchET.EditorAction += delegate (object sender, TextView.EditorActionEventArgs e)
            {
                // Other editor actions are left unhandled, so the EditText's default handling
                // still applies to them.
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Done || e.ActionId == Android.Views.InputMethods.ImeAction.Search)
                {
                    e.Handled = true;
                    UtilityDroid.HideSoftKeyboard((Activity)Activity, _searchET);
                    SearchContacts();
                }
                else
                {
                    e.Handled = false;
                }
            };
        }

        #endregion

        #region === Life Cycle ===

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The layout is kept in _contentView and handed to the base class through
            // SetContentView in OnActivityCreated, which runs after this method; the view returned
            // here is the base class's own.
            _contentView = inflater.Inflate(Resource.Layout.contact_select_fragment, container, false);

            Initialization(_contentView);

            InitializeListeners();

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            SetContentView(_contentView);

            // The base class's empty view is set up but hidden; an empty list is shown through
            // _noDataTV instead.
            SetEmptyText(_context.GetString(Resource.String.address_select_empty_text));
            SetContentShown(true);
            SetContentEmpty(false);

            UtilityDroid.HideSoftKeyboard(Activity);

            // A first view loads page one; a later view reuses the adapter with the contacts and
            // paging state already held, with no new call.
            if (_contactRVAdapter == null)
            {
                BindGridApiCall(0);
            }
            else
            {
                _contactsRV.SetAdapter(_contactRVAdapter);
            }
        }

        public override void OnDestroy()
        {
            // Cancels the last call started; its result is also dropped by the activity checks in
            // the parse methods.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            base.OnDestroy();
        }

        #endregion

        #region === UI ===

        /// <summary>
        /// Starts the list again from its first page with the text of the search box
        /// </summary>
        private void SearchContacts()
        {
            // Taps are ignored while a call is running, so only one call is in progress at a time.
            if (IsProgressShowing)
            {
                return;
            }

            _searchText = _searchET.Text != null ? _searchET.Text.Trim() : "";
            // The list is cleared on screen right away, before the new first page comes back.
            _contacts = new List<GetRecipientResult>();
            _hasMoreContacts = false;
            SetContactRVAdapter();

            BindGridApiCall(0);
        }

        private void SetContactRVAdapter()
        {
            // The adapter is built once and subscribed to ItemClick once; later updates only swap
            // its items and its load-more flag.
            if (_contactRVAdapter == null)
            {
                _contactRVAdapter = new ContactRVAdapter(Activity, _contacts, _hasMoreContacts);
                _contactsRV.SetAdapter(_contactRVAdapter);
                _contactRVAdapter.ItemClick += OnContactRVItemClick;
            }
            else
            {
                _contactRVAdapter.SetItems(_contacts);
                _contactRVAdapter.ShowoadMore = _hasMoreContacts;
                _contactRVAdapter.NotifyDataSetChanged();
            }
        }

        private void SetNoDataView(bool showNoData)
        {
            // With no search text the plain empty message is shown, otherwise the message for a
            // filter that found nothing.
            _noDataTV.Text = string.IsNullOrEmpty(_searchText) ? _context.GetString(Resource.String.address_select_empty_text) : ZalmeRexStringResource.NoRecordsAvailableForSearchFilterMsg;
            _noDataTV.Visibility = showNoData ? ViewStates.Visible : ViewStates.Gone;
        }

        private void OnContactRVItemClick(object sender, int position)
        {
            if (IsProgressShowing)
            {
                return;
            }

            // A position past the last contact is the load-more row: with 20 contacts loaded, a
            // tap at position 20 asks for the page with skip 20.
            if (position >= _contacts.Count)
            {
                BindGridApiCall((short)_contacts.Count);
                return;
            }

            _pickedContact = _contacts[position];
            GetRecipientDetailsApiCall(_pickedContact.id);
        }

        /// <summary>
        /// Hands the picked contact back to the screen that asked for an address, or opens it for editing
        /// </summary>
        private void OnContactSelect(RecipientDTO recipient)
        {
            // An address is waited for: the picked contact's fields go back through the action,
            // with empty strings for a missing state or country name or code, and the screen is
            // closed.
            if (_addressSelectAction != null)
            {
                _addressSelectAction.Invoke(recipient.Id, recipient.Reference, recipient.Address1, recipient.Address2, recipient.Address3, recipient.Name, recipient.Company, recipient.PhoneDialCode, recipient.Phone, recipient.Email, recipient.State, recipient.State != null ? recipient.State.Name : "", recipient.State != null ? recipient.State.Code : "", recipient.Country, recipient.Country != null ? recipient.Country.Name : "", recipient.Country != null ? recipient.Country.Code : "", recipient.Residential, recipient.City, recipient.PostalCode);
                ((Activity)Activity).OnBackPressed();
            }
            else
            {
                // Nothing waits for an address: the contact opens for editing, and OnContactSave
                // is called back when it is saved.
                var fragment = AddressAddFragment.NewInstance(recipient, _preDefinedCountries, OnContactSave, _isFillForm, false);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, true, true);
            }
        }

        /// <summary>
        /// A contact saved over this page: the list is searched again, so that it shows the contact as saved
        /// </summary>
        public void OnContactSave(RecipientDTO recipient)
        {
            SearchContacts();
        }

        #endregion

        #region === Api Calls ===

        async void BindGridApiCall(short skip)
        {
            ShownProgress(true);
            // The search text is copied before the call starts, so the page is always fetched with
            // the text it was started for.
            string searchText = _searchText;
            ResponseDTO<SearchAddressResDTO> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // A call that has not finished after 120000 ms, which is two minutes, is
                // cancelled.
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                var response = await _customerExportViewModel.BindGridApiCall(cancellationToken, skip, PageSize, SortValue, SearchByValue, searchText, _shippingOrderType, _isDeliveryAddress, _isFillForm);
                return response;
            });

            // Runs after the await on the fragment's context, so the views can be updated.
            ParseBindGridResponse(response, skip);
        }

        async void GetRecipientDetailsApiCall(int recipientId)
        {
            ShownProgress(true);
            ResponseDTO<RecipientDetailsGetResDTO> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                var response = await _customerExportViewModel.GetRecipientDetailsApiCall(recipientId, cancellationToken);
                return response;
            });

            ParseGetRecipientDetailsResponse(response);
        }

        #endregion

        #region === Api Responses ===

        void ParseBindGridResponse(ResponseDTO<SearchAddressResDTO> response, short skip)
        {
            // The progress is left as it is when the fragment is no longer shown.
            if (IsActivityNullOrFinishing())
                return;

            ShownProgress(false);

            // Only a first page with no data shows the no-data view; NoDataFound on a later page
            // is not Success, so it falls through to the error alert below.
            if (response != null && response.Status == ResponseStatus.NoDataFound && skip == 0)
            {
                SetNoDataView(true);
                return;
            }

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog((Activity)Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetAddressesErrorMsg);
                return;
            }

            if (response.Data == null)
            {
                UtilityDroid.ShowAlertDialog((Activity)Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetAddressesNoDataMsg);
                return;
            }

            // A missing recipient list counts as an empty page.
            var contacts = response.Data.recipientsList != null ? response.Data.recipientsList.ToList() : new List<GetRecipientResult>();
            if (skip == 0)
            {
                _contacts = contacts;
            }
            else
            {
                _contacts.AddRange(contacts);
            }
            // A full page may have more behind it, unless the total says it was the last one
            int totalCount = response.Data.totalCount > 0 ? response.Data.totalCount : (contacts.Count > 0 && contacts[0].TotalCount.HasValue ? contacts[0].TotalCount.Value : 0);
            // A total of 23 gives pages of 10, 10 and 3: after page one 10 < 23 keeps the row, and
            // the 3-contact page ends it. A full page with no total keeps the row, while a total
            // of 10 with a first page of 10 ends it.
            _hasMoreContacts = contacts.Count >= PageSize && (totalCount <= 0 || _contacts.Count < totalCount);

            // The no-data view follows the whole list, not the last page.
            SetNoDataView(_contacts.Count == 0);
            SetContactRVAdapter();
        }

        void ParseGetRecipientDetailsResponse(ResponseDTO<RecipientDetailsGetResDTO> response)
        {
            if (IsActivityNullOrFinishing())
                return;

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog((Activity)Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetRecipientDetailsErrorMsg);
                return;
            }

            if (response.Data == null || response.Data.Recipient == null)
            {
                UtilityDroid.ShowAlertDialog((Activity)Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetRecipientDetailsNoDataMsg);
                return;
            }

            RecipientDTO recipient = response.Data.Recipient;

            // The details may name the country and state only by the contact's ids: take them from the lists that come with them
            if (recipient.Country == null && response.Data.Countries != null && _pickedContact != null)
            {
                // A country is matched by the contact's country id, or by its country code when
                // that code is not empty.
                recipient.Country = response.Data.Countries.FirstOrDefault(country => country.Id == _pickedContact.country_id
                    || (!string.IsNullOrEmpty(_pickedContact.CountryCode) && _pickedContact.CountryCode.Equals(country.Code)));
            }
            if (recipient.State == null && response.Data.States != null && _pickedContact != null && _pickedContact.state_id.HasValue)
            {
                // A state is looked up only when the contact has a state id.
                recipient.State = response.Data.States.FirstOrDefault(state => state.Id == _pickedContact.state_id.Value);
            }

            OnContactSelect(recipient);
        }

        #endregion
    }
}
