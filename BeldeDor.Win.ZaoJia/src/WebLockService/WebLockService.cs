namespace BeldeDor.Win.ZaoJia.WebLockService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class GetLogoffDogInfoResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetLogoffDogInfoResponse", Namespace="http://tempuri.org/", Order=0)]
        public BeldeDor.Win.ZaoJia.WebLockService.GetLogoffDogInfoResponseBody Body;
        
        public GetLogoffDogInfoResponse() {
        }
        
        public GetLogoffDogInfoResponse(BeldeDor.Win.ZaoJia.WebLockService.GetLogoffDogInfoResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class GetLogoffDogInfoResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetLogoffDogInfoResult;
        
        public GetLogoffDogInfoResponseBody() {
        }
        
        public GetLogoffDogInfoResponseBody(string GetLogoffDogInfoResult) {
            this.GetLogoffDogInfoResult = GetLogoffDogInfoResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class LockServiceSoapClient : System.ServiceModel.ClientBase<BeldeDor.Win.ZaoJia.WebLockService.LockServiceSoap>, BeldeDor.Win.ZaoJia.WebLockService.LockServiceSoap {
        
        public LockServiceSoapClient() {
        }
        
        public LockServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LockServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LockServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LockServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BeldeDor.Win.ZaoJia.WebLockService.HelloWorldResponse BeldeDor.Win.ZaoJia.WebLockService.LockServiceSoap.HelloWorld(BeldeDor.Win.ZaoJia.WebLockService.HelloWorldRequest request) {
            return base.Channel.HelloWorld(request);
        }
        
        public string HelloWorld() {
            BeldeDor.Win.ZaoJia.WebLockService.HelloWorldRequest inValue = new BeldeDor.Win.ZaoJia.WebLockService.HelloWorldRequest();
            inValue.Body = new BeldeDor.Win.ZaoJia.WebLockService.HelloWorldRequestBody();
            BeldeDor.Win.ZaoJia.WebLockService.HelloWorldResponse retVal = ((BeldeDor.Win.ZaoJia.WebLockService.LockServiceSoap)(this)).HelloWorld(inValue);
            return retVal.Body.HelloWorldResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BeldeDor.Win.ZaoJia.WebLockService.GetOneDogInfoResponse BeldeDor.Win.ZaoJia.WebLockService.LockServiceSoap.GetOneDogInfo(BeldeDor.Win.ZaoJia.WebLockService.GetOneDogInfoRequest request) {
            return base.Channel.GetOneDogInfo(request);
        }
        
        public string GetOneDogInfo(string DogNum, string UserName, string Validatecode) {
            BeldeDor.Win.ZaoJia.WebLockService.GetOneDogInfoRequest inValue = new BeldeDor.Win.ZaoJia.WebLockService.GetOneDogInfoRequest();
            inValue.Body = new BeldeDor.Win.ZaoJia.WebLockService.GetOneDogInfoRequestBody();
            inValue.Body.DogNum = DogNum;
            inValue.Body.UserName = UserName;
            inValue.Body.Validatecode = Validatecode;
            BeldeDor.Win.ZaoJia.WebLockService.GetOneDogInfoResponse retVal = ((BeldeDor.Win.ZaoJia.WebLockService.LockServiceSoap)(this)).GetOneDogInfo(inValue);
            return retVal.Body.GetOneDogInfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BeldeDor.Win.ZaoJia.WebLockService.GetAllDogInfoResponse BeldeDor.Win.ZaoJia.WebLockService.LockServiceSoap.GetAllDogInfo(BeldeDor.Win.ZaoJia.WebLockService.GetAllDogInfoRequest request) {
            return base.Channel.GetAllDogInfo(request);
        }
        
        public string GetAllDogInfo(string DogNum, string UserName, string Validatecode) {
            BeldeDor.Win.ZaoJia.WebLockService.GetAllDogInfoRequest inValue = new BeldeDor.Win.ZaoJia.WebLockService.GetAllDogInfoRequest();
            inValue.Body = new BeldeDor.Win.ZaoJia.WebLockService.GetAllDogInfoRequestBody();
            inValue.Body.DogNum = DogNum;
            inValue.Body.UserName = UserName;
            inValue.Body.Validatecode = Validatecode;
            BeldeDor.Win.ZaoJia.WebLockService.GetAllDogInfoResponse retVal = ((BeldeDor.Win.ZaoJia.WebLockService.LockServiceSoap)(this)).GetAllDogInfo(inValue);
            return retVal.Body.GetAllDogInfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BeldeDor.Win.ZaoJia.WebLockService.GetLogoffDogInfoResponse BeldeDor.Win.ZaoJia.WebLockService.LockServiceSoap.GetLogoffDogInfo(BeldeDor.Win.ZaoJia.WebLockService.GetLogoffDogInfoRequest request) {
            return base.Channel.GetLogoffDogInfo(request);
        }
        
        public string GetLogoffDogInfo(System.DateTime FromDate, System.DateTime ToDate, string UserName, string Validatecode) {
            BeldeDor.Win.ZaoJia.WebLockService.GetLogoffDogInfoRequest inValue = new BeldeDor.Win.ZaoJia.WebLockService.GetLogoffDogInfoRequest();
            inValue.Body = new BeldeDor.Win.ZaoJia.WebLockService.GetLogoffDogInfoRequestBody();
            inValue.Body.FromDate = FromDate;
            inValue.Body.ToDate = ToDate;
            inValue.Body.UserName = UserName;
            inValue.Body.Validatecode = Validatecode;
            BeldeDor.Win.ZaoJia.WebLockService.GetLogoffDogInfoResponse retVal = ((BeldeDor.Win.ZaoJia.WebLockService.LockServiceSoap)(this)).GetLogoffDogInfo(inValue);
            return retVal.Body.GetLogoffDogInfoResult;
        }
    }
}
