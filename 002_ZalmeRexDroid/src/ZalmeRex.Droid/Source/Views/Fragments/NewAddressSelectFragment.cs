/*
 * Lets the user look up addresses by postcode and pick one, then either hands the result to a
 * caller's callback or opens an address form pre-filled with it. Pressing Done or the search icon
 * runs a background search, and its results fill a RecyclerView. Choosing a row either requests
 * full details for it, for the US, UK and GB country codes when the row has an Id and
 * AddressValue, or uses the row's own fields. When an AddressSelectAction was given, it is invoked
 * and the screen closes through OnBackPressed. Otherwise an AddressAddFragment is pushed, and its
 * save callback comes back through OnNewAddressSelect. Use NewInstance so the fields are set
 * before OnCreateView runs, because Initialization reads the screen title.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Telephony;
using Android.Views;
using Android.Widget;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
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
    /// Relies on ProgressFragment's content and progress methods; the inflated layout is handed to
    /// it in OnActivityCreated rather than returned from OnCreateView.
    /// </summary>
    public class NewAddressSelectFragment : ProgressFragment
    {
        View _contentView;
        Context _context;
        ZalmeRexApp.AddressSelectAction _addressSelectAction;

        EditText _postcodeET;
        TextView _searchIconImgTV, _enterPostcodeMsgTV;
        RecyclerView _postcodesRV;

        Button _addAddressManuallyBtn;

        /// <summary>
        /// When true, OnActivityCreated pushes the manual address form at once, on top of the
        /// search screen.
        /// </summary>
        bool _isManuallyAddressOpen;
        string _countryCode;
        /// <summary>
        /// Passed unchanged to AddressAddFragment when the user enters an address by hand.
        /// </summary>
        RecipientDTO _selectedRecipient;
        PostCodeAddressRVAdapter _postCodeAddressRVAdapter;
        /// <summary>
        /// Replaced on every API call, so OnDestroy cancels only the most recently started request.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;
        BaseViewModel _baseViewModel;
        List<CountryDTO> _preDefinedCountries;
        /// <summary>
        /// Forwarded as-is to every AddressAddFragment this screen opens.
        /// </summary>
        bool _isFillForm;
        /// <summary>
        /// Must be non-null: Initialization lowercases it into the prompt text.
        /// </summary>
        string _screenTitle;

        /// <summary>
        /// Fields stay at their defaults here; NewInstance is the path that fills them.
        /// </summary>
        public NewAddressSelectFragment() { }

        /// <summary>
        /// Stores the arguments in private fields, not in an arguments Bundle, so they live only on
        /// this instance.
        /// </summary>
        public static NewAddressSelectFragment NewInstance(string countryCode, RecipientDTO selectedRecipient, List<CountryDTO> preDefinedCountries, ZalmeRexApp.AddressSelectAction addressSelectAction, bool isManuallyAddressOpen, bool isFillForm, string screenTitle)
        {
            NewAddressSelectFragment fragment = new NewAddressSelectFragment();
            fragment._countryCode = countryCode;
            fragment._selectedRecipient = selectedRecipient;
            fragment._addressSelectAction = addressSelectAction;
            fragment._preDefinedCountries = preDefinedCountries;
            fragment._isManuallyAddressOpen = isManuallyAddressOpen;
            fragment._isFillForm = isFillForm;
            fragment._screenTitle = screenTitle;
            return fragment;
        }

        /// <summary>
        /// Binds the views, sets up a vertical list with a 2dp divider and writes the prompt; for a
        /// screen title "Sender" the prompt reads "Enter your sender postcode to start searching".
        /// </summary>
        void Initialization(View rootView)
        {
            _context = Activity;

            _baseViewModel = ZalmeRexApp.Container.Get<BaseViewModel>();

            _postcodeET = rootView.FindViewById<EditText>(Resource.Id.postCodeET);
            _searchIconImgTV = rootView.FindViewById<TextView>(Resource.Id.searchIconImg);
            _enterPostcodeMsgTV = rootView.FindViewById<TextView>(Resource.Id.enterPostcodeMsgTV);
            _postcodesRV = rootView.FindViewById<RecyclerView>(Resource.Id.postcodeRV);
            _addAddressManuallyBtn = rootView.FindViewById<Button>(Resource.Id.addAddressManuallyBtn);

            var postcodesRVLayoutManager = new LinearLayoutManager(((Context)Activity).ApplicationContext);
            _postcodesRV.SetLayoutManager(postcodesRVLayoutManager);
            _postcodesRV.SetItemAnimator(new DefaultItemAnimator());
            // The divider takes its orientation from the layout manager so both agree.
            DividerItemDecoration postcodesDividerItemDecoration = new DividerItemDecoration(_postcodesRV.Context, postcodesRVLayoutManager.Orientation);
            postcodesDividerItemDecoration.SetDrawable(Android.Support.V4.Content.ContextCompat.GetDrawable(Activity, Resource.Drawable.recyclerview_item_divider_2dp));
            _postcodesRV.AddItemDecoration(postcodesDividerItemDecoration);

            _enterPostcodeMsgTV.Text = "Enter your " + _screenTitle.ToLower() + " postcode to start searching";
        }

        void InitializeListeners()
        {
            // The search icon and the keyboard Done action both hide the keyboard and then run the
            // same search.
            _searchIconImgTV.Click += delegate
            {
                UtilityDroid.HideSoftKeyboard((Activity)Activity, _searchIconImgTV);
                InitiateAddressSearchByPostCodeApiCall();
            };

            _addAddressManuallyBtn.Click += delegate
            {
                // Manual entry starts from the originally selected recipient, with the same
                // SetFragment arguments as the automatic open in OnActivityCreated.
                var fragment = AddressAddFragment.NewInstance(_selectedRecipient, _preDefinedCountries, OnNewAddressSelect, _isFillForm, false);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, true, false);
            };

            _postcodeET.EditorAction += delegate (object sender, TextView.EditorActionEventArgs e)
            {
                // Only Done is consumed; other editor actions are left unhandled so their default
                // behaviour still applies.
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
                {
                    e.Handled = true;
                    UtilityDroid.HideSoftKeyboard((Activity)Activity, _postcodeET);
                    InitiateAddressSearchByPostCodeApiCall();
                }
                else
                {
                    e.Handled = false;
                }
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated layout is kept in _contentView and given to SetContentView later, while
            // the base view is what gets returned.
            _contentView = inflater.Inflate(Resource.Layout.NewAddressSelectFragment_Layout, container, false);
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Shows the real content and clears the empty state before any search has run.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.MSG_NO_DATA));
            SetContentShown(true);
            SetContentEmpty(false);

            UtilityDroid.HideSoftKeyboard(Activity);

            if (_isManuallyAddressOpen)
            {
                var fragment = AddressAddFragment.NewInstance(_selectedRecipient, _preDefinedCountries, OnNewAddressSelect, _isFillForm, false);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, true, false);
            }
        }

        /// <summary>
        /// Stops a pending request; the parse methods also return early through
        /// IsActivityNullOrFinishing if the result arrives after the screen is gone.
        /// </summary>
        public override void OnDestroy()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            base.OnDestroy();
        }

        void InitiateAddressSearchByPostCodeApiCall()
        {
            // A blank or whitespace-only postcode is ignored silently, and the prompt stays
            // visible.
            if (string.IsNullOrWhiteSpace(_postcodeET.Text))
            {
                return;
            }

            _enterPostcodeMsgTV.Visibility = ViewStates.Gone;

            // Old rows are cleared before the new request so stale results are not shown while it
            // loads.
            if (_postCodeAddressRVAdapter != null && _postCodeAddressRVAdapter.GetItems() != null && _postCodeAddressRVAdapter.GetItems().Count > 0)
            {
                _postCodeAddressRVAdapter.RemoveAllItems();
                _postCodeAddressRVAdapter.NotifyDataSetChanged();
            }

            AddressSearchByPostCodeApiCall();
        }

        /// <summary>
        /// The first result set creates the adapter and subscribes both events once; later calls
        /// reuse it, so the handlers are never attached twice.
        /// </summary>
        void SetPostCodeAddressRVAdapter(List<AddressByPostCodeDTO> data)
        {
            if (_postCodeAddressRVAdapter == null)
            {
                _postCodeAddressRVAdapter = new PostCodeAddressRVAdapter(Activity, data);
                _postcodesRV.SetAdapter(_postCodeAddressRVAdapter);
                _postCodeAddressRVAdapter.ItemClick += OnPostCodeAddressRVItemClick;
                _postCodeAddressRVAdapter.UseThisAddressBtnClick += OnPostCodeAddressUseThisAddressBtnClick;
            }
            else
            {
                // After clearing, the new data is appended with AddItems if the adapter still
                // reports items, otherwise installed with SetItems.
                _postCodeAddressRVAdapter.RemoveAllItems();
                if (_postCodeAddressRVAdapter.GetItems() != null && _postCodeAddressRVAdapter.GetItems().Count > 0)
                {
                    _postCodeAddressRVAdapter.AddItems(data);
                }
                else
                {
                    _postCodeAddressRVAdapter.SetItems(data);
                }
                _postCodeAddressRVAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// A null address from an item click triggers a fresh search with the current postcode
        /// text; clicks on real rows do nothing here, because selection goes through the
        /// use-this-address button.
        /// </summary>
        void OnPostCodeAddressRVItemClick(object sender, AddressByPostCodeDTO address)
        {
            if (address == null)
            {
                AddressSearchByPostCodeApiCall();
            }
        }

        /// <summary>
        /// With Id and AddressValue set, country "GB" goes to the details request; a row for any
        /// other code, or one missing either field, is used directly below.
        /// </summary>
        void OnPostCodeAddressUseThisAddressBtnClick(object sender, AddressByPostCodeDTO address)
        {
            if (!string.IsNullOrEmpty(address.Id) && !string.IsNullOrEmpty(address.AddressValue))
            {
                if (_countryCode == "US" || _countryCode == "UK" || _countryCode == "GB")
                {
                    AddressDetailsByPostCodeApiCall(address, _countryCode);
                    return;
                }
            }

            if (_addressSelectAction != null)
            {
                // Only Address1, StateCode, City (empty when null) and the typed postcode come
                // from the row; the remaining arguments are zero, empty or null.
                _addressSelectAction.Invoke(0, "", address.Address1, "", "", "", "", "", "", "", null, "", address.StateCode, null, "", "", false, address.City != null ? address.City : "", _postcodeET.Text);
                ((Activity)Activity).OnBackPressed();
            }
            else
            {
                // The recipient carries only the country code, not its name, and the form opens
                // pre-filled for the user to complete.
                RecipientDTO recipientDTO = _baseViewModel.CreateAddEditRecipientApiCallReq(0, "", false, address.Address1, "", "", address.City != null ? address.City : "", new CountryDTO { Code = _countryCode }, "", "", "", "", "", _postcodeET.Text, null);
                var fragment = AddressAddFragment.NewInstance(recipientDTO, _preDefinedCountries, OnNewAddressSelect, _isFillForm, false);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, true, true);
            }
        }

        /// <summary>
        /// Save callback for AddressAddFragment. Without a select action it passes the recipient to
        /// the first ContactSelectFragment among the parent's child fragments, and First throws if
        /// there is none. With an action it flattens the recipient and substitutes empty strings
        /// for missing state and country names and codes.
        /// </summary>
        void OnNewAddressSelect(RecipientDTO recipient)
        {
            if (_addressSelectAction == null)
            {
                ParentFragment.ChildFragmentManager.Fragments.OfType<ContactSelectFragment>().First().OnContactSave(recipient);
                return;
            }
            _addressSelectAction.Invoke(recipient.Id, recipient.Reference, recipient.Address1, recipient.Address2, recipient.Address3, recipient.Name, recipient.Company, recipient.PhoneDialCode, recipient.Phone, recipient.Email, recipient.State, recipient.State != null ? recipient.State.Name : "", recipient.State != null ? recipient.State.Code : "", recipient.Country, recipient.Country != null ? recipient.Country.Name : "", recipient.Country != null ? recipient.Country.Code : "", recipient.Residential, recipient.City, recipient.PostalCode);
            ((Activity)Activity).OnBackPressed();
        }

        /// <summary>
        /// Runs the request on the thread pool with a 120000 ms (two-minute) timeout; after the
        /// await, the result is parsed on the calling context, where the UI is updated.
        /// </summary>
        async void AddressDetailsByPostCodeApiCall(AddressByPostCodeDTO address, string countryCode)
        {
            ShownProgress(true);
            ResponseDTO<ZalmeRex.Model.Common.Address.Address> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                var response = await _baseViewModel.AddressDetailsByPostCodeApiCall(address.Id, countryCode, cancellationToken);
                return response;
            });

            ParseAddressDetailsByPostCodeResponse(response);
        }

        async void AddressSearchByPostCodeApiCall()
        {
            ShownProgress(true);
            ResponseDTO<List<AddressByPostCodeDTO>> response = await Task.Run(async () =>
            {
                // The search request always marks IsShippingScreen as false and sends the postcode
                // as typed.
                AddressSearchByPostCodeReqDTO addressSearchByPostCodeReqDTO = new AddressSearchByPostCodeReqDTO() { CountryCode = _countryCode, IsShippingScreen = false, PostCode = _postcodeET.Text };
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                var response = await _baseViewModel.AddressSearchByPostCodeApiCall(addressSearchByPostCodeReqDTO, cancellationToken);
                return response;
            });

            ParseAddressSearchByPostCodeApiCall(response);
        }

        /// <summary>
        /// Returns without touching the UI if the activity is gone. A failed or null response shows
        /// the server message if there is one, else a default error. An empty result shows an alert
        /// but still reaches the adapter, so earlier rows are replaced.
        /// </summary>
        void ParseAddressSearchByPostCodeApiCall(ResponseDTO<List<AddressByPostCodeDTO>> response)
        {
            if (IsActivityNullOrFinishing())
                return;

            ShownProgress(false);

            if (response == null || response.Status != ApiCallErrorCode.Success)
            {
                UtilityDroid.ShowAlertDialog((Activity)Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallAddressSearchByPostCodeErrorMsg);
                return;
            }

            if (response != null && (response.Data == null || (response.Data != null && response.Data.Count() == 0)))
            {
                UtilityDroid.ShowAlertDialog((Activity)Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallAddressSearchByPostCodeNoDataMsg);
            }

            SetPostCodeAddressRVAdapter(response.Data);
        }

        /// <summary>
        /// Same guards as the search parser, except that a successful response with null Data is
        /// also treated as an error and stops here.
        /// </summary>
        void ParseAddressDetailsByPostCodeResponse(ResponseDTO<ZalmeRex.Model.Common.Address.Address> response)
        {
            if (IsActivityNullOrFinishing())
                return;

            ShownProgress(false);

            if (response == null || response.Status != ApiCallErrorCode.Success)
            {
                UtilityDroid.ShowAlertDialog((Activity)Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallAddressDetailsByPostCodeErrorMsg);
                return;
            }

            if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog((Activity)Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallAddressDetailsByPostCodeErrorMsg);
                return;
            }

            if (_addressSelectAction != null)
            {
                // The response postcode is preferred, with the typed text as fallback. The state
                // name comes from States, and the country name comes from the response while its
                // code comes from _countryCode.
                _addressSelectAction.Invoke(0, "", response.Data.Address1, response.Data.Address2, response.Data.Address3, response.Data.ContactName, response.Data.Company, response.Data.PhoneDialCode, response.Data.Phone, response.Data.EMail, null, response.Data.States, "", null, response.Data.Country, _countryCode, false, response.Data.CityName, !string.IsNullOrEmpty(response.Data.PostCode) ? response.Data.PostCode : _postcodeET.Text);
                ((Activity)Activity).OnBackPressed();
            }
            else
            {
                // Builds the form's recipient from the detailed response but always uses the typed
                // postcode, then pushes the pre-filled form.
                RecipientDTO recipientDTO = _baseViewModel.CreateAddEditRecipientApiCallReq(0, "", false, response.Data.Address1, response.Data.Address2, response.Data.Address3, response.Data.CityName, new CountryDTO { Code = _countryCode, Name = response.Data.Country }, response.Data.ContactName, response.Data.Company, response.Data.Phone, response.Data.PhoneDialCode, response.Data.EMail, _postcodeET.Text, null);
                var fragment = AddressAddFragment.NewInstance(recipientDTO, _preDefinedCountries, OnNewAddressSelect, _isFillForm, false);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, true, true);
            }
        }
    }
}
