/*
 * Declares a WCF service contract for AdressPurpose records keyed by Guid. Get and GetList carry
 * no AuditLog, while every write carries one beside the entity. Add returns the stored entity and
 * the others return a bare Task.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.IFF.Services
{
    [ServiceContract]
    public interface IAdressPurpose
    {
        [OperationContract]
        Task<AdressPurpose<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<AdressPurpose<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<AdressPurpose<Guid>> Add(AuditLog auditLog, AdressPurpose<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, AdressPurpose<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, AdressPurpose<Guid> contract);
    }
}
