using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.SharedUtilities;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;
using ZalmeRex.Model.Customer.Recipient;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Droid.Source.Views.Activities;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
	/// <summary>
	/// Builds on ProgressFragment, whose SetContentView, ShownProgress, SetContentShown and
	/// IsActivityNullOrFinishing members are what this class uses to show its content and progress
	/// state.
	/// </summary>
	public class AddressAddFragment : ProgressFragment
	{
		#region Fragment Designer Variables...
		/// <summary>
		/// Inflated in OnCreateView but installed only in OnActivityCreated through SetContentView,
		/// because OnCreateView returns the base class view instead.
		/// </summary>
		private View _contentView;
		/// <summary>
		/// Set to the hosting Activity in Initialization; the save paths cast it to MainActivity to
		/// call OnBackPressed.
		/// </summary>
		private Context _context;
		/// <summary>
		/// This label and its value view are shown and hidden together by
		/// ManageAddressWontFitInfoViews; the value holds the combined validation summary built in
		/// ValidateInputs.
		/// </summary>
		private TextView _addressWontFitLabelTV;
		private TextView _addressWontFitVauelTV;
		private TextView _saveToAddressBookLabelTV;
		private TextView _postCodeLabelTV;
		/// <summary>
		/// Its Checked state decides whether Save runs the add/edit API call or only returns the
		/// address, and whether the address reference must be filled in.
		/// </summary>
		private ToggleButton _saveToAddressBookTB;
		private TextView _addressReferenceLabelTV;
		private EditText _addressReferenceET;
		/// <summary>
		/// An AutoCompleteTextView, so that postcode search results can be offered as suggestions
		/// while the user types the first address line.
		/// </summary>
		private AutoCompleteTextView _addressLine1ET;
		private EditText _addressLine2ET;
		private EditText _addressLine3ET;
		private Spinner _countrySpinner;
		private TextView _stateLabelTV;
		private TextView _stateSpinnerDropdownImgTV;
		private Spinner _stateSpinner;
		private EditText _townOrCityET;
		private EditText _postCodeET;
		private Spinner _isResidentialAddressSpinner;
		private EditText _collectionCompanyOrIndividualET;
		private EditText _contactNameET;
		private EditText _phoneDialCodeET;
		private EditText _telephoneNumberET;
		private EditText _recipientEmailAddressET;
		private Button _saveAndUseAddressBtn;
		/// <summary>
		/// Each error LinearLayout pairs with the matching ErrorTV below: ValidateInputs makes the
		/// layout visible and sets the text, and the TextChanged handlers hide it again once the
		/// field passes.
		/// </summary>
		private LinearLayout _addressReferenceErrorView;
		private LinearLayout _addressLine1ErrorView;
		private LinearLayout _addressLine2ErrorView;
		private LinearLayout _addressLine3ErrorView;
		private LinearLayout _townOrCityErrorView;
		private LinearLayout _stateErrorView;
		private LinearLayout _postCodeErrorView;
		private LinearLayout _collectionCompanyOrIndividualErrorView;
		private LinearLayout _contactNameErrorView;
		private LinearLayout _contactNumberErrorView;
		private LinearLayout _recipientEmailAddressErrorView;
		private TextView _addressReferenceErrorTV;
		private TextView _addressLine1ErrorTV;
		private TextView _addressLine2ErrorTV;
		private TextView _addressLine3ErrorTV;
		private TextView _townOrCityErrorTV;
		private TextView _stateErrorTV;
		private TextView _postCodeErrorTV;
		private TextView _collectionCompanyOrIndividualErrorTV;
		private TextView _contactNameErrorTV;
		private TextView _contactNumberErrorTV;
		private TextView _recipientEmailAddressErrorTV;
		#endregion

		#region Fragment Static Variables...
		/// <summary>
		/// Comes from the recipient, from the country code stored in preferences, or from the
		/// country spinner. State, postcode and search logic read its Code, so those paths expect
		/// it to be set.
		/// </summary>
		private CountryDTO _selectedCountry;
		/// <summary>
		/// Null means that no state is chosen; ValidateInputs reports that as an error only when
		/// the selected country shows states.
		/// </summary>
		private StatesDTO _selectedState;
		/// <summary>
		/// Read by spinner position in OnCountrySpinnerItemSelect, so it must be the same list that
		/// was given to the country adapter.
		/// </summary>
		private		List<CountryDTO> _countries;
		/// <summary>
		/// Holds the last states response, which is also the list behind the state spinner;
		/// OnStateSpinnerItemSelect and the address fill methods index into it.
		/// </summary>
		private		List<StatesDTO> _states;
		/// <summary>
		/// Each API call overwrites this with a new source, so only the most recently started
		/// call's source is kept.
		/// </summary>
		private CancellationTokenSource _cancellationTokenSource;
		private BaseViewModel _baseViewModel;
		/// <summary>
		/// Receives the built RecipientDTO, either after a successful save (with its new Id) or
		/// directly when the address is not being saved.
		/// </summary>
		private Action<RecipientDTO> _onNewAddressSelect;
		private RecipientDTO _selectedRecipient;
		private List<CountryDTO> _preDefinedCountries;
		/// <summary>
		/// When true, Initialization disables the save toggle so its initial state can't be
		/// changed.
		/// </summary>
		private bool _shouldAllowSaveOrEditAddresByDefault;
		/// <summary>
		/// When false, the save path is forced: the toggle is hidden and checked, and the reference
		/// field is shown.
		/// </summary>
		private bool _isFillForm;
		/// <summary>
		/// Set per country by SetAndManageStateData; ValidateInputs checks the postcode only while
		/// this is true.
		/// </summary>
		private bool _showPostalCodeField;
		/// <summary>
		/// Results of the last postcode search, index-aligned with addressList so that a clicked
		/// suggestion maps back to its entry.
		/// </summary>
		private List<AddressByPostCodeDTO> _lstAddressByPostCode = new List<AddressByPostCodeDTO>();
		private List<string> addressList = new List<string>();
		#endregion

		#region Other Methods...

		/// <summary>
		/// Stores the arguments in fields that Initialization and OnActivityCreated read later. For
		/// example, passing isFillForm false makes Initialization hide the toggle and force saving,
		/// and a null selectedRecipient leaves the form empty with the residential spinner on Yes.
		/// </summary>
		public static AddressAddFragment NewInstance(RecipientDTO selectedRecipient, List<CountryDTO> preDefinedCountries, Action<RecipientDTO> onNewAddressSelect, bool isFillForm, bool shouldAllowSaveOrEditAddresByDefault = false)
		{
			var fragment = new AddressAddFragment();
			fragment._onNewAddressSelect = onNewAddressSelect;
			fragment._selectedRecipient = selectedRecipient;
			fragment._preDefinedCountries = preDefinedCountries;
			fragment._shouldAllowSaveOrEditAddresByDefault = shouldAllowSaveOrEditAddresByDefault;
			fragment._isFillForm = isFillForm;
			return fragment;
		}

		#region Methods to handle lifecycle of Fragment...
		public AddressAddFragment()
		{
			
		}

		#endregion

		#region Internal Helper methods...
		/// <summary>
		/// Looks up every view from the inflated layout and resolves BaseViewModel from the Ninject
		/// container. It must run before InitializeListeners, which attaches handlers to these
		/// fields.
		/// </summary>
		private void Initialization(View rootView)
		{
			_context = Activity;
			_baseViewModel = ZalmeRexApp.Container.Get<BaseViewModel>();
			_addressWontFitLabelTV = rootView.FindViewById<TextView>(Resource.Id.addressWontFitLabelTV);
			_addressWontFitVauelTV = rootView.FindViewById<TextView>(Resource.Id.addressWontFitVauelTV);
			_saveToAddressBookLabelTV = rootView.FindViewById<TextView>(Resource.Id.saveToAddressBookLabelTV);
			_postCodeLabelTV = rootView.FindViewById<TextView>(Resource.Id.postCodeLabelTV);
			_saveToAddressBookTB = rootView.FindViewById<ToggleButton>(Resource.Id.saveToAddressBookTB);
			
			// A disabled toggle keeps whatever Checked state it has, so the save choice is fixed
			// for this screen.
			if (_shouldAllowSaveOrEditAddresByDefault)
			{
				_saveToAddressBookTB.Enabled = false;
			}
			_addressReferenceLabelTV = rootView.FindViewById<TextView>(Resource.Id.addressReferenceLabelTV);
			_addressReferenceET = rootView.FindViewById<EditText>(Resource.Id.addressReferenceET);
			_addressLine1ET = rootView.FindViewById<AutoCompleteTextView>(Resource.Id.addressLine1ET);
			_addressLine2ET = rootView.FindViewById<EditText>(Resource.Id.addressLine2ET);
			_addressLine3ET = rootView.FindViewById<EditText>(Resource.Id.addressLine3ET);
			_countrySpinner = rootView.FindViewById<Spinner>(Resource.Id.countrySpinner);
			_stateLabelTV = rootView.FindViewById<TextView>(Resource.Id.state_LabelTV);
			_stateSpinnerDropdownImgTV = rootView.FindViewById<TextView>(Resource.Id.stateSpinnerDropdownImgTV);
			_stateSpinner = rootView.FindViewById<Spinner>(Resource.Id.state_Spinner);
			_townOrCityET = rootView.FindViewById<EditText>(Resource.Id.town_CityET);
			_postCodeET = rootView.FindViewById<EditText>(Resource.Id.postCodeET);
			_collectionCompanyOrIndividualET = rootView.FindViewById<EditText>(Resource.Id.collection_Company_IndividualET);
			_contactNameET = rootView.FindViewById<EditText>(Resource.Id.contactNameET);
			_phoneDialCodeET = rootView.FindViewById<EditText>(Resource.Id.phoneDialCodeET);
			_telephoneNumberET = rootView.FindViewById<EditText>(Resource.Id.telephoneNumberET);
			_recipientEmailAddressET = rootView.FindViewById<EditText>(Resource.Id.recipientEmailAddressET);
			_isResidentialAddressSpinner =  rootView.FindViewById<Spinner>(Resource.Id.isResidentialAddressSpinner);
			_saveAndUseAddressBtn = rootView.FindViewById<Button>(Resource.Id.saveAndUseAddressBtn);
			_saveAndUseAddressBtn.Text = ZalmeRexStringResource.AddressAddUseThisAddressBtnText;
			_addressReferenceErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.addressReferenceErrorView);
			_addressLine1ErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.addressLine1ErrorView);
			_addressLine2ErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.addressLine2ErrorView);
			_addressLine3ErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.addressLine3ErrorView);
			_townOrCityErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.town_CityErrorView);
			_postCodeErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.postCodeErrorView);
			_stateErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.state_ErrorView);
			_collectionCompanyOrIndividualErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.collection_Company_IndividualErrorView);
			_contactNameErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.contactNameErrorView);
			_contactNumberErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.contactNumberErrorView);
			_recipientEmailAddressErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.recipientEmailAddressErrorView);
			_addressReferenceErrorTV = rootView.FindViewById<TextView>(Resource.Id.addressReferenceErrorTV);
			_addressLine1ErrorTV = rootView.FindViewById<TextView>(Resource.Id.addressLine1ErrorTV);
			_addressLine2ErrorTV = rootView.FindViewById<TextView>(Resource.Id.addressLine2ErrorTV);
			_addressLine3ErrorTV = rootView.FindViewById<TextView>(Resource.Id.addressLine3ErrorTV);
			_townOrCityErrorTV = rootView.FindViewById<TextView>(Resource.Id.town_CityErrorTV);
			_postCodeErrorTV = rootView.FindViewById<TextView>(Resource.Id.postCodeErrorTV);
			_stateErrorTV = rootView.FindViewById<TextView>(Resource.Id.state_ErrorTV);
			_collectionCompanyOrIndividualErrorTV = rootView.FindViewById<TextView>(Resource.Id.collection_Company_IndividualErrorTV);
			_contactNameErrorTV = rootView.FindViewById<TextView>(Resource.Id.contactNameErrorTV);
			_contactNumberErrorTV = rootView.FindViewById<TextView>(Resource.Id.contactNumberErrorTV);
			_recipientEmailAddressErrorTV = rootView.FindViewById<TextView>(Resource.Id.recipientEmailAddressErrorTV);
			// The reference field starts hidden; HandleSaveToAddressTBState shows it only while
			// saving is selected.
			_addressReferenceET.Visibility = ViewStates.Gone;
			_addressReferenceErrorView.Visibility = ViewStates.Gone;
			// Without a fill form, the address is always saved: checking the toggle and calling
			// HandleSaveToAddressTBState(true) shows the reference field and sets the Save and Use
			// button text.
			if(!_isFillForm)
			{
				_saveToAddressBookTB.Visibility = ViewStates.Gone;
				_saveToAddressBookTB.Checked = true;
				HandleSaveToAddressTBState(true);
				_saveToAddressBookLabelTV.Visibility = ViewStates.Gone;
			}
			
			
		}

		private void InitializeListeners()
		{
			// The toggle's Click handler reads Checked after the tap, so the view updates to match
			// the new state.
			_saveToAddressBookTB.Click += (sender, e) =>
			{
				HandleSaveToAddressTBState(_saveToAddressBookTB.Checked);
			};

			// Hides the keyboard, validates the current text of every field, and only on success
			// builds the request and picks either the save path or the return-only path.
			_saveAndUseAddressBtn.Click += (sender, e) =>
			{
				UtilityDroid.HideSoftKeyboard(Activity, _saveAndUseAddressBtn);

				// The toggle's Checked value is passed as shouldValidateAddressReference, so the
				// reference is required only when the address will be saved.
				if(ValidateInputs(_saveToAddressBookTB.Checked,_addressReferenceET.Text, _addressLine1ET.Text, _addressLine2ET.Text, _addressLine3ET.Text, _townOrCityET.Text, 
									_postCodeET.Text, _collectionCompanyOrIndividualET.Text,
				                  _contactNameET.Text, _phoneDialCodeET.Text, _telephoneNumberET.Text, _recipientEmailAddressET.Text))
				{
					var addRecipientReq = CreateAddRecipientReq();

					if(_saveToAddressBookTB.Checked)
					{
						AddEditRecipientApiCall(addRecipientReq);
					}
					else
					{
						// Return-only path: the callback receives the unsaved request, which has
						// Id 0 for a new recipient, and the activity then goes back.
						_onNewAddressSelect?.Invoke(addRecipientReq);
						((MainActivity)_context).OnBackPressed();
					}
				}

			};

			// Each TextChanged handler hides its error only once the text meets the same rule
			// ValidateInputs uses (not empty and at most 32 characters), and it also clears the
			// summary. Typing a 33rd character does not show the error again until the next Save.
			_addressReferenceET.TextChanged += (sender, e) =>
			{
				if (!string.IsNullOrEmpty(e.Text.ToString()) && (e.Text.ToString().Length) <= 32)
				{
					_addressReferenceErrorView.Visibility = ViewStates.Gone;

					ManageAddressWontFitInfoViews(false, "");
				}
			};

			_addressLine1ET.TextChanged += (sender, e) =>
			{
				if (!string.IsNullOrEmpty(e.Text.ToString()) && (e.Text.ToString().Length) <= 32)
				{
					_addressLine1ErrorView.Visibility = ViewStates.Gone;

					ManageAddressWontFitInfoViews(false, "");
				}
			};

			_addressLine2ET.TextChanged += (sender, e) =>
			{
				if ((e.Text.ToString().Length) <= 32)
				{
					_addressLine2ErrorView.Visibility = ViewStates.Gone;

					ManageAddressWontFitInfoViews(false, "");
				}
			};
			_addressLine3ET.TextChanged += (sender, e) =>
			{
				if ((e.Text.ToString().Length) <= 32)
				{
					_addressLine3ErrorView.Visibility = ViewStates.Gone;

					ManageAddressWontFitInfoViews(false, "");
				}
			};

			_townOrCityET.TextChanged += (sender, e) =>
			{
				if (!string.IsNullOrEmpty(e.Text.ToString()) && (e.Text.ToString().Length) <= 32)
				{
					_townOrCityErrorView.Visibility = ViewStates.Gone;

					ManageAddressWontFitInfoViews(false, "");
				}
			};

			_postCodeET.TextChanged += (sender, e) =>
			{
				if (!string.IsNullOrEmpty(e.Text.ToString()) && (e.Text.ToString().Length) <= 32)
				{
					_postCodeErrorView.Visibility = ViewStates.Gone;

					ManageAddressWontFitInfoViews(false, "");
				}
			};

			// Losing focus starts a postcode search with whatever is in the field, including empty
			// or unchanged text.
			_postCodeET.FocusChange += delegate (object sender, Android.Views.View.FocusChangeEventArgs e)
			{
				if (!e.HasFocus)
				{
					AddressSearchByPostCodeApiCall(_postCodeET.Text);
				}
			};

			_collectionCompanyOrIndividualET.TextChanged += (sender, e) =>
			{
				if (!string.IsNullOrEmpty(e.Text.ToString()) && (e.Text.ToString().Length) <= 32)
				{
					_collectionCompanyOrIndividualErrorView.Visibility = ViewStates.Gone;

					ManageAddressWontFitInfoViews(false, "");
				}
			};

			_contactNameET.TextChanged += (sender, e) =>
			{
				if (!string.IsNullOrEmpty(e.Text.ToString()) && (e.Text.ToString().Length) <= 32)
				{
					_contactNameErrorView.Visibility = ViewStates.Gone;

					ManageAddressWontFitInfoViews(false, "");
				}
			};
			// Dial code and number share one error view, so it is hidden only when both are
			// non-empty and at most 32 characters; the telephone handler below mirrors this check.
			_phoneDialCodeET.TextChanged += (sender, e) =>
			{
				if ((!string.IsNullOrEmpty(e.Text.ToString()) && ((e.Text.ToString().Length) <= 32)) && ((!string.IsNullOrEmpty(_telephoneNumberET.Text.ToString()) && ((_telephoneNumberET.Text.ToString().Length) <= 32))))
				{
					_contactNumberErrorView.Visibility = ViewStates.Gone;

					ManageAddressWontFitInfoViews(false, "");
				}
			};

			_telephoneNumberET.TextChanged += (sender, e) =>
			{
				if ((!string.IsNullOrEmpty(e.Text.ToString()) && ((e.Text.ToString().Length) <= 32)) && ((!string.IsNullOrEmpty(_phoneDialCodeET.Text.ToString()) && ((_phoneDialCodeET.Text.ToString().Length) <= 32))))
				{
					_contactNumberErrorView.Visibility = ViewStates.Gone;

					ManageAddressWontFitInfoViews(false, "");
				}
			};

			_recipientEmailAddressET.TextChanged += (sender, e) =>
			{
				if (!string.IsNullOrEmpty(e.Text.ToString()) && (e.Text.ToString().Length) <= 32)
				{
					_recipientEmailAddressErrorView.Visibility = ViewStates.Gone;

					ManageAddressWontFitInfoViews(false, "");
				}
			};

			// Done or Search on the keyboard starts the postcode search and consumes the action;
			// any other action is left unhandled for default processing.
			_postCodeET.EditorAction += (sender, e) =>
			{
				if (e.ActionId == Android.Views.InputMethods.ImeAction.Done || e.ActionId == Android.Views.InputMethods.ImeAction.Search)
				{
					e.Handled = true;

					AddressSearchByPostCodeApiCall(_postCodeET.Text);
				}
				else
				{
					e.Handled = false;
				}
			};
		}
		#endregion

		#region Method to handle lifecycle of fragment...
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Enables the options menu callbacks, which clear the menu so that only the toolbar
			// set up in SetTitle shows actions.
			HasOptionsMenu = true;
		}

		/// <summary>
		/// Inflates the layout and wires up views and listeners, but returns the base view; the
		/// inflated content is handed to the base class later in OnActivityCreated.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			_contentView = inflater.Inflate(Resource.Layout.AddressAddScreen, container, false);

			Initialization(_contentView);
			InitializeListeners();
			return base.OnCreateView(inflater, container, savedInstanceState);
		}

		/// <summary>
		/// Installs the content, then applies the recipient data before loading countries, so that
		/// the recipient's _selectedCountry is already set when SetCountrySpinner looks for the
		/// position to select.
		/// </summary>
		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);
			SetContentView(_contentView);
			SetEmptyText(_context.GetString(Resource.String.app_default_empty));
			SetContentShown(true);
			SetContentEmpty(false);
			SetTitle();
			UtilityDroid.HideSoftKeyboard(Activity);
			SetSelectedRecipientData(_selectedRecipient);
			SetIsResidentialAddressSpinner();
			// A non-empty predefined list skips the countries network call; a null or empty one
			// triggers the fetch, and the spinner is filled in its parse method.
			if (_preDefinedCountries != null && _preDefinedCountries.Count > 0)
			{
				_countries = _preDefinedCountries;
				SetCountrySpinner(_countries);
			}
			else
			{
				GetAllCountriesCountryApiCall();
			}
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			base.OnCreateOptionsMenu(menu, inflater);
			// Clearing here and again in OnPrepareOptionsMenu keeps any menu items from showing in
			// this screen.
			menu.Clear();
			SetTitle();
		}

		public override void OnPrepareOptionsMenu(IMenu menu)
		{
			base.OnPrepareOptionsMenu(menu);
			menu.Clear();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}
		#endregion

		#region Helper Methods...
		/// <summary>
		/// Configures the host toolbar's title, back button and icons. It casts Activity to
		/// MainActivity, so this fragment expects to be hosted there.
		/// </summary>
		public void SetTitle()
		{
			((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.AddressEditScreenTitle);

			((MainActivity)Activity).ShowToolbarWithExtraBackBtn(Resources.GetString(Resource.String.fonticon_arrow_round_back_v2_holo),
																ZalmeRexStringResource.ContactSelectScreenTitle,
																Resources.GetString(Resource.String.fonticon_accept_v2_holo),
																Resources.GetString(Resource.String.fonticon_accept_v2_holo));
			((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
			((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
		}

		/// <summary>
		/// Shows the reference label and field only while saving is selected, switches the button
		/// between the save-and-use and use-only texts, and always hides the reference error.
		/// </summary>
		private void HandleSaveToAddressTBState(bool isChecked)
		{
			_addressReferenceErrorView.Visibility = ViewStates.Gone;
			_addressReferenceLabelTV.Visibility = isChecked? ViewStates.Visible: ViewStates.Gone;
			_addressReferenceET.Visibility = isChecked ? ViewStates.Visible : ViewStates.Gone;
			_saveAndUseAddressBtn.Text = isChecked ? ZalmeRexStringResource.AddressAddSaveAndUseThisAddressBtnText : ZalmeRexStringResource.AddressAddUseThisAddressBtnText;
		}

		/// <summary>
		/// A null recipient means a new address and leaves the form empty. Otherwise the fields,
		/// country and state are copied in, and the toggle is checked when the recipient already
		/// has an Id or saving is forced. For example, Id 0 with isFillForm true leaves it
		/// unchecked. A postcode search is started so that suggestions are ready.
		/// </summary>
		private void SetSelectedRecipientData(RecipientDTO recipientDTO)
		{
			if (recipientDTO == null)
			{
				return;
			}
			_addressReferenceET.Text = recipientDTO.Reference;
			_addressLine1ET.Text = recipientDTO.Address1;
			_addressLine2ET.Text = recipientDTO.Address2;
			_addressLine3ET.Text = recipientDTO.Address3;
			_townOrCityET.Text = recipientDTO.City;
			_postCodeET.Text = recipientDTO.PostalCode;
			_collectionCompanyOrIndividualET.Text = recipientDTO.Company;
			_contactNameET.Text = recipientDTO.Name;
			_phoneDialCodeET.Text = recipientDTO.PhoneDialCode;
			_telephoneNumberET.Text = recipientDTO.Phone;
			_recipientEmailAddressET.Text = recipientDTO.Email;
			_selectedCountry = recipientDTO.Country;
			_selectedState = recipientDTO.State;
			_saveToAddressBookTB.Checked = recipientDTO.Id > 0 || !_isFillForm;
			HandleSaveToAddressTBState(_saveToAddressBookTB.Checked);
			AddressSearchByPostCodeApiCall(_postCodeET.Text);

		}

		/// <summary>
		/// Passing false with an empty message hides both views and clears the summary text.
		/// </summary>
		private void ManageAddressWontFitInfoViews(bool shouldShow, string message)
		{
			_addressWontFitLabelTV.Visibility = shouldShow ? ViewStates.Visible : ViewStates.Gone;
			_addressWontFitVauelTV.Visibility = shouldShow ? ViewStates.Visible : ViewStates.Gone;
			_addressWontFitVauelTV.Text = message;
		}

		/// <summary>
		/// Checks every field rather than stopping at the first failure, so all field errors appear
		/// at once. Each failure shows its error view and sets a category flag, and the flags then
		/// build a summary. It returns false if any check failed; error views of fields that pass
		/// are not hidden here.
		/// </summary>
		public bool ValidateInputs(bool shouldValidateAddressReference,  string addressReference, string address1, string address2, string address3, string city, string postCode,string companyName, 
		                                     string contactName, string phoneDialCode, string telephoneNumber,string recipientEmail)
		{
			var shouldShowInfoOrErrorViews = false;
			var shouldShowFieldEmptyValidation = false;
			var shouldShowFieldGreaterThan32CharValidation = false;
			var shouldShowPhoneNumberInvalidValidation = false;
			var shouldShowEmailAddressInvalidValidation = false;

			var isAllValid = true;

			// The reference is checked only when the toggle says the address will be saved.
			if(shouldValidateAddressReference && string.IsNullOrEmpty(addressReference))
			{
				_addressReferenceErrorView.Visibility = ViewStates.Visible;

				_addressReferenceErrorTV.Text = ZalmeRexStringResource.FieldEmptyValidationMsg;

				isAllValid = false;
				shouldShowFieldEmptyValidation = true;
			}
			else if(shouldValidateAddressReference && addressReference.Length > 32)
			{
				_addressReferenceErrorView.Visibility = ViewStates.Visible;

				_addressReferenceErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;

				isAllValid = false;
				shouldShowFieldGreaterThan32CharValidation = true;
			}

			if (string.IsNullOrEmpty(address1))
			{
				_addressLine1ErrorView.Visibility = ViewStates.Visible;

				_addressLine1ErrorTV.Text = ZalmeRexStringResource.FieldEmptyValidationMsg;

				isAllValid = false;
				shouldShowFieldEmptyValidation = true;
			}
			else if (address1.Length > 32)
			{
				_addressLine1ErrorView.Visibility = ViewStates.Visible;

				_addressLine1ErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;

				isAllValid = false;
				shouldShowFieldGreaterThan32CharValidation = true;
			}

			if (address2.Length > 32)
			{
				_addressLine2ErrorView.Visibility = ViewStates.Visible;

				_addressLine2ErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;

				isAllValid = false;
				shouldShowFieldGreaterThan32CharValidation = true;
			}

			if (address3.Length > 32)
			{
				_addressLine3ErrorView.Visibility = ViewStates.Visible;

				_addressLine3ErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;

				isAllValid = false;
				shouldShowFieldGreaterThan32CharValidation = true;
			}

			// A state is required only when a country is selected and the view model says that
			// country shows states.
			if(_selectedCountry != null && _baseViewModel.ShouldShowState(_selectedCountry.Code) && _selectedState == null)
			{
				_stateErrorView.Visibility = ViewStates.Visible;

				_stateErrorTV.Text = ZalmeRexStringResource.StateSelectValidationMsg;

				isAllValid = false;
				shouldShowFieldEmptyValidation = true;
			}

			if (string.IsNullOrEmpty(city))
			{
				_townOrCityErrorView.Visibility = ViewStates.Visible;

				_townOrCityErrorTV.Text = ZalmeRexStringResource.FieldEmptyValidationMsg;

				isAllValid = false;
				shouldShowFieldEmptyValidation = true;
			}
			else if (city.Length > 32)
			{
				_townOrCityErrorView.Visibility = ViewStates.Visible;

				_townOrCityErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;

				isAllValid = false;
				shouldShowFieldGreaterThan32CharValidation = true;
			}

			// The postcode is checked only when SetAndManageStateData has shown it for the
			// selected country.
			if (string.IsNullOrEmpty(postCode) && _showPostalCodeField)
			{
				_postCodeErrorView.Visibility = ViewStates.Visible;

				_postCodeErrorTV.Text = ZalmeRexStringResource.FieldEmptyValidationMsg;

				isAllValid = false;
				shouldShowFieldEmptyValidation = true;
			}
			else if (postCode.Length > 32 && _showPostalCodeField)
			{
				_postCodeErrorView.Visibility = ViewStates.Visible;

				_postCodeErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;

				isAllValid = false;
				shouldShowFieldGreaterThan32CharValidation = true;
			}

			if (string.IsNullOrEmpty(companyName))
			{
				_collectionCompanyOrIndividualErrorView.Visibility = ViewStates.Visible;

				_collectionCompanyOrIndividualErrorTV.Text = ZalmeRexStringResource.FieldEmptyValidationMsg;

				isAllValid = false;
				shouldShowFieldEmptyValidation = true;
			}
			else if (companyName.Length > 32)
			{
				_collectionCompanyOrIndividualErrorView.Visibility = ViewStates.Visible;

				_collectionCompanyOrIndividualErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;

				isAllValid = false;
				shouldShowFieldGreaterThan32CharValidation = true;
			}

			if (string.IsNullOrEmpty(contactName))
			{
				_contactNameErrorView.Visibility = ViewStates.Visible;

				_contactNameErrorTV.Text = ZalmeRexStringResource.FieldEmptyValidationMsg;

				isAllValid = false;
				shouldShowFieldEmptyValidation = true;
			}
			else if (contactName.Length > 32)
			{
				_contactNameErrorView.Visibility = ViewStates.Visible;

				_contactNameErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;

				isAllValid = false;
				shouldShowFieldGreaterThan32CharValidation = true;
			}

			// Phone checks run in order (either part empty, either part longer than 32, then the
			// number's format), and only the first failing check is reported.
			if (string.IsNullOrEmpty(phoneDialCode) || string.IsNullOrEmpty(telephoneNumber))
			{
				_contactNumberErrorView.Visibility = ViewStates.Visible;

				_contactNumberErrorTV.Text = ZalmeRexStringResource.FieldEmptyValidationMsg;

				isAllValid = false;
				shouldShowFieldEmptyValidation = true;
			}
			else if (phoneDialCode.Length > 32 || telephoneNumber.Length > 32)
			{
				_contactNumberErrorView.Visibility = ViewStates.Visible;

				_contactNumberErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;

				isAllValid = false;
				shouldShowFieldGreaterThan32CharValidation = true;
			}
			else if (!ApplicationUtility.IsValidPhoneNumber(telephoneNumber))
			{
				_contactNumberErrorView.Visibility = ViewStates.Visible;

				_contactNumberErrorTV.Text = ZalmeRexStringResource.PhoneNumberInvalidValidationMsg;

				isAllValid = false;
				shouldShowFieldGreaterThan32CharValidation = false;
				shouldShowPhoneNumberInvalidValidation = true;
			}

			if (string.IsNullOrEmpty(recipientEmail))
			{
				_recipientEmailAddressErrorView.Visibility = ViewStates.Visible;

				_recipientEmailAddressErrorTV.Text = ZalmeRexStringResource.FieldEmptyValidationMsg;

				isAllValid = false;
				shouldShowFieldEmptyValidation = true;
			}
			else if (recipientEmail.Length >32)
			{
				_recipientEmailAddressErrorView.Visibility = ViewStates.Visible;

				_recipientEmailAddressErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;

				isAllValid = false;
				shouldShowFieldGreaterThan32CharValidation = true;
			}
			else if (!ApplicationUtility.IsValidEmail(recipientEmail))
			{
				_recipientEmailAddressErrorView.Visibility = ViewStates.Visible;

				_recipientEmailAddressErrorTV.Text = ZalmeRexStringResource.EmailAddressInvalidValidationMsg;

				isAllValid = false;
				shouldShowFieldGreaterThan32CharValidation = false;
				shouldShowEmailAddressInvalidValidation = true;
			}
			// Summary lines are added in a fixed order (empty, too long, invalid phone, invalid
			// email) and joined with "\r\n". For example, an empty city plus an invalid email give
			// two lines: the empty-field message, then the invalid-email message.
			var message = "";
			if (shouldShowFieldEmptyValidation)
			{
				message = !string.IsNullOrEmpty(message) ? message + "\r\n" + ZalmeRexStringResource.OneOrMoreAddressLineEmptyValidationMsg : ZalmeRexStringResource.OneOrMoreAddressLineEmptyValidationMsg;
			}

			if(shouldShowFieldGreaterThan32CharValidation)
			{
				message = !string.IsNullOrEmpty(message) ? message + "\r\n" + ZalmeRexStringResource.OneOrMoreAddressLineMoreThan32CharValidationMsg : ZalmeRexStringResource.OneOrMoreAddressLineMoreThan32CharValidationMsg;
			}

			if (shouldShowPhoneNumberInvalidValidation)
			{
				message = !string.IsNullOrEmpty(message) ? message + "\r\n" + ZalmeRexStringResource.PhoneNumberInvalidValidationMsg : ZalmeRexStringResource.PhoneNumberInvalidValidationMsg;
			}

			if (shouldShowEmailAddressInvalidValidation)
			{
				message = !string.IsNullOrEmpty(message) ? message + "\r\n" + ZalmeRexStringResource.EmailAddressInvalidValidationMsg : ZalmeRexStringResource.EmailAddressInvalidValidationMsg;
			}

			// An empty message hides the summary views; any message shows them.
			ManageAddressWontFitInfoViews(!string.IsNullOrEmpty(message), message);

			return isAllValid;
		}

		/// <summary>
		/// Rebuilds the Yes/No residential spinner, with Yes at position 0 and No at position 1.
		/// The handler is removed before the selection is set programmatically and is re-added
		/// through Post, so that the initial selection doesn't reach it.
		/// </summary>
		private void SetIsResidentialAddressSpinner()
		{
			_isResidentialAddressSpinner.Adapter = null;
			List<string> addressTypeList = new List<string>();
			var residentialAddressList = new string[] { ZalmeRexStringResource.YesText, ZalmeRexStringResource.NoText };
			addressTypeList.AddRange(residentialAddressList);
			_isResidentialAddressSpinner.ItemSelected -= OnIsResidentialAddressSpinnerItemSelect;
			var countrySpinnerAdapter = new ArrayAdapter<string>(_context, Resource.Layout.support_simple_spinner_dropdown_item, addressTypeList);
			_isResidentialAddressSpinner.Selected = false;
			countrySpinnerAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
			_isResidentialAddressSpinner.Adapter = countrySpinnerAdapter;

			// New recipients default to Yes; only an existing recipient whose Residential is false
			// switches the selection to No.
			int isAddressTypeResidential_SelectedItemIndex = 0;// Since by default YES is selected

			if (_selectedRecipient != null && !_selectedRecipient.Residential)// Meaning it's false, So set NO
			{
				isAddressTypeResidential_SelectedItemIndex = 1;
			}

			if (isAddressTypeResidential_SelectedItemIndex != -1 && isAddressTypeResidential_SelectedItemIndex <= addressTypeList.Count)
			{
				_isResidentialAddressSpinner.SetSelection(isAddressTypeResidential_SelectedItemIndex);
			}

			_isResidentialAddressSpinner.Post(() => _isResidentialAddressSpinner.ItemSelected += OnIsResidentialAddressSpinnerItemSelect);
		}

		/// <summary>
		/// Intentionally empty; CreateAddRecipientReq reads SelectedItemPosition directly instead
		/// of tracking selections here.
		/// </summary>
		void OnIsResidentialAddressSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
		{
		}

		/// <summary>
		/// For the selected country, sets the state label text, shows the state widgets and fetches
		/// states or hides them, and shows or hides the postcode while recording
		/// _showPostalCodeField. With no country it returns early and leaves every visibility as it
		/// was.
		/// </summary>
		private void SetAndManageStateData()
		{
			if (_selectedCountry == null)
			{
				return;
			}
			_stateLabelTV.Text = _baseViewModel.GetStateLabelNameAsPerCountry(_selectedCountry.Code);

			if (_baseViewModel.ShouldShowState(_selectedCountry.Code))
			{
				_stateSpinnerDropdownImgTV.Visibility = ViewStates.Visible;
				_stateLabelTV.Visibility = ViewStates.Visible;
				_stateSpinner.Visibility = ViewStates.Visible;

				if (_selectedCountry != null)
				{
					GetStatesByCountryApiCall(_selectedCountry.Code);
				}
			}
			else
			{
				_stateSpinnerDropdownImgTV.Visibility = ViewStates.Gone;
				_stateLabelTV.Visibility = ViewStates.Gone;
				_stateSpinner.Visibility = ViewStates.Gone;
				// Clearing the state when the country has none keeps a state from a previous
				// country out of validation and out of the request.
				_selectedState = null;
			}

			//ZipCode Or POstal Code
			if (_baseViewModel.ShouldShowPostcode(_selectedCountry.Code))
			{
				_postCodeET.Visibility = ViewStates.Visible;
				_postCodeLabelTV.Visibility = ViewStates.Visible; ;
				_showPostalCodeField = true;
			}
			else
			{
				_postCodeET.Visibility = ViewStates.Gone;
				_postCodeLabelTV.Visibility = ViewStates.Gone;
				_showPostalCodeField = false;
			}
		}

		/// <summary>
		/// A null list becomes empty. Selection prefers the recipient's country code; otherwise it
		/// uses the code from preferences and adopts that country as _selectedCountry. If neither
		/// matches, _selectedCountry stays null and SetAndManageStateData changes nothing.
		/// </summary>
		private void SetCountrySpinner(List<CountryDTO> countries)
		{
			if (countries == null)
			{
				countries = new List<CountryDTO>();
			}
			var countrySpinnerAdapter = new ArrayAdapter<CountryDTO>(Activity, Resource.Layout.support_simple_spinner_dropdown_item, countries);
			countrySpinnerAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
			_countrySpinner.Adapter = countrySpinnerAdapter;



			_countrySpinner.ItemSelected -= OnCountrySpinnerItemSelect;

			if (_selectedCountry != null)
			{
                
				var position = countries.FindIndex(item => item.Code.Equals(_selectedCountry.Code));
				if (position != -1 && position <= countries.Count)
				{
					_countrySpinner.SetSelection(position);
				}
			}
			else
			{
				var position = countries.ToList().FindIndex(item => item.Code.Equals(_baseViewModel.GetCountryCodeFromPreference()));
				if (position != -1 && position <= countries.Count)
				{
					_countrySpinner.SetSelection(position);
					_selectedCountry = countries[position];
				}
			}
			// The handler is re-added only after Post, so the programmatic SetSelection above
			// doesn't run OnCountrySpinnerItemSelect and wipe a prefilled address.
			_countrySpinner.Post(() => _countrySpinner.ItemSelected += OnCountrySpinnerItemSelect);
			SetAndManageStateData();
		}

		/// <summary>
		/// On a user country change, this drops the old suggestions, takes the country by position
		/// from _countries, refreshes the state and postcode setup (which may fetch states), and
		/// clears the address lines, city, state and postcode.
		/// </summary>
		void OnCountrySpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			addressList.Clear();
			_addressLine1ET.Adapter = null;
			_selectedCountry = _countries[e.Position];
			SetAndManageStateData();
            
			ClearAddressFields(true, true);
		}

		/// <summary>
		/// Rebuilt after every states fetch. Removing the adapter first and re-adding the handler
		/// through Post keeps programmatic selections from running OnStateSpinnerItemSelect.
		/// </summary>
		private void SetStateSpinner(List<StatesDTO> states)
		{
			if (states == null)
			{
				states = new List<StatesDTO>();
			}
			// To unset the adapter for repetitive API hit case, as we don't want setSelection listener to be called for spinner.
			_stateSpinner.Adapter = null;

			var stateSpinnerAdapter = new ArrayAdapter<StatesDTO>(Activity, Resource.Layout.support_simple_spinner_dropdown_item, states);
			_stateSpinner.Selected = true;
			stateSpinnerAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
			_stateSpinner.Adapter = stateSpinnerAdapter;
			_stateSpinner.ItemSelected -= OnStateSpinnerItemSelect;

			// With a state already chosen, its code picks the spinner position. Otherwise position
			// 0 is selected and the state is set to null, matching how OnStateSpinnerItemSelect
			// treats position 0 as no choice.
			var stateCode = _selectedState != null ? _selectedState.Code : null;
			if (!string.IsNullOrEmpty(stateCode))
			{
				var position = states.FindIndex(item => item.Code.Equals(stateCode));
				if (position != -1 && position <= states.Count)
				{
					_stateSpinner.SetSelection(position);
				}

                
			}
			else if(states != null && states.Count > 0)
			{
				_stateSpinner.SetSelection(0);
				_selectedState = null;
			}

			_stateSpinner.Post(() => _stateSpinner.ItemSelected += OnStateSpinnerItemSelect);
		}

		/// <summary>
		/// Choosing a different state clears the address lines and city, but not the postcode or
		/// the spinner itself (includingStateField false). Position 0 means no state; for example,
		/// position 3 stores _states[3] and hides the state error.
		/// </summary>
		void OnStateSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			if (_selectedState == null || !_selectedState.Equals(_states[e.Position]))
			{
				ClearAddressFields(true, false);
			}

			if (e.Position > 0)
			{
				_selectedState = _states[e.Position];
				_stateErrorView.Visibility = ViewStates.Gone;
			}
			else
			{
				_selectedState = null;
			}
		}

		/// <summary>
		/// The Id is the selected recipient's or 0 for a new one, and residential is true when
		/// position 0 (Yes) is selected. The postcode text and selected state are passed even when
		/// their fields are hidden.
		/// </summary>
		private RecipientDTO CreateAddRecipientReq()
		{
			var isResidential = _isResidentialAddressSpinner.SelectedItemPosition == 0 ? true : false;
			return _baseViewModel.CreateAddEditRecipientApiCallReq(_selectedRecipient != null ? _selectedRecipient.Id : 0, _addressReferenceET.Text, isResidential,
			                                               _addressLine1ET.Text, _addressLine2ET.Text, _addressLine3ET.Text, _townOrCityET.Text, _selectedCountry, _contactNameET.Text,
			                                               _collectionCompanyOrIndividualET.Text, _telephoneNumberET.Text, _phoneDialCodeET.Text, _recipientEmailAddressET.Text, _postCodeET.Text, _selectedState);
		}

		private void Handle_SelectedSearchAddressAction(AddressByPostCodeDTO objSelectedSearchAddress)
		{
			if (!string.IsNullOrEmpty(objSelectedSearchAddress.Id) && !string.IsNullOrEmpty(objSelectedSearchAddress.AddressValue) && (_selectedCountry.Code == "US" || _selectedCountry.Code == "UK" || _selectedCountry.Code == "GB"))
			{
				AddressDetailsByPostCodeApiCall(objSelectedSearchAddress, _selectedCountry.Code);
			}
			else
			{
				_addressLine1ET.Text = objSelectedSearchAddress.Address1;
				_addressLine2ET.Text = "";
				_addressLine3ET.Text = "";
				_townOrCityET.Text = objSelectedSearchAddress.City != null ? objSelectedSearchAddress.City : "";

				if (!string.IsNullOrWhiteSpace(objSelectedSearchAddress.StateCode) && _baseViewModel.ShouldShowState(_selectedCountry.Code) && _states != null)
				{
					_selectedState = _states.FirstOrDefault(s => s.Code.Equals(objSelectedSearchAddress.StateCode));

					// The state is matched by Code first, and its spinner position is then found
					// by Name.
					var position = _selectedState != null ? _states.FindIndex(item => item.Name.Equals(_selectedState.Name)) : -1;
					if(position != -1 && position <= _states.Count)
					{
						_stateSpinner.SetSelection(position);
					}
				}

				UtilityDroid.HideSoftKeyboard(Activity);
			}
		}

		/// <summary>
		/// Both flags default to true. Resetting the state moves the spinner to position 0, which
		/// OnStateSpinnerItemSelect treats as no state.
		/// </summary>
		private void ClearAddressFields(bool includingPostCode = true, bool includingStateField = true)
		{
			_addressLine1ET.Text = "";
			_addressLine2ET.Text = "";
			_addressLine3ET.Text = "";
			_townOrCityET.Text = "";

			if (includingStateField)
			{
				_stateSpinner.SetSelection(0);
			}

			if (includingPostCode)
			{
				_postCodeET.Text = "";
			}
		}
		#endregion

		#region Web Service Calls and Parse Methods...
		/// <summary>
		/// Shared API pattern: show progress, run the view model call on the thread pool with a
		/// fresh token source that cancels after 120000 ms (120 seconds), then parse the result
		/// after the await. As an async void method, callers can't await it or observe its
		/// exceptions.
		/// </summary>
		private async void GetStatesByCountryApiCall(string countryCode)
		{
			ShownProgress(true);

			var response = await System.Threading.Tasks.Task.Run(async () =>
			{
				_cancellationTokenSource = new CancellationTokenSource();
				_cancellationTokenSource.CancelAfter(120000);
				var cancellationToken = _cancellationTokenSource.Token;

				var response = await _baseViewModel.GetStatesByCountryApiCall(countryCode, cancellationToken);

				return response;
			});

			ParseGetStatesByCountryResponse(response);
		}

		/// <summary>
		/// Runs only when OnActivityCreated got no predefined countries.
		/// </summary>
		private async void GetAllCountriesCountryApiCall()
		{
			ShownProgress(true);
			var response = await System.Threading.Tasks.Task.Run(async () =>
			                                                     {
			                                                     	_cancellationTokenSource = new CancellationTokenSource();
			                                                     	_cancellationTokenSource.CancelAfter(120000);
			                                                     	var cancellationToken = _cancellationTokenSource.Token;

			                                                     	var response = await _baseViewModel.GetAllCountriesCountryApiCall(cancellationToken);

			                                                     	return response;
			                                                     });

			ParseAllCountriesCountryResponse(response);
		}

		/// <summary>
		/// Its parse method writes the returned RecipientId back onto this same recipient object
		/// before passing it to the callback.
		/// </summary>
		private async void AddEditRecipientApiCall(RecipientDTO recipient)
		{
			ShownProgress(true);

			var response = await System.Threading.Tasks.Task.Run(async () =>
			{
				_cancellationTokenSource = new CancellationTokenSource();
				_cancellationTokenSource.CancelAfter(120000);
				var cancellationToken = _cancellationTokenSource.Token;

				var response = await _baseViewModel.AddEditRecipientApiCall(recipient, cancellationToken);

				return response;
			});

			ParseAddEditRecipientApiCall(response, recipient);
		}

		/// <summary>
		/// The request uses _selectedCountry.Code, read inside the task, and sets IsShippingScreen,
		/// so a country must already be selected when the search starts.
		/// </summary>
		private async void AddressSearchByPostCodeApiCall(string strPostcode)
		{
			ShownProgress(true);

			var response = await System.Threading.Tasks.Task.Run(async () =>
			{
				var req = new AddressSearchByPostCodeReqDTO();
				req.CountryCode = this._selectedCountry.Code;
				req.IsShippingScreen = true;
				req.PostCode = strPostcode;

				_cancellationTokenSource = new CancellationTokenSource();
				_cancellationTokenSource.CancelAfter(120000);
				var cancellationToken = _cancellationTokenSource.Token;

				var response = await _baseViewModel.AddressSearchByPostCodeApiCall(req, cancellationToken);

				return response;
			});

			ParseAddressSearchByPostCodeApiCall(response);
		}

		/// <summary>
		/// Looks up the full address for the chosen suggestion's Id in the given country;
		/// ParseAddressDetailsByPostCodeResponse fills the form.
		/// </summary>
		private async void AddressDetailsByPostCodeApiCall(AddressByPostCodeDTO address, string countryCode)
		{
			ShownProgress(true);

			var response = await System.Threading.Tasks.Task.Run(async () =>
			{
				_cancellationTokenSource = new CancellationTokenSource();
				_cancellationTokenSource.CancelAfter(120000);
				var cancellationToken = _cancellationTokenSource.Token;

				var response = await _baseViewModel.AddressDetailsByPostCodeApiCall(address.Id, countryCode , cancellationToken);

				return response;
			});

			ParseAddressDetailsByPostCodeResponse(response);
		}

		/// <summary>
		/// Returns silently if the activity is gone. Otherwise it hides progress, shows an alert on
		/// failure or missing data (using the server message when present, else a fallback), and on
		/// success stores the states and rebuilds the spinner.
		/// </summary>
		private void ParseGetStatesByCountryResponse(ResponseDTO<List<StatesDTO>> response)
		{
			if(IsActivityNullOrFinishing())
			{
				return;
			}
			ShownProgress(false);

			if (response == null || response.Status != ResponseStatus.Success)
			{
				UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText,
				                             !string.IsNullOrEmpty(response?.Message) ? response.Message : "Error while get states");
				return;

			}
			else if (response != null && (response.Data == null) )
			{
				UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText,
											!string.IsNullOrEmpty(response.Message) ? response.Message : "Error while get states");
				return;
			}

			// The stored list is also the one handed to the adapter, keeping spinner positions
			// aligned with _states.
			_states = response.Data.ToList();

			SetStateSpinner(_states);
		}

		/// <summary>
		/// Follows the same pattern as the states parse, but also rejects a response whose country
		/// list is missing, and it falls back to the resource messages.
		/// </summary>
		private void ParseAllCountriesCountryResponse(ResponseDTO<CountriedGetResDTO> response)
		{
			if(IsActivityNullOrFinishing())
			{
				return;
			}
			ShownProgress(false);

			if (response == null || response.Status != ResponseStatus.Success)
			{
				UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText,
				                             !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetCountriesErrorMsg);
				return;

			}
			else if (response != null && (response.Data == null))
			{
				UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText,
				                             !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetCountriesNoDataMsg);
				return;
			}

			if (response != null && response.Data != null)
			{
				if (response.Data.Countries == null || (response.Data.Countries == null && response.Data.Countries.Count == 0))
				{
					UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText,
					                             !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetCountriesNoDataMsg);
					return;
				}
			}

			// The stored list is the one given to the spinner, since OnCountrySpinnerItemSelect
			// indexes _countries by position.
			_countries = response.Data.Countries;

			SetCountrySpinner(_countries);
		}

		/// <summary>
		/// Failures show an alert and keep the user on the form. On success the new RecipientId is
		/// copied onto the request object, which goes to the callback before the activity goes
		/// back.
		/// </summary>
		private void ParseAddEditRecipientApiCall(ResponseDTO<AddEditRecipientResDTO> response, RecipientDTO recipient)
		{
			if(IsActivityNullOrFinishing())
			{
				return;
			}
			ShownProgress(false);

			if (response == null || response.Status != ResponseStatus.Success)
			{
				UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText,
				                             !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallAddEditRecipientErrorMsg);
				return;

			}
			else if (response != null && (response.Data == null))
			{
				UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText,
				                             !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallAddEditRecipientErrorMsg);
				return;
			}

			recipient.Id = response.Data.RecipientId;
			_onNewAddressSelect?.Invoke(recipient);
			((MainActivity)_context).OnBackPressed();
		}

		/// <summary>
		/// Search failures are silent, with no alert. On success the suggestions are replaced and
		/// the address lines, city and state are cleared (the postcode is kept), except when
		/// editing a recipient whose postcode is unchanged. For example, opening an existing
		/// recipient searches its own postcode, the text matches PostalCode, and the prefilled
		/// fields stay.
		/// </summary>
		private void ParseAddressSearchByPostCodeApiCall(ResponseDTO<List<AddressByPostCodeDTO>> response)
		{
			if(IsActivityNullOrFinishing())
			{
				return;
			}

			ShownProgress(false);

			if (response == null || response.Status != ResponseStatus.Success)
			{
				return;
			}
			else if (response.Data == null)
			{
				return;
			}

			_lstAddressByPostCode.Clear();
			_lstAddressByPostCode.AddRange(response.Data);

			if (_selectedRecipient != null)
			{
				if (_postCodeET.Text != _selectedRecipient.PostalCode)
				{
					ClearAddressFields(false, true);
				}
			}
			else
			{
				ClearAddressFields(false, true);
			}
			UtilityDroid.HideSoftKeyboard(Activity);

			addressList.Clear();
			for (var index = 0; index < _lstAddressByPostCode.Count; index++)
			{
				addressList.Add(_lstAddressByPostCode[index].AddressValueForShow);
			}
			var addressAdapter = new ArrayAdapter<string>(_context, Android.Resource.Layout.SimpleDropDownItem1Line, addressList);
			_addressLine1ET.Threshold = 1;
			_addressLine1ET.Adapter = addressAdapter;
			// Removing the handler before adding it keeps repeated searches from attaching it more
			// than once.
			_addressLine1ET.ItemClick -= OnAddressLine1ItemClick;
			_addressLine1ET.ItemClick += OnAddressLine1ItemClick;
		}

		/// <summary>
		/// Maps the chosen text back to its search entry with IndexOf, so when display strings
		/// repeat, the first matching entry is used.
		/// </summary>
		private void OnAddressLine1ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			var selectedAddress = _addressLine1ET.Text;
			var selectedIndex = addressList.IndexOf(selectedAddress);
			if (selectedIndex >= 0)
			{
				Handle_SelectedSearchAddressAction(_lstAddressByPostCode[selectedIndex]);
			}
		}

		private void ParseAddressDetailsByPostCodeResponse(ResponseDTO<ZalmeRex.Model.Common.Address.Address> response)
		{
			if(IsActivityNullOrFinishing())
			{
				return;
			}

			ShownProgress(false);

			if (response != null && response.Status != ResponseStatus.Success)
			{
				return;
			}

			if (response != null && response.Data != null)
			{
				_addressLine1ET.Text = response.Data.Address1;
				_addressLine2ET.Text = response.Data.Address2;
				_addressLine3ET.Text = response.Data.Address3 ;
				_townOrCityET.Text = response.Data.CityName != null ? response.Data.CityName : "";
				if (!string.IsNullOrWhiteSpace(response.Data.States) && _baseViewModel.ShouldShowState(_selectedCountry.Code))
				{
					_selectedState = _states.FirstOrDefault(s => s.Code.Equals(response.Data.States));

					var position = _selectedState != null ? _states.FindIndex(item => item.Name.Equals(_selectedState.Name)) : -1;
					if(position != -1 && position <= _states.Count)
					{
						_stateSpinner.SetSelection(position);
					}
				}
				UtilityDroid.HideSoftKeyboard(Activity);

				_addressLine1ET.ClearFocus();
			}
		}
        #endregion
        #endregion
    }
}
