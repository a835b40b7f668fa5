/*
 * Declares a WCF service contract for company-level feature configurations keyed by Guid, with a
 * single lookup, two grid listings, and add, update and delete. Every operation takes an AuditLog
 * first, reads included.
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
    public interface IFeatureConfigurationCompany
    {
        [OperationContract]
        Task<FeatureConfigurationCompany<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<FeatureConfigurationCompany<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        /// <summary>
        /// Takes two Guids and a string in the order identifer, identifer3, identifer2, then the
        /// GridOptions. Callers must keep the two Guids in that order, since both share one type
        /// and the compiler will not catch a swap.
        /// </summary>
        [OperationContract]
        Task<GridResult<FeatureConfigurationCompany<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid identifer, Guid identifer3, string identifer2, GridOptions gridOptions);

        [OperationContract]
        Task<FeatureConfigurationCompany<Guid>> Add(AuditLog auditLog, FeatureConfigurationCompany<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, FeatureConfigurationCompany<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, FeatureConfigurationCompany<Guid> contract);
    }
}
