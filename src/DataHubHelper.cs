/*
 * Reads and writes variable values on the DataHub server through the session held by
 * DataHubSession.Current. Nodes are found either by browse paths resolved from the server's root
 * folder or by a given NodeId. The write methods throw on a missing session, an unresolved path or
 * a bad write status. The read methods catch every exception and report failure through a bool or
 * a message string, with the out value set to null.
 */
using Opc.Ua.Client;
using Opc.Ua;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
namespace PrilaRo.Mes.WebServer
{
    public static class DataHubHelper
    {
        /// <summary>
        /// All keys are resolved in one TranslateBrowsePaths call and all values are sent in one
        /// WriteAttributes request; if any path fails to resolve, the method throws before anything
        /// is written.
        /// </summary>
        public static void WriteDataHubValuesWithBrowseNames(Dictionary<string, object> oragionDic)
        {
            Session session = DataHubSession.Current.Connection;
            if (session == null)
            {
                throw new ServiceResultException(StatusCodes.BadNotConnected, "session is null");
            }
            NodeId rootNodeID = new NodeId(Opc.Ua.Objects.RootFolder, 0);
            List<string> nodeNames = new List<string>();
            foreach (string bName in oragionDic.Keys)
            {
                nodeNames.Add(bName.ToString());
            }
            // Results come back in the order of nodeNames, which is how index i pairs each NodeId
            // with its original key.
            UaResultCollection<NodeId> translateResults = session.TranslateBrowsePaths(rootNodeID, nodeNames);
            int nodeCounts = nodeNames.Count;
            Dictionary<NodeId, DataValue> NodeId_Values_Dic = new Dictionary<NodeId, DataValue>();
            for (int i = 0; i < nodeCounts; i++)
            {

                if (translateResults[i].IsGood)
                {
                    // Dictionary.Add throws ArgumentException if two keys resolve to the same
                    // NodeId.
                    NodeId_Values_Dic.Add(translateResults[i].Result, new Opc.Ua.DataValue(new Variant(oragionDic[nodeNames[i]]), StatusCodes.Good));
                }
                else
                {
                    throw new ServiceResultException(translateResults[i].Error);
                }
            }
            // Only reachable with an empty input dictionary, because any unresolved path has
            // already thrown.
            if (NodeId_Values_Dic.Count <= 0)
            {
                return;
            }
            WriteValueCollection writeVaues = new WriteValueCollection();
            Utils.Trace("WriteDatahbValuesFrBrowseName Started.");
            foreach (NodeId _nNodeID in NodeId_Values_Dic.Keys)
            {
                WriteValue writeTemp = new WriteValue();
                writeTemp.AttributeId = Attributes.Value;
                writeTemp.IndexRange = null;
                writeTemp.NodeId = _nNodeID;
                writeTemp.Value = NodeId_Values_Dic[_nNodeID];
                writeVaues.Add(writeTemp);
            }
            //write value
            var results = session.WriteAttributes(writeVaues);
            // Results are indexed like writeVaues, and the first bad status throws; because the
            // request was sent as one batch, other items in it may already have been written.
            for (int i_Temp = 0; i_Temp < results.Count; i_Temp++)
            {
                var statusCode = results[i_Temp];

                if (ServiceResult.IsBad(statusCode))
                {
                    string tempErrMsg = string.Format("Failt to write: {0}", statusCode.ToString());
                    throw (new Exception(tempErrMsg));
                }
                Utils.Trace("WriteDatahubValuesFrBrowseName OK: {0},{1}", writeVaues[i_Temp].NodeId, writeVaues[i_Temp].Value.SourceTimestamp.ToLocalTime().ToString("hh:mm:ss.fff"));

            }
        }
        /// <summary>
        /// Returns true once the path resolves and the read completes, even when ReadValue returns
        /// null and value stays null. A failed translation is thrown and caught right here, so it
        /// yields false just like a missing session.
        /// </summary>
        public static bool ReadDatahubValueFrBrowseName(string browseName, out object value)
        {
            try
            {
                Session session = DataHubSession.Current.Connection;
                NodeId rootNodeID = new NodeId(Opc.Ua.Objects.RootFolder, 0);
                if (session == null)
                {
                    value = null;
                    return false;
                }
                UaResult<NodeId> nodeIDss = session.TranslateBrowsePath(rootNodeID, browseName);
                if (!nodeIDss.IsGood)
                {
                    throw new ServiceResultException(nodeIDss.Error);
                }
                NodeId nNodeID = nodeIDss.Result;
                DataValue temp = session.ReadValue(nNodeID);

                if (temp != null)
                {
                    value = temp.Value;
                }
                else
                {
                    value = null;
                }
                return true;
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
        }
        /// <summary>
        /// Follows the same flow but returns text. On success it returns the resolved NodeId's
        /// identifier (a numeric identifier 1001 gives "1001"); otherwise it returns the exception
        /// message or "session is null".
        /// </summary>
        public static string ReadDatahubValueFrBrowseNameString(string browseName, out object value)
        {
            try
            {
                Session session = DataHubSession.Current.Connection;
                NodeId rootNodeID = new NodeId(Opc.Ua.Objects.RootFolder, 0);
                if (session == null)
                {
                    value = null;
                    return "session is null";
                }
                UaResult<NodeId> nodeIDss = session.TranslateBrowsePath(rootNodeID, browseName);
                if (!nodeIDss.IsGood)
                {
                    throw new ServiceResultException(nodeIDss.Error);
                }
                NodeId nNodeID = nodeIDss.Result;
                DataValue temp = session.ReadValue(nNodeID);

                if (temp != null)
                {

                    value = temp.Value;

                }
                else
                {

                    value = null;
                }
                return nNodeID.Identifier.ToString();
            }
            catch (Exception ex)
            {
                value = null;
                return ex.Message;
            }
        }
        /// <summary>
        /// Skips path translation and reads the given NodeId directly; the bare catch turns any
        /// failure into false with value null.
        /// </summary>
        public static bool ReadDatahubValueFrNodeID(NodeId nodeID, out object value)
        {
            try
            {
                Session session = DataHubSession.Current.Connection;
                if (session == null)
                {
                    value = null;
                    return false;
                }
                DataValue temp = session.ReadValue(nodeID);

                if (temp != null)
                {
                    value = temp.Value;
                }
                else
                {
                    value = null;
                }
                return true;
            }
            catch
            {

                value = null;
                return false;
            }
        }
        public static void WriteDataHubValueWithBrowseName(string browserName, object value)
        {
            // Wraps the single pair in a one-entry dictionary, so it gets the batch write's
            // behaviour and exceptions.
            WriteDataHubValuesWithBrowseNames(new Dictionary<string, object>() { { browserName, value } });
        }
    }
}
