// An example of the ThorClient library: the climate of the weather station nearest a point.
// Usage: ThorExample.exe <consumerKey> <consumerSecret> <serialNumber> <latitude> <longitude>
using System;
using System.Globalization;
using System.Linq;
using ThorClient;
using ThorClient.ThorReference;

namespace ThorExample
{
    public static class Program
    {
        /// <summary>
        /// Each value gets one decimal in invariant culture, separated by spaces, so {12.34f, -3f}
        /// prints "12.3 -3.0".
        /// </summary>
        private static string Join(float[] values)
        {
            return String.Join(" ", values.Select(v => v.ToString("0.0", CultureInfo.InvariantCulture)));
        }

        public static int Main(string[] args)
        {
            float latitude = 0, longitude = 0;
            // Invariant culture makes "51.5" parse the same in every locale. A wrong argument
            // count or an unparsable coordinate exits with code 2.
            if (args.Length != 5 || !float.TryParse(args[3], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                || !float.TryParse(args[4], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
            {
                Console.Error.WriteLine("usage: ThorExample.exe <consumerKey> <consumerSecret> <serialNumber> <latitude> <longitude>");
                return 2;
            }
            try
            {
                Thor thor = new Thor(args[0], args[1], args[2]);
                // The call asks for 5 stations of any type, and they are printed in the order
                // returned.
                Station[] stations = thor.GetStations(latitude, longitude, 5, EnumStationType.any);
                Console.WriteLine("Nearest stations:");
                foreach (Station s in stations)
                {
                    Console.WriteLine("  {0}: {1:0} km, data years {2} to {3}", s.stationId, s.distance, s.dataYears.First(), s.dataYears.Last());
                }

                // This reads the first returned station and the last entry of its dataYears. The
                // catch below handles only ThorException.
                int id = stations[0].stationId;
                int year = stations[0].dataYears.Last();
                Console.WriteLine("Station {0}, {1}:", id, year);
                Console.WriteLine("  climate zone: " + thor.GetClimateZone(id, year));
                Console.WriteLine("  annual mean dry bulb: {0:0.0} C", thor.GetAnnualAvg(id, year, "drybulb"));
                Console.WriteLine("  monthly mean dry bulbs: " + Join(thor.GetMonthlyAvgs(id, year, "drybulb")));
                Console.WriteLine("  monthly heating degree-days: " + Join(thor.GetDegreeDays(id, year, true, false)));
                Console.WriteLine("  epw file: " + thor.GetDataFile(id, year, "epw"));
                return 0;
            }
            catch (ThorException ex)
            {
                // Exit code 1 marks a Thor failure, which keeps it apart from the usage error code
                // 2.
                Console.Error.WriteLine("Thor: " + ex.Message);
                return 1;
            }
        }
    }
}
