/*
 * Declares a WCF service contract for delivery agreements keyed by Guid. The two reads take no
 * AuditLog, while Add, Update and Delete each take one beside the entity. Add alone returns the
 * entity.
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
    public interface IDeliveryAgreement
    {
        [OperationContract]
        Task<DeliveryAgreement<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<DeliveryAgreement<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<DeliveryAgreement<Guid>> Add(AuditLog auditLog, DeliveryAgreement<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, DeliveryAgreement<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, DeliveryAgreement<Guid> contract);
    }
}
