// Stand-in for the OPC UA client (Opc.Ua.Client, not served on NuGet): a session with the DataHub
// server over one TCP connection, one text line per request and answer ("<status> <fields>").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Opc.Ua
{
    public class ClientBase : IDisposable
    {
        /// <summary>
        /// The base Close releases nothing and only reports Good in this stub, unlike the Opc.Ua
        /// ClientBase, which closes its channel; Session overrides it.
        /// </summary>
        public virtual StatusCode Close() { return StatusCodes.Good; }

        public void Dispose() { Close(); }
    }
}

namespace Opc.Ua.Client
{
    /// <summary>
    /// Only the status is carried in this stub; the Opc.Ua KeepAliveEventArgs also gives the server
    /// state and time and lets the handler cancel the keep-alive.
    /// </summary>
    public class KeepAliveEventArgs : EventArgs
    {
        public KeepAliveEventArgs(ServiceResult status) { Status = status; }

        public ServiceResult Status { get; private set; }
    }

    public delegate void KeepAliveEventHandler(Session session, KeepAliveEventArgs e);

    public class UaResult<T>
    {
        public UaResult(T result, ServiceResult error) { Result = result; Error = error; }

        public T Result { get; private set; }
        public ServiceResult Error { get; private set; }
        public bool IsGood { get { return !ServiceResult.IsBad(Error); } }
    }

    public static class ClientUtils
    {
        /// <summary>连接到服务器并创建会话</summary>
        public static Session CreateSession(ApplicationConfiguration configuration, string serverUrl, MessageSecurityMode securityMode,
            string securityPolicyUri, bool useBinaryEncoding, string sessionName, uint sessionTimeout, IUserIdentity identity,
            IList<string> preferredLocales, bool checkDomain)
        {
            var uri = new Uri(serverUrl);
            if (uri.Scheme != "opc.tcp")
                throw new ServiceResultException(StatusCodes.BadConfigurationError, "Unsupported server URL: " + serverUrl);
            return new Session(uri.Host, uri.Port > 0 ? uri.Port : 4840, sessionName, sessionTimeout, identity ?? new UserIdentity());
        }

        public static bool IsConnectionBroken(StatusCode code)
        {
            return code == StatusCodes.BadConnectionClosed || code == StatusCodes.BadNotConnected || code == StatusCodes.BadCommunicationError;
        }
    }

    public class Session : ClientBase
    {
        private readonly object m_sync = new object();
        private readonly TcpClient m_client;
        private readonly StreamReader m_reader;
        private readonly StreamWriter m_writer;
        private readonly Timer m_keepAliveTimer;
        private int m_keepAliveInterval = 5000;
        private bool m_closed;

        internal Session(string host, int port, string sessionName, uint sessionTimeout, IUserIdentity identity)
        {
            try
            {
                m_client = new TcpClient(host, port) { ReceiveTimeout = 10000, SendTimeout = 10000 };
            }
            catch (SocketException e)
            {
                throw new ServiceResultException(StatusCodes.BadNotConnected, e.Message);
            }
            var stream = m_client.GetStream();
            m_reader = new StreamReader(stream, Encoding.UTF8);
            m_writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            var user = identity as UserIdentity;
            var answer = Call("CreateSession", sessionName, sessionTimeout.ToString(), identity.TokenType.ToString(),
                identity.DisplayName, user != null ? user.Password ?? "" : "");
            if (ServiceResult.IsBad(answer.Error))
            {
                m_client.Close();
                throw new ServiceResultException(answer.Error);
            }
            m_keepAliveTimer = new Timer(OnKeepAliveTimer, null, m_keepAliveInterval, m_keepAliveInterval);
        }

        /// <summary>保活消息的间隔（毫秒）</summary>
        public int KeepAliveInterval
        {
            get { return m_keepAliveInterval; }
            set
            {
                m_keepAliveInterval = value;
                m_keepAliveTimer.Change(value, value);
            }
        }

        public event KeepAliveEventHandler KeepAlive;

        /// <summary>把相对路径翻译为节点ID</summary>
        public UaResult<NodeId> TranslateBrowsePath(NodeId startingNode, string browsePath)
        {
            var answer = Call("TranslateBrowsePath", startingNode.ToString(), browsePath);
            return new UaResult<NodeId>(answer.IsGood ? new NodeId(answer.Result[0]) : null, answer.Error);
        }

        /// <summary>写入节点的属性</summary>
        public ServiceResult WriteAttribute(WriteValue value)
        {
            // The value goes over as text from Convert.ToString, so its data type is lost, whereas
            // an OPC UA write carries the value's type with it.
            return Call("Write", value.NodeId.ToString(), value.AttributeId.ToString(), Convert.ToString(value.Value.WrappedValue.Value)).Error;
        }

        public override StatusCode Close()
        {
            lock (m_sync)
            {
                if (m_closed)
                    return StatusCodes.Good;
                m_closed = true;
            }
            m_keepAliveTimer.Dispose();
            try
            {
                Call("CloseSession");
            }
            catch (ServiceResultException)
            {
                // 连接已断开
            }
            m_client.Close();
            return StatusCodes.Good;
        }

        private void OnKeepAliveTimer(object state)
        {
            ServiceResult status;
            try
            {
                status = Call("Read", "ServerStatus").Error;
            }
            catch (Exception e)
            {
                status = new ServiceResult(e);
            }
            var callback = KeepAlive;
            if (callback != null && !m_closed)
                callback(this, new KeepAliveEventArgs(status));
        }

        /// <summary>发送一条请求并读取应答：字段以空格分隔并做URI转义，应答的第一个字段是状态码</summary>
        private UaResult<string[]> Call(params string[] request)
        {
            lock (m_sync)
            {
                try
                {
                    m_writer.WriteLine(string.Join(" ", request.Select(Uri.EscapeDataString)));
                    string line = m_reader.ReadLine();
                    if (line == null)
                        throw new ServiceResultException(StatusCodes.BadConnectionClosed, "The server closed the connection.");
                    string[] fields = line.Split(' ').Select(Uri.UnescapeDataString).ToArray();
                    uint code = Convert.ToUInt32(fields[0], 16);
                    return new UaResult<string[]>(fields.Skip(1).ToArray(), new ServiceResult(code));
                }
                catch (IOException e)
                {
                    throw new ServiceResultException(StatusCodes.BadConnectionClosed, e.Message);
                }
                catch (ObjectDisposedException e)
                {
                    throw new ServiceResultException(StatusCodes.BadConnectionClosed, e.Message);
                }
            }
        }
    }
}
