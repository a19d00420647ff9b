#pragma warning disable 1591

namespace GalsaZa.WebDAV.Server.Wizard.WebRef {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WebRef.IReg")]
    public interface IReg {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReg/GetEvaluationLicense", ReplyAction="http://tempuri.org/IReg/GetEvaluationLicenseResponse")]
        void GetEvaluationLicense(string eMail, string firstName, string lastName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReg/GetEvaluationLicense", ReplyAction="http://tempuri.org/IReg/GetEvaluationLicenseResponse")]
        System.Threading.Tasks.Task GetEvaluationLicenseAsync(string eMail, string firstName, string lastName);
    }
}

#pragma warning restore 1591
