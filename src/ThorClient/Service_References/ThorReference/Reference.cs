namespace ThorClient.ThorReference {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Station", Namespace="http://schemas.datacontract.org/2004/07/ThorAppWCF")]
    public struct Station : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int[] dataYearsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<float> distanceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> elevationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> staTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int stationIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<float> stationLatField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<float> stationLonField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int[] dataYears {
            get {
                return this.dataYearsField;
            }
            set {
                if ((object.ReferenceEquals(this.dataYearsField, value) != true)) {
                    this.dataYearsField = value;
                    this.RaisePropertyChanged("dataYears");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<float> distance {
            get {
                return this.distanceField;
            }
            set {
                if ((this.distanceField.Equals(value) != true)) {
                    this.distanceField = value;
                    this.RaisePropertyChanged("distance");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> elevation {
            get {
                return this.elevationField;
            }
            set {
                if ((this.elevationField.Equals(value) != true)) {
                    this.elevationField = value;
                    this.RaisePropertyChanged("elevation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> staType {
            get {
                return this.staTypeField;
            }
            set {
                if ((this.staTypeField.Equals(value) != true)) {
                    this.staTypeField = value;
                    this.RaisePropertyChanged("staType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int stationId {
            get {
                return this.stationIdField;
            }
            set {
                if ((this.stationIdField.Equals(value) != true)) {
                    this.stationIdField = value;
                    this.RaisePropertyChanged("stationId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<float> stationLat {
            get {
                return this.stationLatField;
            }
            set {
                if ((this.stationLatField.Equals(value) != true)) {
                    this.stationLatField = value;
                    this.RaisePropertyChanged("stationLat");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<float> stationLon {
            get {
                return this.stationLonField;
            }
            set {
                if ((this.stationLonField.Equals(value) != true)) {
                    this.stationLonField = value;
                    this.RaisePropertyChanged("stationLon");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        private void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LoadCalcWx", Namespace="http://schemas.datacontract.org/2004/07/ThorAppWCF")]
    public struct LoadCalcWx : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float clearnessField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float[] coolingDryBulbField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float[] coolingWetBulbField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> elevationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float heatingDryBulbField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float[] meanDailyRangeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float clearness {
            get {
                return this.clearnessField;
            }
            set {
                if ((this.clearnessField.Equals(value) != true)) {
                    this.clearnessField = value;
                    this.RaisePropertyChanged("clearness");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float[] coolingDryBulb {
            get {
                return this.coolingDryBulbField;
            }
            set {
                if ((object.ReferenceEquals(this.coolingDryBulbField, value) != true)) {
                    this.coolingDryBulbField = value;
                    this.RaisePropertyChanged("coolingDryBulb");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float[] coolingWetBulb {
            get {
                return this.coolingWetBulbField;
            }
            set {
                if ((object.ReferenceEquals(this.coolingWetBulbField, value) != true)) {
                    this.coolingWetBulbField = value;
                    this.RaisePropertyChanged("coolingWetBulb");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> elevation {
            get {
                return this.elevationField;
            }
            set {
                if ((this.elevationField.Equals(value) != true)) {
                    this.elevationField = value;
                    this.RaisePropertyChanged("elevation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float heatingDryBulb {
            get {
                return this.heatingDryBulbField;
            }
            set {
                if ((this.heatingDryBulbField.Equals(value) != true)) {
                    this.heatingDryBulbField = value;
                    this.RaisePropertyChanged("heatingDryBulb");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float[] meanDailyRange {
            get {
                return this.meanDailyRangeField;
            }
            set {
                if ((object.ReferenceEquals(this.meanDailyRangeField, value) != true)) {
                    this.meanDailyRangeField = value;
                    this.RaisePropertyChanged("meanDailyRange");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        private void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ThorServiceClient : System.ServiceModel.ClientBase<IThorService>, IThorService {
        
        public ThorServiceClient() {
        }
        
        public ThorServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ThorServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ThorServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ThorServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GetServiceInfo(bool crash) {
            return base.Channel.GetServiceInfo(crash);
        }
        
        public ThorClient.ThorReference.Station[] GetStations(float lat, float lon, int numberOfStations, int stationType) {
            return base.Channel.GetStations(lat, lon, numberOfStations, stationType);
        }
        
        public byte[] GetDataFile(int stationId, int year, string fileFormat) {
            return base.Channel.GetDataFile(stationId, year, fileFormat);
        }
        
        public ThorClient.ThorReference.LoadCalcWx GetLoadCalcWx(int stationId, int year) {
            return base.Channel.GetLoadCalcWx(stationId, year);
        }
        
        public float[] GetDesignDayAnnual(int stationId, int year, string designVariable) {
            return base.Channel.GetDesignDayAnnual(stationId, year, designVariable);
        }
        
        public float[][] GetDesignDayMonthly(int stationId, int year, string designVariable) {
            return base.Channel.GetDesignDayMonthly(stationId, year, designVariable);
        }
        
        public float[][] GetDesignDaySeasonal(int stationId, int year, string designVariable) {
            return base.Channel.GetDesignDaySeasonal(stationId, year, designVariable);
        }
        
        public ThorClient.ThorReference.Station GetStationInfo(int stationId) {
            return base.Channel.GetStationInfo(stationId);
        }
        
        public string GetClimateZone(int stationId, int year) {
            return base.Channel.GetClimateZone(stationId, year);
        }
        
        public float GetAnnualAvg(int stationId, int year, string wxVariable) {
            return base.Channel.GetAnnualAvg(stationId, year, wxVariable);
        }
        
        public float[] GetMonthlyAvgs(int stationId, int year, string wxVariable) {
            return base.Channel.GetMonthlyAvgs(stationId, year, wxVariable);
        }
        
        public float[] GetDegreeDays(int stationId, int year, bool heating, bool hourlyMethod) {
            return base.Channel.GetDegreeDays(stationId, year, heating, hourlyMethod);
        }
        
        public ThorClient.ThorReference.Station[] GetStationsRadius(float lat, float lon, float radius, int stationType) {
            return base.Channel.GetStationsRadius(lat, lon, radius, stationType);
        }
        
        public float[][] GetWindRose(int stationId, int year, int beginHour, int endHour) {
            return base.Channel.GetWindRose(stationId, year, beginHour, endHour);
        }
        
        public float[][] GetWindRoseSeasonal(int stationId, int year, string season) {
            return base.Channel.GetWindRoseSeasonal(stationId, year, season);
        }
        
        public int[][] GetHourlyData(int stationId, int year, int beginHour, int endHour, string[] wxTypes) {
            return base.Channel.GetHourlyData(stationId, year, beginHour, endHour, wxTypes);
        }
        
        public int[][] GetHourlyDataSeasonal(int stationId, int year, int season, string[] wxTypes) {
            return base.Channel.GetHourlyDataSeasonal(stationId, year, season, wxTypes);
        }
        
        public int[][] GetHourlyDataByDates(int stationId, int year, System.DateTime startDate, System.DateTime endDate, string[] wxTypes) {
            return base.Channel.GetHourlyDataByDates(stationId, year, startDate, endDate, wxTypes);
        }
        
        public string TestSQLite(int stationId, int year) {
            return base.Channel.TestSQLite(stationId, year);
        }
        
        public byte[] TestGetFile(string filename) {
            return base.Channel.TestGetFile(filename);
        }
    }
}
