/*
 * Two plain data holders carry a reply back to the message bus as XML. The first holds a request's
 * status, message, business data, request id, error code, next units and activity name; the second
 * holds only a status and message for a file callback. Each public property reads or writes one
 * private string, with no checks or conversion. Both classes declare the same "Result" root
 * element, so a serializer must be given the concrete type to know which class an incoming
 * document becomes.
 */
using System.Xml.Serialization;

namespace PrilaRo.Mes.WebServer.Services
{
    /// <summary>
    /// 类
    /// 说明：回写结果
    /// </summary>
    [XmlRootAttribute("Result", IsNullable = false)]
    public class TibcoResult
    {
        #region 变量
        /// <summary>
        /// All seven fields start as null. The constructor and the OnDeserializing hook both call
        /// the parameterless Initialize, whose body is empty, so neither path sets any default.
        /// XmlSerializer leaves a null property out of its output instead of writing an empty
        /// element.
        /// </summary>
        private string m_status;
        private string m_message;
        private string m_bizData;
        private string m_reqId;
        private string m_errorCode;
        private string m_overToUnits;
        private string m_activityName;
        #endregion

        #region 构造函数

        /// <summary>
        /// 默认构造函数.
        /// 说明：回写结果
        /// </summary>
        public TibcoResult()
        {
            //执行初始化
            Initialize();
        }

        /// <summary>
        /// 方法.
        /// 说明：反序列化的时候执行初始化
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing()]
        void Initialize(System.Runtime.Serialization.StreamingContext context)
        {
            //执行初始化
            Initialize();
        }

        /// <summary>
        /// 方法.
        /// 说明：初始化
        /// </summary>        
        private void Initialize()
        {
        }

        #endregion

        #region 属性
        /// <summary>
        /// 属性：Status
        /// 类型：System.String
        /// </summary> 
        [System.Runtime.Serialization.DataMember(IsRequired = true, Order = 0)]
        public string Status
        {
            // XmlSerializer ignores the IsRequired and Order values on these DataMember attributes
            // and writes elements by its own member order. Only data-contract serialization reads
            // them.
            get { return m_status; }
            set { m_status = value; }
        }
        /// <summary>
        /// 属性：Message
        /// 类型：System.String
        /// </summary> 
        [System.Runtime.Serialization.DataMember(IsRequired = false, Order = 1)]
        public string Message
        {
            get { return m_message; }
            set { m_message = value; }
        }

        /// <summary>
        /// 属性：BizData
        /// 类型：System.String
        /// </summary> 
        [System.Runtime.Serialization.DataMember(IsRequired = false, Order = 2)]
        public string BizData
        {
            get { return m_bizData; }
            set { m_bizData = value; }
        }

        /// <summary>
        /// 属性：ReqId
        /// 类型：System.String
        /// </summary> 
        [System.Runtime.Serialization.DataMember(IsRequired = true, Order = 3)]
        public string ReqId
        {
            // The getter and setter pass the value through unchanged. An unset request id
            // therefore stays null, even though its attribute marks it required.
            get { return m_reqId; }
            set { m_reqId = value; }
        }
        /// <summary>
        /// 属性：ErrorCode
        /// 类型：System.String
        /// </summary> 
        [System.Runtime.Serialization.DataMember(IsRequired = false, Order = 4)]
        public string ErrorCode
        {
            get { return m_errorCode; }
            set { m_errorCode = value; }
        }
        /// <summary>
        /// 属性：OverToUnits
        /// 类型：System.String
        /// </summary> 
        [System.Runtime.Serialization.DataMember(IsRequired = false, Order = 5)]
        public string OverToUnits
        {
            get { return m_overToUnits; }
            set { m_overToUnits = value; }
        }
        /// <summary>
        /// 属性：ActivityName
        /// 类型：System.String
        /// </summary> 
        [System.Runtime.Serialization.DataMember(IsRequired = false, Order = 6)]
        public string ActivityName
        {
            get { return m_activityName; }
            set { m_activityName = value; }
        }
        #endregion
    }



    /// <summary>
    /// 类
    /// 说明：TIBCO的CALLBACK的类
    /// </summary>
    [XmlRootAttribute("Result", IsNullable = false)]
    public class TibcoFileCallBackResult
    {
        #region 变量
        /// <summary>
        /// This class has only these two fields. Their element names match the first class's Status
        /// and Message, so a document with just those two elements can be read into either type.
        /// </summary>
        private string m_status;
        private string m_message;
        #endregion

        #region 构造函数

        /// <summary>
        /// 默认构造函数.
        /// 说明：回写结果
        /// </summary>
        public TibcoFileCallBackResult()
        {
            //执行初始化
            Initialize();
        }

        /// <summary>
        /// 方法.
        /// 说明：反序列化的时候执行初始化
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing()]
        void Initialize(System.Runtime.Serialization.StreamingContext context)
        {
            //执行初始化
            Initialize();
        }

        /// <summary>
        /// 方法.
        /// 说明：初始化
        /// </summary>        
        private void Initialize()
        {
        }

        #endregion

        #region 属性
        /// <summary>
        /// 属性：Status
        /// 类型：System.String
        /// </summary> 
        [System.Runtime.Serialization.DataMember(IsRequired = true, Order = 0)]
        public string Status
        {
            // The value passes through here the same way as above. Whatever string is set, null
            // included, comes back unchanged.
            get { return m_status; }
            set { m_status = value; }
        }
        /// <summary>
        /// 属性：Message
        /// 类型：System.String
        /// </summary> 
        [System.Runtime.Serialization.DataMember(IsRequired = false, Order = 1)]
        public string Message
        {
            get { return m_message; }
            set { m_message = value; }
        }

        #endregion
    }
}
