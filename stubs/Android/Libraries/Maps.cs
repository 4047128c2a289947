// Android stand-in: Google Play Services (availability) and Maps: GoogleMap keeps its markers, lines and camera.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.StandIn;
using Android.Util;
using Android.Widget;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceVersionUpdateRequired = 2;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        private static readonly GoogleApiAvailability Single = new GoogleApiAvailability();
        public static GoogleApiAvailability Instance => Single;
        /// <summary>
        /// Always reports success without checking the device, unlike the real service, which
        /// returns the device's actual status code.
        /// </summary>
        public virtual int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
        public virtual bool IsUserResolvableError(int errorCode) => errorCode != ConnectionResult.Success;
        /// <summary>
        /// Every code except success gives "SERVICE_MISSING" here, while the real method names each
        /// code, for example ServiceVersionUpdateRequired.
        /// </summary>
        public virtual string GetErrorString(int errorCode) => errorCode == ConnectionResult.Success ? "SUCCESS" : "SERVICE_MISSING";
    }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : Android.Runtime.IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public static class MapsInitializer
    {
        public static int Initialize(Context context) => 0;
    }

    /// <summary>A map view: GetMapAsync answers on the main thread with its GoogleMap.</summary>
    public class MapView : FrameLayout
    {
        private readonly GoogleMap _map = new GoogleMap();

        public MapView(Context context) : base(context) { }
        public MapView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public MapView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        internal GoogleMap Map => _map;

        public void GetMapAsync(IOnMapReadyCallback callback) => MainThread.Current.Post(() => callback.OnMapReady(_map));
        /// <summary>
        /// The lifecycle calls from here on are empty; the real MapView requires these forwards to
        /// create and release its map.
        /// </summary>
        public void OnCreate(Android.OS.Bundle savedInstanceState) { }
        public void OnStart() { }
        public void OnResume() { }
        public void OnPause() { }
        public void OnStop() { }
        public void OnDestroy() { }
        public void OnLowMemory() { }
        public void OnSaveInstanceState(Android.OS.Bundle outState) { }
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(string description, LatLng target, LatLngBounds bounds, float? zoom)
        {
            Description = description; Target = target; Bounds = bounds; Zoom = zoom;
        }

        internal string Description { get; }
        internal LatLng Target { get; }
        internal LatLngBounds Bounds { get; }
        internal float? Zoom { get; }
        public override string ToString() => Description;
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate("bounds " + bounds, bounds.Center, bounds, null);
        /// <summary>
        /// Both overloads ignore padding, width and height and only center on the bounds with the
        /// zoom unchanged; the real update changes the zoom so the bounds fit.
        /// </summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int width, int height, int padding) => NewLatLngBounds(bounds, padding);
        public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate("center " + latLng, latLng, null, null);
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate("center " + latLng + " zoom " + zoom, latLng, null, zoom);
        public static CameraUpdate ZoomTo(float zoom) => new CameraUpdate("zoom " + zoom, null, null, zoom);
        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) => new CameraUpdate("camera " + cameraPosition.Target, cameraPosition.Target, null, cameraPosition.Zoom);
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        internal UiSettings() { }
        public bool ZoomControlsEnabled { get; set; }
        public bool ZoomGesturesEnabled { get; set; } = true;
        public bool ScrollGesturesEnabled { get; set; } = true;
        public bool RotateGesturesEnabled { get; set; } = true;
        public bool CompassEnabled { get; set; } = true;
        public bool MyLocationButtonEnabled { get; set; } = true;
        public bool MapToolbarEnabled { get; set; } = true;
        public void SetAllGesturesEnabled(bool enabled) { ZoomGesturesEnabled = ScrollGesturesEnabled = RotateGesturesEnabled = enabled; }
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1, MapTypeSatellite = 2, MapTypeTerrain = 3, MapTypeHybrid = 4;

        private readonly List<Marker> _markers = new List<Marker>();
        private readonly List<Polyline> _polylines = new List<Polyline>();
        private IOnMarkerClickListener _markerClick;
        private IOnInfoWindowClickListener _infoWindowClick;
        private int _nextId;

        internal GoogleMap() { }

        public interface IOnMapLoadedCallback : Android.Runtime.IJavaObject { void OnMapLoaded(); }
        public interface IOnMarkerClickListener : Android.Runtime.IJavaObject { bool OnMarkerClick(Marker marker); }
        public interface IOnInfoWindowClickListener : Android.Runtime.IJavaObject { void OnInfoWindowClick(Marker marker); }
        public interface IOnMapClickListener : Android.Runtime.IJavaObject { void OnMapClick(LatLng point); }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker marker) { Handled = handled; Marker = marker; }
            public bool Handled { get; set; }
            public Marker Marker { get; }
        }

        public class InfoWindowClickEventArgs : EventArgs
        {
            public InfoWindowClickEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; }
        }

        public event EventHandler<MarkerClickEventArgs> MarkerClick;
        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

        public UiSettings UiSettings { get; } = new UiSettings();
        public bool MyLocationEnabled { get; set; }
        public int MapType { get; set; } = MapTypeNormal;
        public bool TrafficEnabled { get; set; }
        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2, 0, 0);
        internal IReadOnlyList<Marker> Markers => _markers.Where(m => m.Visible).ToList();
        internal IReadOnlyList<Polyline> Polylines => _polylines;
        internal string LastCamera { get; private set; }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, "m" + _nextId++, options);
            _markers.Add(marker);
            return marker;
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            var line = new Polyline(options.Points);
            _polylines.Add(line);
            return line;
        }

        public void Clear() { _markers.Clear(); _polylines.Clear(); }
        internal void RemoveMarker(Marker marker) => _markers.Remove(marker);

        public void MoveCamera(CameraUpdate update) => Apply(update);
        public void AnimateCamera(CameraUpdate update) => Apply(update);
        /// <summary>
        /// The duration is ignored and the callback is never called; the camera jumps at once,
        /// while the real map animates and then reports the end to the callback.
        /// </summary>
        public void AnimateCamera(CameraUpdate update, int durationMs, Java.Lang.Object callback) => Apply(update);

        private void Apply(CameraUpdate update)
        {
            LastCamera = update.Description;
            // Tilt and bearing are reset to 0 on every update, and an update with no target keeps
            // the old center.
            CameraPosition = new CameraPosition(update.Target ?? CameraPosition.Target, update.Zoom ?? CameraPosition.Zoom, 0, 0);
        }

        /// <summary>The map is loaded at once: the callback comes on the main thread.</summary>
        public void SetOnMapLoadedCallback(IOnMapLoadedCallback callback) { if (callback != null) MainThread.Current.Post(callback.OnMapLoaded); }
        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) => _markerClick = listener;
        public void SetOnInfoWindowClickListener(IOnInfoWindowClickListener listener) => _infoWindowClick = listener;
        /// <summary>
        /// The listener is dropped, so no map tap is ever reported.
        /// </summary>
        public void SetOnMapClickListener(IOnMapClickListener listener) { }

        /// <summary>A tap on a marker: the listener, else the info window opens; a tap on an open info window clicks it.</summary>
        internal void TapMarker(Marker marker)
        {
            if (marker.IsInfoWindowShown)
            {
                _infoWindowClick?.OnInfoWindowClick(marker);
                InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(marker));
                return;
            }
            var handled = false;
            if (_markerClick != null) handled = _markerClick.OnMarkerClick(marker);
            if (MarkerClick != null)
            {
                var args = new MarkerClickEventArgs(true, marker);
                MarkerClick(this, args);
                handled |= args.Handled;
            }
            if (!handled)
            {
                foreach (var m in _markers) m.HideInfoWindow();
                marker.ShowInfoWindow();
            }
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override string ToString() => FormattableString.Invariant($"({Latitude:0.#####},{Longitude:0.#####})");
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }
        public LatLng Southwest { get; }
        public LatLng Northeast { get; }
        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);
        public bool Contains(LatLng point) => point.Latitude >= Southwest.Latitude && point.Latitude <= Northeast.Latitude && point.Longitude >= Southwest.Longitude && point.Longitude <= Northeast.Longitude;
        public override string ToString() => Southwest + "-" + Northeast;

        public sealed class Builder : Java.Lang.Object
        {
            private readonly List<LatLng> _points = new List<LatLng>();
            public Builder() { }
            /// <summary>
            /// Build below takes plain minimum and maximum values, so bounds that cross the 180th
            /// meridian come out spanning the other way round the globe, unlike the real builder.
            /// </summary>
            public Builder Include(LatLng point) { _points.Add(point); return this; }
            public LatLngBounds Build()
            {
                if (_points.Count == 0) throw new Java.Lang.IllegalStateException("no included points");
                return new LatLngBounds(new LatLng(_points.Min(p => p.Latitude), _points.Min(p => p.Longitude)), new LatLng(_points.Max(p => p.Latitude), _points.Max(p => p.Longitude)));
            }
        }
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing) { Target = target; Zoom = zoom; Tilt = tilt; Bearing = bearing; }
        public LatLng Target { get; }
        public float Zoom { get; }
        public float Tilt { get; }
        public float Bearing { get; }
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string source) { Source = source; }
        internal string Source { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public const float HueRed = 0f, HueOrange = 30f, HueYellow = 60f, HueGreen = 120f, HueAzure = 210f, HueBlue = 240f;
        public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image) => new BitmapDescriptor(image?.ToString());
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(AppResources.Name(resourceId));
        public static BitmapDescriptor DefaultMarker() => new BitmapDescriptor("default");
        /// <summary>
        /// The hue is ignored.
        /// </summary>
        public static BitmapDescriptor DefaultMarker(float hue) => new BitmapDescriptor("default");
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public MarkerOptions() { }
        internal LatLng PositionValue { get; private set; }
        internal string TitleValue { get; private set; }
        internal string SnippetValue { get; private set; }
        internal BitmapDescriptor IconValue { get; private set; }
        internal bool VisibleValue { get; private set; } = true;

        public MarkerOptions SetPosition(LatLng position) { PositionValue = position; return this; }
        public MarkerOptions SetTitle(string title) { TitleValue = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { SnippetValue = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { IconValue = icon; return this; }
        /// <summary>
        /// Anchor, Draggable and InvokeZIndex ignore their arguments.
        /// </summary>
        public MarkerOptions Anchor(float u, float v) => this;
        public MarkerOptions Draggable(bool draggable) => this;
        public MarkerOptions Visible(bool visible) { VisibleValue = visible; return this; }
        public MarkerOptions InvokeZIndex(float zIndex) => this;
    }

    public sealed class Marker : Java.Lang.Object
    {
        private readonly Android.Gms.Maps.GoogleMap _map;

        internal Marker(Android.Gms.Maps.GoogleMap map, string id, MarkerOptions options)
        {
            _map = map;
            Id = id;
            Position = options.PositionValue;
            Title = options.TitleValue;
            Snippet = options.SnippetValue;
            Visible = options.VisibleValue;
        }

        public string Id { get; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public bool Visible { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public bool IsInfoWindowShown { get; private set; }
        public void ShowInfoWindow() => IsInfoWindowShown = true;
        public void HideInfoWindow() => IsInfoWindowShown = false;
        /// <summary>
        /// The icon is ignored.
        /// </summary>
        public void SetIcon(BitmapDescriptor icon) { }
        public void Remove() => _map.RemoveMarker(this);
    }

    public abstract class PatternItem : Java.Lang.Object { }

    public sealed class Dash : PatternItem
    {
        public Dash(float length) { Length = length; }
        public float Length { get; }
    }

    public sealed class Gap : PatternItem
    {
        public Gap(float length) { Length = length; }
        public float Length { get; }
    }

    public sealed class Dot : PatternItem { }

    public sealed class PolylineOptions : Java.Lang.Object
    {
        internal readonly List<LatLng> Points = new List<LatLng>();
        public PolylineOptions() { }
        public PolylineOptions Add(params LatLng[] points) { Points.AddRange(points); return this; }
        public PolylineOptions Add(LatLng point) { Points.Add(point); return this; }
        /// <summary>
        /// These options are ignored; a line added with Visible(false) is still kept like any
        /// other.
        /// </summary>
        public PolylineOptions Geodesic(bool geodesic) => this;
        public PolylineOptions InvokeColor(int color) => this;
        public PolylineOptions InvokeWidth(float width) => this;
        public PolylineOptions InvokePattern(IList<PatternItem> pattern) => this;
        public PolylineOptions Visible(bool visible) => this;
    }

    public sealed class Polyline : Java.Lang.Object
    {
        internal Polyline(IEnumerable<LatLng> points) { Points = points.ToList(); }
        public IList<LatLng> Points { get; set; }
        /// <summary>
        /// Does nothing, so the line stays in the map's polyline list; the real Remove takes it off
        /// the map.
        /// </summary>
        public void Remove() { }
    }
}
