/*
 * Declares a WCF service contract for feature configurations keyed by Guid, with a single lookup,
 * a grid listing shaped by GridOptions, and add, update and delete. Every operation takes an
 * AuditLog as its first argument, the reads included.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Feature;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Feature
{
    [ServiceContract]
    public interface IFeatureConfiguration
    {
        [OperationContract]
        Task<FeatureConfiguration<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<FeatureConfiguration<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Add hands the entity back in its Task, while Update and Delete return a bare Task.
        /// </summary>
        [OperationContract]
        Task<FeatureConfiguration<Guid>> Add(AuditLog auditLog, FeatureConfiguration<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, FeatureConfiguration<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, FeatureConfiguration<Guid> contract);
    }
}
