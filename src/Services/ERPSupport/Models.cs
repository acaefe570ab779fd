/*
 * Defines the XML shapes in which work plans and work-completion reports arrive. ERPSimplePlan
 * maps a single DATA root element whose child elements, named after its properties, hold plain
 * strings. ERPSimpleReport maps a MESSAGE root holding any number of ITEM elements, each read into
 * an ERPSimpleReportItem. Every value is kept as text exactly as received, with no parsing or
 * checks on dates or quantities. Each class runs the same setup from its constructor and from an
 * OnDeserializing hook, so the report's item list is in place whichever serializer builds the
 * object.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.Serialization;
namespace PrilaRo.Mes.WebServer.Services.ERPSupport
{
    /*****************************************************
         * ERP传入准备好的作业计划的数据（仅在进行计划时使用简陋
         * 版本的，详见注释中有说明符合已开发程序的为简陋版本）
        ******************************************************/
    [XmlRoot("DATA", IsNullable = false)]
    //简陋版本
    public class ERPSimplePlan
    {
        //-----------属性定义----------
        private string m_PSPID;
        private string m_ZPOST;

        private string m_PISID;
        private string m_POST1;

        private string m_AUFPL;
        private string m_KTEXT;

        private string m_APLZL;

        //作业内容描述对应PRODUCT表的NAME，客户简单的多，没一个SN要进行不同准备，只有一个方向的半成品的不同生产工序10-20，直接
        //录入Excel直接用ERP的工序描述
        private string m_LTXA1;
        //任务描述对应PRODUCT表的REMARK，供人参考使用的描述
        private string m_ZWCBZ;
        //生产数量对应PRODUCT表的Quantity
        private string m_ZJFW;
        /// <summary>
        /// NTANF through VBKZ are stored as raw strings like every other field, so a malformed or
        /// empty value passes through this class unchanged.
        /// </summary>
        private string m_NTANF;
        private string m_NTEND;
        private string m_ARBPL;
        private string m_ZZCDDW;
        private string m_USR00;
        private string m_VBKZ;
        //构造函数
        public ERPSimplePlan()
        {
            // All fields start null because the shared Initialize sets nothing here, and
            // XmlSerializer leaves a property null when its element is absent from DATA.
            Initialize();
        }

        //反序列化前调用的前处理函数
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            // Serializers that skip constructors call this hook, so setup added to Initialize also
            // runs for them. XmlSerializer ignores the hook and uses the public parameterless
            // constructor instead.
            Initialize();
        }

        //实际进行前处理的函数
        private void Initialize()
        { 
        }
        

        //WBS的内部编号（上层入库）
        /*创建NEW_ITEM_BY任务的时候传入，用于MES内部式别产品创建相应级别
         * 的节点*/
        [DataMember(IsRequired = true, Order = 0)]
        public string PSPID
        {
            get
            {
                return m_PSPID;
            }

            set
            {
                m_PSPID = value;
            }
        }
        //WBS编号
        [DataMember(IsRequired = false, Order = 1)]
        public string ZPOST
        {
            get
            {
                return m_ZPOST;
            }

            set
            {
                m_ZPOST = value;
            }
        }
        //WBS的内部编号（下层入库）
        [DataMember(IsRequired = true, Order = 2)]
        public string PISID
        {
            get
            {
                return m_PISID;
            }

            set
            {
                m_PISID = value;
            }
        }
        //WBS"工序描述"
        [DataMember(IsRequired = false, Order = 3)]
        public string POST1
        {
            get
            {
                return m_POST1;
            }

            set
            {
                m_POST1 = value;
            }
        }

        //工单编号
        [DataMember(IsRequired = false, Order = 4)]
        public string AUFPL
        {
            get
            {
                return m_AUFPL;
            }

            set
            {
                m_AUFPL = value;
            }
        }
        //工单描述
        [DataMember(IsRequired = false, Order = 5)]
        public string KTEXT
        {
            get
            {
                return m_KTEXT;
            }

            set
            {
                m_KTEXT = value;
            }
        }
        //工单工序号
        [DataMember(IsRequired = false, Order = 6)]
        public string APLZL
        {
            get
            {
                return m_APLZL;
            }

            set
            {
                m_APLZL = value;
            }
        }
        //务任务描述
        [DataMember(IsRequired = false, Order = 10)]
        public string LTXA1
        {
            get
            {
                return m_LTXA1;
            }

            set
            {
                m_LTXA1 = value;
            }
        }
        /// <summary>
        /// Order values jump from 6 to 10. DataMember ordering only compares these numbers, so the
        /// gap leaves 7 to 9 unused without error. XmlSerializer ignores DataMember and writes
        /// elements in declaration order.
        /// </summary>
        [DataMember(IsRequired = false, Order = 11)]
        public string ZWCBZ
        {
            get
            {
                return m_ZWCBZ;
            }

            set
            {
                m_ZWCBZ = value;
            }
        }
        /// <summary>
        /// The quantity stays text: an element &lt;ZJFW&gt;10&lt;/ZJFW&gt; yields the string "10",
        /// and any arithmetic needs a conversion that can fail on non-numeric input.
        /// </summary>
        [DataMember(IsRequired = false, Order = 12)]
        public string ZJFW
        {
            get
            {
                return m_ZJFW;
            }

            set
            {
                m_ZJFW = value;
            }
        }
        [DataMember(IsRequired = false, Order = 13)]
        public string NTANF
        {
            get
            {
                return m_NTANF;
            }

            set
            {
                m_NTANF = value;
            }
        }
        [DataMember(IsRequired = false, Order = 14)]
        public string NTEND
        {
            get
            {
                return m_NTEND;
            }

            set
            {
                m_NTEND = value;
            }
        }
        [DataMember(IsRequired = false, Order = 15)]
        public string ARBPL
        {
            get
            {
                return m_ARBPL;
            }

            set
            {
                m_ARBPL = value;
            }
        }
        [DataMember(IsRequired = false, Order = 16)]
        public string ZZCDDW
        {
            get
            {
                return m_ZZCDDW;
            }

            set
            {
                m_ZZCDDW = value;
            }
        }
        [DataMember(IsRequired = false, Order = 17)]
        public string USR00
        {
            get
            {
                return m_USR00;
            }

            set
            {
                m_USR00 = value;
            }
        }
        /// <summary>
        /// VBKZ is the last child element of DATA; like the others it becomes null, not an empty
        /// string, when the element is missing.
        /// </summary>
        [DataMember(IsRequired = false, Order = 18)]
        public string VBKZ
        {
            get
            {
                return m_VBKZ;
            }

            set
            {
                m_VBKZ = value;
            }
        }
    }

    /// <summary>
    /// 简陋版本的ERP传入列表报工的数据（仅在进行计划时使用简陋
    /// 版本的，详见注释中有说明符合已开发程序的为简陋版本）
    /// </summary>
    //简陋版本
    [XmlRoot("MESSAGE", IsNullable = false)]
    public class ERPSimpleReport
    {
        //-----------属性定义----------
        private List<ERPSimpleReportItem> m_reportItems;

        //构造函数
        public ERPSimpleReport()
        {
            // Allocating the list here means a freshly built report never has a null ReportItems.
            Initialize();
        }

        //反序列化前调用的前处理函数
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            // A serializer that bypasses the constructor would otherwise leave m_reportItems null,
            // so the list is recreated before items are read.
            Initialize();
        }

        //实际进行前处理的函数
        private void Initialize()
        {
            // With XmlSerializer, items are added to this existing list, so a MESSAGE with no ITEM
            // elements yields an empty list rather than null.
            m_reportItems = new List<ERPSimpleReportItem>();
        }


        /// <summary>
        /// XmlElement on a list writes each entry as a bare ITEM element directly under MESSAGE,
        /// with no wrapper element. For example,
        /// &lt;MESSAGE&gt;&lt;ITEM&gt;…&lt;/ITEM&gt;&lt;ITEM&gt;…&lt;/ITEM&gt;&lt;/MESSAGE&gt;
        /// gives two entries, in document order.
        /// </summary>
        [DataMember(IsRequired = true, Order = 0)]
        [XmlElement(ElementName = "ITEM")]
        //报工单明细
        public List<ERPSimpleReportItem> ReportItems
        {
            get
            {
                return m_reportItems;
            }

            // The setter stores whatever it receives, including null, replacing the list that
            // Initialize created.
            set
            {
                m_reportItems = value;
            }
        }
    }

    /// <summary>
    /// 简陋版本的ERP传入列表报工的数据（仅在进行计划时使用简陋
    /// 版本的，详见注释中有说明符合已开发程序的为简陋版本）
    /// </summary>
    //简陋版本
    public class ERPSimpleReportItem
    {
        //-----------属性定义----------
        private string m_AUFPL;
        /// <summary>
        /// Like the plan, the report item keeps every field as a string. Under a report its element
        /// name is ITEM, and its child elements are named after the properties.
        /// </summary>
        private string m_APLZL;
        private string m_ISDD;
        private string m_IEDD;
        private string m_ZGDH;
        private string m_ZSL;

        //构造函数
        public ERPSimpleReportItem()
        {
            // Initialize is empty here, so all six fields start null until the matching child
            // elements of ITEM are read.
            Initialize();
        }

        //反序列化前调用的前处理函数
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            // Kept for symmetry with the other classes, so setup added to Initialize also runs for
            // serializers that skip the constructor.
            Initialize();
        }

        //实际进行前处理的函数
        private void Initialize()
        {
        }
        /// <summary>
        ///工单编号
        /// </summary>
        [DataMember(IsRequired = false, Order = 1)]
        public string AUFPL
        {
            get
            {
                return m_AUFPL;
            }

            set
            {
                m_AUFPL = value;
            }
        }
        /// <summary>
        /// 工单工序号
        /// </summary>
        [DataMember(IsRequired = false, Order = 2)]
        public string APLZL
        {
            get
            {
                return m_APLZL;
            }

            set
            {
                m_APLZL = value;
            }
        }
        /// <summary>
        /// 实际开始日期
        /// </summary>
        [DataMember(IsRequired = false, Order = 3)]
        public string ISDD
        {
            // Dates arrive as unparsed strings; ISDD and IEDD are not compared, so an end date
            // earlier than the start date is accepted as is.
            get
            {
                return m_ISDD;
            }

            set
            {
                m_ISDD = value;
            }
        }
        /// <summary>
        /// 实际结束日期
        /// </summary>
        [DataMember(IsRequired = false, Order = 4)]
        public string IEDD
        {
            get
            {
                return m_IEDD;
            }

            set
            {
                m_IEDD = value;
            }
        }
        /// <summary>
        /// 过点代号
        /// </summary>
        [DataMember(IsRequired = false, Order = 5)]
        public string ZGDH
        {
            get
            {
                // The checkpoint code is stored verbatim, and no check ties it to AUFPL or APLZL
                // in this class.
                return m_ZGDH;
            }

            set
            {
                m_ZGDH = value;
            }
        }
        /// <summary>
        /// 报工数量
        /// </summary>
        [DataMember(IsRequired = false, Order = 6)]
        public string ZSL
        {
            get
            {
                // The reported quantity stays text: <ZSL>5</ZSL> gives "5", and a missing element
                // gives null, which a caller must handle before converting.
                return m_ZSL;
            }

            set
            {
                m_ZSL = value;
            }
        }
    }
}
