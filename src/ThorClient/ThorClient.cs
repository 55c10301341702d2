/*
 * Wraps the generated service client in a class that checks arguments, opens a new client for each
 * call, signs each request with an Authorization header, and turns failures into ThorException.
 * The constructor picks the connection: either a binding and endpoint it builds or is handed
 * (useCustomBinding true), or the endpoint in the application's configuration. Each public method
 * runs the same steps: validate, create ThorServiceClient, open an OperationContextScope on its
 * channel, call SetHttpDetails, call the remote operation, and Close the client in a finally
 * block. SetHttpDetails writes to OperationContext.Current, so it only works inside that scope,
 * before the remote call it must sign.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.Net;
using System.Web;
using System.ServiceModel.Channels;
using System.Configuration;
using System.Diagnostics;
using ThorClient.ThorReference;
using System.IO;

namespace ThorClient
{
    /// <summary>
    /// Integer values sent to the service as the station type. IsValidStationType accepts exactly
    /// the span from any (-1) to uk (8), so a new member placed outside that span also needs that
    /// check changed.
    /// </summary>
    public enum EnumStationType
    {
        any = -1,
        gbs = 0,
        tmy2 = 1,
        ccz = 2,
        iwec = 3,
        cwec = 4,
        swera = 5,
        std140 = 6,
        cswd = 7,
        uk = 8
    };

    public class Thor
    {
        /// <summary>
        /// The three credential fields are set once by a constructor and read by SetHttpDetails on
        /// every request.
        /// </summary>
        private string consumerKey;
        private string consumerSecret;
        private string serialNumber;

        private BasicHttpBinding binding;
        private EndpointAddress endpointAddress;
        private string providerUrl; //url of the provider for weather web services
        /// <summary>
        /// True means each call builds its client from binding and endpointAddress; false means
        /// ThorServiceClient() reads the endpoint from configuration, and binding stays null.
        /// </summary>
        private bool useCustomBinding = false;
        private int minWxYear = 1950;
        /// <summary>
        /// Read once when the instance is built, so an instance that lives into a new calendar year
        /// still rejects that year until it is recreated.
        /// </summary>
        private int maxWxYear = DateTime.Now.Year;
        /// <summary>
        /// Upper bound on the count argument of GetStations; the lower bound there is 1.
        /// </summary>
        private int maxStations = 20;

        /// <summary>
        /// Constructor for connecting to the cloud Web services
        /// </summary>
        public Thor(string consumerKey, string consumerSecret, string serialNumber)
        {
            this.consumerKey = consumerKey;
            this.consumerSecret = consumerSecret;
            this.serialNumber = serialNumber;

            //create the default binding
            if (ConfigurationManager.AppSettings["Provider"] == null)
            {
                useCustomBinding = true;
                providerUrl = "https://climateserver.example/ThorService.svc";
                endpointAddress = new EndpointAddress("https://climateserver.example/ThorService.svc");

                binding = new BasicHttpBinding();
                // With TransferMode.Buffered, WCF requires MaxBufferSize to equal
                // MaxReceivedMessageSize, so change both together. MaxArrayLength below uses the
                // same value because it caps the byte array a data file call returns.
                binding.MaxBufferSize = 1572864;
                binding.MaxBufferPoolSize = 512 * 1024;
                binding.MaxReceivedMessageSize = 1572864;
                binding.SendTimeout = TimeSpan.FromMinutes(1);
                binding.OpenTimeout = TimeSpan.FromMinutes(1);
                binding.CloseTimeout = TimeSpan.FromMinutes(1);
                // ReceiveTimeout is much longer than the send, open and close timeouts, leaving
                // room for large replies such as data files.
                binding.ReceiveTimeout = TimeSpan.FromMinutes(10);
                binding.AllowCookies = false;
                binding.BypassProxyOnLocal = false;
                binding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                binding.MessageEncoding = WSMessageEncoding.Text;
                binding.TextEncoding = Encoding.UTF8;
                binding.TransferMode = TransferMode.Buffered;
                binding.UseDefaultWebProxy = true;

                binding.ReaderQuotas.MaxDepth = 32;
                binding.ReaderQuotas.MaxArrayLength = 1572864;
                // Caps the length of any single string element read from a reply.
                binding.ReaderQuotas.MaxStringContentLength = 8192;
                binding.ReaderQuotas.MaxBytesPerRead = 4096;
                binding.ReaderQuotas.MaxNameTableCharCount = 16384;

                // Transport security needs an https endpoint address; an http address makes client
                // construction or the call fail.
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            }

            // Debug.Write calls are compiled only into builds that define DEBUG.
            Debug.Write(consumerKey + "\n");
            Debug.Write(serialNumber + "\n");
        }

        /// <summary>
        /// Constructor for connecting to the local Web services
        /// </summary>
        public Thor(string consumerKey, string consumerSecret,
            string serialNumber, EndpointAddress endpointAddress, BasicHttpBinding binding, string providerUrl)
        {
            this.consumerKey = consumerKey;
            this.consumerSecret = consumerSecret;
            this.serialNumber = serialNumber;
            // Always uses the caller's binding and endpoint, even when appSettings has a
            // "Provider" entry. The request is signed for providerUrl, not endpointAddress, so the
            // two are passed separately.
            useCustomBinding = true;

            this.binding = binding;
            this.endpointAddress = endpointAddress;
            this.providerUrl = providerUrl;

            Debug.Write(consumerKey + "\n");
            Debug.Write(serialNumber + "\n");
        }

        #region Private Methods
        private bool IsValidStationType(int staType)
        {
            // Inclusive range check from any (-1) to uk (8): -1 and 8 pass, 9 and -2 fail.
            if (staType < (int)EnumStationType.any || staType > (int)EnumStationType.uk) return false;
            else return true;
        }

        private bool IsValidWxYear(int year)
        {
            // Inclusive range: with the defaults, 1950 and the year the instance was built pass,
            // while 1949 and next year fail.
            if (year < minWxYear || year > maxWxYear) return false;
            else return true;
        }
        
        #endregion

        #region Public Methods

        public string GetServiceInfo()
        {
            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                // This client choice repeats in every public method; the catch turns construction
                // errors, such as a missing endpoint configuration, into ThorException.
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }        

            string result = String.Empty;
            try
            {
                // The scope makes this client's channel the current OperationContext, which
                // SetHttpDetails relies on to attach the header.
                using (new OperationContextScope(service.InnerChannel))
                {
                    SetHttpDetails();
                    // Always sends false for the crash parameter.
                    result = service.GetServiceInfo(false);
                }
            }
            catch (Exception ex)
            {
                Debug.Write("Thor client dll caught: " + ex.Message + "\n");
                throw new ThorException(ex.Message);
            }
            finally
            {
                // Runs on both success and failure, so each call opens and closes its own client.
                service.Close();
            }
            return result;
        }

        public ThorClient.ThorReference.Station[] GetStations(float lat, float lon, int count, EnumStationType st)
        {
            // Casts the enum to its integer value and reuses the int overload's checks.
            int staType = (int)st;
            return GetStations(lat, lon, count, staType);
        }

        public ThorClient.ThorReference.Station[] GetStations(float lat, float lon, int count, int staType)
        {
            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }
            // Range checks run in order and each failure overwrites errorCode, so only the last
            // failure is reported: lat 100 with count 0 throws MaxStationsExceeded, not
            // InvalidCoordinates.
            string errorCode = String.Empty;
            if (lat < -90f || lat > 90f || lon < -180f || lon > 180f)
            {
                errorCode = ErrorCodes.InvalidCoordinates;
            }
            // count must be within 1..maxStations, i.e. 1..20 by default.
            if (count < 1 || count > maxStations)
            {
                errorCode = ErrorCodes.MaxStationsExceeded;
            }
            if (!IsValidStationType(staType))
            {
                errorCode = ErrorCodes.InvalidStationType;
            }

            if (!errorCode.Equals(String.Empty)) throw new ThorException(errorCode);

            Station[] retval;
            try
            {
                using (new OperationContextScope(service.InnerChannel))
                {
                    SetHttpDetails();
                    retval = service.GetStations(lat, lon, count, staType);
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }
            finally
            {
                service.Close();
            }
            return retval;
        }

        public string GetClimateZone(int stationId, int year)
        {
            string errorCode = String.Empty;
            // The year is checked before any client is created, so a bad year throws without
            // network activity.
            if (!IsValidWxYear(year))
            {
                errorCode = ErrorCodes.UnavailableYear;
            }
            if (!errorCode.Equals(String.Empty)) throw new ThorException(errorCode);

            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }

            string retval;
            try
            {
                using (new OperationContextScope(service.InnerChannel))
                {
                    SetHttpDetails();
                    retval = service.GetClimateZone(stationId, year);
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            finally
            {
                service.Close();
            }
            return retval;
        }

        /// <summary>
        /// Same check-create-call-close steps as GetClimateZone; designVar is passed through
        /// without local checking.
        /// </summary>
        public float[] GetDesignDayAnnual(int stationId, int year, string designVar)
        {
            string errorCode = String.Empty;
            if (!IsValidWxYear(year))
            {
                errorCode = ErrorCodes.UnavailableYear;
            }
            if (!errorCode.Equals(String.Empty)) throw new ThorException(errorCode);

            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            float[] result;
            try
            {
                using (new OperationContextScope(service.InnerChannel))
                {
                    SetHttpDetails();
                    result = service.GetDesignDayAnnual(stationId, year, designVar);
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            finally
            {
                service.Close();
            }
            return result;
        }

        /// <summary>
        /// wxVar is passed through unchecked; the year check is the only local validation.
        /// </summary>
        public float[] GetMonthlyAvgs(int stationId, int year, string wxVar)
        {
            string errorCode = String.Empty;
            if (!IsValidWxYear(year))
            {
                errorCode = ErrorCodes.UnavailableYear;
            }
            if (!errorCode.Equals(String.Empty)) throw new ThorException(errorCode);

            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            float[] result;
            try
            {
                using (new OperationContextScope(service.InnerChannel))
                {
                    SetHttpDetails();
                    result = service.GetMonthlyAvgs(stationId, year, wxVar);
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            finally
            {
                service.Close();
            }
            return result;
        }

        /// <summary>
        /// Returns one float; as with the methods above, only FaultException is wrapped.
        /// </summary>
        public float GetAnnualAvg(int stationId, int year, string wxVar)
        {
            string errorCode = String.Empty;
            if (!IsValidWxYear(year))
            {
                errorCode = ErrorCodes.UnavailableYear;
            }
            if (!errorCode.Equals(String.Empty)) throw new ThorException(errorCode);

            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            float result;
            try
            {
                using (new OperationContextScope(service.InnerChannel))
                {
                    SetHttpDetails();
                    result = service.GetAnnualAvg(stationId, year, wxVar);
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            finally
            {
                service.Close();
            }
            return result;
        }

        /// <summary>
        /// Returns the file contents in memory, unlike GetDataFile, which writes them to a temp
        /// file and returns its path.
        /// </summary>
        public byte[] GetWeatherFileData(int stationId, int year, EnumWeatherFileFormat ff)
        {
            string errorCode = String.Empty;
            if (!IsValidWxYear(year))
            {
                errorCode = ErrorCodes.UnavailableYear;
            }
            if (!errorCode.Equals(String.Empty)) throw new ThorException(errorCode);

            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            
            // Position in this array is the enum's integer value: 0 bin, 1 wea, 2 epw, 3 csv.
            string[] formats = { "bin", "wea", "epw", "csv" };

            int index = (int)ff;
            // A value outside 0..3 throws IndexOutOfRangeException here, outside any try block, so
            // it reaches the caller unwrapped.
            string fileFormat = formats[index];


	        byte[] result;
            try
            {
                using (new OperationContextScope(service.InnerChannel))
                {
                    SetHttpDetails();
                    result = service.GetDataFile(stationId, year, fileFormat); 
                }
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }
            finally
            {
                service.Close();
            }
            return result;

        }

        /// <summary>
        /// Returns a file path, not data, and the temp folder acts as a cache: a file already there
        /// is reused without contacting the service.
        /// </summary>
        public string GetDataFile(int stationId, int year, string fileFormat)
        {
            string errorCode = String.Empty;
            if (!IsValidWxYear(year))
            {
                errorCode = ErrorCodes.UnavailableYear;
            }
            if (!errorCode.Equals(String.Empty)) throw new ThorException(errorCode);

            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }

            // The name is built from the arguments: station 725300, year 2010, format "epw" gives
            // 725300_2010.epw in the temp folder. Path.GetTempPath ends with a separator, so plain
            // concatenation forms a valid path.
            string filePath = Path.GetTempPath() + stationId.ToString() + "_" + year.ToString() + "." + fileFormat;
            string result = String.Empty;
            // The cache key is only station, year and format; an existing file, even an empty one,
            // is returned as is.
            if (!File.Exists(filePath))
            {
                try
                {
                    byte[] buffer;
                    using (new OperationContextScope(service.InnerChannel))
                    {
                        SetHttpDetails();
                        buffer = service.GetDataFile(stationId, year, fileFormat);
                    }

                    // CreateNew throws IOException if the file appeared after the existence check;
                    // the catch turns that into ThorException.
                    FileStream fs = new FileStream(filePath, FileMode.CreateNew, FileAccess.ReadWrite);

                    // Writes the reply byte by byte; an empty reply leaves an empty file whose
                    // path is still returned.
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        fs.WriteByte(buffer[i]);
                    }

                    fs.Close();

                    result = filePath;
                }
                catch (Exception ex)
                {
                    throw new ThorException(ex.Message);
                }
                finally
                {
                    service.Close();
                }
            }
            else
            {
                // The cached path is returned without making a remote call.
                result = filePath;
            }
            return result;

        }

        /// <summary>
        /// Returns the LoadCalcWx struct as deserialized; fields the reply leaves out keep their
        /// defaults.
        /// </summary>
        public ThorClient.ThorReference.LoadCalcWx GetLoadCalcWx(int stationId, int year)
        {
            string errorCode = String.Empty;
            if (!IsValidWxYear(year))
            {
                errorCode = ErrorCodes.UnavailableYear;
            }
            if (!errorCode.Equals(String.Empty)) throw new ThorException(errorCode);

            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }
            LoadCalcWx result;
            try
            {
                using (new OperationContextScope(service.InnerChannel))
                {
                    SetHttpDetails();
                    result = service.GetLoadCalcWx(stationId, year);
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }
            finally
            {
                service.Close();
            }
            return result;
        }

        /// <summary>
        /// No local checks: year, hours and weather types go to the service as given, and params
        /// lets callers list types inline.
        /// </summary>
        public int[][] GetHourlyData(int stationId, int year, int beginHour, int endHour,
            params string[] wxTypes)
        {
            int[][] result;

            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }

            try
            {
                using (new OperationContextScope(service.InnerChannel))
                {
                    SetHttpDetails();
                    // Returns whatever jagged array the service sends; its shape is not checked
                    // here.
                    result = service.GetHourlyData(stationId, year, beginHour, endHour,
                        wxTypes);
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }
            finally
            {
                service.Close();
            }
            return result;
        }

        /// <summary>
        /// Neither year nor flags are checked locally; heating and hourlyMethod go to the service
        /// unchanged.
        /// </summary>
        public float[] GetDegreeDays(int stationId, int year, bool heating, bool hourlyMethod)
        {
            float[] result;

            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }

            try
            {
                using (new OperationContextScope(service.InnerChannel))
                {
                    SetHttpDetails();
                    result = service.GetDegreeDays(stationId, year, heating, hourlyMethod);
                }
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }
            finally
            {
                service.Close();
            }

            return result;
        }

        /// <summary>
        /// Always returns a 9 by 16 grid; extra reply rows or columns are dropped, and too few
        /// cause an IndexOutOfRangeException that is wrapped as ThorException.
        /// </summary>
        public int[,] GetWindRose(int stationId, int year, int beginHour, int endHour)
        {
            int row = 9;
            int col = 16;
            int[,] retval = new int[row, col];

            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }

            try
            {
                float[][] result;
                using (new OperationContextScope(service.InnerChannel))
                {
                    SetHttpDetails();
                    result = service.GetWindRose(stationId, year, beginHour, endHour);
                }

                for (int x = 0; x < row; x++)
                {
                    for (int y = 0; y < col; y++)
                    {
                        // Scales each value by 100 and truncates toward zero: 0.1234 becomes
                        // 12.34, then 12. Convert.ToDecimal throws OverflowException on NaN or
                        // infinity, which is also wrapped.
                        retval[x, y] = (int)Convert.ToDecimal(result[x][y] * 100);
                    }
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }
            finally
            {
                service.Close();
            }
            return retval;
        }

        /// <summary>
        /// Same 9 by 16 conversion as GetWindRose; the season string is passed through unchecked.
        /// </summary>
        public int[,] GetWindRoseSeasonal(int stationId, int year, string season)
        {
            int row = 9;
            int col = 16;
            int[,] retval = new int[row, col];

            ThorServiceClient service;
            //WCF Web services reference
            try
            {
                if (useCustomBinding)
                {
                    service = new ThorServiceClient(binding, endpointAddress);
                }
                else
                {
                    service = new ThorServiceClient();
                }
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }

            try
            {
                float[][] result;
                using (new OperationContextScope(service.InnerChannel))
                {
                    SetHttpDetails();
                    result = service.GetWindRoseSeasonal(stationId, year, season);
                }

                for (int x = 0; x < row; x++)
                {
                    for (int y = 0; y < col; y++)
                    {
                        // Same scaling: 0.0567 gives 5.67 and then 5.
                        retval[x, y] = (int)Convert.ToDecimal(result[x][y] * 100);
                    }
                }
            }
            catch (FaultException ex)
            {
                throw new ThorException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new ThorException(ex.Message);
            }
            finally
            {
                service.Close();
            }
            return retval;
        }
        #endregion //method definitons

        #region Authentication
        /// <summary>
        /// Builds a fresh header for each request, since a new nonce and timestamp are generated on
        /// every call.
        /// </summary>
        private string GetAuthorizationHeader(string consumerKey, string consumerSecret)
        {
            OAuthBase ab = new OAuthBase();
            // URI choice in order: providerUrl if set, else appSettings "Provider", else the
            // built-in service address. The server must check the signature against the same URI.
            Uri uri = new Uri((!String.IsNullOrEmpty(providerUrl)) ? providerUrl : (!String.IsNullOrEmpty(ConfigurationManager.AppSettings["Provider"])) ? ConfigurationManager.AppSettings["Provider"]:"https://climateserver.example/ThorService.svc");

            string nonce = ab.GenerateNonce();
            string timestamp = ab.GenerateTimeStamp();
            string normalizedUrl;
            string normalizedParameters;

            // Signs with empty token and token secret and the method string "HEAD", whatever HTTP
            // verb the request uses, so the server must sign with these same values.
            string signature = ab.GenerateSignature(uri, consumerKey, consumerSecret,
                String.Empty, String.Empty, "HEAD", timestamp, nonce,
                out normalizedUrl, out normalizedParameters);

            // The header repeats the timestamp and nonce used in the signature; they must match
            // for the server to recompute it.
            string headerString = ab.GenerateAuthorizationHeader(consumerKey, String.Empty, timestamp, nonce,
                "HMAC-SHA1", signature);

            return headerString;
        }

        private string AppendSerialNumber(string headerString, string serialNumber)
        {
            // Adds a serial_number parameter after the signed header, URL-encoding the value, so
            // "AB 12" becomes serial_number="AB+12".
            string result = String.Format("{0},serial_number=\"{1}\"", headerString, HttpUtility.UrlEncode(serialNumber));
            Debug.Write("headerString=" + headerString + "\n");

            return result; 
        }

        /// <summary>
        /// Must run inside an OperationContextScope, because it writes to OperationContext.Current;
        /// outside one, Current is null and this throws.
        /// </summary>
        private void SetHttpDetails()
        {
            var httpRequestProperty = new HttpRequestMessageProperty();
            httpRequestProperty.Headers[HttpRequestHeader.Authorization] =
                AppendSerialNumber(GetAuthorizationHeader(consumerKey, consumerSecret), serialNumber);
            // Assigning under the standard property name replaces any HTTP request property
            // already set for this outgoing message.
            OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = httpRequestProperty;
        }
        #endregion
    }
}
