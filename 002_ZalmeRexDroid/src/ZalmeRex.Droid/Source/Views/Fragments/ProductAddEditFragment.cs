/*
 * Shows a form for adding a new commodity product or editing an existing one, and returns the
 * saved result to whoever opened it. A caller builds the fragment through NewInstance with the
 * product to edit (null for a new one) and a callback. When the activity is created, the fragment
 * loads the country list on a background task, and only after that response arrives does it fill
 * the fields and the country spinner. The save button validates the chosen country, builds a
 * request from every field and posts it. On success the callback receives the returned list and
 * the fragment closes through back navigation; both network calls share one cancellation source
 * that OnDestroy cancels.
 */
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Ninject;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.CommodityProduct;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class ProductAddEditFragment : ProgressFragment
    {
        private View _contentView;
        private Android.Content.Context _context;
        private EditText _productNameET, _commodityCodeET, _skuET, _declaredValueET, _whatIsTheProductET, _whatIsItMadeOfET, _whatIsItUsedOfET, _partNumberET, _modelNumberET, _serialNumberET;
        private TextView _tradeTarrifIconImgTV;
        private Spinner _countryOfOriginSpinner;
        private Button _saveBtn;
        /// <summary>
        /// Null means add mode. Otherwise it picks the edit title, prefills the fields, chooses the
        /// preferred country and is passed into the save request.
        /// </summary>
        private CommodityProduct _selectedCommodityProduct;
        /// <summary>
        /// Receives the list returned by a successful save, just before the fragment navigates
        /// back.
        /// </summary>
        private Action<List<CommodityProduct>> _newProductAddAction;
        private ProductsViewModel _productsViewModel;
        /// <summary>
        /// Holds the source of the most recently started API call. Each call replaces it, so
        /// OnDestroy cancels only the latest one.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Android needs a public parameterless constructor to re-instantiate fragments; state is
        /// assigned by NewInstance instead.
        /// </summary>
        public ProductAddEditFragment()
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Makes Android call OnCreateOptionsMenu, where the menu is cleared and the toolbar
            // title reapplied.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated form is kept and placed into the inherited container in
            // OnActivityCreated. Views are looked up before listeners are attached because the
            // listeners reference them.
            _contentView = inflater.Inflate(Resource.Layout.product_add_edit_screen, container, false);
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // The content view and empty text are set before the countries request starts, so the
            // response handler finds the form ready.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.data_not_available));
            SetContentShown(true);
            SetContentEmpty(false);
            SetTitle();
            // Fire-and-forget: product fields are filled only when this call succeeds, so in edit
            // mode a failed country load leaves the form empty.
            GetCountriesApiCall();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // Removes all menu items so this screen shows none; the close and save buttons come
            // from SetTitle instead.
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
            // Cancels the pending request, if any, so its token stops the view model call.
            if (_cancellationTokenSource != null)
                _cancellationTokenSource.Cancel();
            base.OnDestroy();
        }


        #region Methods
        /// <summary>
        /// The object initializer can set the private fields because it runs inside the same class.
        /// </summary>
        public static ProductAddEditFragment NewInstance(CommodityProduct selectedCommodityProduct, Action<List<CommodityProduct>> newProductAddAction)
        {
            ProductAddEditFragment fragment = new ProductAddEditFragment()
            {
                _selectedCommodityProduct = selectedCommodityProduct,
                _newProductAddAction = newProductAddAction
            };
            return fragment;
        }

        private void Initialization(View rootView)
        {
            // The hosting activity is used as context for string lookups in OnActivityCreated.
            _context = Activity;
            _productsViewModel = ZalmeRexApp.Container.Get<ProductsViewModel>();
            _productNameET = rootView.FindViewById<EditText>(Resource.Id.prod_name_ET);
            _commodityCodeET = rootView.FindViewById<EditText>(Resource.Id.comm_code_ET);
            _tradeTarrifIconImgTV = rootView.FindViewById<TextView>(Resource.Id.tt_icon_img_tv);
            _skuET = rootView.FindViewById<EditText>(Resource.Id.sku_code_ET);
            _declaredValueET = rootView.FindViewById<EditText>(Resource.Id.dec_val_ET);
            // The hint shows the currency symbol read from preferences.
            _declaredValueET.Hint = _productsViewModel.GetCurrencySymbolFromPreference();
            _whatIsTheProductET = rootView.FindViewById<EditText>(Resource.Id.wt_is_prod_ET);
            _whatIsItMadeOfET = rootView.FindViewById<EditText>(Resource.Id.wt_made_of_ET);
            _whatIsItUsedOfET = rootView.FindViewById<EditText>(Resource.Id.wt_is_used_ET);
            _partNumberET = rootView.FindViewById<EditText>(Resource.Id.prt_no_ET);
            _modelNumberET = rootView.FindViewById<EditText>(Resource.Id.mdl_no_ET);
            _serialNumberET = rootView.FindViewById<EditText>(Resource.Id.srl_no_ET);
            _countryOfOriginSpinner = rootView.FindViewById<Spinner>(Resource.Id.cnt_orgn_spin);
            _saveBtn = rootView.FindViewById<Button>(Resource.Id.save_btn);
        }

        private void InitializeListeners()
        {
            // Keeps the currency symbol as a prefix while the user types.
            _declaredValueET.TextChanged += OnDeclaredValueETTextChangeListener;

            _saveBtn.Click += (sender, e) => {
                if (ValidateInputs())
                {
                    // Uses whatever Country.ToString returns for the selected item, or an empty
                    // string before the list has loaded.
                    var countryOfOrigin = _countryOfOriginSpinner != null && _countryOfOriginSpinner.SelectedItem != null
                                             ? _countryOfOriginSpinner.SelectedItem.ToString()
                                             : "";

                    // Strips only the symbol, so the space written by the text listener stays,
                    // e.g. "£ 12.50" becomes " 12.50".
                    var declaredValueFinal = !string.IsNullOrEmpty(_declaredValueET.Text)
                                         ? _declaredValueET.Text.Replace(_productsViewModel.GetCurrencySymbolFromPreference(), string.Empty)
                                         : "";

                    // Receives the edited product (null in add mode) and the raw text of each
                    // field.
                    List<CommodityProduct> saveProductReq = _productsViewModel.CreateSaveProductRequest(_selectedCommodityProduct, _productNameET.Text,
                                                                    _commodityCodeET.Text, countryOfOrigin, _skuET.Text, declaredValueFinal,
                                                                    _whatIsTheProductET.Text, _whatIsItMadeOfET.Text, _whatIsItUsedOfET.Text,
                                                                    _partNumberET.Text, _modelNumberET.Text, _serialNumberET.Text);
                    SaveProductsApiCall(saveProductReq);
                }
            };
            _tradeTarrifIconImgTV.Click += (sender, e) => {
                // The lookup opens only when a commodity code is present. The code is appended to
                // the tariff service address and shown in an in-app web view dialog.
                if (!string.IsNullOrEmpty(_commodityCodeET.Text))
                {
                    ((MainActivity)Activity).SetAndOpenDocumentWebViewDialogFragment("https://www.trade-tariff.service.gov.uk/trade-tariff/commodities/" + _commodityCodeET.Text, isOpenInBrowserMandatory: false, isStandardHeader: false);
                }
            };
        }


        /// <summary>
        /// Casts Activity to MainActivity, so it only works while hosted there. It is called from
        /// both OnActivityCreated and OnCreateOptionsMenu.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(_selectedCommodityProduct != null ? ZalmeRexStringResource.ProductEditScreenTitle : ZalmeRexStringResource.ProductAddScreenTitle);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.close), Resources.GetString(Resource.String.save));
        }

        /// <summary>
        /// Setting Text raises TextChanged again, so the handler detaches first to avoid recursing.
        /// Example with "£": typing turns "£ 1" into "£ 15"; removing the symbol gives " 15",
        /// removing spaces gives "15", and the field is rewritten as "£ 15" with the cursor at the
        /// end.
        /// </summary>
        private void OnDeclaredValueETTextChangeListener(object sender, TextChangedEventArgs e)
        {
            _declaredValueET.TextChanged -= OnDeclaredValueETTextChangeListener;

            var tempString = e.Text.ToString().Replace(_productsViewModel.GetCurrencySymbolFromPreference(), string.Empty);
            _declaredValueET.Text = _productsViewModel.GetCurrencySymbolFromPreference() + " " + tempString.Replace(" ", string.Empty);
            _declaredValueET.SetSelection(_declaredValueET.Text.Length);
            _declaredValueET.TextChanged += OnDeclaredValueETTextChangeListener;
        }

        private void SetCommodityProductData()
        {
            // In add mode the fields stay empty.
            if (_selectedCommodityProduct == null)
                return;

            _productNameET.Text = _selectedCommodityProduct.product_name;
            _commodityCodeET.Text = _selectedCommodityProduct.HTS_number;
            _skuET.Text = _selectedCommodityProduct.sku;
            // The listener is already attached, so this assignment is reformatted at once, e.g.
            // "£20" becomes "£ 20".
            _declaredValueET.Text = _productsViewModel.GetCurrencySymbolFromPreference() + _selectedCommodityProduct.declared_value;
            _whatIsTheProductET.Text = _selectedCommodityProduct.description;
            _whatIsItMadeOfET.Text = _selectedCommodityProduct.made_of;
            _whatIsItUsedOfET.Text = _selectedCommodityProduct.used_for;
            _partNumberET.Text = _selectedCommodityProduct.part_number;
            _modelNumberET.Text = _selectedCommodityProduct.model_number;
            _serialNumberET.Text = _selectedCommodityProduct.serial_number;

        }

        private void SetCountrySpinner(List<Country> countries)
        {
            // Creating adapter for spinner
            var dataAdapter = new ArrayAdapter<Country>(Activity, Resource.Layout.spinner_item_layout, countries);
            // Drop down layout style
            dataAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item_layout);
            _countryOfOriginSpinner.Adapter = dataAdapter;

            // Detaches the handler so the programmatic SetSelection below does not raise it. Post
            // reattaches it only after messages already queued on the view have run.
            _countryOfOriginSpinner.ItemSelected -= OnCountrySpinnerItemSelect;

            // Priority is the edited product's country name, then the logged-in country code, then
            // the first entry.
            var selectedCountryName = _selectedCommodityProduct != null ? _selectedCommodityProduct.country : "";
            var loggedInCountryCode = _productsViewModel.GetCountryCodeFromPreference();
            if (!string.IsNullOrEmpty(selectedCountryName))
            {
                // FindIndex returns -1 when nothing matches, which leaves the spinner's default
                // selection.
                var index = countries.FindIndex(item => item.Name.Equals(selectedCountryName));
                if (index != -1 && index <= countries.Count)
                    _countryOfOriginSpinner.SetSelection(index);
            }
            else if (!string.IsNullOrEmpty(loggedInCountryCode))
            {
                var index = countries.FindIndex(item => item.Code.Equals(loggedInCountryCode));
                if (index != -1 && index <= countries.Count)
                    _countryOfOriginSpinner.SetSelection(index);
            }
            else
            {
                var index = 0;
                if (index != -1 && index <= countries.Count)
                    _countryOfOriginSpinner.SetSelection(index);
            }

            _countryOfOriginSpinner.Post(new Action(() =>
            {
                _countryOfOriginSpinner.ItemSelected += OnCountrySpinnerItemSelect;
            }));
        }

        private void OnCountrySpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
        }

        /// <summary>
        /// Validations
        /// </summary>
        private bool ValidateInputs()
        {
            // Only the selected country is checked. A non-empty string from the view model is the
            // message shown in the alert.
            var countryOfOrigin = _countryOfOriginSpinner != null && _countryOfOriginSpinner.SelectedItem != null
                                     ? _countryOfOriginSpinner.SelectedItem.ToString()
                                     : "";

            var eror = _productsViewModel.ValidateSaveProdctInputData(countryOfOrigin);
            if (string.IsNullOrEmpty(eror))
            {
                return true;
            }
            else
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, eror);
                return false;
            }
        }
        #endregion

        #region WebApi Calls
        private async void SaveProductsApiCall(List<CommodityProduct> itemsToUpdateAdded)
        {
            ShownProgress(true);

            // Task.Run keeps the request off the UI thread. The await resumes on the UI context,
            // so the parse method can touch views. 120000 ms gives a two-minute timeout.
            ResponseDTO<List<CommodityProduct>> saveProductResponse = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                return await _productsViewModel.SaveProductsApiCall(itemsToUpdateAdded, cancellationToken);
            });
            ParseSaveProductResponse(saveProductResponse);
        }

        private async void GetCountriesApiCall()
        {
            ShownProgress(true);

            // Same pattern as the save call; this replaces the shared cancellation source.
            ResponseDTO<List<Country>> getCountriesResponse = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                return await _productsViewModel.GetCountriesApiCall(cancellationToken);
            });
            ParseGetCountriesResponse(getCountriesResponse);
        }

        private void ParseSaveProductResponse(ResponseDTO<List<CommodityProduct>> response)
        {
            // Returns early when the inherited check for this fragment type fails; the progress
            // indicator is then left as it is.
            if (!ShouldContinueWithSetDataOfFragment(typeof(ProductAddEditFragment)))
                return;

            ShownProgress(false);
            if (response != null)
            {
                // Treated as failure when either Status is not Success or IsSuccess is false. The
                // server's message is preferred over the default text.
                if (response.Status != ResponseStatus.Success || !response.IsSuccess)
                {
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallSaveProductErrorMsg);
                    return;
                }
            }

            // A successful response with no data shows an alert and keeps the form open.
            if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallSaveProductNoDataMsg);
                return;
            }
            // The caller gets the saved list before back navigation closes this fragment.
            _newProductAddAction.Invoke(response.Data);
            Activity.OnBackPressed();
        }

        private void ParseGetCountriesResponse(ResponseDTO<List<Country>> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ProductAddEditFragment)))
                return;

            ShownProgress(false);
            if (response != null)
            {
                if (response.Status != ResponseStatus.Success || !response.IsSuccess)
                {
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetCountriesErrorMsg);
                    return;
                }
            }

            if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetCountriesNoDataMsg);
                return;
            }
            // Fields are filled before the spinner, and only once the country list has arrived
            // successfully.
            SetCommodityProductData();
            SetCountrySpinner(response.Data);
        }
        #endregion
    }
}
