// Stand-in for the phone's Windows.Devices.Geolocation API. The phone's position is the setting
// VELSABEX_LOCATION ("latitude,longitude"); with the setting unset, location is off on the phone.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Windows.Devices.Geolocation
{
    public enum PositionStatus { Ready, Initializing, NoData, Disabled, NotInitialized, NotAvailable }

    public sealed class Geocoordinate
    {
        internal Geocoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }

        public double Longitude { get; private set; }
    }

    public sealed class Geoposition
    {
        internal Geoposition(Geocoordinate coordinate)
        {
            Coordinate = coordinate;
        }

        public Geocoordinate Coordinate { get; private set; }
    }

    public sealed class Geolocator
    {
        private static string Setting
        {
            get { return Environment.GetEnvironmentVariable("VELSABEX_LOCATION"); }
        }

        public PositionStatus LocationStatus
        {
            get { return string.IsNullOrWhiteSpace(Setting) ? PositionStatus.Disabled : PositionStatus.Ready; }
        }

        public Task<Geoposition> GetGeopositionAsync()
        {
            if (LocationStatus == PositionStatus.Disabled)
            {
                throw new UnauthorizedAccessException("Access to location is denied.");
            }
            string[] parts = Setting.Split(',');
            return Task.FromResult(new Geoposition(new Geocoordinate(
                double.Parse(parts[0], CultureInfo.InvariantCulture),
                double.Parse(parts[1], CultureInfo.InvariantCulture))));
        }
    }
}
