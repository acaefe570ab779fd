/*
 * Data-contract settings for connecting to an OPC UA server, plus derived values: the security
 * policy URI, a validity check and the user identity for the session.
 */
using System.Runtime.Serialization;
using Opc.Ua;

namespace PrilaRo.PPA.General.Configuration
{
    /// <summary>
    /// OPC UA服务器的连接配置
    /// </summary>
    [DataContract]
    public class OpcUaConnectionConfiguration
    {
        [DataMember]
        public string ServerUri { get; set; }

        [DataMember]
        public MessageSecurityMode SecurityMode { get; set; }

        /// <summary>
        /// 安全策略名称，例如None、Basic256Sha256
        /// </summary>
        [DataMember]
        public string SecurityPolicyName { get; set; }

        [DataMember]
        public bool UseBinaryEncoding { get; set; }

        [DataMember]
        public UserTokenType AuthenticationType { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public int PublishingInterval { get; set; }

        [DataMember]
        public int SessionTimeout { get; set; }

        [DataMember]
        public int KeepAliveErrorThreshold { get; set; }

        [DataMember]
        public int KeepAliveInterval { get; set; }

        /// <summary>
        /// 安全策略的URI
        /// </summary>
        public string SecurityPolicyUri
        {
            // Name appended to SecurityPolicies.BaseUri, with an empty name taken as None;
            // Basic256Sha256 gives BaseUri followed by Basic256Sha256.
            get { return SecurityPolicies.BaseUri + (string.IsNullOrEmpty(SecurityPolicyName) ? "None" : SecurityPolicyName); }
        }

        /// <summary>
        /// 配置了服务器地址才有效
        /// </summary>
        public bool IsValid
        {
            // Only ServerUri is checked; other settings may still be empty or zero.
            get { return !string.IsNullOrEmpty(ServerUri); }
        }

        /// <summary>
        /// 按认证方式取得连接服务器的用户身份
        /// </summary>
        public IUserIdentity GetUserIdentity()
        {
            // Only UserName authentication uses the stored credentials; every other type gets the
            // parameterless UserIdentity, which is anonymous.
            if (AuthenticationType == UserTokenType.UserName)
                return new UserIdentity(UserName, Password);

            return new UserIdentity();
        }
    }
}
