/*
 * 自动化药盒产线 mesService 的客户端（服务引用）：sendEquipData 取得产线全部设备及其状态，
 * 回答为 EquipData 数组的 JSON 文本。地址取自应用程序设置
 * PrilaRo_Mes_WebServer_PillBoxAutoLineReference_mesService（Web.config applicationSettings）。
 */
#pragma warning disable 1591

namespace PrilaRo.Mes.Business.Service.PillBoxAutoLineReference {
    
    
    /// <summary>
    /// The contract has a single operation. Action="" sends an empty SOAP action, and
    /// ReplyAction="*" accepts any reply action.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://service.autoline/", ConfigurationName="PillBoxAutoLineReference.mesService")]
    public interface mesService {
        
        [global::System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [return: global::System.ServiceModel.MessageParameterAttribute(Name="return")]
        string sendEquipData(string arg0);
    }
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class mesServiceClient : global::System.ServiceModel.ClientBase<mesService>, mesService {
        
        /// <summary>
        /// The binding and endpoint are built in code, not read from a client configuration
        /// section. MaxReceivedMessageSize is raised to int.MaxValue so large equipment lists are
        /// not rejected. The address comes from the application setting.
        /// </summary>
        public mesServiceClient() : 
                base(new global::System.ServiceModel.BasicHttpBinding() { MaxReceivedMessageSize = int.MaxValue }, new global::System.ServiceModel.EndpointAddress(global::PrilaRo.Mes.WebServer.Properties.Settings.Default.PrilaRo_Mes_WebServer_PillBoxAutoLineReference_mesService)) {
        }
        
        public string sendEquipData(string arg0) {
            // Forwards to the channel as a synchronous request.
            return base.Channel.sendEquipData(arg0);
        }
    }
}
#pragma warning restore 1591
