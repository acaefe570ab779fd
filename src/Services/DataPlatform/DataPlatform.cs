/*
 * Defines plain data-holding classes whose every scalar property is a read-write string with no
 * validation, so quantities, times and values keep whatever text is assigned. Three of them
 * (InspectOrder, MaterialStructure, ProductionReport) repeat the same lot, definition, task,
 * batch, product and unit fields without a shared base type, so a field added to one must be added
 * to the others by hand. Nesting exists only through lists: an InspectOrder holds InspectProperty
 * items and a ProductionOrder holds ProductionSegment and MaterialLot items. No class holds any
 * behaviour beyond starting those lists empty.
 */
using System.Collections.Generic;

namespace PrilaRo.Mes.WebServer.Services.DataPlatform
{
    /// <summary>
    /// Header of one inspection, with its measured items kept in InspectProperties; every string
    /// property stays null until a caller sets it.
    /// </summary>
    public class InspectOrder
    {
        public InspectOrder()
        {
            // Starting with an empty list lets callers add items at once without a null check;
            // because the setter is public, a caller can still replace it with null or with
            // another list.
            this.InspectProperties = new List<InspectProperty>();
        }

        public string INSP_ORDER_ID
        {
            get;
            set;
        }
        public string LOT_ID
        {
            get;
            set;
        }
        public string LOT_NAME
        {
            get;
            set;
        }
        public string DEF_ID
        {
            get;
            set;
        }
        public string DEF_NAME
        {
            get;
            set;
        }
        public string TASK_ID
        {
            get;
            set;
        }
        public string BATCH_ID
        {
            get;
            set;
        }
        public string PROD_CODE
        {
            get;
            set;
        }
        public string PDW_ID
        {
            get;
            set;
        }
        /// <summary>
        /// QUANTITY is a string, like START_TIME and END_TIME below, so nothing here parses it; a
        /// value such as "12.5", "abc" or an empty string is stored exactly as given.
        /// </summary>
        public string QUANTITY
        {
            get;
            set;
        }
        public string UOM_ID
        {
            get;
            set;
        }
        public string PO_ID
        {
            get;
            set;
        }
        public string POS_ID
        {
            get;
            set;
        }
        public string POS_NAME
        {
            get;
            set;
        }
        public string PS_CODE
        {
            get;
            set;
        }
        public string START_TIME
        {
            get;
            set;
        }
        public string END_TIME
        {
            get;
            set;
        }
        public string RESULT
        {
            get;
            set;
        }
        public string INSP_USER
        {
            get;
            set;
        }
        public string REMARK
        {
            get;
            set;
        }

        public List<InspectProperty> InspectProperties
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One measured item of an inspection; it holds no reference back to its InspectOrder, so the
    /// link exists only through membership in that order's list.
    /// </summary>
    public class InspectProperty
    {
        public string PAR_NO
        {
            get;
            set;
        }
        public string TEST_ID
        {
            get;
            set;
        }
        public string TEST_NAME
        {
            get;
            set;
        }
        public string PAR_ID
        {
            get;
            set;
        }
        public string PAR_NAME
        {
            get;
            set;
        }
        public string INSP_METHOD
        {
            get;
            set;
        }
        public string INSP_REQUEST
        {
            get;
            set;
        }
        public string DEMAND
        {
            get;
            set;
        }
        /// <summary>
        /// The limit, standard and actual values are all strings and the class never compares them,
        /// so an ACTUAL_VALUE of "9" with LOW_VALUE "10" and HIGH_VALUE "20" is stored without any
        /// flag.
        /// </summary>
        public string HIGH_VALUE
        {
            get;
            set;
        }
        public string LOW_VALUE
        {
            get;
            set;
        }
        public string STD_VALUE
        {
            get;
            set;
        }
        public string ACTUAL_VALUE
        {
            get;
            set;
        }
        public string REMARK
        {
            get;
            set;
        }
    }

    /// <summary>
    /// A flat record with no child list; PARENT_ID is only a string, so any tie to another record
    /// is by matching values, not by an object reference.
    /// </summary>
    public class MaterialStructure
    {
        public string LOT_ID
        {
            get;
            set;
        }
        public string LOT_NAME
        {
            get;
            set;
        }
        public string DEF_ID
        {
            get;
            set;
        }
        public string DEF_NAME
        {
            get;
            set;
        }
        public string TASK_ID
        {
            get;
            set;
        }
        public string BATCH_ID
        {
            get;
            set;
        }
        public string PROD_CODE
        {
            get;
            set;
        }
        public string PDW_ID
        {
            get;
            set;
        }
        public string QUANTITY
        {
            get;
            set;
        }
        public string UOM_ID
        {
            get;
            set;
        }
        public string PARENT_ID
        {
            get;
            set;
        }
        public string ASS_TIME
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Order record that, unlike the flat classes, owns two child lists; its own scalar fields are
    /// strings like everywhere else in this namespace.
    /// </summary>
    public class ProductionOrder
    {
        public ProductionOrder()
        {
            this.ProductionSegments = new List<ProductionSegment>();
            // Both lists start empty so a new order can be filled with Add calls; an order with no
            // segments or lots keeps empty lists rather than null unless a setter overwrites them.
            this.MaterialLots = new List<MaterialLot>();
        }

        public string PO_ID
        {
            get;
            set;
        }
        public string TASK_ID
        {
            get;
            set;
        }
        public string DEF_ID
        {
            get;
            set;
        }
        public string DEF_NAME
        {
            get;
            set;
        }
        public string PDW_ID
        {
            get;
            set;
        }
        public string PROD_CODE
        {
            get;
            set;
        }
        public string BATCH_ID
        {
            get;
            set;
        }
        public string QUANTITY
        {
            get;
            set;
        }
        public string UOM_ID
        {
            get;
            set;
        }
        public string PPR_ID
        {
            get;
            set;
        }
        public string PPR_NAME
        {
            get;
            set;
        }
        public string PPR_VERSION
        {
            get;
            set;
        }
        /// <summary>
        /// DUE_DATE is text, not a DateTime, so no date format or time zone is enforced here.
        /// </summary>
        public string DUE_DATE
        {
            get;
            set;
        }
        public string REMARK
        {
            get;
            set;
        }

        public List<ProductionSegment> ProductionSegments
        {
            get;
            set;
        }

        public List<MaterialLot> MaterialLots
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Entry type for ProductionOrder.ProductionSegments; WORK_HOUR is text here just as in
    /// ProductionReport, so the two are not tied by type.
    /// </summary>
    public class ProductionSegment
    {
        public string POS_ID
        {
            get;
            set;
        }
        public string POS_NAME
        {
            get;
            set;
        }
        public string PS_CODE
        {
            get;
            set;
        }
        public string WORK_CENTER
        {
            get;
            set;
        }
        public string WORK_HOUR
        {
            get;
            set;
        }
        public string REMARK
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Entry type for ProductionOrder.MaterialLots, carrying a subset of the lot fields found in
    /// MaterialStructure, with no link back to its order.
    /// </summary>
    public class MaterialLot
    {
        public string LOT_ID
        {
            get;
            set;
        }
        public string LOT_NAME
        {
            get;
            set;
        }
        public string BATCH_ID
        {
            get;
            set;
        }
        public string QUANTITY
        {
            get;
            set;
        }
        public string UOM_ID
        {
            get;
            set;
        }
        public string REMARK
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Flat record that repeats the identifying fields of InspectOrder from LOT_ID through PS_CODE
    /// and adds report quantities, time and user; it holds no list.
    /// </summary>
    public class ProductionReport
    {
        public string PR_NO
        {
            get;
            set;
        }
        public string LOT_ID
        {
            get;
            set;
        }
        public string LOT_NAME
        {
            get;
            set;
        }
        public string DEF_ID
        {
            get;
            set;
        }
        public string DEF_NAME
        {
            get;
            set;
        }
        public string TASK_ID
        {
            get;
            set;
        }
        public string BATCH_ID
        {
            get;
            set;
        }
        public string PROD_CODE
        {
            get;
            set;
        }
        public string PDW_ID
        {
            get;
            set;
        }
        public string QUANTITY
        {
            get;
            set;
        }
        public string UOM_ID
        {
            get;
            set;
        }
        public string PO_ID
        {
            get;
            set;
        }
        public string POS_ID
        {
            get;
            set;
        }
        public string POS_NAME
        {
            get;
            set;
        }
        public string PS_CODE
        {
            get;
            set;
        }
        public string PRA_TIME
        {
            get;
            set;
        }
        /// <summary>
        /// The four quantity fields are independent strings; the class does not check that QLY_QTY,
        /// REWORK_QTY and SCRAP_QTY add up to PRD_QTY, so "10", "8", "1", "3" is accepted as is.
        /// </summary>
        public string PRD_QTY
        {
            get;
            set;
        }
        public string QLY_QTY
        {
            get;
            set;
        }
        public string REWORK_QTY
        {
            get;
            set;
        }
        public string SCRAP_QTY
        {
            get;
            set;
        }
        public string WORK_HOUR
        {
            get;
            set;
        }
        public string PR_USER
        {
            get;
            set;
        }
        public string REMARK
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds nothing but PR_NO, the one property it shares with ProductionReport; no other report
    /// field is carried with it.
    /// </summary>
    public class ProductionReportDelete
    {
        public string PR_NO
        {
            get;
            set;
        }
    }

}
