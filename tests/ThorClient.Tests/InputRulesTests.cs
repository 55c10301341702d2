/*
 * Checks that Thor turns out-of-range input into a ThorException whose message is the matching
 * ErrorCodes constant, and that OAuthBase.GenerateSignature gives a known signature. The client
 * targets port 1 on localhost, where nothing answers. A call that got as far as a request would
 * fail there with some other message, so an exact message match shows that the input rule stopped
 * the call first.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Xunit;

namespace ThorClient.Tests
{
    public class InputRulesTests
    {
        // no service answers here: each rule must stop the call before any request
        private static readonly Thor Offline = new Thor("key", "secret", "serial",
            new EndpointAddress("http://localhost:1/ThorService.svc"), new BasicHttpBinding(), "http://localhost:1/ThorService.svc");

        /// <summary>
        /// Packs a call and its expected message into one row for the MemberData theory below.
        /// </summary>
        private static object[] Case(Func<Thor, object> call, string message)
        {
            return new object[] { call, message };
        }

        /// <summary>
        /// Each case lies just outside a range: latitude 90.5, longitude -180.5, 0 and 21 stations,
        /// types -2 and 9, and the years 1949 and next year.
        /// </summary>
        public static IEnumerable<object[]> BadInput()
        {
            yield return Case(t => t.GetStations(90.5f, 0f, 5, -1), ErrorCodes.InvalidCoordinates);
            yield return Case(t => t.GetStations(0f, -180.5f, 5, -1), ErrorCodes.InvalidCoordinates);
            yield return Case(t => t.GetStations(0f, 0f, 0, -1), ErrorCodes.MaxStationsExceeded);
            // This row uses the EnumStationType form of the station-type argument; the other rows
            // pass an int.
            yield return Case(t => t.GetStations(0f, 0f, 21, EnumStationType.any), ErrorCodes.MaxStationsExceeded);
            yield return Case(t => t.GetStations(0f, 0f, 5, -2), ErrorCodes.InvalidStationType);
            yield return Case(t => t.GetStations(0f, 0f, 5, 9), ErrorCodes.InvalidStationType);
            yield return Case(t => t.GetClimateZone(1, 1949), ErrorCodes.UnavailableYear);
            // Taking next year from the clock keeps this case out of range whenever the test runs.
            yield return Case(t => t.GetAnnualAvg(1, DateTime.Now.Year + 1, "drybulb"), ErrorCodes.UnavailableYear);
        }

        [Theory]
        [MemberData(nameof(BadInput))]
        public void BadInputRaisesThorExceptionWithItsErrorCode(Func<Thor, object> call, string message)
        {
            // Assert.Throws needs exactly ThorException, not a subclass of it.
            ThorException ex = Assert.Throws<ThorException>(() => call(Offline));
            Assert.Equal(message, ex.Message);
        }

        [Fact]
        public void SignatureMatchesOAuthCoreAppendixA5()
        {
            string normalizedUrl;
            string normalizedParameters;
            string signature = new OAuthBase().GenerateSignature(
                new Uri("http://photos.example.net/photos?file=vacation.jpg&size=original"),
                "dpf43f3p2l4k3l03", "kd94hf93k423kf44", "nnch734d00sl2jdk", "pfkkdhi9sl3r4s00",
                "GET", "1191242096", "kllo9940pd9333jh", out normalizedUrl, out normalizedParameters);

            Assert.Equal("tR3+Ty81lMeYAr/Fid0kMTYa/WM=", signature);
            // The query string is stripped from the normalized URL.
            Assert.Equal("http://photos.example.net/photos", normalizedUrl);
        }
    }
}
