/*
 * Exposes CorporateSector<Guid> records over WCF with get by Guid, GridOptions listing into a
 * GridResult, and AuditLog-bearing add, update and delete of a whole record.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.RALLANO;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.RALLANO.Services
{
    [ServiceContract]
    public interface ICorporateSector
    {
        [OperationContract]
        Task<CorporateSector<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<CorporateSector<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Add is the only write that returns the CorporateSector&lt;Guid&gt;.
        /// </summary>
        [OperationContract]
        Task<CorporateSector<Guid>> Add(AuditLog auditLog, CorporateSector<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, CorporateSector<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, CorporateSector<Guid> contract);
    }
}
