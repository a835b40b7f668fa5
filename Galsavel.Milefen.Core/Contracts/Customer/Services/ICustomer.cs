/*
 * WCF service contract for Customer records keyed by Guid, with the caller's AuditLog first in
 * each operation. The type is written as Domain.Customer.Customer<Guid>, because a bare Customer
 * would resolve to the enclosing Contracts.Customer namespace.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Customer;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Customer.Services
{
    [ServiceContract]
    public interface ICustomer
    {
        [OperationContract]
        Task<Domain.Customer.Customer<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<Domain.Customer.Customer<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<Domain.Customer.Customer<Guid>> Add(AuditLog auditLog, Domain.Customer.Customer<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Domain.Customer.Customer<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Domain.Customer.Customer<Guid> contract);
    }
}
