/*
 * Declares a weather-file format enumeration and a WCF service contract for a remote climate-data
 * service. Each interface method carries an operation contract whose Action and ReplyAction
 * strings tag the SOAP request and reply, so a proxy bound to this contract sends every call as
 * its own message. Most operations key on a station id and a year, while two find stations from a
 * latitude and longitude. The contract holds no state and fixes no call order.
 */
using System;
using System.ServiceModel;

namespace ThorClient
{
  /// <summary>
  /// Values are numbered from zero, so bin is the default. GetDataFile takes its format as a
  /// string, so a caller must convert it; for example, EnumWeatherFileFormat.epw.ToString() yields
  /// "epw".
  /// </summary>
  public enum EnumWeatherFileFormat
  {
    bin,
    wea,
    epw,
    csv
  }
}

namespace ThorClient.ThorReference
{
  #region ThorService
  /// <summary>
  /// The contract namespace sets the XML namespace of every message and must match the server's.
  /// ConfigurationName is the name a client endpoint in application configuration must use to bind
  /// to this contract.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
  [System.ServiceModel.ServiceContractAttribute(Namespace = "http://climateserver.autodesk.com", ConfigurationName = "ThorReference.IThorService")]
  public interface IThorService
  {
    /// <summary>
    /// The Action and ReplyAction strings must equal the server's exactly, because WCF matches
    /// requests and replies by these values. Changing one silently breaks only that operation.
    /// </summary>
    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetServiceInfo", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetServiceInfoResponse")]
    string GetServiceInfo(bool crash);

    /// <summary>
    /// Both the number of stations returned and the meaning of stationType are decided on the
    /// server; the contract only forwards the values.
    /// </summary>
    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetStations", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetStationsResponse")]
    ThorClient.ThorReference.Station[] GetStations(float lat, float lon, int numberOfStations, int stationType);

    /// <summary>
    /// Returns the whole file as one byte array. Message size limits in the binding's configuration
    /// therefore cap how large a file can be received.
    /// </summary>
    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetDataFile", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetDataFileResponse")]
    byte[] GetDataFile(int stationId, int year, string fileFormat);

    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetLoadCalcWx", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetLoadCalcWxResponse")]
    ThorClient.ThorReference.LoadCalcWx GetLoadCalcWx(int stationId, int year);

    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetDesignDayAnnual", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetDesignDayAnnualResponse")]
    float[] GetDesignDayAnnual(int stationId, int year, string designVariable);

    /// <summary>
    /// Returns a jagged array whose row count and row lengths are set by the server. Callers should
    /// read each row's Length rather than assume a fixed shape.
    /// </summary>
    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetDesignDayMonthly", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetDesignDayMonthlyResponse")]
    float[][] GetDesignDayMonthly(int stationId, int year, string designVariable);

    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetDesignDaySeasonal", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetDesignDaySeasonalResponse")]
    float[][] GetDesignDaySeasonal(int stationId, int year, string designVariable);

    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetStationInfo", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetStationInfoResponse")]
    ThorClient.ThorReference.Station GetStationInfo(int stationId);

    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetClimateZone", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetClimateZoneResponse")]
    string GetClimateZone(int stationId, int year);

    /// <summary>
    /// Returns a single float, so the server cannot signal a missing value through this signature
    /// except by a fault or a special number.
    /// </summary>
    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetAnnualAvg", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetAnnualAvgResponse")]
    float GetAnnualAvg(int stationId, int year, string wxVariable);

    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetMonthlyAvgs", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetMonthlyAvgsResponse")]
    float[] GetMonthlyAvgs(int stationId, int year, string wxVariable);

    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetDegreeDays", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetDegreeDaysResponse")]
    float[] GetDegreeDays(int stationId, int year, bool heating, bool hourlyMethod);

    /// <summary>
    /// Searches by radius instead of by count, so the result size depends on how many stations lie
    /// within the given distance.
    /// </summary>
    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetStationsRadius", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetStationsRadiusResponse")]
    ThorClient.ThorReference.Station[] GetStationsRadius(float lat, float lon, float radius, int stationType);

    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetWindRose", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetWindRoseResponse")]
    float[][] GetWindRose(int stationId, int year, int beginHour, int endHour);

    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetWindRoseSeasonal", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetWindRoseSeasonalResponse")]
    float[][] GetWindRoseSeasonal(int stationId, int year, string season);

    /// <summary>
    /// The wxTypes strings are sent unchanged. How the returned int arrays line up with the
    /// requested types and hours is set by the server, not by this contract.
    /// </summary>
    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetHourlyData", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetHourlyDataResponse")]
    int[][] GetHourlyData(int stationId, int year, int beginHour, int endHour, string[] wxTypes);

    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetHourlyDataSeasonal", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetHourlyDataSeasonalResponse")]
    int[][] GetHourlyDataSeasonal(int stationId, int year, int season, string[] wxTypes);

    /// <summary>
    /// DateTime values are serialized with their Kind, so local and UTC dates can reach the server
    /// as different instants.
    /// </summary>
    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/GetHourlyDataByDates", ReplyAction = "http://climateserver.autodesk.com/IThorService/GetHourlyDataByDatesResponse")]
    int[][] GetHourlyDataByDates(int stationId, int year, System.DateTime startDate, System.DateTime endDate, string[] wxTypes);

    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/TestSQLite", ReplyAction = "http://climateserver.autodesk.com/IThorService/TestSQLiteResponse")]
    string TestSQLite(int stationId, int year);

    /// <summary>
    /// The file name is passed as a plain string, and the server's reply comes back as raw bytes.
    /// </summary>
    [System.ServiceModel.OperationContractAttribute(Action = "http://climateserver.autodesk.com/IThorService/TestGetFile", ReplyAction = "http://climateserver.autodesk.com/IThorService/TestGetFileResponse")]
    byte[] TestGetFile(string filename);
  }
  #endregion
}
