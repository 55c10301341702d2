using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using Xunit;

namespace ThorClient.Tests
{
    // each job of Thor, called as a caller calls it, against the stand-in service opened once in this process
    public class ServiceJobsTests
    {
        private const int Chicago = 725300, Singapore = 486980, Anchorage = 702730, London = 37720, Year = 2020;
        /// <summary>
        /// OpenStandIn runs first and gives the URL that Connect then uses.
        /// </summary>
        private static readonly Thor Client = Connect(OpenStandIn());

        private static string OpenStandIn()
        {
            // Binding to port 0 makes the system pick a free port; the probe is then stopped so
            // the service host can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The returned host is not kept and is never closed, so it serves for the rest of the
            // process.
            ThorService.Program.Open(port);
            return "http://localhost:" + port + "/ThorService.svc";
        }

        private static Thor Connect(string url)
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            // 4 << 20 is 4 MiB. The binary weather file alone is 8760 × 5 × 4 = 175200 bytes, far
            // above the BasicHttpBinding defaults of 65536 bytes per message and 16384 per array.
            binding.MaxReceivedMessageSize = 4 << 20;
            binding.ReaderQuotas.MaxArrayLength = 4 << 20;
            return new Thor("test-key", "test-secret", "SN-0042", new EndpointAddress(url), binding, url);
        }

        [Fact]
        public void GetServiceInfoCarriesTheSignedKeyAndSerialNumber()
        {
            string info = Client.GetServiceInfo();
            Assert.Contains("consumer key test-key", info);
            Assert.Contains("serial number SN-0042", info);
        }

        [Fact]
        public void GetStationsOfATypeComeNearestFirst()
        {
            ThorReference.Station[] stations = Client.GetStations(41.9f, -87.6f, 2, EnumStationType.tmy2);
            Assert.Equal(new[] { Chicago, 722950 }, stations.Select(s => s.stationId));
            Assert.All(stations, s => Assert.Equal((int)EnumStationType.tmy2, s.staType));
            Assert.InRange(stations[0].distance.Value, 0f, 50f);
            Assert.True(stations[1].distance > 2000f);
        }

        [Fact]
        public void GetStationsOfAnyTypeByNumber()
        {
            ThorReference.Station[] stations = Client.GetStations(51.5f, 0f, 3, -1);
            Assert.Equal(3, stations.Length);
            Assert.Equal(London, stations[0].stationId);
            Assert.Equal(8, stations[0].staType);
            Assert.Equal(stations.Select(s => s.distance).OrderBy(d => d), stations.Select(s => s.distance));
            Assert.Contains(Year, stations[0].dataYears);
        }

        [Fact]
        public void GetClimateZoneFollowsTheDegreeDays()
        {
            Assert.Equal("1", Client.GetClimateZone(Singapore, Year));
            Assert.Equal("5", Client.GetClimateZone(Chicago, Year));
            Assert.Equal("7", Client.GetClimateZone(Anchorage, Year));
        }

        [Fact]
        public void GetDesignDayAnnualGivesTheFourPercentiles()
        {
            // The four values are the 0.4, 1, 99 and 99.6 percent points of the year's hourly
            // values, so they come in ascending order.
            float[] values = Client.GetDesignDayAnnual(Chicago, Year, "drybulb");
            Assert.Equal(4, values.Length);
            Assert.Equal(values.OrderBy(v => v), values);
            Assert.True(values[0] < -10f && values[3] > 25f);
        }

        [Fact]
        public void GetMonthlyAvgsFollowTheSeasons()
        {
            float[] months = Client.GetMonthlyAvgs(Chicago, Year, "drybulb");
            Assert.Equal(12, months.Length);
            // Indexes 6 and 0 are July and January.
            Assert.True(months[6] - months[0] > 20f);
        }

        [Fact]
        public void GetAnnualAvgOfAWarmStationIsAboveAColdOne()
        {
            Assert.True(Client.GetAnnualAvg(Singapore, Year, "drybulb") > Client.GetAnnualAvg(Anchorage, Year, "drybulb") + 15f);
        }

        [Fact]
        public void GetWeatherFileDataGivesEachFormat()
        {
            Func<EnumWeatherFileFormat, string> text = f => Encoding.ASCII.GetString(Client.GetWeatherFileData(Chicago, Year, f));
            Assert.StartsWith("hour,drybulb,", text(EnumWeatherFileFormat.csv));
            Assert.StartsWith("LOCATION,Chicago", text(EnumWeatherFileFormat.epw));
            // A wea line has month, day and hour, then the five variables: 8 fields in all. The
            // first line is already data because wea has no header.
            Assert.Equal(8, text(EnumWeatherFileFormat.wea).Split('\n')[0].Split(' ').Length);
            // 8760 hours × 5 variables × 4-byte floats.
            Assert.Equal(8760 * 5 * 4, Client.GetWeatherFileData(Chicago, Year, EnumWeatherFileFormat.bin).Length);
        }

        [Fact]
        public void GetDataFileWritesAndCachesAFilePerFormat()
        {
            string csv = Path.GetTempPath() + Chicago + "_" + Year + ".csv";
            string epw = Path.GetTempPath() + Chicago + "_" + Year + ".epw";
            // Deleting first makes the first GetDataFile call fetch from the service rather than
            // find an old file.
            File.Delete(csv);
            File.Delete(epw);
            try
            {
                Assert.Equal(csv, Client.GetDataFile(Chicago, Year, "csv"));
                Assert.StartsWith("hour,", File.ReadAllText(csv));
                // no service answers here: the file comes from the cache
                Assert.Equal(csv, Connect("http://localhost:1/ThorService.svc").GetDataFile(Chicago, Year, "csv"));
                Assert.Equal(epw, Client.GetDataFile(Chicago, Year, "epw"));
                Assert.StartsWith("LOCATION,", File.ReadAllText(epw));
            }
            finally
            {
                File.Delete(csv);
                File.Delete(epw);
            }
        }

        [Fact]
        public void GetLoadCalcWxDescribesTheStationYear()
        {
            ThorReference.LoadCalcWx wx = Client.GetLoadCalcWx(Chicago, Year);
            Assert.Equal(12, wx.coolingDryBulb.Length);
            Assert.All(wx.coolingDryBulb, t => Assert.True(t > wx.heatingDryBulb));
            Assert.All(wx.coolingWetBulb.Zip(wx.coolingDryBulb, (w, d) => w <= d), Assert.True);
            Assert.All(wx.meanDailyRange, r => Assert.InRange(r, 5f, 20f));
            Assert.InRange(wx.clearness, 0.2f, 0.6f);
            Assert.Equal(201, wx.elevation);
        }

        [Fact]
        public void GetHourlyDataGivesARowPerTypeOverTheHours()
        {
            // Hours 24 to 47 inclusive are 24 values, the second day of the year. Wind speed comes
            // from an exponential draw, so no value is negative.
            int[][] rows = Client.GetHourlyData(Chicago, Year, 24, 47, "drybulb", "windspeed");
            Assert.Equal(2, rows.Length);
            Assert.All(rows, r => Assert.Equal(24, r.Length));
            Assert.All(rows[1], v => Assert.True(v >= 0));
        }

        [Fact]
        public void GetDegreeDaysByMethod()
        {
            float[] heating = Client.GetDegreeDays(Chicago, Year, true, false);
            float[] cooling = Client.GetDegreeDays(Chicago, Year, false, false);
            float[] heatingHourly = Client.GetDegreeDays(Chicago, Year, true, true);
            Assert.Equal(12, heating.Length);
            Assert.True(heating[0] > heating[6] && cooling[6] > cooling[0]);
            // hours below the base that a daily mean above it hides still count
            Assert.True(heatingHourly[4] > heating[4]);
        }

        [Fact]
        public void GetWindRoseIsInPercentOfTheHours()
        {
            // four hours: each a quarter, which no truncation to whole percents cuts
            int[,] rose = Client.GetWindRose(Chicago, Year, 0, 3);
            // 9 speed bins by 16 direction sectors of 22.5 degrees each.
            Assert.Equal(new[] { 9, 16 }, new[] { rose.GetLength(0), rose.GetLength(1) });
            // Each of the four hours adds a quarter, which shows as 25 percent, so the cells sum
            // to exactly 100.
            Assert.Equal(100, rose.Cast<int>().Sum());
            Assert.All(rose.Cast<int>(), c => Assert.Equal(0, c % 25));
        }

        [Fact]
        public void GetWindRoseSeasonalIsInPercentAroundThePrevailingWind()
        {
            // London's prevailing wind, from 225 degrees, is the centre of sector 10: most hours lie within a sector of it
            int[,] rose = Client.GetWindRoseSeasonal(London, Year, "summer");
            // each of the 144 cells is truncated to a whole percent
            Assert.InRange(rose.Cast<int>().Sum(), 50, 100);
            // Sums each direction sector over all speed bins.
            int[] sectors = Enumerable.Range(0, 16).Select(s => Enumerable.Range(0, 9).Sum(b => rose[b, s])).ToArray();
            // Sectors 9 to 11 span 191.25 to 258.75 degrees. (225 + 11.25) / 22.5 = 10.5 truncates
            // to sector 10.
            Assert.True(sectors[9] + sectors[10] + sectors[11] > sectors.Sum() / 2);
        }

        [Fact]
        public void AFaultReachesTheCallerAsThorException()
        {
            ThorException ex = Assert.Throws<ThorException>(() => Client.GetClimateZone(12345, Year));
            Assert.Contains("Unknown station: 12345", ex.Message);
        }
    }
}
