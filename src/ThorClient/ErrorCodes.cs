namespace ThorClient
{
    /// <summary>
    /// Messages of the ThorException raised on bad input before any request
    /// </summary>
    public static class ErrorCodes
    {
        public const string InvalidCoordinates = "Invalid coordinates: latitude must be within -90..90 and longitude within -180..180.";
        public const string MaxStationsExceeded = "Invalid number of stations: ask for 1 to 20 stations.";
        public const string InvalidStationType = "Invalid station type: use -1 (any) or a type from 0 to 8.";
        public const string UnavailableYear = "Unavailable year: weather data covers 1950 to the current year.";
    }
}
