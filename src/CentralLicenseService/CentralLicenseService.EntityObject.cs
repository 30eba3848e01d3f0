namespace SiteLicenseServer.CentralLicenseService {
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StructuralObject", Namespace="http://schemas.datacontract.org/2004/07/System.Data.Objects.DataClasses", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.EntityObject))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.Scanner))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.Server))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.ContactPerson))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.License))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.Schedule))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.Site))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.Alarm))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.PermGroup))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.User))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.Log))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.LicenseUrl))]
    public class StructuralObject : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EntityObject", Namespace="http://schemas.datacontract.org/2004/07/System.Data.Objects.DataClasses", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.Scanner))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.Server))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.Site))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.Alarm))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.PermGroup))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.User))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.Log))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.ContactPerson))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.License))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.Schedule))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SiteLicenseServer.CentralLicenseService.LicenseUrl))]
    public class EntityObject : SiteLicenseServer.CentralLicenseService.StructuralObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SiteLicenseServer.CentralLicenseService.EntityKey EntityKeyField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SiteLicenseServer.CentralLicenseService.EntityKey EntityKey {
            get {
                return this.EntityKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.EntityKeyField, value) != true)) {
                    this.EntityKeyField = value;
                    this.RaisePropertyChanged("EntityKey");
                }
            }
        }
    }
}
