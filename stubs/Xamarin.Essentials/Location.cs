// Stand-in for Xamarin.Essentials.Location: a latitude/longitude pair.
namespace Xamarin.Essentials
{
    /// <summary>
    /// Only latitude and longitude here; the Xamarin.Essentials class also has altitude, accuracy
    /// and timestamp.
    /// </summary>
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
