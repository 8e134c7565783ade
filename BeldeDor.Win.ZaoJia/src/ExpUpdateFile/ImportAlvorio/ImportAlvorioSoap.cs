namespace ExpUpdateFile.ImportAlvorio {
    using System;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    using BeldeDor.Win.ZaoJia.ImportAlvorio;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ImportAlvorio.ImportAlvorioSoap")]
    public interface ImportAlvorioSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckGc_Data", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults=true)]
        string CheckGc_Data(string StrGuid, string StrName, string StrDogNum, string StrMD5);
        
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadGCXX", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults=true)]
        string UploadGCXX(string StrGuid, string StrName, string StrData, string StrDogNum, string StrMD5);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetGcList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults=true)]
        string GetGcList(string StrDogNum);
        
        // CODEGEN: Generating message contract since the operation DownLoadGc_Data is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DownLoadGc_Data", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults=true)]
        DownLoadGc_DataResponse DownLoadGc_Data(DownLoadGc_DataRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/OpenAndCloseExe", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults=true)]
        string OpenAndCloseExe(string strPath, string strExeName);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpLoadSoftInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults=true)]
        string UpLoadSoftInfo(string strSoftName, string strSoftNum);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpLoadUserViewInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults=true)]
        string UpLoadUserViewInfo(string strPassword, string strSoftName, string strSoftNum, string strSuggestion);
        
        // CODEGEN: Generating message contract since the operation UploadFile is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults=true)]
        UploadFileResponse UploadFile(UploadFileRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadFileElse", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults=true)]
        UploadFileElseResponse UploadFileElse(UploadFileElseRequest request);
    }
}
