namespace BeldeDor.Win.ZaoJia.ImportAlvorio {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownLoadGc_Data", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DownLoadGc_DataRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string StrGuid;
        
        public DownLoadGc_DataRequest() {
        }
        
        public DownLoadGc_DataRequest(string StrGuid) {
            this.StrGuid = StrGuid;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownLoadGc_DataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DownLoadGc_DataResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] DownLoadGc_DataResult;
        
        public DownLoadGc_DataResponse() {
        }
        
        public DownLoadGc_DataResponse(byte[] DownLoadGc_DataResult) {
            this.DownLoadGc_DataResult = DownLoadGc_DataResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadFile", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UploadFileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string StrGuid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string StrName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string StrData;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] ByteFile;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string strPassword;
        
        public UploadFileRequest() {
        }
        
        public UploadFileRequest(string StrGuid, string StrName, string StrData, byte[] ByteFile, string strPassword) {
            this.StrGuid = StrGuid;
            this.StrName = StrName;
            this.StrData = StrData;
            this.ByteFile = ByteFile;
            this.strPassword = strPassword;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadFileResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UploadFileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string UploadFileResult;
        
        public UploadFileResponse() {
        }
        
        public UploadFileResponse(string UploadFileResult) {
            this.UploadFileResult = UploadFileResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadFileElse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UploadFileElseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string StrName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string StrData;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] ByteFile;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string StrMD5;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string strPassword;
        
        public UploadFileElseRequest() {
        }
        
        public UploadFileElseRequest(string StrName, string StrData, byte[] ByteFile, string StrMD5, string strPassword) {
            this.StrName = StrName;
            this.StrData = StrData;
            this.ByteFile = ByteFile;
            this.StrMD5 = StrMD5;
            this.strPassword = strPassword;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadFileElseResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UploadFileElseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string UploadFileElseResult;
        
        public UploadFileElseResponse() {
        }
        
        public UploadFileElseResponse(string UploadFileElseResult) {
            this.UploadFileElseResult = UploadFileElseResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ImportAlvorioSoapClient : System.ServiceModel.ClientBase<ExpUpdateFile.ImportAlvorio.ImportAlvorioSoap>, ExpUpdateFile.ImportAlvorio.ImportAlvorioSoap {
        
        public ImportAlvorioSoapClient() {
        }
        
        public ImportAlvorioSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ImportAlvorioSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ImportAlvorioSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ImportAlvorioSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string CheckGc_Data(string StrGuid, string StrName, string StrDogNum, string StrMD5) {
            return base.Channel.CheckGc_Data(StrGuid, StrName, StrDogNum, StrMD5);
        }
        
        public string UploadGCXX(string StrGuid, string StrName, string StrData, string StrDogNum, string StrMD5) {
            return base.Channel.UploadGCXX(StrGuid, StrName, StrData, StrDogNum, StrMD5);
        }
        
        public string GetGcList(string StrDogNum) {
            return base.Channel.GetGcList(StrDogNum);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BeldeDor.Win.ZaoJia.ImportAlvorio.DownLoadGc_DataResponse ExpUpdateFile.ImportAlvorio.ImportAlvorioSoap.DownLoadGc_Data(BeldeDor.Win.ZaoJia.ImportAlvorio.DownLoadGc_DataRequest request) {
            return base.Channel.DownLoadGc_Data(request);
        }
        
        public byte[] DownLoadGc_Data(string StrGuid) {
            BeldeDor.Win.ZaoJia.ImportAlvorio.DownLoadGc_DataRequest inValue = new BeldeDor.Win.ZaoJia.ImportAlvorio.DownLoadGc_DataRequest();
            inValue.StrGuid = StrGuid;
            BeldeDor.Win.ZaoJia.ImportAlvorio.DownLoadGc_DataResponse retVal = ((ExpUpdateFile.ImportAlvorio.ImportAlvorioSoap)(this)).DownLoadGc_Data(inValue);
            return retVal.DownLoadGc_DataResult;
        }
        
        public string OpenAndCloseExe(string strPath, string strExeName) {
            return base.Channel.OpenAndCloseExe(strPath, strExeName);
        }
        
        public string UpLoadSoftInfo(string strSoftName, string strSoftNum) {
            return base.Channel.UpLoadSoftInfo(strSoftName, strSoftNum);
        }
        
        public string UpLoadUserViewInfo(string strPassword, string strSoftName, string strSoftNum, string strSuggestion) {
            return base.Channel.UpLoadUserViewInfo(strPassword, strSoftName, strSoftNum, strSuggestion);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileResponse ExpUpdateFile.ImportAlvorio.ImportAlvorioSoap.UploadFile(BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileRequest request) {
            return base.Channel.UploadFile(request);
        }
        
        public string UploadFile(string StrGuid, string StrName, string StrData, byte[] ByteFile, string strPassword) {
            BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileRequest inValue = new BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileRequest();
            inValue.StrGuid = StrGuid;
            inValue.StrName = StrName;
            inValue.StrData = StrData;
            inValue.ByteFile = ByteFile;
            inValue.strPassword = strPassword;
            BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileResponse retVal = ((ExpUpdateFile.ImportAlvorio.ImportAlvorioSoap)(this)).UploadFile(inValue);
            return retVal.UploadFileResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileElseResponse ExpUpdateFile.ImportAlvorio.ImportAlvorioSoap.UploadFileElse(BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileElseRequest request) {
            return base.Channel.UploadFileElse(request);
        }
        
        public string UploadFileElse(string StrName, string StrData, byte[] ByteFile, string StrMD5, string strPassword) {
            BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileElseRequest inValue = new BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileElseRequest();
            inValue.StrName = StrName;
            inValue.StrData = StrData;
            inValue.ByteFile = ByteFile;
            inValue.StrMD5 = StrMD5;
            inValue.strPassword = strPassword;
            BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileElseResponse retVal = ((ExpUpdateFile.ImportAlvorio.ImportAlvorioSoap)(this)).UploadFileElse(inValue);
            return retVal.UploadFileElseResult;
        }
    }
}
