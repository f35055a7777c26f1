#pragma warning disable 1591

namespace WelteLin.mobiledev.pelvavan.com {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ValdeNoBinding", Namespace="http://soap.service.example/Webservice/index.php")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(logging_conversion_lookup))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(logging_conversion))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(logging_parameter))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(logging_group))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ECUDTC))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(EcuProgram))]
    public partial class ValdeNo : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public ValdeNo() {
            this.Url = "http://soap.service.example/Webservice/index.php";
        }
        public ValdeNo(string url) {
            this.Url = url;
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://soap.service.example/Webservice/index.php#LookupVIN", RequestNamespace="http://soap.service.example/Webservice/index.php", ResponseNamespace="http://soap.service.example/Webservice/index.php")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public CarFlash LookupVIN(string VIN) {
            object[] results = this.Invoke("LookupVIN", new object[] {
                        VIN});
            return ((CarFlash)(results[0]));
        }

        public System.IAsyncResult BeginLookupVIN(string VIN, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LookupVIN", new object[] {
                        VIN}, callback, asyncState);
        }

        public CarFlash EndLookupVIN(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CarFlash)(results[0]));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://soap.service.example/Webservice/index.php#DtcList", RequestNamespace="http://soap.service.example/Webservice/index.php", ResponseNamespace="http://soap.service.example/Webservice/index.php")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public ECUDTC[] DtcList() {
            object[] results = this.Invoke("DtcList", new object[0]);
            return ((ECUDTC[])(results[0]));
        }

        public System.IAsyncResult BeginDtcList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DtcList", new object[0], callback, asyncState);
        }

        public ECUDTC[] EndDtcList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ECUDTC[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://soap.service.example/Webservice/index.php#DtcList", RequestNamespace="http://soap.service.example/Webservice/index.php", ResponseNamespace="http://soap.service.example/Webservice/index.php")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string DtcFile() {
            object[] results = this.Invoke("DtcFile", new object[0]);
            return ((string)(results[0]));
        }

        public System.IAsyncResult BeginDtcFile(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DtcFile", new object[0], callback, asyncState);
        }

        public string EndDtcFile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://soap.service.example/Webservice/index.php#LoadLoggingGroups", RequestNamespace="http://soap.service.example/Webservice/index.php", ResponseNamespace="http://soap.service.example/Webservice/index.php")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public logging_group[] LoadLoggingGroups(string VIN, string Boxcode, string BoxcodeVersion) {
            object[] results = this.Invoke("LoadLoggingGroups", new object[] {
                        VIN,
                        Boxcode,
                        BoxcodeVersion});
            return ((logging_group[])(results[0]));
        }

        public System.IAsyncResult BeginLoadLoggingGroups(string VIN, string Boxcode, string BoxcodeVersion, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoadLoggingGroups", new object[] {
                        VIN,
                        Boxcode,
                        BoxcodeVersion}, callback, asyncState);
        }

        public logging_group[] EndLoadLoggingGroups(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((logging_group[])(results[0]));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://soap.service.example/Webservice/index.php#CheckDongleUpdate", RequestNamespace="http://soap.service.example/Webservice/index.php", ResponseNamespace="http://soap.service.example/Webservice/index.php")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public DongleUpdate CheckDongleUpdate(DongleVersionData DongleVersion) {
            object[] results = this.Invoke("CheckDongleUpdate", new object[] {
                        DongleVersion});
            return ((DongleUpdate)(results[0]));
        }

        public System.IAsyncResult BeginCheckDongleUpdate(DongleVersionData DongleVersion, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckDongleUpdate", new object[] {
                        DongleVersion}, callback, asyncState);
        }

        public DongleUpdate EndCheckDongleUpdate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DongleUpdate)(results[0]));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://soap.service.example/Webservice/index.php#SubmitError", RequestNamespace="http://soap.service.example/Webservice/index.php", ResponseNamespace="http://soap.service.example/Webservice/index.php")]
        [return: System.Xml.Serialization.SoapElementAttribute("Result")]
        public int SubmitError(string Error_index, string Error_text) {
            object[] results = this.Invoke("SubmitError", new object[] {
                        Error_index,
                        Error_text});
            return ((int)(results[0]));
        }

        public System.IAsyncResult BeginSubmitError(string Error_index, string Error_text, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SubmitError", new object[] {
                        Error_index,
                        Error_text}, callback, asyncState);
        }

        public int EndSubmitError(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://soap.service.example/Webservice/index.php#CheckError", RequestNamespace="http://soap.service.example/Webservice/index.php", ResponseNamespace="http://soap.service.example/Webservice/index.php")]
        [return: System.Xml.Serialization.SoapElementAttribute("Result")]
        public int CheckError(string Error_index) {
            object[] results = this.Invoke("CheckError", new object[] {
                        Error_index});
            return ((int)(results[0]));
        }

        public System.IAsyncResult BeginCheckError(string Error_index, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckError", new object[] {
                        Error_index}, callback, asyncState);
        }

        public int EndCheckError(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://soap.service.example/Webservice/index.php")]
    public partial class CarFlash {
        public string VIN;
        
        public bool SecurityInstalled;
        
        public bool AntiTheftInstalled;
        
        public EcuProgram[] Programs;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://soap.service.example/Webservice/index.php")]
    public partial class EcuProgram {
        public int ProgramPosition;
        
        public string ProgramName;
        
        public string ProgramType;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://soap.service.example/Webservice/index.php")]
    public partial class DongleUpdate {
        public bool BootLoaderAvailable;
        
        public bool BootLoaderRequired;
        
        public int BootLoaderNewVersion;
        
        public bool AppAvailable;
        
        public bool AppRequired;
        
        public int AppNewVersion;
        
        public string BootLoaderData;
        
        public long BootLoaderCRC;
        
        public string AppData;
        
        public long AppCRC;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://soap.service.example/Webservice/index.php")]
    public partial class DongleVersionData {
        public int BootLoaderVersion;
        
        public int AppVersion;
        
        public int HWVersion;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://soap.service.example/Webservice/index.php")]
    public partial class logging_conversion_lookup {
        public string InVal;
        
        public string OutVal;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://soap.service.example/Webservice/index.php")]
    public partial class logging_conversion {
        public string ConversionID;
        
        public string Format;
        
        public string Unit;
        
        public string Conv_Type;
        
        public double Rat_Coef_A;
        
        public double Rat_Coef_B;
        
        public double Rat_Coef_C;
        
        public double Rat_Coef_D;
        
        public double Rat_Coef_E;
        
        public double Rat_Coef_F;
        
        public logging_conversion_lookup[] Lookup_Table;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://soap.service.example/Webservice/index.php")]
    public partial class logging_parameter {
        public string Name;
        
        public string Description;
        
        public string DataType;
        
        public uint Address;
        
        public bool Endianness;
        
        public double Lowerlimit;
        
        public double Upperlimit;
        
        public int EventChannelType;
        
        public string ConversionID;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://soap.service.example/Webservice/index.php")]
    public partial class logging_group {
        public string Description;
        
        public string GroupType;
        
        public int SecurityType;
        
        public int LoggingType;
        
        public int LoggingProtocol;
        
        public logging_parameter[] Parameters;
        
        public logging_conversion[] Conversions;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("XamarinStudio", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://soap.service.example/Webservice/index.php")]
    public partial class ECUDTC {
        public string PCode;
        
        public int PCode_Numeric;
        
        public string Description;
        
        public string Meaning;
        
        public string Diagnostic;
        
        public int Protocol;
    }
}

#pragma warning restore 1591
