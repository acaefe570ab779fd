/*
 * Imports one PDM route XML file: it is deserialized to PdmRootStructure, then materials, BOMs and
 * routes with their segments, parameters, resources, steps and file links are added to one
 * CustomEntities context and saved once inside a single transaction. Materials go first because
 * BOMs and routes look them up in m_materials before the database. Entries already present by
 * number and version are updated, and their old child rows are deleted through a PPEntities
 * context sharing the connection and transaction. Any failure rolls back, is logged and returned
 * as a message, and the file moves to the failed folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using PrilaRo.Mes.CustomDataModel;
using PrilaRo.Mes.WebServer.Services.Support;
using log4net;

namespace PrilaRo.Mes.WebServer.Services.PDMSupport
{
    /// <summary>
    /// PDM工艺路线文件解析：物料、BOM、工艺路线及其工序（参数、资源、工步、文档）写入MES
    /// </summary>
    public class RouteParser
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// File being imported; after a failure it is moved to m_failedFileFolder, replacing a file
        /// of the same name there.
        /// </summary>
        private string m_xmlFilePath;
        private string m_failedFileFolder;
        /// <summary>
        /// Created for each import; every new row is added here and stored by the single
        /// SaveChanges at the end.
        /// </summary>
        private CustomEntities m_dbEntities;
        /// <summary>
        /// Opened on m_dbEntities' connection and enlisted in its transaction; used only to delete
        /// replaced child rows.
        /// </summary>
        private PrilaRo.Mes.DataModel.PPEntities m_ppEntities;
        private PdmRootStructure m_root;
        //本文件中的物料：料号|版本 -> 物料定义
        private Dictionary<string, MM_DEFINITION> m_materials = new Dictionary<string, MM_DEFINITION>();

        /// <summary>
        /// Only stores the paths; nothing is read until StartProcessRouteFile.
        /// </summary>
        public RouteParser(string xmlFilePath, string failedFileFolder)
        {
            m_xmlFilePath = xmlFilePath;
            m_failedFileFolder = failedFileFolder;
        }

        /// <summary>
        /// 解析工艺路线文件，全部数据一次保存；失败时文件移入失败目录
        /// </summary>
        public bool StartProcessRouteFile(out string errorMessage)
        {
            // Stays empty on success.
            errorMessage = string.Empty;
            try
            {
                using (FileStream stream = File.OpenRead(m_xmlFilePath))
                {
                    // The stream is closed before the database work, and before the catch below
                    // runs, so a failed file can be moved.
                    m_root = (PdmRootStructure)new XmlSerializer(typeof(PdmRootStructure)).Deserialize(stream);
                }
                m_dbEntities = new CustomEntities();
                // Called before any department lookup through PDMDom.DomGetProductDepartment in
                // the imports below.
                PDMDom.UpdateDicProductDepartments();

                //原数据的下属记录由PP级联删除(同一连接和事务)去掉
                using (var transaction = m_dbEntities.Database.BeginTransaction())
                using (m_ppEntities = new PrilaRo.Mes.DataModel.PPEntities(m_dbEntities.Database.Connection))
                {
                    // Enlists the PP context in the same transaction, so its deletes commit or
                    // roll back with the rows saved below.
                    m_ppEntities.Database.UseTransaction(transaction.UnderlyingTransaction);
                    // Order matters: FindMaterial looks in m_materials, which only ImportMaterials
                    // fills.
                    ImportMaterials();
                    ImportBoms();
                    if (m_root.processroutelist != null)
                    {
                        foreach (ProcessRoute route in m_root.processroutelist)
                            ImportRoute(route);
                    }

                    // All added and changed entities are written here inside the transaction; an
                    // earlier exception skips both calls, and the uncommitted transaction rolls
                    // back on dispose.
                    m_dbEntities.SaveChanges();
                    transaction.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                // GetBaseException gives the innermost message, such as the database error rather
                // than the Entity Framework wrapper.
                errorMessage = string.Format("工艺文件（{0}）导入失败：{1}", Path.GetFileName(m_xmlFilePath), ex.GetBaseException().Message);
                log.Error(errorMessage, ex);
                // Move errors are only logged, so false is still returned with the import error.
                MoveToFailedFolder();
                return false;
            }
        }

        private void MoveToFailedFolder()
        {
            try
            {
                if (!File.Exists(m_xmlFilePath)) return;
                Directory.CreateDirectory(m_failedFileFolder);
                string failedPath = Path.Combine(m_failedFileFolder, Path.GetFileName(m_xmlFilePath));
                // File.Move does not overwrite, so an earlier failed file of the same name is
                // deleted first.
                if (File.Exists(failedPath)) File.Delete(failedPath);
                File.Move(m_xmlFilePath, failedPath);
            }
            catch (Exception ex)
            {
                log.Error("工艺文件移入失败目录出错：" + m_xmlFilePath, ex);
            }
        }

        #region 物料与BOM

        private void ImportMaterials()
        {
            // Without a part list nothing is cached, and BOMs and routes must find their materials
            // in the database.
            if (m_root.partlist == null) return;
            foreach (BomMaterialItem part in m_root.partlist)
            {
                // Matched by number and version; a new material gets a DEF_NO from MM_SEQ_NO and
                // creation fields, which an existing one keeps, while the fields below are
                // overwritten on every import.
                MM_DEFINITION def = m_dbEntities.MM_DEFINITION.Where(p => p.DEF_ID == part.number && p.VERSION == part.version).FirstOrDefault();
                if (def == null)
                {
                    def = new MM_DEFINITION();
                    def.DEF_NO = m_dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                    def.DEF_ID = part.number;
                    def.VERSION = part.version;
                    def.CREATE_TIME = ToTime(part.createtime);
                    def.CREATE_USER = part.creator;
                    m_dbEntities.MM_DEFINITION.Add(def);
                }
                def.DEF_NAME = part.name;
                def.DEF_TYPE = PDMDom.DomGetMaterialType(part.productcategory);
                def.PRD_TYPE = part.productcategory;
                def.STATUS = ToStatus(part.state);
                // The unit is looked up by part number in the BOM member links, not taken from the
                // part.
                def.UOM_ID = PDMDom.DomGetMaterialUnit(part.number, m_root.memberlinklist);
                def.DEF_SPEC = part.specification;
                def.PDW_ID = PDMDom.DomGetProductDepartment(part.productionfactory);
                def.UPDATE_TIME = ToTime(part.modifytime);
                def.UPDATE_USER = part.modifier;
                // A later part with the same number and version overwrites the cache entry.
                m_materials[part.number + "|" + part.version] = def;
            }
        }

        private void ImportBoms()
        {
            if (m_root.memberlinklist == null) return;
            foreach (BomMemberLink link in m_root.memberlinklist)
            {
                // A parent that cannot be found throws and aborts the whole import.
                MM_DEFINITION parent = FindMaterial(link.parentfilenumber, link.parentfileversion, true);
                // Keyed by the parent's number and version; a new BOM gets priority 0, type '-',
                // current and unlocked.
                MM_BOM bom = m_dbEntities.MM_BOM.Where(p => p.BOM_ID == link.parentfilenumber && p.VERSION == link.parentfileversion).FirstOrDefault();
                if (bom == null)
                {
                    bom = new MM_BOM();
                    bom.BOM_NO = m_dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                    bom.BOM_ID = link.parentfilenumber;
                    bom.VERSION = link.parentfileversion;
                    bom.PRIORITY = 0;
                    bom.BOM_TYPE = "-";
                    bom.IS_CURRENT = CustomDomUtils.BooleanChar.True;
                    bom.IS_LOCKED = CustomDomUtils.BooleanChar.False;
                    bom.CREATE_TIME = DateTime.UtcNow;
                    m_dbEntities.MM_BOM.Add(bom);
                }
                else
                {
                    //BOM重新下发：原BOM行全部替换
                    m_ppEntities.DeleteBomItems(m_ppEntities.MM_BOM_ITEM.Where(p => p.BOM_NO == bom.BOM_NO));
                }
                // Name, material link and active status are refreshed on each import, with UTC
                // times unlike the file-supplied material times.
                bom.BOM_NAME = parent.DEF_NAME;
                bom.DEF_NO = parent.DEF_NO;
                bom.STATUS = "A";
                bom.UPDATE_TIME = DateTime.UtcNow;

                // A link without children leaves the BOM with no items, since the old ones were
                // already deleted.
                if (link.children == null) continue;
                foreach (BomMemberChild child in link.children)
                {
                    MM_DEFINITION childDef = FindMaterial(child.childfilenumber, child.childfileversion, true);
                    // The child's attributes come from this file's part list; when the child is
                    // not in the file, PDMDom receives null for them.
                    BomMaterialItem childPart = m_root.partlist == null ? null :
                        m_root.partlist.FirstOrDefault(p => p.number == child.childfilenumber && p.version == child.childfileversion);
                    MM_BOM_ITEM item = new MM_BOM_ITEM();
                    item.BOMI_NO = m_dbEntities.GetSequenceNextValue("MM_SEQ_NO");
                    item.BOM_NO = bom.BOM_NO;
                    item.DEF_NO = childDef.DEF_NO;
                    // Parsed with the invariant culture, so '.' is the decimal separator; a
                    // missing or non-numeric quantity throws and aborts the import.
                    item.QUANTITY = decimal.Parse(child.quantity, CultureInfo.InvariantCulture);
                    item.UOM_ID = child.unit;
                    item.IS_NECESSARY = PDMDom.DomGetBomItemNecessary(childPart == null ? null : childPart.partdegree);
                    item.PRD_TYPE = PDMDom.DomGetBomItemPType(childPart == null ? null : childPart.productcategory);
                    item.MAT_TYPE = PDMDom.DomGetMaterialType(childPart == null ? null : childPart.productcategory);
                    m_dbEntities.MM_BOM_ITEM.Add(item);
                }
            }
        }

        /// <summary>
        /// 按料号与版本查物料：先本文件，后数据库（版本为空时取该料号任一版本）
        /// </summary>
        private MM_DEFINITION FindMaterial(string number, string version, bool required)
        {
            MM_DEFINITION def;
            // Exact number and version first, among this file's materials.
            if (m_materials.TryGetValue(number + "|" + version, out def)) return def;
            // With no version, any cached material with that number is taken; otherwise the
            // database is queried for the exact version or, with no version, any version's first
            // row. Unsaved new materials are invisible to that query and are found only through
            // m_materials.
            def = m_materials.Values.FirstOrDefault(p => p.DEF_ID == number && string.IsNullOrEmpty(version))
                ?? m_dbEntities.MM_DEFINITION.Where(p => p.DEF_ID == number && (string.IsNullOrEmpty(version) || p.VERSION == version)).FirstOrDefault();
            // Required lookups throw and abort the import; optional ones return null.
            if (def == null && required)
                throw new Exception(string.Format("无法匹配到料号为‘{0}’、版本为‘{1}’的物料！", number, version));
            return def;
        }

        #endregion

        #region 工艺路线

        private void ImportRoute(ProcessRoute route)
        {
            // Keyed by number and version; an existing route keeps its PPR_NO while its segments,
            // material links and files are removed and rebuilt below.
            PDM_PRODUCTION_ROUTE ppr = m_dbEntities.PDM_PRODUCTION_ROUTE.Where(p => p.PPR_ID == route.number && p.VERSION == route.version).FirstOrDefault();
            if (ppr == null)
            {
                ppr = new PDM_PRODUCTION_ROUTE();
                ppr.PPR_NO = m_dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                ppr.PPR_ID = route.number;
                ppr.VERSION = route.version;
                m_dbEntities.PDM_PRODUCTION_ROUTE.Add(ppr);
            }
            else
            {
                RemoveRouteContent(ppr.PPR_NO);
            }
            ppr.PPR_NAME = route.name;
            ppr.STATUS = ToStatus(route.state);
            ppr.DESCRIPTION = route.description;
            // These fields, CREATE_TIME and CREATE_USER included, are overwritten on every import,
            // and IS_CURRENT is always set.
            ppr.IS_CURRENT = CustomDomUtils.BooleanChar.True;
            ppr.CREATE_TIME = ToTime(route.createtime);
            ppr.CREATE_USER = route.creator;
            ppr.UPDATE_TIME = ToTime(route.modifytime);
            ppr.UPDATE_USER = route.modifier;

            //工艺路线适用的物料
            if (route.relatedpart != null && !string.IsNullOrEmpty(route.relatedpart.relatedpartnumber))
            {
                // At most one material link per route, and its material is required.
                PDM_PPR_DEF pprDef = new PDM_PPR_DEF();
                pprDef.PPR_DEF_NO = m_dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                pprDef.PPR_NO = ppr.PPR_NO;
                pprDef.DEF_NO = FindMaterial(route.relatedpart.relatedpartnumber, route.relatedpart.relatedpartversion, true).DEF_NO;
                m_dbEntities.PDM_PPR_DEF.Add(pprDef);
            }

            // Each path becomes a file row with a random 32-digit hex FILE_ID and the name and
            // extension split from the path.
            foreach (string path in route.filepaths ?? new List<string>())
            {
                PDM_PPR_FILE file = new PDM_PPR_FILE();
                file.FILE_NO = m_dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                file.PPR_NO = ppr.PPR_NO;
                file.FILE_ID = Guid.NewGuid().ToString("N");
                file.FILE_NAME = Path.GetFileName(path);
                file.EXTENSION = Path.GetExtension(path);
                file.PATH = path;
                file.CREATE_TIME = DateTime.UtcNow;
                file.CREATE_USER = route.modifier;
                m_dbEntities.PDM_PPR_FILE.Add(file);
            }

            //工序按排序字段排列
            if (route.operationlist == null) return;
            // Segments are numbered 1, 2, 3 in the order RouteSegmentComparer gives their index;
            // PS_POS gets this number and PS_CODE the raw index.
            short pos = 0;
            foreach (ProcessSegmentShort shortOp in route.operationlist.OrderBy(p => p.index, new RouteSegmentComparer()))
            {
                pos++;
                // Details come from the file's operation list, matched by number and, when given,
                // version; with no match the segment keeps header fields only.
                ProcessSegment operation = m_root.operationlist == null ? null : m_root.operationlist.FirstOrDefault(p => p.number == shortOp.number
                    && (string.IsNullOrEmpty(shortOp.version) || p.version == shortOp.version));
                ImportSegment(ppr, shortOp, operation, pos);
            }
        }

        /// <summary>
        /// 同一工艺路线重新下发：删除原工序及其下属数据
        /// </summary>
        private void RemoveRouteContent(decimal pprNo)
        {
            // Segments and their child rows are deleted through the PP context; material links and
            // files are loaded and marked for deletion, which SaveChanges carries out.
            m_ppEntities.DeleteProductSegments(m_ppEntities.PDM_PRODUCT_SEGMENT.Where(p => p.PPR_NO == pprNo));
            m_dbEntities.PDM_PPR_DEF.RemoveRange(m_dbEntities.PDM_PPR_DEF.Where(p => p.PPR_NO == pprNo).ToList());
            m_dbEntities.PDM_PPR_FILE.RemoveRange(m_dbEntities.PDM_PPR_FILE.Where(p => p.PPR_NO == pprNo).ToList());
        }

        private void ImportSegment(PDM_PRODUCTION_ROUTE ppr, ProcessSegmentShort shortOp, ProcessSegment operation, short pos)
        {
            PDM_PRODUCT_SEGMENT segment = new PDM_PRODUCT_SEGMENT();
            segment.PS_NO = m_dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
            segment.PPR_NO = ppr.PPR_NO;
            segment.PS_ID = shortOp.number;
            segment.PS_NAME = shortOp.name;
            segment.PS_CODE = shortOp.index;
            segment.PS_POS = pos;
            // Outsourced when ToYN reads the flag as true, for instance 是 or 1; anything else
            // gives a production segment.
            segment.PS_TYPE = ToYN(shortOp.isoutsource) == CustomDomUtils.BooleanChar.True ?
                CustomDomUtils.ProductSegmentType.OutSource : CustomDomUtils.ProductSegmentType.Product;
            segment.STATUS = ToStatus(shortOp.state);
            segment.WORK_CENTER = PDMDom.DomGetProductDepartment(shortOp.productdepartment);
            segment.IS_KEY_SEG = ToYN(shortOp.keypro);
            segment.DESCRIPTION = shortOp.description;
            segment.EXT_VALUE01 = shortOp.outsourceunit;
            segment.CREATE_TIME = ToTime(shortOp.createtime);
            segment.CREATE_USER = shortOp.creator;
            segment.UPDATE_TIME = ToTime(shortOp.modifytime);
            segment.UPDATE_USER = shortOp.modifier;
            m_dbEntities.PDM_PRODUCT_SEGMENT.Add(segment);
            if (operation == null) return;

            // Null when the hour quota is not a number.
            segment.STD_HOUR = ToDecimal(operation.hourquota);
            segment.STD_HOUR_UOM = operation.meinh;

            //工序参数
            short parPos = 0;
            // Positions run 1, 2, 3 across all parameter groups in the order GetParameters
            // returns.
            foreach (string[] par in GetParameters(operation.parameterslist))
            {
                PDM_PS_PARAMETER parameter = new PDM_PS_PARAMETER();
                parameter.PAR_NO = m_dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                parameter.PS_NO = segment.PS_NO;
                parameter.PAR_POS = ++parPos;
                parameter.PAR_TYPE = par[0];
                parameter.PAR_ID = par[1];
                parameter.STD_VALUE = par[2];
                parameter.REC_RULE = par[3];
                parameter.REMARK = par[4];
                m_dbEntities.PDM_PS_PARAMETER.Add(parameter);
            }

            //工序资源：物料、装备、工装、设备
            ProcessSegmentResource resources = operation.resourcelist ?? new ProcessSegmentResource();
            foreach (SegmentResourceMat mat in resources.processmaterials ?? new List<SegmentResourceMat>())
            {
                // Optional lookup with no version, so an unknown material leaves MAT_DEF_NO null
                // instead of failing.
                MM_DEFINITION matDef = FindMaterial(mat.number, null, false);
                PDM_PS_MATERIAL material = new PDM_PS_MATERIAL();
                material.PS_MAT_NO = m_dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                material.PS_NO = segment.PS_NO;
                material.PS_MAT_ID = mat.number;
                material.DIRECTION = "IN";
                material.MAT_DEF_NO = matDef == null ? (decimal?)null : matDef.DEF_NO;
                material.QUANTITY = ToDecimal(mat.quota);
                material.UOM_ID = mat.unit;
                material.EXT_VALUE01 = mat.name;
                material.EXT_VALUE02 = mat.classify;
                material.EXT_QTY01 = ToDecimal(mat.suttleweight);
                material.EXT_QTY02 = ToDecimal(mat.roughweight);
                m_dbEntities.PDM_PS_MATERIAL.Add(material);
            }
            // The three resource lists are flattened to arrays of tag, number and name, tagged
            // FIXT, TOOL and EQP.
            var equipments = (resources.mpmprocessequepments ?? new List<SegmentResourceFixt>()).Select(p => new[] { "FIXT", p.number, p.name })
                .Concat((resources.mpmmeasurestoolings ?? new List<SegmentResourceTool>()).Select(p => new[] { "TOOL", p.number, p.name }))
                .Concat((resources.mpmequipments ?? new List<SegmentResourceEqp>()).Select(p => new[] { "EQP", p.number, p.name }));
            foreach (string[] eqp in equipments)
            {
                // Copied to a local because Entity Framework cannot translate an array index
                // inside the query below.
                string eqpId = eqp[1];
                PDM_PS_EQUIPMENT equipment = new PDM_PS_EQUIPMENT();
                equipment.PS_EQP_NO = m_dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                equipment.PS_NO = segment.PS_NO;
                equipment.EQP_CAT_ID = eqp[0];
                equipment.PS_EQP_ID = eqpId;
                // One query per resource; EQP_NO stays null when no equipment has that ID.
                equipment.EQP_NO = m_dbEntities.PM_EQUIPMENT.Where(p => p.EQP_ID == eqpId).Select(p => (decimal?)p.EQP_NO).FirstOrDefault();
                equipment.VALID_YN = CustomDomUtils.BooleanChar.True;
                equipment.EXT_VALUE01 = eqp[2];
                m_dbEntities.PDM_PS_EQUIPMENT.Add(equipment);
            }

            //工步：参数与检查项
            short opPos = 0;
            // Steps are numbered in file order; within a step, parameters and then checks share
            // one counter, so two parameters and one check get 1, 2 and 3.
            foreach (ProcessSegmentStep step in operation.steplist ?? new List<ProcessSegmentStep>())
            {
                PDM_PS_OPERATION op = new PDM_PS_OPERATION();
                op.PS_OP_NO = m_dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
                op.PS_NO = segment.PS_NO;
                op.PS_OP_ID = step.number;
                op.OP_NAME = step.name;
                op.OP_POS = ++opPos;
                op.DESCRIPTION = step.description;
                op.EXT_VALUE01 = step.version;
                m_dbEntities.PDM_PS_OPERATION.Add(op);

                short stepParPos = 0;
                foreach (string[] par in GetParameters(step.parameterslist))
                {
                    PDM_PS_OP_PARAMETER parameter = NewOpParameter(op, ++stepParPos, par[0], par[1], par[2]);
                    parameter.REC_RULE = par[3];
                    parameter.REMARK = par[4];
                }
                foreach (ProcessSegmentStepCheck check in step.checkinglist ?? new List<ProcessSegmentStepCheck>())
                {
                    // A check is stored as a step parameter of type JC, with its position as ID
                    // and its normal value as target.
                    PDM_PS_OP_PARAMETER parameter = NewOpParameter(op, ++stepParPos, "JC", check.position, check.normal);
                    parameter.HIGH_VALUE = check.upperlimit;
                    parameter.LOW_VALUE = check.lowerlimit;
                    parameter.RANGE_TYPE = PDMDom.DomGetRangeType(check.type);
                    parameter.PRP_TYPE = check.evaluationcriteria;
                    parameter.REC_RULE = check.frequency;
                    parameter.REMARK = check.requirement;
                }
                // Step files are typed STEP and carry the step number as remark.
                foreach (string path in step.filepaths ?? new List<string>())
                    AddSegmentFile(segment, path, "STEP", step.number);
            }

            //工序附件及关联到本工序的文档
            foreach (string path in operation.filepaths ?? new List<string>())
                AddSegmentFile(segment, path, "OPERATION", null);
            // Documents belong here when their related operation number matches and the version
            // matches or is not given; each file gets the document's softtype as type and number
            // as remark.
            var documents = (m_root.documents ?? new List<DocumentFile>()).Where(p => p.relatedoperation != null
                && p.relatedoperation.operationnumber == operation.number
                && (string.IsNullOrEmpty(p.relatedoperation.operationversion) || p.relatedoperation.operationversion == operation.version));
            foreach (DocumentFile document in documents)
            {
                foreach (string path in document.filepaths ?? new List<string>())
                    AddSegmentFile(segment, path, document.softtype, document.number);
            }
        }

        /// <summary>
        /// 参数集合展开为：类型、名称、目标值、规则（表达式）、备注
        /// </summary>
        private static IEnumerable<string[]> GetParameters(ProcessSegmentParameter parameters)
        {
            // A null parameter set gives an empty list.
            if (parameters == null) return new List<string[]>();
            // Each array holds type, name, target, rule and remark; groups come as GY, CL, JS, JJ,
            // C2, with CL's number as remark, JJ's and C2's function as rule and C2's result as
            // remark.
            var result = (parameters.gyparameters ?? new List<SegmentGYParameter>()).Select(p => new[] { "GY", p.name, p.target, null, null })
                .Concat((parameters.clparameters ?? new List<SegmentCLParameter>()).Select(p => new[] { "CL", p.name, p.target, null, p.number }))
                .Concat((parameters.jsparameters ?? new List<SegmentJSParameter>()).Select(p => new[] { "JS", p.name, p.target, null, null }))
                .Concat((parameters.jjparameters ?? new List<SegmentJJParameter>()).Select(p => new[] { "JJ", p.name, p.target, p.function, null }))
                .Concat((parameters.c2parameters ?? new List<SegmentC2Parameter>()).Select(p => new[] { "C2", p.name, p.target, p.function, p.result }));
            // Free text in other becomes one QT entry with no name and the text as target.
            if (!string.IsNullOrEmpty(parameters.other))
                result = result.Concat(new[] { new[] { "QT", null, parameters.other, null, null } });
            return result.ToList();
        }

        private PDM_PS_OP_PARAMETER NewOpParameter(PDM_PS_OPERATION op, short pos, string type, string id, string value)
        {
            // Already added to the context, so fields the caller sets afterwards are saved with
            // it.
            PDM_PS_OP_PARAMETER parameter = new PDM_PS_OP_PARAMETER();
            parameter.PAR_NO = m_dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
            parameter.PS_OP_NO = op.PS_OP_NO;
            parameter.PAR_POS = pos;
            parameter.PAR_TYPE = type;
            parameter.PAR_ID = id;
            parameter.STD_VALUE = value;
            m_dbEntities.PDM_PS_OP_PARAMETER.Add(parameter);
            return parameter;
        }

        private void AddSegmentFile(PDM_PRODUCT_SEGMENT segment, string path, string fileType, string remark)
        {
            PDM_PS_FILE file = new PDM_PS_FILE();
            file.FILE_NO = m_dbEntities.GetSequenceNextValue("PDM_SEQ_NO");
            file.PS_NO = segment.PS_NO;
            file.FILE_ID = Guid.NewGuid().ToString("N");
            file.FILE_NAME = Path.GetFileName(path);
            file.FILE_TYPE = fileType;
            file.EXTENSION = Path.GetExtension(path);
            file.PATH = path;
            file.CREATE_TIME = DateTime.UtcNow;
            // The file's creator is the segment's last modifier from the file.
            file.CREATE_USER = segment.UPDATE_USER;
            file.REMARK = remark;
            m_dbEntities.PDM_PS_FILE.Add(file);
        }

        #endregion

        #region 值转换

        private static DateTime? ToTime(string value)
        {
            DateTime time;
            // Unparsable or missing text gives null instead of failing the import.
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out time) ? time : (DateTime?)null;
        }

        private static decimal? ToDecimal(string value)
        {
            decimal number;
            // Invariant culture: 1.5 gives 1.5; empty or non-numeric text gives null.
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? number : (decimal?)null;
        }

        private static string ToStatus(string state)
        {
            // Only the exact state 已作废 (voided) maps to C; every other value, null included, maps
            // to A.
            return state == "已作废" ? "C" : "A";
        }

        private static string ToYN(string flag)
        {
            // True for 是, 1, true in any case, or the True flag value in any case; null and
            // everything else give False.
            return flag == "是" || string.Equals(flag, CustomDomUtils.BooleanChar.True, StringComparison.OrdinalIgnoreCase)
                || string.Equals(flag, "true", StringComparison.OrdinalIgnoreCase) || flag == "1" ? CustomDomUtils.BooleanChar.True : CustomDomUtils.BooleanChar.False;
        }

        #endregion
    }
}
