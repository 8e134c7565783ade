namespace BeldeDor.Win.ZaoJia.ImportAlvorio {
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Xml.Serialization;

    #region 消息正文类

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "DownLoadGc_Data_NeedSrc", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DownLoadGc_Data_NeedSrcRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string strPassword;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string StrGuid;

        public DownLoadGc_Data_NeedSrcRequest() {
        }
        
        public DownLoadGc_Data_NeedSrcRequest(string strPassword, string StrGuid) {
            this.strPassword = strPassword;
            this.StrGuid = StrGuid;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "DownLoadGc_Data_NeedSrcResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    [DebuggerStepThrough()]
    public class DownLoadGc_Data_NeedSrcResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        [XmlElement(DataType = "base64Binary")]
        public byte[] DownLoadGc_Data_NeedSrcResult;

        public DownLoadGc_Data_NeedSrcResponse() {
        }

        public DownLoadGc_Data_NeedSrcResponse(byte[] DownLoadGc_Data_NeedSrcResult) {
            this.DownLoadGc_Data_NeedSrcResult = DownLoadGc_Data_NeedSrcResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "UploadQDDS", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    [DebuggerStepThrough()]
    public class UploadQDDSRequest {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string strPassword;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string StrGuid;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string StrPath;
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        [XmlElement(DataType = "base64Binary")]
        public byte[] ByteFile;

        public UploadQDDSRequest() {
        }

        public UploadQDDSRequest(string strPassword, string StrGuid, string StrPath, byte[] ByteFile) {
            this.strPassword = strPassword;
            this.StrGuid = StrGuid;
            this.StrPath = StrPath;
            this.ByteFile = ByteFile;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "UploadQDDSResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    [DebuggerStepThrough()]
    public class UploadQDDSResponse {
        
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string UploadQDDSResult;

        public UploadQDDSResponse() {
        }

        public UploadQDDSResponse(string UploadQDDSResult) {
            this.UploadQDDSResult = UploadQDDSResult;
        }
    }
    #endregion
}
