/*
 * Declares a WCF service contract for payment conditions keyed by Guid. The reads take no
 * AuditLog, while Add, Update and Delete each take one with the entity. Add alone returns the
 * entity; Update and Delete return a bare Task.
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
    public interface IPaymentCondition
    {
        [OperationContract]
        Task<PaymentCondition<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<PaymentCondition<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<PaymentCondition<Guid>> Add(AuditLog auditLog, PaymentCondition<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, PaymentCondition<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, PaymentCondition<Guid> contract);
    }
}
