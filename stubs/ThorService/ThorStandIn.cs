// A stand-in for the Thor climate web service: it answers the operations that Thor calls from stations.csv.
// A station-year's 8760 hourly values are built from the station's normals, the hour of the year and a Random
// seeded with station id and year; every answer is computed from those values and the request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using ThorClient.ThorReference;

namespace ThorService
{
    public class StationRecord
    {
        public int Id, Type, Elevation, FirstYear, LastYear;
        public string Name;
        public float Latitude, Longitude;
        public double MeanDryBulb, SeasonalSwing, DailyRange, WindSpeed, WindDirection, CloudCover;
    }

    // Mono's host hands on a FaultException's message only when exception details are included
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class ThorStandIn : IThorService
    {
        private const int Hours = 8760;
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly string[] Variables = { "drybulb", "wetbulb", "windspeed", "winddir", "cloudcover" };
        private static readonly string[] Seasons = { "winter", "spring", "summer", "autumn" };
        private static readonly List<StationRecord> Stations = LoadStations();

        private static List<StationRecord> LoadStations()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stations.csv");
            return File.ReadAllLines(path).Skip(1).Where(l => l.Trim().Length > 0).Select(l =>
            {
                string[] f = l.Split(',');
                Func<int, double> d = i => double.Parse(f[i], Inv);
                return new StationRecord
                {
                    Id = int.Parse(f[0]), Name = f[1], Type = int.Parse(f[2]), Latitude = (float)d(3), Longitude = (float)d(4),
                    Elevation = int.Parse(f[5]), FirstYear = int.Parse(f[6]), LastYear = int.Parse(f[7]), MeanDryBulb = d(8),
                    SeasonalSwing = d(9), DailyRange = d(10), WindSpeed = d(11), WindDirection = d(12), CloudCover = d(13)
                };
            }).ToList();
        }

        // the fields of the OAuth Authorization header that Thor sends; a request without one gets a fault
        private static Dictionary<string, string> Authorize()
        {
            object property;
            OperationContext.Current.IncomingMessageProperties.TryGetValue(HttpRequestMessageProperty.Name, out property);
            string header = property == null ? null : ((HttpRequestMessageProperty)property).Headers[HttpRequestHeader.Authorization];
            Dictionary<string, string> fields = new Dictionary<string, string>();
            if (header != null && header.StartsWith("OAuth "))
            {
                foreach (Match m in Regex.Matches(header, "(\\w+)=\"([^\"]*)\""))
                {
                    fields[m.Groups[1].Value] = HttpUtility.UrlDecode(m.Groups[2].Value);
                }
            }
            if (!fields.ContainsKey("oauth_consumer_key") || !fields.ContainsKey("oauth_signature") || !fields.ContainsKey("serial_number"))
            {
                throw new FaultException("Unauthorized: no OAuth Authorization header with oauth_consumer_key, oauth_signature and serial_number");
            }
            return fields;
        }

        private static StationRecord Find(int stationId, int year)
        {
            Authorize();
            StationRecord s = Stations.FirstOrDefault(x => x.Id == stationId);
            if (s == null)
            {
                throw new FaultException("Unknown station: " + stationId);
            }
            if (year < s.FirstYear || year > s.LastYear)
            {
                throw new FaultException(String.Format("No data for station {0} in {1}: its data years are {2} to {3}", stationId, year, s.FirstYear, s.LastYear));
            }
            return s;
        }

        private static double Normal(Random random)
        {
            return (random.NextDouble() + random.NextDouble() + random.NextDouble() - 1.5) * 2;
        }

        // the hourly values of a station-year, one row per entry of Variables
        private static double[][] Hourly(StationRecord s, int year)
        {
            Random random = new Random(s.Id * 397 ^ year);
            double[][] v = Variables.Select(x => new double[Hours]).ToArray();
            double hemisphere = s.Latitude < 0 ? -1 : 1;
            double anomaly = 0;
            for (int h = 0; h < Hours; h++)
            {
                if (h % 24 == 0)
                {
                    anomaly = 0.6 * anomaly + 2.0 * Normal(random);
                }
                double dry = s.MeanDryBulb - hemisphere * s.SeasonalSwing * Math.Cos(2 * Math.PI * (h / 24 - 20) / 365.0)
                    + s.DailyRange / 2 * Math.Cos(2 * Math.PI * (h % 24 - 15) / 24.0) + anomaly + 0.5 * Normal(random);
                v[0][h] = dry;
                v[1][h] = dry - (1.0 + 2.5 * random.NextDouble()) * (dry > 0 ? 1 : 0.4);
                v[2][h] = -s.WindSpeed * Math.Log(1 - random.NextDouble());
                v[3][h] = ((s.WindDirection + 45 * Normal(random)) % 360 + 360) % 360;
                v[4][h] = Math.Max(0, Math.Min(10, Math.Round(s.CloudCover + 3 * Normal(random))));
            }
            return v;
        }

        private static double[] Variable(double[][] hourly, string name)
        {
            int i = Array.IndexOf(Variables, name);
            if (i < 0)
            {
                throw new FaultException("Unknown weather variable: " + name + " (known: " + String.Join(", ", Variables) + ")");
            }
            return hourly[i];
        }

        // the time of an hour of a 365-day year
        private static DateTime Time(int hour)
        {
            return new DateTime(2001, 1, 1).AddHours(hour);
        }

        private static int Month(int hour)
        {
            return Time(hour).Month;
        }

        private static int[] HoursOf(params int[] months)
        {
            return Enumerable.Range(0, Hours).Where(h => months.Contains(Month(h))).ToArray();
        }

        // the value below which the given fraction of the values lie
        private static float Percentile(IEnumerable<double> values, double fraction)
        {
            double[] sorted = values.OrderBy(x => x).ToArray();
            return (float)sorted[(int)Math.Round(fraction * (sorted.Length - 1))];
        }

        private static float[] DegreeDays(double[] dryBulb, double baseTemperature, bool heating, bool hourlyMethod)
        {
            float[] result = new float[12];
            int step = hourlyMethod ? 1 : 24;
            for (int h = 0; h < Hours; h += step)
            {
                double mean = 0;
                for (int i = h; i < h + step; i++)
                {
                    mean += dryBulb[i] / step;
                }
                result[Month(h) - 1] += (float)(Math.Max(0, heating ? baseTemperature - mean : mean - baseTemperature) * step / 24);
            }
            return result;
        }

        private static float[][] WindRose(double[][] hourly, int[] hours)
        {
            float[][] rose = Enumerable.Range(0, 9).Select(i => new float[16]).ToArray();
            foreach (int h in hours)
            {
                rose[Math.Min(8, (int)hourly[2][h])][(int)((hourly[3][h] + 11.25) / 22.5) % 16] += 1f / hours.Length;
            }
            return rose;
        }

        private static void CheckHours(int beginHour, int endHour)
        {
            if (beginHour < 0 || endHour >= Hours || beginHour > endHour)
            {
                throw new FaultException(String.Format("Invalid hour range {0}..{1}: hours run from 0 to {2}", beginHour, endHour, Hours - 1));
            }
        }

        public string GetServiceInfo(bool crash)
        {
            Dictionary<string, string> auth = Authorize();
            if (crash)
            {
                throw new FaultException("GetServiceInfo was asked to crash");
            }
            return String.Format("Thor climate service stand-in, {0} stations; consumer key {1}, serial number {2}",
                Stations.Count, auth["oauth_consumer_key"], auth["serial_number"]);
        }

        public Station[] GetStations(float lat, float lon, int numberOfStations, int stationType)
        {
            Authorize();
            Func<double, double> rad = x => x * Math.PI / 180;
            return Stations.Where(s => stationType == -1 || s.Type == stationType).Select(s => new Station
            {
                stationId = s.Id, staType = s.Type, stationLat = s.Latitude, stationLon = s.Longitude, elevation = s.Elevation,
                dataYears = Enumerable.Range(s.FirstYear, s.LastYear - s.FirstYear + 1).ToArray(),
                distance = (float)(2 * 6371 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(rad(s.Latitude - lat) / 2), 2)
                    + Math.Cos(rad(lat)) * Math.Cos(rad(s.Latitude)) * Math.Pow(Math.Sin(rad(s.Longitude - lon) / 2), 2))))
            }).OrderBy(s => s.distance).Take(numberOfStations).ToArray();
        }

        public float[] GetMonthlyAvgs(int stationId, int year, string wxVariable)
        {
            double[] values = Variable(Hourly(Find(stationId, year), year), wxVariable);
            return Enumerable.Range(1, 12).Select(m => (float)HoursOf(m).Average(h => values[h])).ToArray();
        }

        public float GetAnnualAvg(int stationId, int year, string wxVariable)
        {
            return (float)Variable(Hourly(Find(stationId, year), year), wxVariable).Average();
        }

        public float[] GetDesignDayAnnual(int stationId, int year, string designVariable)
        {
            double[] values = Variable(Hourly(Find(stationId, year), year), designVariable);
            return new[] { 0.004, 0.01, 0.99, 0.996 }.Select(f => Percentile(values, f)).ToArray();
        }

        public float[] GetDegreeDays(int stationId, int year, bool heating, bool hourlyMethod)
        {
            return DegreeDays(Hourly(Find(stationId, year), year)[0], 18, heating, hourlyMethod);
        }

        public string GetClimateZone(int stationId, int year)
        {
            double[] dryBulb = Hourly(Find(stationId, year), year)[0];
            double cdd10 = DegreeDays(dryBulb, 10, false, false).Sum();
            double hdd18 = DegreeDays(dryBulb, 18, true, false).Sum();
            int zone = cdd10 > 5000 ? 1 : cdd10 > 3500 ? 2 : hdd18 <= 2000 ? 3 : hdd18 <= 3000 ? 4
                : hdd18 <= 4000 ? 5 : hdd18 <= 5000 ? 6 : hdd18 <= 7000 ? 7 : 8;
            return zone.ToString();
        }

        public LoadCalcWx GetLoadCalcWx(int stationId, int year)
        {
            StationRecord s = Find(stationId, year);
            double[][] v = Hourly(s, year);
            int[][] months = Enumerable.Range(1, 12).Select(m => HoursOf(m)).ToArray();
            return new LoadCalcWx
            {
                heatingDryBulb = Percentile(v[0], 0.004),
                coolingDryBulb = months.Select(hours => Percentile(hours.Select(h => v[0][h]), 0.996)).ToArray(),
                coolingWetBulb = months.Select(hours => Percentile(hours.Select(h => v[1][h]), 0.996)).ToArray(),
                meanDailyRange = months.Select(hours => (float)hours.Where(h => h % 24 == 0)
                    .Select(d => new ArraySegment<double>(v[0], d, 24)).Average(day => day.Max() - day.Min())).ToArray(),
                clearness = (float)(1 - v[4].Average() / 10),
                elevation = s.Elevation
            };
        }

        public int[][] GetHourlyData(int stationId, int year, int beginHour, int endHour, string[] wxTypes)
        {
            double[][] hourly = Hourly(Find(stationId, year), year);
            CheckHours(beginHour, endHour);
            return wxTypes.Select(t => Variable(hourly, t).Skip(beginHour).Take(endHour - beginHour + 1)
                .Select(x => (int)Math.Round(x * 10)).ToArray()).ToArray();
        }

        public float[][] GetWindRose(int stationId, int year, int beginHour, int endHour)
        {
            double[][] hourly = Hourly(Find(stationId, year), year);
            CheckHours(beginHour, endHour);
            return WindRose(hourly, Enumerable.Range(beginHour, endHour - beginHour + 1).ToArray());
        }

        public float[][] GetWindRoseSeasonal(int stationId, int year, string season)
        {
            double[][] hourly = Hourly(Find(stationId, year), year);
            int i = Array.IndexOf(Seasons, season);
            if (i < 0)
            {
                throw new FaultException("Unknown season: " + season + " (known: " + String.Join(", ", Seasons) + ")");
            }
            return WindRose(hourly, HoursOf(Enumerable.Range(11 + 3 * i, 3).Select(m => m % 12 + 1).ToArray()));
        }

        public byte[] GetDataFile(int stationId, int year, string fileFormat)
        {
            StationRecord s = Find(stationId, year);
            double[][] v = Hourly(s, year);
            Func<string, Func<int, string>, byte[]> text = (head, line) => Encoding.ASCII.GetBytes(
                head + String.Concat(Enumerable.Range(0, Hours).Select(h => line(h) + "\n")));
            Func<int, string, string> values = (h, separator) => String.Join(separator, v.Select(row => row[h].ToString("0.0", Inv)));
            Func<int, string, string> stamp = (h, separator) =>
            {
                DateTime time = Time(h);
                return String.Join(separator, time.Month, time.Day, time.Hour + 1) + separator;
            };
            switch (fileFormat)
            {
                case "csv":
                    return text("hour," + String.Join(",", Variables) + "\n", h => h + "," + values(h, ","));
                case "epw":
                    return text(String.Format(Inv, "LOCATION,{0},{1},{2},{3},{4}\n", s.Name, s.Id, s.Latitude, s.Longitude, s.Elevation),
                        h => year + "," + stamp(h, ",") + values(h, ","));
                case "wea":
                    return text("", h => stamp(h, " ") + values(h, " "));
                case "bin":
                    MemoryStream stream = new MemoryStream();
                    using (BinaryWriter writer = new BinaryWriter(stream))
                    {
                        for (int h = 0; h < Hours; h++)
                        {
                            foreach (double[] row in v)
                            {
                                writer.Write((float)row[h]);
                            }
                        }
                    }
                    return stream.ToArray();
                default:
                    throw new FaultException("Unknown file format: " + fileFormat + " (known: csv, epw, wea, bin)");
            }
        }

        public float[][] GetDesignDayMonthly(int stationId, int year, string designVariable) { throw new NotSupportedException(); }
        public float[][] GetDesignDaySeasonal(int stationId, int year, string designVariable) { throw new NotSupportedException(); }
        public Station GetStationInfo(int stationId) { throw new NotSupportedException(); }
        public Station[] GetStationsRadius(float lat, float lon, float radius, int stationType) { throw new NotSupportedException(); }
        public int[][] GetHourlyDataSeasonal(int stationId, int year, int season, string[] wxTypes) { throw new NotSupportedException(); }
        public int[][] GetHourlyDataByDates(int stationId, int year, DateTime startDate, DateTime endDate, string[] wxTypes) { throw new NotSupportedException(); }
        public string TestSQLite(int stationId, int year) { throw new NotSupportedException(); }
        public byte[] TestGetFile(string filename) { throw new NotSupportedException(); }
    }
}
