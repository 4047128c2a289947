/*
 * Lists the wallet's top-up history page by page, with a search box and a filter spinner. Every
 * fetch goes through GetTopUpHistoryApiCall, which builds and sends the request on a worker thread
 * through the wallet view model, then passes the response to ParseGetTopUpHistoryResponse. That
 * method appends the new records to _topUpHistoryResults, rebuilds the display items from the
 * whole accumulated list and pushes them into the RecyclerView adapter. A new search (Done or
 * Enter) or a filter change clears both the list and the adapter and asks again from offset 0. The
 * adapter's load-more click asks from the position it reports instead. Every request uses page
 * size 5, sorts by newest transaction first, and passes includeDate false with the current time as
 * both dates.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using DortaRen.TopUpCreditSystem;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Model.DBTables;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Utility;
using ZalmeRex.ViewModels;
using Android.Text.Style;
using static Android.Views.View;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Support.V7.Widget;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using static Android.Widget.AdapterView;
using ZalmeRex.Model;
using ZalmeRex.Droid.Source.App;
using Ninject;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
	///<summary>
	///<see cref="ProgressFragment"/> for Wallet Activities Fragment
	///</summary>
	public class WalletActivitiesFragment : ProgressFragment
	{
		#region Views

		private View _contentView;
		private Context _context;
		private EditText _serachET;
		private Spinner _filterOptionsSpinner;
		private RecyclerView _walletActivitiesRV;

		#endregion

		#region Fields

		private WalletActivitiesRVAdapter _walletActivitiesRVAdapter;
		private WalletViewModel _walletViewModel;
		/// <summary>
		/// Replaced on every request, so only the latest request's source is held and cancelled in
		/// OnDestroy.
		/// </summary>
		private CancellationTokenSource _cancellationTokenSource;

		/// <summary>
		/// Also sets the load-more rule: the adapter offers more only while at least this many
		/// items are shown.
		/// </summary>
		private const int PageSize = 5;
		/// <summary>
		/// Raw results accumulated across pages; it stays null until the first successful response
		/// and is cleared, not reset to null, on a new search.
		/// </summary>
		private List<GetTopUpHistoryResult> _topUpHistoryResults;

		#endregion

		#region Constructor

		public WalletActivitiesFragment()
		{
		}

		#endregion

		#region Override Methods

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Lets the two menu callbacks run; both clear the menu, so this screen shows no action
			// items, and creation also reapplies the toolbar title.
			HasOptionsMenu = true;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			_contentView = inflater.Inflate(Resource.Layout.frag_wallet_filter_list, container, false);
			Initialization(_contentView);
			InitializeListeners();
			return base.OnCreateView(inflater, container, savedInstanceState);
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);
			SetContentView(_contentView);

			//set loading and empty texts
			SetEmptyText(_context.GetString(Resource.String.empty_txt));

			//set content show , whether to show content or progress
			SetContentShown(true);

			SetContentEmpty(false);

			//set title
			SetTitle();

			SetFilterOptionsSpinnerAdapter();
			// The first load uses offset 0, search type -1 and empty search text.
			GetTopUpHistoryApiCall(0, PageSize, "transaction_date desc",-1, "",false,ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind(), ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind());
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			base.OnCreateOptionsMenu(menu, inflater);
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
			if (_cancellationTokenSource != null)
			{
				// ParseGetTopUpHistoryResponse separately checks
				// ShouldContinueWithSetDataOfFragment before it touches any view.
				_cancellationTokenSource.Cancel();
			}
			base.OnDestroy();
		}

		#endregion

		#region Static Methods

		///<summary>
		///returns new instance of this fragment
		///</summary>
		public static WalletActivitiesFragment NewInstance()
		{
			WalletActivitiesFragment _fragment = new WalletActivitiesFragment();
			return _fragment;
		}

		#endregion

		#region Private Methods

		private void Initialization(View rootView)
		{
			//init context
			_context = Activity;

			//init viewmodels
			_walletViewModel = ZalmeRexApp.Container.Get<WalletViewModel>();

			//init views
			_serachET = rootView.FindViewById<EditText>(Resource.Id.frag_walletFilterList_serach_et);
			_filterOptionsSpinner = rootView.FindViewById<Spinner>(Resource.Id.frag_walletFilterList_types_spinner);
			_walletActivitiesRV = rootView.FindViewById<RecyclerView>(Resource.Id.frag_walletFilterList_rv);
			var linearLayoutManager = new LinearLayoutManager(Activity.ApplicationContext);
			_walletActivitiesRV.SetLayoutManager(linearLayoutManager);
			_walletActivitiesRV.SetItemAnimator(new DefaultItemAnimator());
		}

		private void InitializeListeners()
		{
			// The keyboard's Done action starts a new search from the first page.
			_serachET.EditorAction += (sender, e) =>
			{
				if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
				{
					e.Handled = true;
					UtilityDroid.HideSoftKeyboard(Activity, _serachET);
					if (_topUpHistoryResults != null)
					{
						_topUpHistoryResults.Clear();
					}
					if (_walletActivitiesRVAdapter != null && _walletActivitiesRVAdapter.GetItems() != null)
					{
						_walletActivitiesRVAdapter.RemoveAllItems();
					}
					GetTopUpHistoryApiCall(0, PageSize, "transaction_date desc", _walletViewModel.GetSelectedTopUpSearchType(_filterOptionsSpinner.SelectedItemPosition),_serachET.Text,false, ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind(), ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind());
				}
				else
				{
					// Other editor actions are left unhandled so they keep their default
					// behaviour.
					e.Handled = false;
				}
			};

			_serachET.KeyPress += (object sender, KeyEventArgs e) =>
			{
				// Reset first so that ordinary keys still type into the box; only Enter on
				// key-down is consumed, so one press triggers one fetch and not one per down and
				// up event.
				e.Handled = false;
				if (e.Event.Action == KeyEventActions.Down)
				{
					if (e.KeyCode == Keycode.Enter)
					{
						e.Handled = true;
						UtilityDroid.HideSoftKeyboard(Activity, _serachET);
						// Clearing the accumulated results and the adapter before the offset-0
						// request keeps the next response from being appended to the old search's
						// rows.
						if (_topUpHistoryResults != null)
						{
							_topUpHistoryResults.Clear();
						}
						if (_walletActivitiesRVAdapter != null && _walletActivitiesRVAdapter.GetItems() != null)
						{
							_walletActivitiesRVAdapter.RemoveAllItems();
						}
						GetTopUpHistoryApiCall(0, PageSize, "transaction_date desc", _walletViewModel.GetSelectedTopUpSearchType(_filterOptionsSpinner.SelectedItemPosition), _serachET.Text, false, ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind(), ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind());
					}
				}
			};
		}



		/// <summary>
		/// set Title
		/// </summary>
		public void SetTitle()
		{
			((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.WalletActivitiesScreenTitle);
			((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
			((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.td_back_btn_identifier), Resources.GetString(Resource.String.back_btn_text));
		}

		/// <summary>
		/// set WalletActivitiesRVAdapter with the latest items
		/// </summary>
		private void SetWalletActivitiesRVAdapter(List<TopUpHistoryItem> items, bool showLoadMore)
		{
			if (items == null)
			{
				items = new List<TopUpHistoryItem>();
			}
			// The adapter and its load-more subscription are created only once; later calls swap
			// in the items and refresh the whole list.
			if(_walletActivitiesRVAdapter == null)
			{
				_walletActivitiesRVAdapter = new WalletActivitiesRVAdapter(Activity, items, _walletViewModel, showLoadMore);
				_walletActivitiesRV.SetAdapter(_walletActivitiesRVAdapter);
				_walletActivitiesRVAdapter.LoadMoreClick += OnWalletActivitiesRVLoadMoreClick;
			}
			else
			{
				_walletActivitiesRVAdapter.SetItems(items);
				_walletActivitiesRVAdapter.ShowoadMore = showLoadMore;
				_walletActivitiesRVAdapter.NotifyDataSetChanged();
			}
		}
		/// <summary>
		/// WalletActivitiesRVAdapter load more clicked
		/// </summary>
		private void OnWalletActivitiesRVLoadMoreClick(object sender, int position)
		{
			UtilityDroid.HideSoftKeyboard(Activity);
			// The position the adapter reports is used directly as the skip count, with the
			// current filter and search text kept.
			GetTopUpHistoryApiCall(position, PageSize, "transaction_date desc", _walletViewModel.GetSelectedTopUpSearchType(_filterOptionsSpinner.SelectedItemPosition), _serachET.Text,false, ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind(), ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind());
		}

		/// <summary>
		/// Set the Spinner Adapter with Data
		/// </summary>
		public void SetFilterOptionsSpinnerAdapter()
		{
			var filterTypes = _walletViewModel.GetTopUpSearchTypes();
			// Sorted in place before binding; the spinner positions passed later to
			// GetSelectedTopUpSearchType refer to this sorted order.
			filterTypes.Sort();
			var adapter = new ArrayAdapter<string>(_context, Resource.Layout.item_spinner, filterTypes);
			_filterOptionsSpinner.Selected = false;
			adapter.SetDropDownViewResource(Resource.Layout.item_spinner_dropdown);
			_filterOptionsSpinner.Adapter = adapter;
			// Removing the handler first avoids a double subscription. Adding it back in a posted
			// callback keeps the spinner's initial selection event from starting a second fetch
			// alongside the one in OnActivityCreated.
			_filterOptionsSpinner.ItemSelected -= OnFilterOptionsSpinnerItemSelect;
			_filterOptionsSpinner.Post(() =>
			{
				_filterOptionsSpinner.ItemSelected += OnFilterOptionsSpinnerItemSelect;
			});
		}

		/// <summary>
		/// FilterOptions Spinner called
		/// </summary>
		private void OnFilterOptionsSpinnerItemSelect(object sender, ItemSelectedEventArgs e)
		{
			UtilityDroid.HideSoftKeyboard(Activity);
			if(_topUpHistoryResults != null)
			{
				_topUpHistoryResults.Clear();
			}
			if (_walletActivitiesRVAdapter != null && _walletActivitiesRVAdapter.GetItems() != null)
			{
				_walletActivitiesRVAdapter.RemoveAllItems();
			}
			// Uses the event's position, not SelectedItemPosition, for the newly chosen filter.
			GetTopUpHistoryApiCall(0, PageSize, "transaction_date desc", _walletViewModel.GetSelectedTopUpSearchType(e.Position), _serachET.Text,false, ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind(), ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind());
		}

		#endregion

		#region ApiCalling

		/// <summary>
		/// Get Top Up History Api Call
		/// </summary>
		private async void GetTopUpHistoryApiCall(int skipCount, int pageSize, string sortType, short searchBy, string serachText,bool includeDate,
			DateTime fromdate, DateTime toDate)
		{
			ShownProgress(true);
			// The request is built and sent off the UI thread; the await resumes on the calling
			// context, which is where the parsing updates the views.
			ResponseDTO<TopHistoryResDTO> response = await Task.Run(async () =>
			{
				TopUpHistoryRequest walletActivitiesReq = _walletViewModel.CreateGetTopUpHistoryRequest(skipCount, pageSize, sortType, searchBy, serachText, includeDate, fromdate, toDate);
				_cancellationTokenSource = new CancellationTokenSource();
				// 120000 ms is a two-minute timeout for the call.
				_cancellationTokenSource.CancelAfter(120000);
				System.Threading.CancellationToken cancellationToken = _cancellationTokenSource.Token;
				ResponseDTO<TopHistoryResDTO> getTopUpHistoryRes = await _walletViewModel.GetTopUpHistoryApiCall(walletActivitiesReq, cancellationToken);
				return getTopUpHistoryRes;
			});
			ParseGetTopUpHistoryResponse(response);
		}

		/// <summary>
		/// Parse the Get Top Up History Response
		/// </summary>
		private void ParseGetTopUpHistoryResponse(ResponseDTO<TopHistoryResDTO> response)
		{
			if (!ShouldContinueWithSetDataOfFragment(typeof(WalletActivitiesFragment)))
			{
				return;
			}

			ShownProgress(false);
			// On failure the items fall back to what was already accumulated, so an error keeps
			// the earlier rows visible; if none were loaded yet, the list is empty.
			List<TopUpHistoryItem> items = _topUpHistoryResults != null ? _walletViewModel.InitTopUpHistoryItems(_topUpHistoryResults, true) : new List<TopUpHistoryItem>();
			if (response == null || response.Status != ResponseStatus.Success)
			{
				// A null response or a non-success status shows the server's message if there is
				// one, otherwise a fixed error text.
				UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTopUpHistoryErrorMsg);
			}
			else if (response != null && response.Data == null)
			{
				UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTopUpHistoryNoDataMsg);
			}
			else
			{

				if (_topUpHistoryResults == null)
				{
					_topUpHistoryResults = new List<GetTopUpHistoryResult>();
				}
				// New records are appended and then every item is rebuilt from the full list; for
				// example, pages of 5 and 3 records give 8 items.
				_topUpHistoryResults.AddRange(response.Data.TopHistoryData);
				items = _walletViewModel.InitTopUpHistoryItems(_topUpHistoryResults,true);
			}
			// Load more stays on while the count is at least 5. For example, 8 items keep it on,
			// while a first page of 3 turns it off.
			SetWalletActivitiesRVAdapter(items, items.Count >= PageSize);
		}
		#endregion
	}
}
