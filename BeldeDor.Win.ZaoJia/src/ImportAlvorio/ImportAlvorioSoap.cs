namespace BeldeDor.Win.ZaoJia.ImportAlvorio {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ImportAlvorio.ImportAlvorioSoap")]
    public interface ImportAlvorioSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckGc_Data", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string CheckGc_Data(string StrGuid, string StrName, string StrDogNum, string StrMD5, string strPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadGCXX", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string UploadGCXX(string StrGuid, string StrName, string StrData, string StrDogNum, string StrMD5, string strPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetGcList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetGcList(string StrDogNum, string strPassword);
        
        // CODEGEN: Generating message contract since the wrapper name (DownLoadGc_Data) of message DownLoadGc_DataSoapIn does not match the default value (DownLoadGc_Data)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DownLoadGc_Data", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        BeldeDor.Win.ZaoJia.ImportAlvorio.DownLoadGc_DataResponse DownLoadGc_Data(BeldeDor.Win.ZaoJia.ImportAlvorio.DownLoadGc_DataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpLoadSoftInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string UpLoadSoftInfo(string strSoftName, string strSoftNum);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpLoadUserViewInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string UpLoadUserViewInfo(string strPassword, string strSoftName, string strSoftNum, string strSuggestion);
        
        // CODEGEN: Generating message contract since the wrapper name (UploadFile) of message UploadFileSoapIn does not match the default value (UploadFile)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileResponse UploadFile(BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (UploadFileElse) of message UploadFileElseSoapIn does not match the default value (UploadFileElse)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadFileElse", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileElseResponse UploadFileElse(BeldeDor.Win.ZaoJia.ImportAlvorio.UploadFileElseRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (DownLoadGc_Data_NeedSrc) of message DownLoadGc_Data_NeedSrcSoapIn does not match the default value (DownLoadGc_Data_NeedSrc)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DownLoadGc_Data_NeedSrc", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        BeldeDor.Win.ZaoJia.ImportAlvorio.DownLoadGc_Data_NeedSrcResponse DownLoadGc_Data_NeedSrc(BeldeDor.Win.ZaoJia.ImportAlvorio.DownLoadGc_Data_NeedSrcRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (UploadQDDS) of message UploadQDDSSoapIn does not match the default value (UploadQDDS)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadQDDS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        BeldeDor.Win.ZaoJia.ImportAlvorio.UploadQDDSResponse UploadQDDS(BeldeDor.Win.ZaoJia.ImportAlvorio.UploadQDDSRequest request);
    }
}
