/*
 * Shows drop-off locations as markers on a Google map, plus a panel with the chosen shop's name,
 * address, phone and business hours. NewInstance stores the list, a preselected shop number, the
 * carrier and a callback in fields. OnCreateView creates the MapView and requests the map
 * asynchronously, and OnMapReady then calls DrawOnMap to place markers and register listeners.
 * Marker ids are kept in list order, so a marker click maps back to a list index and SetData
 * refreshes the panel and _selectedDropOffDetail. The Select button passes that detail, the item
 * position and the collection flag to the callback, then navigates back.
 */
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using DortaRen;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.SharedUtilities;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class DropOffLocationsFragment : ProgressFragment, IOnMapReadyCallback
    {
        private View _contentView;
        private Context _context;
        private MapView _mapView;
        private GoogleMap _map;
        private ProgressBar _mapProgress;
        private TextView _shopNameTV, _shopAddressTV;
        private RecyclerView _dropOffBusinessHoursRV;
        private Button _selectBtn;
        /// <summary>
        /// Marker ids in the order DrawOnMap added them, which is the order of _dropOffDetails, so
        /// index i here is item i there.
        /// </summary>
        private List<string> _markerIds = new List<string>();
        public List<string> MarkerIds { get => _markerIds; set => _markerIds = value; }
        private List<DropOffDetail> _dropOffDetails;
        /// <summary>
        /// _selectedDropOffID is compared with each ParcelShopNumber to preselect a marker. The
        /// carrier name and service code pick the marker logo, and the carrier name also extends
        /// the title.
        /// </summary>
        private string _selectedDropOffID, _carrierName, _serviceIdAndServiceTypeCode;
        private int _itemPosition;
        private bool _isCollectionDropOffLocation;
        private DropOffBusinessHoursRVAdapter _dropOffBusinessHoursRVAdapter;
        /// <summary>
        /// Called when Select is pressed, with the selected detail (possibly null), the item
        /// position and the collection flag.
        /// </summary>
        private System.Action<DropOffDetail, int, bool> _selectDropOffDetailAction;
        /// <summary>
        /// The detail last shown by SetData. It is null until a marker click or the preselected
        /// shop fills the panel, and again after an out-of-range index.
        /// </summary>
        private DropOffDetail _selectedDropOffDetail;
        #region Constructor
        public DropOffLocationsFragment()
        {
        }

        #region Life cycle Methods Of Fragment
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        /// <summary>
        /// ON create view of fragment
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // Create layout element for fragment
            _contentView = inflater.Inflate(Resource.Layout.fragment_drop_off_location, container, false);
            _mapView = _contentView.FindViewById<MapView>(Resource.Id.GoogleCricketScoreMap);
            // MapView needs its OnCreate called with the saved state before use. OnPause,
            // OnResume, OnDestroy and OnLowMemory below are forwarded to it in the same way.
            _mapView.OnCreate(savedInstanceState);
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// On activity created of fragment 
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.InternetConnectionMsg));
            SetContentShown(true);
            SetContentEmpty(false);
            SetTitle();
        }

        //we need to override the life cycle method
        public override void OnPause()
        {
            base.OnPause();
            _mapView.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
            _mapView.OnResume();
        }
        public override void OnDestroy()
        {
            _mapView.OnDestroy();
            base.OnDestroy();
        }
        public override void OnLowMemory()
        {
            base.OnLowMemory();
            _mapView.OnLowMemory();
        }
        public void OnMapReady(GoogleMap googleMap)
        {
            // The map is used only when the base-class check passes for this fragment type.
            // Otherwise the spinner stays visible and nothing is drawn.
            if (ShouldContinueWithSetDataOfFragment(typeof(DropOffLocationsFragment)))
            {
                _map = googleMap;
                _mapProgress.Visibility = ViewStates.Gone;
                DrawOnMap();
            }
        }
        #endregion

        /// <summary>
        /// Fragment factory
        /// </summary>
        /// <returns></returns>
        public static DropOffLocationsFragment NewInstance(List<DropOffDetail> dropOffDetails,
            string selectedDropOffId, string carrierName, string serviceIdAndServiceTypeCode, int itemPosition, bool isCollectionDropOffLocation, System.Action<DropOffDetail, int, bool> selectDropOffDetailAction)
        {
            // Arguments are written straight into fields through an object initializer, not
            // through a Bundle.
            var dropOffLocations = new DropOffLocationsFragment { _dropOffDetails = dropOffDetails, _selectedDropOffID = selectedDropOffId, _carrierName = carrierName, _serviceIdAndServiceTypeCode = serviceIdAndServiceTypeCode, _isCollectionDropOffLocation = isCollectionDropOffLocation, _itemPosition = itemPosition, _selectDropOffDetailAction = selectDropOffDetailAction };
            return dropOffLocations;
        }

        /// <summary>
        /// Initialization of views
        /// </summary>
        /// <param name="rootView"></param>
        private void Initialization(View rootView)
        {
            //Inializing Context
            _context = Activity;

            // The MapView is resumed here, before the map is requested, in addition to the
            // forwarding in OnResume.
            _mapView.OnResume();
            _mapProgress = rootView.FindViewById<ProgressBar>(Resource.Id.GoogleCricketScoreMapProgress);
            _mapProgress.Visibility = ViewStates.Visible;
            _shopNameTV = rootView.FindViewById<TextView>(Resource.Id.shopNameTV);
            _shopAddressTV = rootView.FindViewById<TextView>(Resource.Id.shopAddressTV);
            _selectBtn = rootView.FindViewById<Button>(Resource.Id.selectBtn);
            _dropOffBusinessHoursRV = rootView.FindViewById<RecyclerView>(Resource.Id.dropOffBusinessHoursRV);
            // A vertical list holds the selected shop's business hours.
            LinearLayoutManager layoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _dropOffBusinessHoursRV.SetLayoutManager(layoutManager);
            _dropOffBusinessHoursRV.SetItemAnimator(new DefaultItemAnimator());
            //Initialize Map
            try { MapsInitializer.Initialize(Activity.ApplicationContext); } catch { UtilityDroid.WriteLogD(Class.Name, "Error while map initialization"); }
            // Registers this fragment as the IOnMapReadyCallback, so OnMapReady runs once the map
            // is available.
            _mapView.GetMapAsync(this);
        }
        /// <summary>
        /// Initializing Listeners
        /// </summary>
        private void InitializeListeners()
        {
            _selectBtn.Click += (s, e) =>
            {
                // _selectedDropOffDetail is null if no marker was chosen and no shop was
                // preselected, and the callback receives it as is. The fragment then goes back.
                _selectDropOffDetailAction.Invoke(_selectedDropOffDetail, _itemPosition, _isCollectionDropOffLocation);
                Activity.OnBackPressed();
            };
        }
        #endregion
        #region Set Title of Fragment
        /// <summary>
        /// Set title
        /// </summary>
        public void SetTitle()
        {
            // When a carrier name is given, the title is the screen title, " - " and that name,
            // for example "<title> - X" for carrier X. Otherwise it is the screen title alone.
            string title = !string.IsNullOrEmpty(_carrierName) ? ZalmeRex.Resources.ZalmeRexStringResource.DropOffLocationsScreenTitle + " - " + _carrierName : ZalmeRex.Resources.ZalmeRexStringResource.DropOffLocationsScreenTitle;
            ((MainActivity)Activity).SetToolbarTitle(title);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.Cancel),Resources.GetString(Resource.String.Save));
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, Resources.GetString(Resource.String.ContactUs));
        }
        #endregion
        #region Helper Methods

        /// <summary>
        /// Draw of location on Map
        /// </summary>
        private void DrawOnMap()
        {
            try
            {
                // With no locations nothing is drawn, and no listeners or load callback are
                // registered. This also means the bounds builder is never built empty.
                if (_dropOffDetails == null || _dropOffDetails.Count == 0)
                    return;

                var builder = new LatLngBounds.Builder();
                // The carrier logo is chosen from the carrier name and service code, scaled once
                // to a 21dp square and reused for every marker.
                Android.Graphics.Bitmap logoBitmap = UtilityDroid.ResizeImageResource(Activity, UtilityDroid.GetServiceCompanyLogoResId(_carrierName, _serviceIdAndServiceTypeCode),Resources.GetDimensionPixelOffset(Resource.Dimension.size_21dp), Resources.GetDimensionPixelOffset(Resource.Dimension.size_21dp));
                BitmapDescriptor logoBitmapDescriptor = BitmapDescriptorFactory.FromBitmap(logoBitmap);
                foreach (var dropOffDetail in _dropOffDetails)
                {
                    // Empty strings fill the last two parts of the address.
                    string Address = ApplicationUtility.CreateAddressString(dropOffDetail.Address, dropOffDetail.Street, dropOffDetail.HouseNo, dropOffDetail.City, dropOffDetail.PostCode, "", "");
                    // Map UI settings are applied on every pass of the loop: no my-location layer,
                    // zoom controls on.
                    _map.MyLocationEnabled = false;
                    _map.UiSettings.ZoomControlsEnabled = true;
                    // Latitude and longitude arrive as strings and are converted by
                    // ApplicationUtility.ParserStringToDouble.
                    LatLng TempreesPosition = new LatLng(ApplicationUtility.ParserStringToDouble(dropOffDetail.Latitude),
                             ApplicationUtility.ParserStringToDouble(dropOffDetail.Longitude));
                    // The marker title is the shop description, else the carrier name, else empty.
                    string dropOffDescription = dropOffDetail != null && !string.IsNullOrEmpty(dropOffDetail.Description) ? dropOffDetail.Description : (!string.IsNullOrEmpty(_carrierName) ? _carrierName : "");
                    var marker = _map.AddMarker(new MarkerOptions()
                    .SetPosition(TempreesPosition)
                    .SetTitle(dropOffDescription)
                    .SetIcon(logoBitmapDescriptor)
                    .SetSnippet(Address));
                    // Only the marker whose ParcelShopNumber equals the preselected id opens its
                    // info window and fills the panel through its list index.
                    if (!string.IsNullOrEmpty(_selectedDropOffID) && dropOffDetail != null && !string.IsNullOrEmpty(dropOffDetail.ParcelShopNumber) && dropOffDetail.ParcelShopNumber.Equals(_selectedDropOffID))
                    {
                        marker.ShowInfoWindow();
                        SetData(_dropOffDetails.IndexOf(dropOffDetail));
                    }
                    // Adding the id in loop order keeps MarkerIds aligned with _dropOffDetails for
                    // the click listener.
                    _markerIds.Add(marker.Id);
                    // Each marker position widens the bounds that the map-loaded callback later
                    // fits the camera to.
                    builder.Include(marker.Position);
                }
                _map.SetOnMarkerClickListener(new DropOffLocationsMapOnMarkerClickListener(this));
                var selectedDropOffDetail = !string.IsNullOrEmpty(_selectedDropOffID) ? _dropOffDetails.FirstOrDefault(c => _selectedDropOffID.Equals(c.ParcelShopNumber)) : _dropOffDetails != null && _dropOffDetails.Count > 0 ? _dropOffDetails[0] : null;
                // Tapping an info window hands the marker to an external map app.
                _map.SetOnInfoWindowClickListener(new DropOffLocationsOnInfoWindowClickListener(Activity));
                // Camera fitting waits until the map has loaded, because a bounds-based camera
                // update needs the map to be laid out.
                _map.SetOnMapLoadedCallback(new DropOffLocationsOnMapLoadedCallback(_map, builder));
            }
            catch (System.Exception ex)
            {
                // Any exception is logged and not rethrown, so the map may be left with only some
                // markers.
                UtilityDroid.WriteLogD(nameof(DrawOnMap), ex != null && !string.IsNullOrEmpty(ex.Message) ? ex.Message : "");
            }
        }
        /// <summary>
        /// Sets data to all fields 
        /// </summary>
        /// <param name="position"></param>
        public void SetData(int position)
        {
            DropOffDetail selectedDropOffDetail = null;
            List<DropOffBusinessHours> dropOffBusinessHours = null;
            // The index must lie in 0..Count-1. A -1 from an unknown marker, or anything past the
            // end, clears the panel: with Count 3 and position 3, the detail is null and the hours
            // list is empty.
            if (_dropOffDetails != null && _dropOffDetails.Count > position && position > -1)
            {
                selectedDropOffDetail = _dropOffDetails[position];
                dropOffBusinessHours = _dropOffDetails[position].BusinessHours;
            }
            SetDropOffLocationInfo(selectedDropOffDetail);
            SetDropOffBusinessHoursRVAdapter(dropOffBusinessHours);
            _selectedDropOffDetail = selectedDropOffDetail;
        }
        private void SetDropOffLocationInfo(DropOffDetail selectedDropOffDetail)
        {
            _shopNameTV.Text = selectedDropOffDetail != null && !string.IsNullOrEmpty(selectedDropOffDetail.Description) ? selectedDropOffDetail.Description : "";
            string address = selectedDropOffDetail != null ? ApplicationUtility.CreateAddressString(selectedDropOffDetail.Address, selectedDropOffDetail.Street, selectedDropOffDetail.HouseNo, selectedDropOffDetail.City, selectedDropOffDetail.PostCode, "", "") : "";
            string phoneNo = ZalmeRex.Resources.ZalmeRexStringResource.TelephoneShortText + " : " + (selectedDropOffDetail != null && !string.IsNullOrEmpty(selectedDropOffDetail.PhoneNumber) ? selectedDropOffDetail.PhoneNumber : "");
            // The phone line is appended after a CRLF even when there is no detail, so the
            // telephone label and colon still show.
            address += "\r\n" + phoneNo;
            _shopAddressTV.Text = address;
        }
        public void SetDropOffBusinessHoursRVAdapter(List<DropOffBusinessHours> dropOffBusinessHours)
        {
            // Null becomes an empty list, so the adapter always gets a list.
            if (dropOffBusinessHours == null)
                dropOffBusinessHours = new List<DropOffBusinessHours>();
            // The adapter is created on first use. Later calls swap its items and refresh the
            // list.
            if (_dropOffBusinessHoursRVAdapter == null)
            {
                _dropOffBusinessHoursRVAdapter = new DropOffBusinessHoursRVAdapter(Activity, dropOffBusinessHours);
                _dropOffBusinessHoursRV.SetAdapter(_dropOffBusinessHoursRVAdapter);
            }
            else
            {
                _dropOffBusinessHoursRVAdapter.SetItems(dropOffBusinessHours);
                _dropOffBusinessHoursRVAdapter.NotifyDataSetChanged();
            }
        }
        #endregion
        #region On Marker Click Listener
        private class DropOffLocationsMapOnMarkerClickListener : Java.Lang.Object, GoogleMap.IOnMarkerClickListener
        {
            DropOffLocationsFragment _dropOffLocationsFragment;
            public DropOffLocationsMapOnMarkerClickListener(DropOffLocationsFragment dropOffLocationsFragment)
            {
                _dropOffLocationsFragment = dropOffLocationsFragment;
            }
            public bool OnMarkerClick(Marker marker)
            {
                // IndexOf returns -1 for an id not in MarkerIds, and SetData treats that as no
                // selection.
                var markerIndex = _dropOffLocationsFragment.MarkerIds.IndexOf(marker.Id);
                _dropOffLocationsFragment.SetData(markerIndex);
                // Returning false keeps the map's default behaviour of centring on the marker and
                // opening its info window.
                return false;
            }
        }
        #endregion On Marker Click Listener
        #region On Info Window Click Listener
        private class DropOffLocationsOnInfoWindowClickListener : Java.Lang.Object, GoogleMap.IOnInfoWindowClickListener
        {
            Activity _activity;
            public DropOffLocationsOnInfoWindowClickListener(Activity activity)
            {
                _activity = activity;
            }
            public void OnInfoWindowClick(Marker marker)
            {
                try
                {
                    string description = marker.Snippet;
                    LatLng position = marker.Position;
                    double latitude = position.Latitude;
                    double longitude = position.Longitude;
                    string markerDescription = description;
                    // For a marker at 52.1, 4.3 with snippet S, the URI becomes
                    // geo:52.1,4.3?q=<encoded "52.1,4.3(S)">&z=16. This asks a map app for a pin
                    // labelled with the address, at zoom level 16.
                    var geoUri = "geo:" + latitude + "," + longitude;
                    string geo = latitude + "," + longitude + "(" + markerDescription + ")";
                    string encodedGeoString = Android.Net.Uri.Encode(geo);
                    string geoUriQuery = geoUri + "?q=" + encodedGeoString + "&z=16";
                    Android.Net.Uri gmmIntentUri = Android.Net.Uri.Parse(geoUriQuery);
                    Intent mapIntent = new Intent(Intent.ActionView, gmmIntentUri);
                    _activity.StartActivity(mapIntent);
                }
                catch (ActivityNotFoundException)
                {
                    UtilityDroid.ShowAlertDialog(_activity, ZalmeRex.Resources.ZalmeRexStringResource.AlertText, ZalmeRex.Resources.ZalmeRexStringResource.GoogleMapAppNotInstalledMsg);
                }
                catch (System.Exception)
                {
                    UtilityDroid.ShowAlertDialog(_activity, ZalmeRex.Resources.ZalmeRexStringResource.AlertText, ZalmeRex.Resources.ZalmeRexStringResource.GoogleMapAppErrorMsg);
                }
            }
        }
        #endregion On Info Window Click Listener

        #region On Map Loaded Callback
        private class DropOffLocationsOnMapLoadedCallback : Java.Lang.Object, GoogleMap.IOnMapLoadedCallback
        {
            GoogleMap _map;
            LatLngBounds.Builder _builder;
            public DropOffLocationsOnMapLoadedCallback(GoogleMap map, LatLngBounds.Builder builder)
            {
                _map = map;
                _builder = builder;
            }
            public void OnMapLoaded()
            {
                // The builder holds at least one point here, because DrawOnMap registers this
                // callback only for a non-empty list.
                var bounds = _builder.Build();
                // Margin in pixels between the outermost markers and the map edge.
                var padding = 140;
                var cameraUpdate = CameraUpdateFactory.NewLatLngBounds(bounds, padding);
                // The camera jumps to the bounds, then the same update is animated.
                _map.MoveCamera(cameraUpdate);
                _map.AnimateCamera(cameraUpdate);
            }
        }
        #endregion On Map Loaded Callback
    }
}
