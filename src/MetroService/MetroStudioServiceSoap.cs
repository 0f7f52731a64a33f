#pragma warning disable 1591

namespace MetroGraphicsPackage.MetroService {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="MetroService.MetroStudioServiceSoap")]
    public interface MetroStudioServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckForUpdates", ReplyAction="*")]
        MetroGraphicsPackage.MetroService.CheckForUpdatesResponse CheckForUpdates(MetroGraphicsPackage.MetroService.CheckForUpdatesRequest request);
    }
}

#pragma warning restore 1591
