/*
 * Declares a WCF service contract for payment methods keyed by Guid. Get and GetList carry no
 * AuditLog, while every write carries one beside the entity. Add returns the entity and the others
 * return a bare Task.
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
    public interface IPaymentMethod
    {
        [OperationContract]
        Task<PaymentMethod<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<PaymentMethod<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<PaymentMethod<Guid>> Add(AuditLog auditLog, PaymentMethod<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, PaymentMethod<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, PaymentMethod<Guid> contract);
    }
}
