/*
 * Stand-in for WCF Data Services (System.Data.Services): the service configuration that
 * InitializeService fills in, read by the stand-in host for access rules, page sizes and errors.
 */
using System.Collections.Generic;

namespace System.Data.Services
{
    /// <summary>Rights on an entity set.</summary>
    [Flags]
    public enum EntitySetRights
    {
        None = 0,
        ReadSingle = 1,
        ReadMultiple = 2,
        WriteAppend = 4,
        WriteReplace = 8,
        WriteDelete = 16,
        WriteMerge = 32,
        AllRead = ReadSingle | ReadMultiple,
        AllWrite = WriteAppend | WriteReplace | WriteDelete | WriteMerge,
        All = AllRead | AllWrite,
    }

    /// <summary>Rights on a service operation.</summary>
    [Flags]
    public enum ServiceOperationRights
    {
        None = 0,
        ReadSingle = 1,
        ReadMultiple = 2,
        AllRead = ReadSingle | ReadMultiple,
        All = AllRead,
        OverrideEntitySetRights = 4,
    }

    /// <summary>Protocol behaviour of a data service.</summary>
    public sealed class DataServiceBehavior
    {
        public Common.DataServiceProtocolVersion MaxProtocolVersion { get; set; }
    }

    /// <summary>Configuration of one data service type, made once by its InitializeService.</summary>
    public sealed class DataServiceConfiguration
    {
        private readonly Dictionary<string, EntitySetRights> m_setRights = new Dictionary<string, EntitySetRights>();
        private readonly Dictionary<string, ServiceOperationRights> m_operationRights = new Dictionary<string, ServiceOperationRights>();
        private readonly Dictionary<string, int> m_pageSizes = new Dictionary<string, int>();

        internal DataServiceConfiguration()
        {
            DataServiceBehavior = new DataServiceBehavior();
        }

        public bool UseVerboseErrors { get; set; }

        public DataServiceBehavior DataServiceBehavior { get; private set; }

        public void SetEntitySetAccessRule(string name, EntitySetRights rights)
        {
            m_setRights[name] = rights;
        }

        public void SetServiceOperationAccessRule(string name, ServiceOperationRights rights)
        {
            m_operationRights[name] = rights;
        }

        public void SetEntitySetPageSize(string name, int size)
        {
            m_pageSizes[name] = size;
        }

        // A rule for the name wins over the "*" rule; without either nothing is allowed.
        internal EntitySetRights GetEntitySetRights(string name)
        {
            return Lookup(m_setRights, name);
        }

        internal ServiceOperationRights GetServiceOperationRights(string name)
        {
            return Lookup(m_operationRights, name);
        }

        internal int GetPageSize(string name)
        {
            return Lookup(m_pageSizes, name);
        }

        private static TValue Lookup<TValue>(Dictionary<string, TValue> rules, string name)
        {
            TValue value;
            if (rules.TryGetValue(name, out value) || rules.TryGetValue("*", out value)) return value;
            return default(TValue);
        }
    }
}

namespace System.Data.Services.Common
{
    /// <summary>OData protocol versions.</summary>
    public enum DataServiceProtocolVersion
    {
        V1,
        V2,
        V3,
    }

    /// <summary>Marks an entity type as a media link entry: its entity has a file (media resource).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class HasStreamAttribute : Attribute
    {
    }
}
