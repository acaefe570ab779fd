// Stand-in for the OPC UA stack (Opc.Ua, not served on NuGet): the types the DataHub session uses.
using System;

namespace Opc.Ua
{
    public enum MessageSecurityMode { Invalid = 0, None = 1, Sign = 2, SignAndEncrypt = 3 }

    public enum UserTokenType { Anonymous = 0, UserName = 1, Certificate = 2, IssuedToken = 3 }

    public static class SecurityPolicies
    {
        public const string BaseUri = "http://opcfoundation.org/UA/SecurityPolicy#";
    }

    public static class Attributes
    {
        public const uint Value = 13;
    }

    public static class StatusCodes
    {
        public const uint Good = 0;
        public const uint BadCommunicationError = 0x80050000;
        public const uint BadConfigurationError = 0x80890000;
        public const uint BadNotConnected = 0x808A0000;
        public const uint BadConnectionClosed = 0x80AE0000;
    }

    public struct StatusCode
    {
        public StatusCode(uint code) { Code = code; }

        public uint Code { get; private set; }

        public static implicit operator StatusCode(uint code) { return new StatusCode(code); }

        public static implicit operator uint(StatusCode code) { return code.Code; }

        public override string ToString() { return "0x" + Code.ToString("X8"); }
    }

    public class ServiceResult
    {
        public static readonly ServiceResult Good = new ServiceResult(StatusCodes.Good);

        public ServiceResult(StatusCode code, string text = null)
        {
            StatusCode = code;
            Text = text;
        }

        public ServiceResult(Exception e)
            : this(e is ServiceResultException ? ((ServiceResultException)e).StatusCode : StatusCodes.BadCommunicationError, e.Message)
        {
        }

        public StatusCode StatusCode { get; private set; }

        public string Text { get; private set; }

        public static bool IsBad(ServiceResult result)
        {
            return result != null && (result.StatusCode.Code & 0x80000000) != 0;
        }

        public override string ToString() { return Text == null ? StatusCode.ToString() : StatusCode + " " + Text; }
    }

    public class ServiceResultException : Exception
    {
        public ServiceResultException(uint statusCode, string message)
            : base(message)
        {
            StatusCode = statusCode;
        }

        public ServiceResultException(ServiceResult result)
            : this(result.StatusCode, result.ToString())
        {
        }

        public uint StatusCode { get; private set; }
    }

    public static class ServiceResultUtils
    {
        public static ServiceResult Create(Exception e) { return new ServiceResult(e); }
    }

    public class NodeId
    {
        /// <summary>
        /// Namespace 0 is written out as ns=0 here, whereas the Opc.Ua NodeId text leaves the ns
        /// part out for namespace 0.
        /// </summary>
        public NodeId(uint value, ushort namespaceIndex) : this(string.Format("ns={0};i={1}", namespaceIndex, value)) { }

        internal NodeId(string text) { Text = text; }

        internal string Text { get; private set; }

        public override string ToString() { return Text; }
    }

    public struct Variant
    {
        public Variant(object value) : this() { Value = value; }

        public object Value { get; private set; }
    }

    public class DataValue
    {
        /// <summary>
        /// The source timestamp is dropped in this stub; the Opc.Ua DataValue keeps it as
        /// SourceTimestamp.
        /// </summary>
        public DataValue(Variant value, StatusCode statusCode, DateTime sourceTimestamp)
        {
            WrappedValue = value;
            StatusCode = statusCode;
        }

        public Variant WrappedValue { get; private set; }
        public StatusCode StatusCode { get; private set; }
    }

    public class WriteValue
    {
        public NodeId NodeId { get; set; }
        public uint AttributeId { get; set; }
        public string IndexRange { get; set; }
        public DataValue Value { get; set; }
    }

    public interface IUserIdentity
    {
        UserTokenType TokenType { get; }
        string DisplayName { get; }
    }

    public class UserIdentity : IUserIdentity
    {
        public UserIdentity() { TokenType = UserTokenType.Anonymous; DisplayName = "Anonymous"; }

        public UserIdentity(string username, string password)
        {
            TokenType = UserTokenType.UserName;
            DisplayName = username;
            Password = password;
        }

        public UserTokenType TokenType { get; private set; }
        public string DisplayName { get; private set; }
        internal string Password { get; private set; }
    }

    /// <summary>
    /// This stub has no members; the Opc.Ua class holds the application's security, transport and
    /// client settings.
    /// </summary>
    public class ApplicationConfiguration
    {
    }
}
