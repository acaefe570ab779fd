/*
 * Entity Framework entity classes for the MES business tables, one class per table, all mapped by
 * CustomEntities. Each has a decimal primary key marked [Key], since names like BOM_NO do not
 * follow the Id naming convention. Relations are plain number columns plus virtual navigation
 * properties. [ForeignKey] names the column a navigation uses; without it, the column is found by
 * matching the referenced key's name. Parameter limits and values are text. Times written by the
 * shown helpers are UTC. The classes are partial, so other files can add members.
 */
using System.Data.Services.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System;
using System.ComponentModel.DataAnnotations;

namespace PrilaRo.Mes.CustomDataModel
{
    public partial class MD_DOM_VALUE
    {
        [Key]
        public decimal DOM_VAL_NO { get; set; }
        /// <summary>
        /// Rows sharing a DOM_ID belong together; DOM_VAL_POS is a non-nullable short, so it reads
        /// 0 unless set.
        /// </summary>
        public string DOM_ID { get; set; }
        public short DOM_VAL_POS { get; set; }
        public string VALUE { get; set; }
        public string DESCRIPTION { get; set; }
        public string VALID_YN { get; set; }
    }

    public partial class MM_BOM
    {
        [Key]
        public decimal BOM_NO { get; set; }
        public string BOM_ID { get; set; }
        public string BOM_NAME { get; set; }
        /// <summary>
        /// Non-nullable, so every BOM must name a material definition. The MM_DEFINITION navigation
        /// below is bound to this column.
        /// </summary>
        public decimal DEF_NO { get; set; }
        public string VERSION { get; set; }
        /// <summary>
        /// A non-nullable short, so an unset priority is stored as 0.
        /// </summary>
        public short PRIORITY { get; set; }
        public string BOM_TYPE { get; set; }
        public string STATUS { get; set; }
        public string IS_CURRENT { get; set; }
        public string IS_LOCKED { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string UPDATE_USER { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// The EXT_ columns are free extension slots of text, quantity and time. This class gives
        /// them no fixed meaning, and the same block recurs in other entities.
        /// </summary>
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        /// <summary>
        /// Because the navigation names DEF_NO, setting that number alone links the row on save,
        /// without loading the definition.
        /// </summary>
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class MM_BOM_ITEM
    {
        [Key]
        public decimal BOMI_NO { get; set; }
        /// <summary>
        /// Both BOM_NO and DEF_NO are required, and each has its own navigation, so an item always
        /// belongs to one BOM and names one material.
        /// </summary>
        public decimal BOM_NO { get; set; }
        public decimal DEF_NO { get; set; }
        /// <summary>
        /// The quantity is required, and the unit is stored per item in UOM_ID.
        /// </summary>
        public decimal QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        /// <summary>
        /// Nullable, and no navigation is declared, so the model does not relate it to any table.
        /// </summary>
        public decimal? PARENT_NO { get; set; }
        public string IS_NECESSARY { get; set; }
        public string PRD_TYPE { get; set; }
        public string MAT_TYPE { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        [ForeignKey("BOM_NO")]
        public virtual MM_BOM MM_BOM { get; set; }
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class MM_DEFINITION
    {
        /// <summary>
        /// Declares no navigations of its own. BOMs, BOM items, lots, orders, plans, route links,
        /// segment materials, reports and inspection orders refer to it by DEF_NO or MAT_DEF_NO.
        /// </summary>
        [Key]
        public decimal DEF_NO { get; set; }
        public string DEF_ID { get; set; }
        public string DEF_NAME { get; set; }
        public string VERSION { get; set; }
        public string DEF_TYPE { get; set; }
        public string PRD_TYPE { get; set; }
        public string STATUS { get; set; }
        public string UOM_ID { get; set; }
        public string DEF_SPEC { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string UPDATE_USER { get; set; }
        public string PDW_ID { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string MODEL_ID { get; set; }
        public decimal? SAFE_QTY { get; set; }
        public decimal? QGP_HOUR { get; set; }
        /// <summary>
        /// Both bounds are nullable, so a definition may have an open start or end.
        /// </summary>
        public DateTime? EFFECTIVE_FR { get; set; }
        public DateTime? EFFECTIVE_TO { get; set; }
        public string IS_CURRENT { get; set; }
        public string IS_LOCKED { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
    }

    public partial class STF_STAFF
    {
        [Key]
        public decimal STF_NO { get; set; }
        public string STF_ID { get; set; }
        public string CITIZEN_ID { get; set; }
        public string EXT_VALUE04 { get; set; }
    }

    public partial class USER_DATATRANSFER_RECORD
    {
        /// <summary>
        /// TYPE and RESULT are free text, and both times are nullable, so a record can exist before
        /// it has ended.
        /// </summary>
        [Key]
        public decimal REC_NO { get; set; }
        public string TYPE { get; set; }
        public string RESULT { get; set; }
        public DateTime? START_TIME { get; set; }
        public DateTime? END_TIME { get; set; }
        public string DESCRIPTION { get; set; }
    }

    public partial class USER_DEV_INTE_RECORD
    {
        [Key]
        public decimal REC_NO { get; set; }
        /// <summary>
        /// Year and month are nullable shorts stored beside a required REC_TIME. Nothing here keeps
        /// them consistent with it.
        /// </summary>
        public short? REC_YEAR { get; set; }
        public short? REC_MONTH { get; set; }
        public string PAR_NAME { get; set; }
        public string EQP_NAME { get; set; }
        public DateTime REC_TIME { get; set; }
    }

    public partial class PM_EQUIPMENT
    {
        /// <summary>
        /// EQP_ID is the code the line sends, and EQP_NO is the number that results, calendars and
        /// schedules store.
        /// </summary>
        [Key]
        public decimal EQP_NO { get; set; }
        public string EQP_ID { get; set; }
        public string EQP_NAME { get; set; }
        public string EQP_LEVEL { get; set; }
        public string EQP_RTID { get; set; }
    }

    public partial class PM_EQP_PROPERTY
    {
        [Key]
        public decimal PROP_NO { get; set; }
        /// <summary>
        /// Refers to equipment by number only, with no navigation. Of the limits, only LOW_VALUE is
        /// mapped, as text.
        /// </summary>
        public decimal EQP_NO { get; set; }
        public string PAR_ID { get; set; }
        public string LOW_VALUE { get; set; }
    }

    public partial class PO_POS_DEPENDENCY
    {
        [Key]
        public decimal DEP_NO { get; set; }
        /// <summary>
        /// Links a source and a target segment of one order by their POS_NO numbers, with no
        /// navigations.
        /// </summary>
        public decimal PO_NO { get; set; }
        public decimal SRC_POS_NO { get; set; }
        public decimal TGT_POS_NO { get; set; }
    }

    public partial class PO_POS_PROPERTY
    {
        [Key]
        public decimal PROP_NO { get; set; }
        /// <summary>
        /// Holds a segment parameter by POS_NO and PAR_ID, with only STD_VALUE mapped, as text.
        /// </summary>
        public decimal POS_NO { get; set; }
        public string PAR_ID { get; set; }
        public string STD_VALUE { get; set; }
    }

    public partial class PPA_EQP_CAL_CHANGE
    {
        [Key]
        public decimal CHG_NO { get; set; }
        /// <summary>
        /// Both times are required, so every change covers a full interval.
        /// </summary>
        public decimal EQP_NO { get; set; }
        public string CHG_TYPE { get; set; }
        public DateTime START_TIME { get; set; }
        public DateTime END_TIME { get; set; }
    }

    public partial class PPA_EQP_CALENDAR
    {
        [Key]
        public decimal EQP_CALD_NO { get; set; }
        /// <summary>
        /// Ties equipment to a calendar by number. PPA_SHIFT carries the same CALD_NO column, which
        /// is how shifts and equipment calendars can be joined, since no navigations are declared.
        /// </summary>
        public decimal EQP_NO { get; set; }
        public decimal CALD_NO { get; set; }
        public DateTime START_TIME { get; set; }
        public DateTime END_TIME { get; set; }
    }

    public partial class PPA_SHIFT
    {
        [Key]
        public decimal SHIFT_NO { get; set; }
        public decimal CALD_NO { get; set; }
        public DateTime START_TIME { get; set; }
        public DateTime END_TIME { get; set; }
    }

    public partial class SP_PRODUCE_PLAN
    {
        [Key]
        public decimal PLAN_NO { get; set; }
        public string PLAN_ID { get; set; }
        /// <summary>
        /// Required, and the MM_DEFINITION navigation at the end has no attribute. Entity Framework
        /// finds this column because its name matches the definition's key.
        /// </summary>
        public decimal DEF_NO { get; set; }
        public decimal QUANTITY { get; set; }
        /// <summary>
        /// DUE_DATE is required while START_TIME is nullable, so a plan always has a due date.
        /// </summary>
        public DateTime DUE_DATE { get; set; }
        public short PRIORITY { get; set; }
        public DateTime? START_TIME { get; set; }
        public string EXT_VALUE01 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        /// <summary>
        /// Refers to SP_PROD_PLAN_SET by number only. A plan need not belong to a set.
        /// </summary>
        public decimal? PSET_NO { get; set; }
        public string PLAN_TYPE { get; set; }
        public string UOM_ID { get; set; }
        public string SRC_TYPE { get; set; }
        public string PRD_TYPE { get; set; }
        public string LVL_TYPE { get; set; }
        public string STATUS { get; set; }
        public string PLANT_ID { get; set; }
        public DateTime? PLAN_START_TIME { get; set; }
        public DateTime? PLAN_END_TIME { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class SP_PROD_PLAN_DEPENDENCY
    {
        [Key]
        public decimal DEP_NO { get; set; }
        /// <summary>
        /// Links two plans by number, without navigations.
        /// </summary>
        public decimal SRC_PLAN_NO { get; set; }
        public decimal TGT_PLAN_NO { get; set; }
    }

    public partial class SP_PROD_PLAN_PROPERTY
    {
        [Key]
        public decimal PROP_NO { get; set; }
        public decimal PLAN_NO { get; set; }
        public string PAR_ID { get; set; }
        public string LOW_VALUE { get; set; }
    }

    public partial class SP_PROD_PLAN_SCHEDULE
    {
        [Key]
        public decimal SCHE_NO { get; set; }
        /// <summary>
        /// A schedule row requires equipment and a date, but WORK_HOUR is nullable.
        /// </summary>
        public decimal PLAN_NO { get; set; }
        public decimal EQP_NO { get; set; }
        public DateTime SCHE_DATE { get; set; }
        public decimal? WORK_HOUR { get; set; }
    }

    public partial class MM_LOT
    {
        [Key]
        public decimal LOT_NO { get; set; }
        /// <summary>
        /// ParseSegmentResults looks a lot up by this code together with PO_NO, so a lot whose
        /// PO_NO is null is never found by it.
        /// </summary>
        public string LOT_ID { get; set; }
        public decimal? PO_NO { get; set; }
        public string LOT_NAME { get; set; }
        public decimal? DEF_NO { get; set; }
        public decimal QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
        /// <summary>
        /// A nullable PO_NO makes the order optional, and the attribute binds the navigation to
        /// that column.
        /// </summary>
        [ForeignKey("PO_NO")]
        public virtual PO_PRODUCTION_ORDER PO_PRODUCTION_ORDER { get; set; }
        public decimal? PCK_NO { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        /// <summary>
        /// Segment numbers are held here without navigations, so they are not checked against
        /// PO_SEGMENT by the model.
        /// </summary>
        public decimal? POS_NO { get; set; }
        public decimal? TGT_POS_NO { get; set; }
        public string STATUS { get; set; }
        public string QC_STATUS { get; set; }
    }

    public partial class PO_PRODUCTION_ORDER
    {
        [Key]
        public decimal PO_NO { get; set; }
        /// <summary>
        /// The first lookup for posted results. If several rows share a PO_ID, FirstOrDefault takes
        /// one of them.
        /// </summary>
        public string PO_ID { get; set; }
        public decimal? DEF_NO { get; set; }
        /// <summary>
        /// Both the material and the route are optional for an order; each navigation is pinned to
        /// its column.
        /// </summary>
        public decimal? PPR_NO { get; set; }
        public decimal QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        public DateTime? START_TIME { get; set; }
        /// <summary>
        /// DUE_DATE is required, while START_TIME may stay null.
        /// </summary>
        public DateTime DUE_DATE { get; set; }
        public string STATUS { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
        [ForeignKey("PPR_NO")]
        public virtual PDM_PRODUCTION_ROUTE PDM_PRODUCTION_ROUTE { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? PRD_QTY { get; set; }
    }

    public partial class PO_SEGMENT
    {
        [Key]
        public decimal POS_NO { get; set; }
        /// <summary>
        /// Required, so every segment belongs to one order, and the navigation is bound to it.
        /// </summary>
        public decimal PO_NO { get; set; }
        /// <summary>
        /// Unique only as far as the lookup assumes. ParseSegmentResults searches it within one
        /// PO_NO.
        /// </summary>
        public string POS_ID { get; set; }
        public string POS_NAME { get; set; }
        public string PS_CODE { get; set; }
        public string WORK_CENTER { get; set; }
        public decimal? STD_HOUR { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Here PS_POS is a nullable decimal, but in PDM_PRODUCT_SEGMENT it is a short, so copying
        /// between them needs a conversion.
        /// </summary>
        public decimal? PS_POS { get; set; }
        public string PS_TYPE { get; set; }
        public string STATUS { get; set; }
        public string RP_STATUS { get; set; }
        public string EXT_TYPE02 { get; set; }
        [ForeignKey("PO_NO")]
        public virtual PO_PRODUCTION_ORDER PO_PRODUCTION_ORDER { get; set; }
    }

    public partial class PP_SEGMENT_RESULT
    {
        /// <summary>
        /// Filled from the PO_SEQ_NO sequence when ParseSegmentResults saves a result.
        /// </summary>
        [Key]
        public decimal SR_NO { get; set; }
        /// <summary>
        /// LOT_NO and POS_NO are nullable in the model but are always set by ParseSegmentResults.
        /// EQP_NO is left null when the equipment code is not found.
        /// </summary>
        public decimal? LOT_NO { get; set; }
        public decimal? POS_NO { get; set; }
        public decimal? EQP_NO { get; set; }
        /// <summary>
        /// Stored as UTC, converted from the line's local text. ACT_END stays null when no end time
        /// was sent.
        /// </summary>
        public DateTime? ACT_START { get; set; }
        public DateTime? ACT_END { get; set; }
        public string USER_ID { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("LOT_NO")]
        public virtual MM_LOT MM_LOT { get; set; }
        [ForeignKey("POS_NO")]
        public virtual PO_SEGMENT PO_SEGMENT { get; set; }
        [ForeignKey("EQP_NO")]
        public virtual PM_EQUIPMENT PM_EQUIPMENT { get; set; }
        /// <summary>
        /// Not set by ParseSegmentResults.
        /// </summary>
        public decimal? EXT_QTY01 { get; set; }
    }

    public partial class PP_SR_PROPERTY
    {
        [Key]
        public decimal PRP_NO { get; set; }
        /// <summary>
        /// A required link to the parent result, set by AddSrProperty together with the navigation
        /// below.
        /// </summary>
        public decimal SR_NO { get; set; }
        public string PAR_ID { get; set; }
        /// <summary>
        /// All values are text, as sent by the line. MESDataUtils.Cast can turn such text into a
        /// short or a decimal.
        /// </summary>
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string STD_VALUE { get; set; }
        public string REC_VALUE { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// No attribute here. SR_NO is found as the key column because its name matches
        /// PP_SEGMENT_RESULT's key.
        /// </summary>
        public virtual PP_SEGMENT_RESULT PP_SEGMENT_RESULT { get; set; }
    }

    public partial class USER_DOWN_TIME_REC
    {
        [Key]
        public decimal REC_NO { get; set; }
        /// <summary>
        /// Stored as sent, not resolved to PM_EQUIPMENT, so records for unknown equipment codes are
        /// kept.
        /// </summary>
        public string EQP_ID { get; set; }
        /// <summary>
        /// Required, and AddDownTimeRecord stores it as UTC after parsing the local text.
        /// </summary>
        public DateTime REC_TIME { get; set; }
        public string ERR_REASON { get; set; }
    }

    public partial class USER_IF_AUTOLINE_LOG
    {
        [Key]
        public decimal LOG_NO { get; set; }
        /// <summary>
        /// Set to DateTime.UtcNow when GetAutoLineLog builds the row.
        /// </summary>
        public DateTime LOG_TIME { get; set; }
        public string LOG_TYPE { get; set; }
        public string FROM_SYS { get; set; }
        public string TO_SYS { get; set; }
        /// <summary>
        /// Not filled by GetAutoLineLog; the caller must set both.
        /// </summary>
        public string CONT_DETAIL { get; set; }
        public string CONT_RESPONSE { get; set; }
    }

    public partial class MD_PARAMETER
    {
        [Key]
        public decimal PAR_NO { get; set; }
        /// <summary>
        /// Other tables store the text PAR_ID, not PAR_NO, and no navigation ties them to this
        /// table.
        /// </summary>
        public string PAR_ID { get; set; }
        public string PAR_NAME { get; set; }
    }

    public partial class MM_LOT_STRUCTURE_ELEMENT
    {
        [Key]
        public decimal STRE_NO { get; set; }
        /// <summary>
        /// There are two navigations to MM_LOT, so each needs its own attribute for Entity
        /// Framework to tell LOT_NO and PARENT_LOT_NO apart.
        /// </summary>
        public decimal? LOT_NO { get; set; }
        public decimal? PARENT_LOT_NO { get; set; }
        public decimal? PRED_QTY { get; set; }
        public DateTime? STRE_TIME { get; set; }
        [ForeignKey("LOT_NO")]
        public virtual MM_LOT MM_LOT { get; set; }
        [ForeignKey("PARENT_LOT_NO")]
        public virtual MM_LOT MM_LOT1 { get; set; }
    }

    public partial class MM_SAMPLE
    {
        [Key]
        public decimal SMP_NO { get; set; }
        public decimal? INSP_ORDER_NO { get; set; }
        /// <summary>
        /// No attribute. INSP_ORDER_NO is matched by name to QC_INSP_ORDER's key.
        /// </summary>
        public virtual QC_INSP_ORDER QC_INSP_ORDER { get; set; }
    }

    public partial class MM_SMP_TR_PROPERTY
    {
        [Key]
        public decimal PRP_NO { get; set; }
        /// <summary>
        /// Limits and the recorded value are text, like the segment-result parameters. TR_NO binds
        /// the row to a test result.
        /// </summary>
        public decimal? TR_NO { get; set; }
        public string PAR_ID { get; set; }
        public string PAR_NAME { get; set; }
        public string INSP_METHOD { get; set; }
        public string INSP_REQUEST { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string STD_VALUE { get; set; }
        public string REC_VALUE { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("TR_NO")]
        public virtual MM_SMP_TST_RESULT MM_SMP_TST_RESULT { get; set; }
    }

    public partial class MM_SMP_TST_RESULT
    {
        [Key]
        public decimal TR_NO { get; set; }
        /// <summary>
        /// Links a test result to its sample. TEST_ID and TEST_NAME are stored as text.
        /// </summary>
        public decimal? SMP_NO { get; set; }
        public string TEST_ID { get; set; }
        public string TEST_NAME { get; set; }
        [ForeignKey("SMP_NO")]
        public virtual MM_SAMPLE MM_SAMPLE { get; set; }
    }

    public partial class PDM_PRODUCTION_ROUTE
    {
        /// <summary>
        /// Declares no navigations. Orders, route-definition links, route files and product
        /// segments refer to it by PPR_NO.
        /// </summary>
        [Key]
        public decimal PPR_NO { get; set; }
        public string PPR_ID { get; set; }
        public string PPR_NAME { get; set; }
        public string VERSION { get; set; }
        public string STATUS { get; set; }
        public string DESCRIPTION { get; set; }
        public string IS_CURRENT { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string UPDATE_USER { get; set; }
    }

    public partial class PP_PRODUCTION_REPORT
    {
        /// <summary>
        /// PRA_TIME is required and PRE_TIME optional. All quantities are nullable decimals.
        /// </summary>
        [Key]
        public decimal PR_NO { get; set; }
        public decimal? DEF_NO { get; set; }
        public decimal? LOT_NO { get; set; }
        public decimal? PO_NO { get; set; }
        public decimal? POS_NO { get; set; }
        public decimal? EQP_NO { get; set; }
        public DateTime? PRE_TIME { get; set; }
        public DateTime PRA_TIME { get; set; }
        public decimal? PRD_QTY { get; set; }
        public decimal? QLY_QTY { get; set; }
        public decimal? REWORK_QTY { get; set; }
        public decimal? SCRAP_QTY { get; set; }
        public decimal? STF_ACT_HOUR { get; set; }
        public string PR_USER { get; set; }
        public string REMARK { get; set; }
        /// <summary>
        /// Each of the five navigations is pinned to its own nullable number, so any of them may be
        /// missing.
        /// </summary>
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
        [ForeignKey("LOT_NO")]
        public virtual MM_LOT MM_LOT { get; set; }
        [ForeignKey("PO_NO")]
        public virtual PO_PRODUCTION_ORDER PO_PRODUCTION_ORDER { get; set; }
        [ForeignKey("POS_NO")]
        public virtual PO_SEGMENT PO_SEGMENT { get; set; }
        [ForeignKey("EQP_NO")]
        public virtual PM_EQUIPMENT PM_EQUIPMENT { get; set; }
        public decimal? DGRADE_QTY { get; set; }
        public string PR_TYPE { get; set; }
    }

    public partial class QC_INSP_ORDER
    {
        /// <summary>
        /// Lot, order, segment and definition are all optional links, each pinned by attribute.
        /// RESULT and TEST_TYPE are free text.
        /// </summary>
        [Key]
        public decimal INSP_ORDER_NO { get; set; }
        public string INSP_ORDER_ID { get; set; }
        public decimal? DEF_NO { get; set; }
        public decimal? LOT_NO { get; set; }
        public decimal? PO_NO { get; set; }
        public decimal? POS_NO { get; set; }
        public decimal? INSP_QTY { get; set; }
        public DateTime? START_TIME { get; set; }
        public DateTime? FINISH_TIME { get; set; }
        public string RESULT { get; set; }
        public string INSP_USER { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
        [ForeignKey("LOT_NO")]
        public virtual MM_LOT MM_LOT { get; set; }
        [ForeignKey("PO_NO")]
        public virtual PO_PRODUCTION_ORDER PO_PRODUCTION_ORDER { get; set; }
        [ForeignKey("POS_NO")]
        public virtual PO_SEGMENT PO_SEGMENT { get; set; }
        public string TEST_TYPE { get; set; }
    }

    public partial class QC_INSP_ORDER_FILE
    {
        [Key]
        public decimal FILE_NO { get; set; }
        /// <summary>
        /// A file row may exist without an inspection order, since INSP_ORDER_NO is nullable. PATH
        /// is text.
        /// </summary>
        public decimal? INSP_ORDER_NO { get; set; }
        public string PATH { get; set; }
        [ForeignKey("INSP_ORDER_NO")]
        public virtual QC_INSP_ORDER QC_INSP_ORDER { get; set; }
    }

    public partial class USER_IF_COM_SYS_LOG
    {
        [Key]
        public decimal LOG_NO { get; set; }
        /// <summary>
        /// LOG_TIME is required here, and request and response are kept as JSON text beside STATUS
        /// and ERROR_MSG.
        /// </summary>
        public DateTime LOG_TIME { get; set; }
        public string SYS_ID { get; set; }
        public string LOG_TYPE { get; set; }
        public string BIZ_TYPE { get; set; }
        public string DIRECTION { get; set; }
        public string STATUS { get; set; }
        public string REQUEST_JSON { get; set; }
        public string RESPONSE_JSON { get; set; }
        public string ERROR_MSG { get; set; }
    }

    public partial class PO_DISPATCH_ORDER
    {
        [Key]
        public decimal DSPO_NO { get; set; }
        /// <summary>
        /// Both the segment link and END_TIME are optional, while QUANTITY is required.
        /// </summary>
        public decimal? POS_NO { get; set; }
        public decimal QUANTITY { get; set; }
        public DateTime? DISP_TIME { get; set; }
        [ForeignKey("POS_NO")]
        public virtual PO_SEGMENT PO_SEGMENT { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public string STATUS { get; set; }
        public DateTime? END_TIME { get; set; }
    }

    public partial class STF_DEPARTMENT
    {
        [Key]
        public decimal DEPT_NO { get; set; }
        public string DEPT_ID { get; set; }
        public string DEPT_NAME { get; set; }
        public string EXT_TYPE01 { get; set; }
    }

    public partial class USER_PRD_MAT_HAND_ITEM
    {
        [Key]
        public decimal ITEM_NO { get; set; }
        /// <summary>
        /// The handover is referenced by number only; no navigation is declared.
        /// </summary>
        public decimal HDO_NO { get; set; }
        public decimal SEND_QTY { get; set; }
    }

    public partial class USER_PRD_MAT_HANDOVER
    {
        [Key]
        public decimal HDO_NO { get; set; }
        /// <summary>
        /// Refers to an order by nullable number, without a navigation.
        /// </summary>
        public decimal? PO_NO { get; set; }
        public string EXT_VALUE01 { get; set; }
        public DateTime? CREATE_TIME { get; set; }
    }

    [HasStream]
    public partial class USER_PP_SR_FILE : IEntityHasStream
    {
        /// <summary>
        /// The [HasStream] attribute on the class marks it for WCF Data Services as an entity with
        /// a media stream. The row itself keeps only the keys and PATH.
        /// </summary>
        [Key]
        public decimal FILE_NO { get; set; }
        public string FILE_ID { get; set; }
        public string PATH { get; set; }
        public decimal SR_NO { get; set; }

        /// <summary>
        /// [NotMapped] keeps RequiredFields out of the table. Each read returns a new array of
        /// three column names.
        /// </summary>
        [NotMapped]
        public IEnumerable<string> RequiredFields
        {
            get { return new[] { "FILE_NO", "FILE_ID", "SR_NO" }; }
        }
    }

    public partial class PO_PO_STATUS_RECORD
    {
        [Key]
        public decimal REC_NO { get; set; }
        /// <summary>
        /// Stores the status before and after a change of one order, as text, with an optional
        /// update time and user.
        /// </summary>
        public decimal PO_NO { get; set; }
        public string PRED_STATUS { get; set; }
        public string SUCC_STATUS { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string UPDATE_USER { get; set; }
    }

    public partial class IF_ERP_SIMP_PLAN
    {
        [Key]
        public decimal PLAN_NO { get; set; }
        /// <summary>
        /// The columns from PSPID to VBKZ are text under the names as given. Only PRD_QTY and the
        /// time columns are typed.
        /// </summary>
        public string PLAN_ID { get; set; }
        public string PSPID { get; set; }
        public string ZPOST { get; set; }
        public string PISID { get; set; }
        public string POST1 { get; set; }
        public string AUFPL { get; set; }
        public string KTEXT { get; set; }
        public string APLZL { get; set; }
        public string LTXA1 { get; set; }
        public string ZWCBZ { get; set; }
        public string ZJFW { get; set; }
        public string NTANF { get; set; }
        public string NTEND { get; set; }
        public string ARBPL { get; set; }
        public string ZZCDDW { get; set; }
        public string USR00 { get; set; }
        public string VBKZ { get; set; }
        public string STATUS { get; set; }
        public decimal? PRD_QTY { get; set; }
        public DateTime? START_TIME { get; set; }
        public DateTime? END_TIME { get; set; }
        public string REMARK { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string UPDATE_USER { get; set; }
    }

    public partial class IF_ERP_SIMP_LOG
    {
        [Key]
        public decimal LOG_NO { get; set; }
        /// <summary>
        /// Unlike the other log tables, LOG_TIME is nullable here.
        /// </summary>
        public DateTime? LOG_TIME { get; set; }
        public string TYPE { get; set; }
        public string DIRECTION { get; set; }
        public string STATUS { get; set; }
        public string REQUEST_JSON { get; set; }
        public string RESPONSE_JSON { get; set; }
        public string ERROR_MSG { get; set; }
    }

    public partial class MM_CLASS
    {
        /// <summary>
        /// Only the key is mapped in this part of the class.
        /// </summary>
        [Key]
        public decimal CLS_NO { get; set; }
    }

    public partial class IF_PDM_NOTIFY_MESSAGE
    {
        [Key]
        public decimal MSG_NO { get; set; }
        /// <summary>
        /// MSG_TIME is required. PROC_YN and MSG_STATUS are stored as text, and CONTENT as one text
        /// column.
        /// </summary>
        public DateTime MSG_TIME { get; set; }
        public string MSG_ID { get; set; }
        public string MSG_TYPE { get; set; }
        public string MSG_STATUS { get; set; }
        public string CONTENT { get; set; }
        public string PROC_YN { get; set; }
    }

    public partial class PDM_PPR_DEF
    {
        [Key]
        public decimal PPR_DEF_NO { get; set; }
        /// <summary>
        /// Links a route to a material definition, both required. PRIORITY is a non-nullable short.
        /// </summary>
        public decimal PPR_NO { get; set; }
        public decimal DEF_NO { get; set; }
        public short PRIORITY { get; set; }
        [ForeignKey("PPR_NO")]
        public virtual PDM_PRODUCTION_ROUTE PDM_PRODUCTION_ROUTE { get; set; }
        [ForeignKey("DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class PDM_PPR_FILE
    {
        [Key]
        public decimal FILE_NO { get; set; }
        /// <summary>
        /// Each file belongs to one route, held as a required number with a navigation.
        /// </summary>
        public decimal PPR_NO { get; set; }
        public string FILE_ID { get; set; }
        public string FILE_NAME { get; set; }
        public string EXTENSION { get; set; }
        public string PATH { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        [ForeignKey("PPR_NO")]
        public virtual PDM_PRODUCTION_ROUTE PDM_PRODUCTION_ROUTE { get; set; }
    }

    public partial class PDM_PRODUCT_SEGMENT
    {
        [Key]
        public decimal PS_NO { get; set; }
        /// <summary>
        /// Required, so every product segment belongs to one route.
        /// </summary>
        public decimal PPR_NO { get; set; }
        public string PS_ID { get; set; }
        public string PS_NAME { get; set; }
        public string PS_CODE { get; set; }
        /// <summary>
        /// A non-nullable short, so it reads 0 when unset.
        /// </summary>
        public short PS_POS { get; set; }
        public string PS_TYPE { get; set; }
        public string STATUS { get; set; }
        public string WORK_CENTER { get; set; }
        public decimal? STD_HOUR { get; set; }
        public string STD_HOUR_UOM { get; set; }
        public string IS_KEY_SEG { get; set; }
        public string DESCRIPTION { get; set; }
        public string EXT_VALUE01 { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string UPDATE_USER { get; set; }
        [ForeignKey("PPR_NO")]
        public virtual PDM_PRODUCTION_ROUTE PDM_PRODUCTION_ROUTE { get; set; }
    }

    public partial class PDM_PS_EQUIPMENT
    {
        [Key]
        public decimal PS_EQP_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string PS_EQP_ID { get; set; }
        /// <summary>
        /// Equipment is optional and held by number only. EQP_CAT_ID is stored beside it as text.
        /// </summary>
        public decimal? EQP_NO { get; set; }
        public string EQP_CAT_ID { get; set; }
        public string VALID_YN { get; set; }
        public string EXT_VALUE01 { get; set; }
        [ForeignKey("PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
    }

    public partial class PDM_PS_FILE
    {
        [Key]
        public decimal FILE_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string FILE_ID { get; set; }
        public string FILE_NAME { get; set; }
        public string FILE_TYPE { get; set; }
        public string EXTENSION { get; set; }
        public string PATH { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
    }

    public partial class PDM_PS_MATERIAL
    {
        [Key]
        public decimal PS_MAT_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string PS_MAT_ID { get; set; }
        public string DIRECTION { get; set; }
        /// <summary>
        /// The name differs from MM_DEFINITION's key, so the [ForeignKey] attribute is what binds
        /// this column to the definition.
        /// </summary>
        public decimal? MAT_DEF_NO { get; set; }
        public decimal? QUANTITY { get; set; }
        public string UOM_ID { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        [ForeignKey("PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
        [ForeignKey("MAT_DEF_NO")]
        public virtual MM_DEFINITION MM_DEFINITION { get; set; }
    }

    public partial class PDM_PS_OPERATION
    {
        [Key]
        public decimal PS_OP_NO { get; set; }
        public decimal PS_NO { get; set; }
        public string PS_OP_ID { get; set; }
        public string OP_NAME { get; set; }
        /// <summary>
        /// OP_POS is a non-nullable short, and each operation belongs to one product segment.
        /// </summary>
        public short OP_POS { get; set; }
        public string DESCRIPTION { get; set; }
        public string EXT_VALUE01 { get; set; }
        [ForeignKey("PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
    }

    public partial class PDM_PS_OP_PARAMETER
    {
        [Key]
        public decimal PAR_NO { get; set; }
        /// <summary>
        /// Limits and the standard value are text. PAR_POS is a required short.
        /// </summary>
        public decimal PS_OP_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string STD_VALUE { get; set; }
        public string HIGH_VALUE { get; set; }
        public string LOW_VALUE { get; set; }
        public string RANGE_TYPE { get; set; }
        public string PRP_TYPE { get; set; }
        public string REC_RULE { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("PS_OP_NO")]
        public virtual PDM_PS_OPERATION PDM_PS_OPERATION { get; set; }
    }

    public partial class PDM_PS_PARAMETER
    {
        [Key]
        public decimal PAR_NO { get; set; }
        /// <summary>
        /// Only STD_VALUE is mapped among the values, as text. Each row belongs to one product
        /// segment.
        /// </summary>
        public decimal PS_NO { get; set; }
        public string PAR_ID { get; set; }
        public short PAR_POS { get; set; }
        public string PAR_TYPE { get; set; }
        public string STD_VALUE { get; set; }
        public string REC_RULE { get; set; }
        public string REMARK { get; set; }
        [ForeignKey("PS_NO")]
        public virtual PDM_PRODUCT_SEGMENT PDM_PRODUCT_SEGMENT { get; set; }
    }

    public partial class QC_INSP_ORDER_TEST
    {
        [Key]
        public decimal TEST_NO { get; set; }
        /// <summary>
        /// Both links in the chain from property to test to inspection order are nullable, each
        /// pinned by attribute.
        /// </summary>
        public decimal? INSP_ORDER_NO { get; set; }
        [ForeignKey("INSP_ORDER_NO")]
        public virtual QC_INSP_ORDER QC_INSP_ORDER { get; set; }
    }

    public partial class QC_INSP_ORDER_TEST_PROPERTY
    {
        [Key]
        public decimal PRP_NO { get; set; }
        public decimal? TEST_NO { get; set; }
        [ForeignKey("TEST_NO")]
        public virtual QC_INSP_ORDER_TEST QC_INSP_ORDER_TEST { get; set; }
    }

    public partial class USER_UNIT_TASK
    {
        [Key]
        public decimal TASK_NO { get; set; }
        /// <summary>
        /// TASK_NUM is text and is also held by USER_UNIT_TASK_RESULT. No navigation joins the two
        /// tables.
        /// </summary>
        public string TASK_NUM { get; set; }
        public decimal? LOT_NO { get; set; }
        public decimal? POS_NO { get; set; }
        /// <summary>
        /// Only PR_NO has a navigation; LOT_NO and POS_NO are plain numbers.
        /// </summary>
        public decimal? PR_NO { get; set; }
        [ForeignKey("PR_NO")]
        public virtual PP_PRODUCTION_REPORT PP_PRODUCTION_REPORT { get; set; }
    }

    public partial class USER_UNIT_TASK_PAR
    {
        [Key]
        public decimal PAR_NO { get; set; }
    }

    public partial class USER_UNIT_TASK_FILE
    {
        [Key]
        public decimal FILE_NO { get; set; }
        /// <summary>
        /// Refers to the task by number, with no navigation.
        /// </summary>
        public decimal? TASK_NO { get; set; }
        public string FILE_NAME { get; set; }
    }

    public partial class USER_UNIT_TASK_RESULT
    {
        [Key]
        public decimal RST_NO { get; set; }
        public string TASK_NUM { get; set; }
    }

    public partial class USER_UNIT_TASK_RST_PAR
    {
        [Key]
        public decimal PAR_NO { get; set; }
        /// <summary>
        /// The result link is optional and bound by attribute.
        /// </summary>
        public decimal? RST_NO { get; set; }
        [ForeignKey("RST_NO")]
        public virtual USER_UNIT_TASK_RESULT USER_UNIT_TASK_RESULT { get; set; }
    }

    public partial class USER_UNIT_TASK_RST_FILE
    {
        [Key]
        public decimal FILE_NO { get; set; }
        /// <summary>
        /// The result link is optional; FILE_NAME is text.
        /// </summary>
        public decimal? RST_NO { get; set; }
        public string FILE_NAME { get; set; }
        [ForeignKey("RST_NO")]
        public virtual USER_UNIT_TASK_RESULT USER_UNIT_TASK_RESULT { get; set; }
    }

    public partial class USER_UT_OP_RECORD
    {
        [Key]
        public decimal REC_NO { get; set; }
    }

    public partial class SP_PROD_PLAN_SET
    {
        /// <summary>
        /// Only PSET_NO is required. Every other column, priority and times included, may be null.
        /// </summary>
        [Key]
        public decimal PSET_NO { get; set; }
        public string PSET_ID { get; set; }
        public string PSET_TYPE { get; set; }
        public string SRC_TYPE { get; set; }
        public short? PRIORITY { get; set; }
        public string STATUS { get; set; }
        public string PRD_TYPE { get; set; }
        public string PLANT_ID { get; set; }
        public DateTime? DUE_DATE { get; set; }
        public DateTime? PLAN_START_TIME { get; set; }
        public DateTime? PLAN_END_TIME { get; set; }
        public DateTime? START_TIME { get; set; }
        public DateTime? END_TIME { get; set; }
        public DateTime? CREATE_TIME { get; set; }
        public string CREATE_USER { get; set; }
        public DateTime? UPDATE_TIME { get; set; }
        public string UPDATE_USER { get; set; }
        public string REMARK { get; set; }
        public string EXT_TYPE01 { get; set; }
        public string EXT_TYPE02 { get; set; }
        public string EXT_TYPE03 { get; set; }
        public string EXT_VALUE01 { get; set; }
        public string EXT_VALUE02 { get; set; }
        public string EXT_VALUE03 { get; set; }
        public string EXT_VALUE04 { get; set; }
        public string EXT_VALUE05 { get; set; }
        public string EXT_VALUE06 { get; set; }
        public string EXT_VALUE07 { get; set; }
        public string EXT_VALUE08 { get; set; }
        public string EXT_VALUE09 { get; set; }
        public string EXT_VALUE10 { get; set; }
        public decimal? EXT_QTY01 { get; set; }
        public decimal? EXT_QTY02 { get; set; }
        public decimal? EXT_QTY03 { get; set; }
        public decimal? EXT_QTY04 { get; set; }
        public DateTime? EXT_TIME01 { get; set; }
        public DateTime? EXT_TIME02 { get; set; }
        public DateTime? EXT_TIME03 { get; set; }
    }

    public partial class USER_DATA_FERRY_LOG
    {
        [Key]
        public decimal LOG_NO { get; set; }
        /// <summary>
        /// AddDataFerryLog sets the time from DateTime.UtcNow.
        /// </summary>
        public DateTime LOG_TIME { get; set; }
        public string INTF_TYPE { get; set; }
        public string OPER_TYPE { get; set; }
        /// <summary>
        /// Holds the Success or Error constant, mapped from the response's bool.
        /// </summary>
        public string STATUS { get; set; }
        public string REQUEST_USER { get; set; }
        public string FILE_NAME { get; set; }
        /// <summary>
        /// Null for uploads. FILE_NAME may also be null when a download had neither a name nor a
        /// string DATA_OBJ.
        /// </summary>
        public string FILE_PATH { get; set; }
        /// <summary>
        /// The serialized response, kept beside ERROR_MSG.
        /// </summary>
        public string RESPONSE_JSON { get; set; }
        public string ERROR_MSG { get; set; }
    }
}
