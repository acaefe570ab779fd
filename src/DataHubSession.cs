/*
 * Keeps one process-wide OPC UA client session to the DataHub server in the static Current
 * instance. Start takes a configuration, from a DataContract XML file or from the caller, and runs
 * a thread that connects every 500 ms when neither connected nor connecting. Connect lets one
 * caller at a time into DoConnect, which creates the session and subscribes to its keep-alive.
 * Connection_KeepAlive calls DoDisconnect on a broken connection or repeated keep-alive errors,
 * and the loop then reconnects. Stop joins the thread before disconnecting, and each disconnect
 * clears the browse-path cache. m_lockObject guards the flags and the connection swap.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;
using PrilaRo.PPA.General.Configuration;
using PrilaRo.PPA.General.Utilities;
using Opc.Ua;
using Opc.Ua.Client;
using log4net;

namespace PrilaRo.Mes.WebServer
{
    public class DataHubSession : IDisposable
    {
        #region Constants
        /// <summary>
        /// 保活消息阈值.
        /// </summary>
        private const int MaxKeepAliveErrors = 6;

        /// <summary>
        /// 默认保活消息间隔.
        /// </summary>
        private const int DefaultKeepAliveInterval = 10000;

        /// <summary>
        /// 后台线程睡眠的毫秒数
        /// </summary>
        private const int BackgroundThreadSleepCycle = 500;
        #endregion

        #region Fields
        /// <summary>
        /// 数据标记ID的映射缓存.
        /// </summary>
        private Dictionary<string, NodeId> m_nodeIdsCache;

        /// <summary>
        /// 后台线程用于监听保活消息和尝试重连DataHub Server.
        /// </summary>
        private Thread m_backgroundThread;

        /// <summary>
        /// 配置文件保存的路径.
        /// </summary>
        private string m_configurationPath;

        /// <summary>
        /// 当前DataHub的连接.
        /// </summary>
        private Session m_connection;

        /// <summary>
        /// 标记是否关闭DataHub会话.
        /// </summary>
        private bool m_shutdown;

        /// <summary>
        /// 锁对象
        /// </summary>
        private object m_lockObject;

        /// <summary>
        /// 保活消息连续失败的次数.
        /// </summary>
        private int m_keepAliveErrorCount;

        /// <summary>
        /// 标记是否已经连接到DataHub Server.
        /// </summary>
        private bool m_isConnected;

        /// <summary>
        /// 标记是否正在连接到DataHub Server.
        /// </summary>
        private bool m_isConnecting;

        /// <summary>
        /// 连接事件
        /// </summary>
        private EventHandler m_sessionCreated;

        /// <summary>
        /// 断线事件
        /// </summary>
        private EventHandler m_sessionClosing;

        /// <summary>
        /// 当前参数
        /// </summary>
        private OpcUaConnectionConfiguration m_configuration;

        /// <summary>
        /// 判断当前对象是否是已释放状态
        /// </summary>
        private bool m_isDisposed;

        /// <summary>
        /// 判断当前对象是否处于正在释放状态
        /// </summary>
        private bool m_isDisposing;

        /// <summary>
        /// 上一次连接服务失败的时间.
        /// </summary>
        private DateTime m_lastFailedOutputTime = DateTime.MinValue;
        #endregion

        #region Constructors
        /// <summary>
        /// DataHub会话的私有构造方法
        /// </summary>
        private DataHubSession()
        {
            m_shutdown = false;

            m_lockObject = new object();

            m_nodeIdsCache = new Dictionary<string, NodeId>();

            // Combines the machine-wide common application-data folder with a fixed relative path
            // ending in DataHub.xml; LoadConfiguration reads from here.
            m_configurationPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), string.Format(@"PrilaRo\{0}\Configurations\DataHub.xml", "MES2020Zalvano"));

            // log is declared before Current in the class body, and static initializers run in
            // textual order, so log is already set when Current's constructor runs.
            log.Info(string.Format("读取配置文件Uri:{0}", m_configurationPath));
        }
        #endregion

        #region IDisposable members
        /// <summary>
        /// 释放对象.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // The m_isDisposed guard makes repeated Dispose calls stop the session only once;
                // the finally block marks the object disposed even if Dispose(true) throws.
                if (!m_isDisposed)
                {
                    m_isDisposing = true;
                    Dispose(true);
                }
            }
            finally
            {
                m_isDisposing = false;
                m_isDisposed = true;
            }
            GC.SuppressFinalize(this);
        }
        #endregion

        #region IDisposable Pattern
        /// <summary>
        /// 释放DataHub连接.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag is not consulted: explicit disposal and the finalizer both run
            // Stop, and any failure is only logged.
            try
            {
                Stop();
            }
            catch (Exception ex)
            {
                log.Info(string.Format("停止DataHub会话失败:{0}", ex.Message));
            }
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~DataHubSession()
        {
            try
            {
                Dispose(false);
            }
            catch (Exception)
            {
                // Intentionally ignored
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// 判断当前对象是否是已释放状态.
        /// </summary>
        [Browsable(false)]
        public bool IsDisposed
        {
            get { return m_isDisposed; }
        }

        /// <summary>
        /// 判断当前对象是否处于正在释放状态.
        /// </summary>
        [Browsable(false)]
        public bool IsDisposing
        {
            get { return m_isDisposing; }
        }

        /// <summary>
        /// 标记是否正连接到DataHub Server.
        /// </summary>
        public bool IsConnecting
        {
            get { return m_isConnecting; }

            protected set
            {
                if (m_isConnecting != value)
                {
                    // Monitor locks are reentrant, so Connect and DoConnect can set this while
                    // already holding m_lockObject without deadlocking.
                    lock (m_lockObject)
                    {
                        m_isConnecting = value;
                    }
                }
            }
        }

        /// <summary>
        /// 标记是否已经连接到DataHub Server.
        /// </summary>
        public bool IsConnected
        {
            get { return m_isConnected; }

            protected set
            {
                // Has no lock of its own; every assignment in this class happens inside lock
                // (m_lockObject).
                if (m_isConnected != value)
                {
                    m_isConnected = value;
                }
            }
        }

        /// <summary>
        /// 保存当前DataHub对象
        /// </summary>
        public Session Connection
        {
            get
            {
                // Read without a lock, so callers copy it once into a local and keep using that
                // reference even if a disconnect sets the property to null meanwhile.
                // TranslatePlantObjectsRelativePathToNodeId and WriteVariable both do this.
                return m_connection;
            }

            protected set
            {
                if (m_connection != value)
                {
                    m_connection = value;
                }
            }
        }
        #endregion

        #region Public Events
        /// <summary>
        /// 会话连接事件源.
        /// </summary>
        public event EventHandler SessionCreated
        {
            add { EventHandlerHelper.AddEventHandler(ref m_sessionCreated, value); }
            remove { EventHandlerHelper.RemoveEventHandler(ref m_sessionCreated, value); }
        }

        /// <summary>
        /// 会话关闭事件源.
        /// </summary>
        public event EventHandler SessionClosing
        {
            add { EventHandlerHelper.AddEventHandler(ref m_sessionClosing, value); }
            remove { EventHandlerHelper.RemoveEventHandler(ref m_sessionClosing, value); }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// 从配置文件中载入DataHub连接配置.
        /// </summary>
        public OpcUaConnectionConfiguration LoadConfiguration()
        {
            // A missing file yields null, which Start logs as an invalid configuration; read or
            // parse errors instead throw from LoadFromFile, and Start catches them.
            if (!System.IO.File.Exists(m_configurationPath))
            {
                return null;
            }

            return LoadFromFile<OpcUaConnectionConfiguration>(m_configurationPath);
        }

        /// <summary>
        /// 从指定XML文件载入类型指定的数据对象.
        /// </summary>
        /// <typeparam name="T">带有标注 DataContract特性的类型</typeparam>
        /// <param name="filePath">XML文件路径.</param>
        public static T LoadFromFile<T>(string filePath)
        {
            using (FileStream inputStream = System.IO.File.OpenRead(filePath))
            {
                return Load<T>(inputStream);
            }
        }

        /// <summary>
        /// 从输入流中载入类型指定的数据对象.
        /// </summary>
        /// <typeparam name="T">带有标注 DataContract特性的类型.</typeparam>
        /// <param name="inputStream">输入流.</param>
        public static T Load<T>(Stream inputStream)
        {
            using (XmlTextReader reader = new XmlTextReader(inputStream))
            {
                // Prohibiting DTDs and clearing the resolver keeps the reader from processing DTDs
                // or resolving external resources while parsing.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                // Passing false skips the check that the root element name matches the data
                // contract name of T.
                return (T)serializer.ReadObject(reader, false);
            }
        }

        /// <summary>
        /// 启动DataHub会话
        /// </summary>
        public void Start()
        {
            // Cleared first so a failed load leaves no earlier configuration in place; on failure
            // the method returns before any thread is started, so no connection is attempted.
            m_configuration = null;


            try
            {
                m_configuration = LoadConfiguration();

                if (m_configuration == null || !m_configuration.IsValid)
                {
                    log.Info(string.Format("从文件{0}装载的DataHub连接配置无效。", m_configurationPath));
                    return;
                }
            }
            catch (Exception ex)
            {
                log.Info(string.Format("从文件{0}装载DataHub连接配置失败:{1}", m_configurationPath, ex.ToString()));
                return;
            }

            // Reset before the thread starts, because the loop exits as soon as it sees true,
            // which is the state a previous Stop leaves behind.
            m_shutdown = false;
            // The thread keeps looping until ShutdownBackgroundThread sets m_shutdown and joins
            // it.
            m_backgroundThread = new Thread(BackgroundThreadWorker);

            try
            {
                m_backgroundThread.Start();
            }
            catch (Exception ex)
            {
                log.Info(string.Format("停止DataHub会话后台线程失败:{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 启动DataHub会话
        /// </summary>
        public void Start(OpcUaConnectionConfiguration config)
        {
            // Same sequence as Start() but with a configuration supplied by the caller instead of
            // the XML file; a null or invalid one returns without starting the thread.
            m_configuration = null;

            try
            {
                m_configuration = config;

                if (m_configuration == null || !m_configuration.IsValid)
                {
                    log.Info(string.Format("从文件{0}装载的DataHub连接配置无效。", m_configurationPath));
                    return;
                }
            }
            catch (Exception ex)
            {
                log.Info(string.Format("从文件{0}装载DataHub连接配置失败:{1}", m_configurationPath, ex.ToString()));
                return;
            }

            m_shutdown = false;
            m_backgroundThread = new Thread(BackgroundThreadWorker);

            try
            {
                m_backgroundThread.Start();
            }
            catch (Exception ex)
            {
                log.Info(string.Format("停止DataHub会话后台线程失败:{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 停止DataHub会话
        /// </summary>
        public void Stop()
        {
            // Order matters: reversing these two calls would let the still-running loop reconnect
            // right after the disconnect.
            ShutdownBackgroundThread();
            DoDisconnect();
        }

        /// <summary>
        /// 面向PlantObjects目录的相对路径转换为NodeId
        /// </summary>
        public NodeId TranslatePlantObjectsRelativePathToNodeId(string browsePath)
        {
            // Cache hits skip the server round trip. On a miss the translation runs outside the
            // lock, so two threads may resolve the same path, and the later store simply
            // overwrites the earlier entry.
            lock (m_nodeIdsCache)
            {
              if (m_nodeIdsCache.ContainsKey(browsePath))
              {
                return m_nodeIdsCache[browsePath];
              }
            }

            Session connection = Connection;

            if (connection == null)
            {
                // Throws instead of returning a status; WriteVariable catches this and returns it
                // as a ServiceResult.
                throw new ServiceResultException(StatusCodes.BadNotConnected, "到DataHub的连接已关闭。");
            }

            // Paths are resolved relative to PlantObjectsFolder, the node with numeric identifier
            // 2 in namespace index 2.
            UaResult<NodeId> results = connection.TranslateBrowsePath(PlantObjectsFolder, browsePath);

            if (!results.IsGood)
            {
                throw new ServiceResultException(results.Error);
            }

            // Cached entries live only until the next DoDisconnect, which clears the whole
            // dictionary.
            lock (m_nodeIdsCache)
            {
              m_nodeIdsCache[browsePath] = results.Result;
            }

            return results.Result;
        }

        /// <summary>
        /// 根据相对于PlantObject文件夹的路径查找变量并写入其值
        /// </summary>
        public ServiceResult WriteVariable(string variablePath, object variableValue)
        {
            // Never throws: a missing session gives BadNotConnected, and exceptions from
            // translation or the write are turned into a ServiceResult by
            // ServiceResultUtils.Create.
            try
            {
                Session connection = Connection;

                if (connection == null)
                {
                    return new ServiceResult(StatusCodes.BadNotConnected);
                }

                NodeId nodeId = TranslatePlantObjectsRelativePathToNodeId(variablePath);

                WriteValue valueToWrite = new WriteValue();

                valueToWrite.AttributeId = Attributes.Value;
                valueToWrite.IndexRange = null;
                valueToWrite.NodeId = nodeId;
                // The value is stamped with status Good and the current UTC time as its source
                // timestamp.
                valueToWrite.Value = new DataValue(new Variant(variableValue), StatusCodes.Good, DateTime.UtcNow);

                return connection.WriteAttribute(valueToWrite);
            }
            catch (Exception ex)
            {
                return ServiceResultUtils.Create(ex);
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// 连接到DataHub Server
        /// </summary>
        protected ServiceResult Connect()
        {
            // The check-and-set of IsConnecting under the lock lets only one caller through to
            // DoConnect; a concurrent caller gets Good at once even though no session exists yet.
            lock (m_lockObject)
            {
                if (IsConnected)
                {
                    return ServiceResult.Good;
                }

                if (IsConnecting)
                {
                    return ServiceResult.Good;
                }

                IsConnecting = true;
            }

            // Runs outside the lock so the network call that creates the session does not hold
            // m_lockObject.
            return DoConnect();
        }

        /// <summary>
        /// 断开和DataHub Server的连接
        /// </summary>
        protected ServiceResult Disconnect()
        {
            lock (m_lockObject)
            {
                // Returns Good without clearing the cache or raising events when there is nothing
                // to disconnect.
                if (!IsConnected && !IsConnecting)
                {
                    return ServiceResult.Good;
                }
            }

            return DoDisconnect();
        }

        /// <summary>
        /// 尝试连接到DataHub Server如果还没有连接到DataHub Server
        /// </summary>
        protected void TryConnectIfNotConnected()
        {
            // An unlocked pre-check; Connect repeats both tests under the lock before anything is
            // started.
            if (!IsConnected && !IsConnecting)
            {
                Connect();
            }
        }

        /// <summary>
        /// 连接到DataHub Server后，触发会话连接事件
        /// </summary>
        protected void OnSessionCreated(Session session)
        {
            // Copied into a local so a handler removed on another thread cannot make the field
            // null between the check and the call.
            EventHandler callback = m_sessionCreated;

            if (callback != null)
            {
                callback(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 断开DataHub时，触发会话断开事件
        /// </summary>
        protected void OnSessionClosing()
        {
            EventHandler callback = m_sessionClosing;

            if (callback != null)
            {
                callback(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 连接到DataHub Server
        /// </summary>
        protected ServiceResult DoConnect()
        {
            if (m_configuration == null || !m_configuration.IsValid)
            {
                // IsConnecting must be cleared here, otherwise the background loop would never try
                // again; with the same configuration, each retry ends here again.
                IsConnecting = false;
                return new ServiceResult(StatusCodes.BadConfigurationError);
            }

            Session session = null;

            try
            {
                // Closes any leftover session first, which also clears the NodeId cache and raises
                // SessionClosing for it.
                DoDisconnect();

                // A new GUID after SessionNamePrefix gives every session a distinct name; the
                // configured SessionTimeout is cast to uint for the call.
                session = ClientUtils.CreateSession(null, m_configuration.ServerUri, m_configuration.SecurityMode,
                    m_configuration.SecurityPolicyUri, m_configuration.UseBinaryEncoding,
                    SessionNamePrefix + Guid.NewGuid().ToString(), (uint)m_configuration.SessionTimeout,
                    m_configuration.GetUserIdentity(), null, false);
            }
            catch (Exception ex)
            {
                lock (m_lockObject)
                {
                    // Both flags are cleared so the background loop retries on its next cycle, 500
                    // ms later.
                    IsConnecting = false;
                    IsConnected = false;
                }

                // Avoid logging the connection exception a thousand times.
                System.DateTime currentTime = DateTime.Now;
                // Logs the first failure and then at most once every 30 seconds. With failures
                // every 500 ms from t=0, entries appear at t=0, t=30 and so on, not every cycle.
                if (!(m_lastFailedOutputTime != DateTime.MinValue && (currentTime - m_lastFailedOutputTime).TotalSeconds < 30))
                {
                    m_lastFailedOutputTime = currentTime;
                    log.Info(string.Format("尝试连接到DataHub服务器{0}失败:{1}", m_configuration.ServerUri, ex.Message));
                }

                return new ServiceResult(ex);
            }

            lock (m_lockObject)
            {
                // Session, flags and error count change together under the lock, so lock holders
                // see them switch as one step.
                m_keepAliveErrorCount = 0;

                // A configured interval is used only above 1000 ms: 15000 stays 15000, while 500
                // or 0 falls back to 10000.
                session.KeepAliveInterval = (m_configuration.KeepAliveInterval > 1000) ? m_configuration.KeepAliveInterval : DefaultKeepAliveInterval;
                // DoDisconnect removes this handler before closing the session.
                session.KeepAlive += Connection_KeepAlive;

                Connection = session;
                IsConnected = true;
                IsConnecting = false;
            }

            try
            {
                // Raised outside the lock; a throwing handler is logged and does not undo the
                // connection.
                OnSessionCreated(session);
            }
            catch (Exception ex)
            {
                log.Info(string.Format("OnSessionCreated回调失败:{0}", ex.ToString()));
            }

            log.Info(string.Format("成功连接到DataHub服务器{0}。", m_configuration.ServerUri));
            return ServiceResult.Good;
        }

        /// <summary>
        /// 检查保活消息.
        /// </summary>
        private void Connection_KeepAlive(Session session, KeepAliveEventArgs e)
        {
            try
            {
                // Events from any session other than the current one, such as one already
                // replaced, are ignored.
                if (!Object.Equals(session, m_connection))
                {
                    return;
                }

                if (ServiceResult.IsBad(e.Status))
                {
                    // Statuses that ClientUtils reports as a broken connection disconnect at once;
                    // other bad statuses only count toward the threshold.
                    if (ClientUtils.IsConnectionBroken(e.Status.StatusCode))
                    {
                        log.Info(string.Format("到DataHub服务器的连接因为KeepAlive错误而断开:{0}", e.Status));
                        // Disconnecting leaves IsConnected false, so the background loop
                        // reconnects on a later cycle.
                        DoDisconnect();
                        return;
                    }
                    // The threshold is the configured value when positive, else 6. With 3
                    // configured, the third consecutive bad keep-alive disconnects, and any good
                    // one in between resets the count to 0.
                    int keepAliveErrorThreshold = (m_configuration.KeepAliveErrorThreshold > 0) ? m_configuration.KeepAliveErrorThreshold : MaxKeepAliveErrors;

                    m_keepAliveErrorCount++;

                    if (m_keepAliveErrorCount >= keepAliveErrorThreshold)
                    {
                        log.Info(string.Format("到DataHub服务器的连接因为KeepAlive错误而断开:{0}", e.Status));
                        DoDisconnect();
                        return;
                    }
                }
                else
                {
                    m_keepAliveErrorCount = 0;
                }
            }
            catch (Exception ex)
            {
                log.Info(string.Format("处理KeepAlive消息时失败:{0}", ex.ToString()));
            }
        }

        /// <summary>
        /// 断开到DataHub Server的连接
        /// </summary>
        protected ServiceResult DoDisconnect()
        {
            // The cache has its own lock, taken before and apart from m_lockObject.
            lock (m_nodeIdsCache)
            {
                m_nodeIdsCache.Clear();
            }

            ServiceResult result = ServiceResult.Good;

            lock (m_lockObject)
            {
                Session session = Connection;

                if (session != null)
                {
                    // Unsubscribed first so keep-alive events from the session being closed are no
                    // longer handled.
                    session.KeepAlive -= Connection_KeepAlive;

                    try
                    {
                        // Handlers run while the session is still open and while this thread holds
                        // m_lockObject.
                        OnSessionClosing();
                    }
                    catch (Exception e)
                    {
                        // Recorded but not rethrown, so the session is still closed below.
                        result = ServiceResultUtils.Create(e);
                        log.Info(string.Format("OnSessionClosing回调失败:{0}", e.ToString()));
                    }

                    try
                    {
                        ((ClientBase)session).Close();
                    }
                    catch (Exception e)
                    {
                        // A Close error overwrites any callback error in result, and teardown
                        // continues either way.
                        result = ServiceResultUtils.Create(e);
                    }

                    Connection = null;

                    log.Info(string.Format("断开到DataHub服务器'{0}'的连接。", m_configuration.ServerUri));
                }

                // Cleared even when there was no session; IsConnecting is left as it was.
                IsConnected = false;
                return result;
            }
        }

        /// <summary>
        /// 重启会话
        /// </summary>
        private void Restart()
        {
            // Start() reloads the configuration from the XML file, so a configuration passed to
            // Start(config) is not reused.
            Stop();
            Start();
        }

        /// <summary>
        /// 停止后台线程
        /// </summary>
        private void ShutdownBackgroundThread()
        {
            // Set before the join so the loop ends after finishing its current connect attempt and
            // a sleep of at most 500 ms.
            m_shutdown = true;

            if (m_backgroundThread != null)
            {
                try
                {
                    // 等待后台线程中正在进行的连接结束，以免停止后它再保存一个打开的会话
                    m_backgroundThread.Join();
                }
                catch
                {
                    // Ignored
                }

                // Cleared so a later Stop or Dispose skips the join.
                m_backgroundThread = null;
            }
        }

        /// <summary>
        /// 后台线程循环
        /// </summary>
        private void BackgroundThreadWorker()
        {
            // m_shutdown is read once per cycle; exceptions from a connect attempt are logged and
            // the loop continues.
            while (!m_shutdown)
            {
                try
                {
                    TryConnectIfNotConnected();
                }
                catch (Exception ex)
                {
                    log.Info(string.Format("尝试连接到DataHub服务器时发生错误:{0}", ex.Message));
                }

                Thread.Sleep(BackgroundThreadSleepCycle);
            }
        }
        #endregion

        #region Public Fields
        /// <summary>
        /// 日志对象
        /// </summary>
        public static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 当前DataHub会话实例
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public static DataHubSession Current = new DataHubSession();
        #endregion

        #region Private Fields
        /// <summary>
        /// PlantObjects NodeId
        /// </summary>
        private static NodeId PlantObjectsFolder = new NodeId(2u, 2);

        /// <summary>
        /// 会话名
        /// </summary>
        private static string SessionNamePrefix = "QUAVAVO_";
        #endregion
    }
}
