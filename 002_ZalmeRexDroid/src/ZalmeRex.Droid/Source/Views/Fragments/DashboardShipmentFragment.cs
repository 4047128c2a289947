/*
 * Shows weekly or monthly shipment figures as a bar chart on the dashboard. The graph data and the
 * period are set once, in NewInstance, before the fragment is attached. OnCreateView inflates the
 * layout and finds the views, and OnActivityCreated hands that layout to the ProgressFragment
 * base. It then feeds the chart the list for the chosen period, or an empty list when no graph
 * data was given. Tapping a bar opens an alert with that entry's date or month and its
 * international or domestic figure. ChangeMargin lets the host animate the card's vertical
 * margins.
 */
using System;
using System.Collections.Generic;
using Android.Animation;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Model.Common;
using AlertDialog = Android.App.AlertDialog;
using Android.Support.V4.Content;
using ZalmeRex.ViewModels;
using Xamarin.Essentials;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Utility;
using Android.Text;
using Android.Text.Style;
using static Android.Views.View;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Droid.Source.App;
using Ninject;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
	/// <summary>
	/// Dashboard Shipment Fragment
	/// </summary>
	public class DashboardShipmentFragment : ProgressFragment
	{
		#region Views

		private View _contentView;
		private Context _context;
		private TextView _shipmentType1NameTV, _shipmentType2NameTV;
		private CardView _cardView;
		private TextView _headerTV;
		private BarChartView _barChartView;

		#endregion

		#region Fields

		/// <summary>
		/// Set only through NewInstance, so a fragment built by the parameterless constructor holds
		/// null here and the chart is given an empty list.
		/// </summary>
		private DashboardGraphs _dashboardGraphs;
		/// <summary>
		/// Chooses both the header text and which report list, weekly or monthly, is charted and
		/// later read on a bar tap.
		/// </summary>
		private bool _isWeeklyShipment;
		private DashboardViewModel _dashboardViewModel;

		/// <summary>
		/// Applies each animated integer frame as equal top and bottom margins of the card, with
		/// left and right at zero. It casts the layout parameters to RelativeLayout.LayoutParams,
		/// so the card must sit inside a RelativeLayout.
		/// </summary>
		private class AnimatorUpdateListener : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
		{
			private CardView _view;

			public AnimatorUpdateListener(CardView view)
			{
				_view = view;
			}

			public void OnAnimationUpdate(ValueAnimator animation)
			{
				RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)_view.LayoutParameters;
				layoutParams.SetMargins(0, (int)animation.AnimatedValue, 0, (int)animation.AnimatedValue);
				// Reassigning the parameters is what makes the card lay out again with the new
				// margins.
				_view.LayoutParameters = layoutParams;
			}
		}

		#endregion

		#region Constructor

		public DashboardShipmentFragment()
		{
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// returns new instance of this class
		/// </summary>
		public static DashboardShipmentFragment NewInstance(DashboardGraphs dashboardGraphs,bool isWeeklyShipment)
		{
			// The values live only in fields, not in an arguments Bundle, so a fragment recreated
			// with the empty constructor has null data and a false weekly flag (monthly mode).
			DashboardShipmentFragment _fragment = new DashboardShipmentFragment();
			_fragment._dashboardGraphs = dashboardGraphs;
			_fragment._isWeeklyShipment = isWeeklyShipment;
			return _fragment;
		}

		#endregion

		#region Private Methods

		private void Initialization(View rootView)
		{
			//init context
			_context = Activity;

			//init viewmodel
			_dashboardViewModel = ZalmeRexApp.Container.Get<DashboardViewModel>();

			//init views
			_headerTV = rootView.FindViewById<TextView>(Resource.Id.fragDashboardShipment_header_tv);

			//init views
			_barChartView = (BarChartView)rootView.FindViewById<BarChartView>(Resource.Id.fragDashboardShipment_barChartView);
			// The chart reports the tapped bar's index together with its weekly and international
			// flags.
			_barChartView.ItemClickAction += OnBarCharttemClick;

			_shipmentType1NameTV = rootView.FindViewById<TextView>(Resource.Id.fragDashboardShipment_shipmentType1NameTV);
			_shipmentType2NameTV = rootView.FindViewById<TextView>(Resource.Id.fragDashboardShipment_shipmentType2NameTV);

			//init items
			_shipmentType1NameTV.Text = ZalmeRexStringResource.InternationalShipmentsText;
			// The domestic label is the country code kept in preferences, a space, then the shared
			// shipments text.
			_shipmentType2NameTV.Text = _dashboardViewModel.GetCountryCodeFromPreference() + " " + ZalmeRexStringResource.ShipmentsText;




			_cardView = rootView.FindViewById<CardView>(Resource.Id.fragDashboardShipment_cardview);
		}

		private void InitializeListeners()
		{
			
		}

		#endregion

		#region Override Methods

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Inflated without attaching, because the base OnCreateView returns its own container;
			// this view is installed later by SetContentView in OnActivityCreated.
			_contentView = inflater.Inflate(Resource.Layout.frag_dashboard_shipment, container, false);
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

			SetContentShown(true);
			SetContentEmpty(false);

			UtilityDroid.HideSoftKeyboard(Activity);

			_headerTV.Text = _isWeeklyShipment ? ZalmeRexStringResource.WeeklyShipmentsText : ZalmeRexStringResource.MonthlyShipmentsText;

			// The bool is passed along with the list so that the chart's clicks report the same
			// period back.
			_barChartView.SetItems(_isWeeklyShipment
				? (_dashboardGraphs != null ? _dashboardGraphs.WeeklyReportList : new List<GraphMaker>())
				: (_dashboardGraphs != null ? _dashboardGraphs.MonthlyReportList : new List<GraphMaker>()), _isWeeklyShipment);
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public void ChangeMargin(int value)
		{
			// With a single value the animator runs from 0 up to it, so ChangeMargin(20) sets the
			// margins to 0 and grows them to 20 px over 50 ms.
			var valueAnimator = ValueAnimator.OfInt(value);
			valueAnimator.SetDuration(50);
			valueAnimator.AddUpdateListener(new AnimatorUpdateListener(_cardView));
			valueAnimator.Start();
		}


		/// <summary>
		/// The position indexes the list that matches isweekly. A weekly title is ShipmentDate
		/// formatted as "dd MMM", and a monthly title is the Month string. International bars show
		/// ShipmentDetails; domestic bars show ShipmentDetailsDomestic prefixed with the country
		/// code label.
		/// </summary>
		private void OnBarCharttemClick(int position, bool isweekly,bool isInternational)
		{
			if (isweekly)
			{
				if (isInternational)
				{
					UtilityDroid.ShowAlertDialog(Activity, ApplicationUtility.GetDateTime(_dashboardGraphs.WeeklyReportList[position].ShipmentDate, "dd MMM"), ZalmeRexStringResource.InternationalShipmentsText + " = " + _dashboardGraphs.WeeklyReportList[position].ShipmentDetails);
				}
				else
				{
					UtilityDroid.ShowAlertDialog(Activity, ApplicationUtility.GetDateTime(_dashboardGraphs.WeeklyReportList[position].ShipmentDate, "dd MMM"), _dashboardViewModel.GetCountryCodeFromPreference() + " " + ZalmeRexStringResource.ShipmentsText + " = " + _dashboardGraphs.WeeklyReportList[position].ShipmentDetailsDomestic);
				}
			}
			else
			{
				if (isInternational)
				{
					UtilityDroid.ShowAlertDialog(Activity, _dashboardGraphs.MonthlyReportList[position].Month, ZalmeRexStringResource.InternationalShipmentsText + " = " + _dashboardGraphs.MonthlyReportList[position].ShipmentDetails);
				}
				else
				{
					UtilityDroid.ShowAlertDialog(Activity, _dashboardGraphs.MonthlyReportList[position].Month, _dashboardViewModel.GetCountryCodeFromPreference() + " " + ZalmeRexStringResource.ShipmentsText + " = " + _dashboardGraphs.MonthlyReportList[position].ShipmentDetailsDomestic);
				}
			}
		}
		#endregion

		#region ApiCalling



		#endregion
	}
}
