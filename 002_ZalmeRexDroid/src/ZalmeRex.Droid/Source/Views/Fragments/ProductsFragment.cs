/*
 * Shows the user's commodity products in a searchable list where items can be added, edited,
 * deleted or opened on their trade tariff page. When the host activity is ready, the fragment sets
 * its content view and toolbar. It then loads the list through the view model on a background
 * task, and on return fills an adapter that is created on first use and reused after that. Search
 * text from the keyboard goes to that adapter's filter, and the adapter's row events open an edit
 * screen, open a web view dialog or start a delete call whose reply replaces the shown list. Both
 * network calls share one cancellation source field, which OnDestroy cancels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Model.Common.CommodityProduct;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class ProductsFragment : ProgressFragment
    {
        #region Variables
        View _contentView;
        Context _context;
        TextView _addIconImgTV;
        EditText _serachET;
        RecyclerView _productsRV;
        ProductsRVAdapter _productsRVAdapter;
        ProductsViewModel _productsViewModel;
        /// <summary>
        /// Each network call assigns a new source here, and OnDestroy cancels whichever one was
        /// assigned last.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;
        #endregion


        #region Fragment Override Methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Needed for the options menu callbacks below to be called; they clear the menu, so
            // this screen shows no menu items of its own.
            this.HasOptionsMenu = true;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Kept in a field rather than returned, because this method returns the base progress
            // fragment's view and this content is attached to it later in OnActivityCreated.
            _contentView = inflater.Inflate(Resource.Layout.Fragment_Products, container, false);
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Depends on OnCreateView having already inflated _contentView and on Initialization
            // having set _context, which the next line uses.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.NoProductsMsg));
            SetContentShown(show: true);
            SetContentEmpty(empty: false);

            #region Set Toolbar
            SetTitle();
            #endregion

            #region Api Call - Get Product list
            GetProductListApiCall();
            #endregion
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            // The menu is cleared, then this screen's toolbar title, logo state and back button
            // are applied again.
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
            // Null when no network call has started yet.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }

            base.OnDestroy();
        }
        #endregion

        #region Methods
        public static ProductsFragment NewInstance()
        {
            ProductsFragment productsFragment = new ProductsFragment
            {

            };
            return productsFragment;
        }

        private void Initialization(View rootView)
        {
            _context = Activity;
            // The view model comes from the app's Ninject container rather than being built here.
            _productsViewModel = ZalmeRexApp.Container.Get<ProductsViewModel>();
            _serachET = rootView.FindViewById<EditText>(Resource.Id.serachET);
            _addIconImgTV = rootView.FindViewById<TextView>(Resource.Id.addIconImgTV);
            _productsRV = rootView.FindViewById<RecyclerView>(Resource.Id.productsRV);

            // A LinearLayoutManager with no orientation argument lays the rows out vertically.
            LinearLayoutManager layoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _productsRV.SetLayoutManager(layoutManager);
            _productsRV.SetItemAnimator(new DefaultItemAnimator());
        }

        private void InitializeListeners()
        {
            // Event Raised when user Clicks on Enter Button available on keyboard
            _serachET.EditorAction += (object sender, TextView.EditorActionEventArgs e) =>
            {
                // Only the soft keyboard's Done action runs the filter. Other actions are left
                // unhandled, so the EditText keeps its default behaviour for them.
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
                {
                    e.Handled = true;
                    InvokeProductsRVAdapterFilter(_serachET.Text);
                }
                else
                {
                    e.Handled = false;
                }
            };

            // Hardware keyboards: only the key-down of Enter runs the filter, so one press does
            // not filter again on key-up. All other keys stay unhandled so typing still reaches
            // the field.
            _serachET.KeyPress += (object sender, View.KeyEventArgs e) =>
            {
                e.Handled = false;
                if (e.Event.Action == Android.Views.KeyEventActions.Down && e.KeyCode == Keycode.Enter)
                {
                    e.Handled = true;
                    InvokeProductsRVAdapterFilter(_serachET.Text);
                }
            };

            _addIconImgTV.Click += (sender, e) =>
            {
                // Passing a null product opens the form empty, and OnNewProductAdd is handed in so
                // the form can send back a list to display.
                ProductAddEditFragment fragment = ProductAddEditFragment.NewInstance(null, OnNewProductAdd);

                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, true);
            };
        }

        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.ProductsScreenTitle);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.editText), Resources.GetString(Resource.String.back));
        }

        private void InvokeProductsRVAdapterFilter(string filterText)
        {
            // Before the first successful load there is no adapter or item list, so a search does
            // nothing.
            if (_productsRVAdapter == null || (_productsRVAdapter != null && _productsRVAdapter.GetItems() == null))
            {
                return;
            }

            _productsRVAdapter.Filter.InvokeFilter(filterText);
        }

        private void OnNewProductAdd(List<CommodityProduct> commodityProducts)
        {
            SetProductsRVApapter(commodityProducts);
        }

        /// <summary>
        /// Example: the first load creates the adapter and subscribes its four row events. Later
        /// calls, such as after an add or edit, reuse that adapter: they clear the old items, set
        /// the new items and flags, and NotifyDataSetChanged redraws. This way the events are never
        /// subscribed twice.
        /// </summary>
        private void SetProductsRVApapter(List<CommodityProduct> items, bool showLoadMore = false, bool isSelectionModeOn = false)
        {
            // A null list leaves whatever is currently shown unchanged.
            if (items == null)
            {
                return;
            }

            if (_productsRVAdapter == null)
            {
                _productsRVAdapter = new ProductsRVAdapter(Activity, items, showLoadMore, isSelectionModeOn, _productsViewModel, _productsRV);
                _productsRVAdapter.Mode = AndroidSwipeLayout.Util.Attributes.Mode.Single;

                _productsRV.SetAdapter(_productsRVAdapter);
                _productsRVAdapter.ItemClick += OnProductsRVItemClick;
                _productsRVAdapter.TradeTarrifBtnClick += OnTradeTarrifBtnClick;
                _productsRVAdapter.DeleteBtnClick += OnDeleteBtnClick;
                _productsRVAdapter.RightTickBtnClick += OnRightTickBtnClick;
            }
            else
            {
                if (_productsRVAdapter.GetItems() != null && _productsRVAdapter.GetItems().Count > 0)
                {
                    _productsRVAdapter.RemoveAllItems();
                }

                _productsRVAdapter.SetItems(items);
                _productsRVAdapter.ShowoadMore = showLoadMore;
                _productsRVAdapter.IsSelectionModeOn = isSelectionModeOn;
                _productsRVAdapter.NotifyDataSetChanged();
            }
        }

        private void OnProductsRVItemClick(object sender, int position)
        {
            // The position is used as an index into the adapter's current items. The chosen
            // product goes to the edit form along with the same refresh callback used when adding.
            ProductAddEditFragment fragment = ProductAddEditFragment.NewInstance(_productsRVAdapter.GetItems()[position], OnNewProductAdd);

            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, true);
        }

        /// <summary>
        /// Opens the public trade tariff commodity page for the row's HTS number inside the
        /// activity's web view dialog.
        /// </summary>
        private void OnTradeTarrifBtnClick(object sender, int position)
        {
            ((MainActivity)Activity).SetAndOpenDocumentWebViewDialogFragment($"https://www.trade-tariff.service.gov.uk/trade-tariff/commodities/{_productsRVAdapter.GetItems()[position].HTS_number}", false, false);
        }

        private void OnDeleteBtnClick(object sender, int position)
        {
            List<int> itemsToDelete = new List<int>();
            // A list holding a single id, because the delete call and the reply parsing both take
            // any number of ids.
            itemsToDelete.Add(_productsRVAdapter.GetItems()[position].id);
            DeleteProductsApiCall(itemsToDelete);
        }

        private void OnRightTickBtnClick(object sender, int position)
        { }

        private async void GetProductListApiCall()
        {
            // Progress is shown before the work leaves the UI thread and is hidden in the parse
            // step.
            ShownProgress(true);
            // Task.Run keeps the request off the UI thread. The await then resumes on the captured
            // context, so the parse step can update views.
            ResponseDTO<ProductListResDTO> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // CancelAfter takes milliseconds, so 120000 cancels the request if it is still
                // running after two minutes.
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                ResponseDTO<ProductListResDTO> productListResDTO = await _productsViewModel.GetProductListApiCall(cancellationToken);
                return productListResDTO;
            });

            ParseGetProductListResponse(response);
        }

        private async void DeleteProductsApiCall(List<int> itemsToDelete)
        {
            ShownProgress(true);
            ResponseDTO<List<CommodityProduct>> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                ResponseDTO<List<CommodityProduct>> commodityProductdResDTO = await _productsViewModel.DeleteProductsApiCall(itemsToDelete, cancellationToken);
                return commodityProductdResDTO;
            });

            ParseDeleteProductResponse(response, itemsToDelete);
        }

        private void ParseGetProductListResponse(ResponseDTO<ProductListResDTO> response)
        {
            // When the base class check rejects this fragment, parsing stops before any view or
            // dialog work.
            if (!ShouldContinueWithSetDataOfFragment(typeof(ProductsFragment)))
            {
                return;
            }
            ShownProgress(false);

            // The error alert shows the server's message when there is one, otherwise a default
            // text. The null-conditional access stops a null response from throwing while the
            // message is picked.
            if (response == null || response.Status != ResponseStatus.OK)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetProductListErrorMsg);
                return;
            }

            // Example: if Data is null, or CommodityProducts is present but empty, a "no data"
            // alert appears and the list is left untouched. If Data is non-null but
            // CommodityProducts is null, the code falls through, and SetProductsRVApapter ignores
            // the null list.
            if ((response != null && response.Data == null) || (response != null && response.Data != null && response.Data.CommodityProducts != null && response.Data.CommodityProducts.Count() == 0))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetProductListNoDataMsg);
                return;
            }

            SetProductsRVApapter(response.Data.CommodityProducts);
        }

        private void ParseDeleteProductResponse(ResponseDTO<List<CommodityProduct>> response, List<int> itemsToDelete)
        {
            // Uses the same base class check as the list load before touching any views.
            if (!ShouldContinueWithSetDataOfFragment(typeof(ProductsFragment)))
            {
                return;
            }
            ShownProgress(false);

            // A non-OK status or IsSuccess being false both count as errors. A null response falls
            // through to the next check.
            if (response != null)
            {
                if (response.Status != ResponseStatus.OK || !response.IsSuccess)
                {
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallDeleteProductErrorMsg);
                    return;
                }
            }

            if (response == null || response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallDeleteProductNoDataMsg);
                return;
            }

            // The reply becomes the adapter's list, and then any item whose id was requested for
            // deletion is removed. Example: a reply with ids 1, 2 and 3 and itemsToDelete [2]
            // leaves 1 and 3 shown. The adapter is non-null here because delete is only reached
            // from a row button.
            _productsRVAdapter.SetItems(response.Data);
            _productsRVAdapter.GetItems().RemoveAll(x => itemsToDelete.Exists(y => y == x.id));
            _productsRVAdapter.NotifyDataSetChanged();
        }
        #endregion
    }
}
