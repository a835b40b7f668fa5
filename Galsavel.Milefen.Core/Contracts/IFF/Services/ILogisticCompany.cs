/*
 * Declares a WCF service contract for logistic companies keyed by Guid. The two reads carry no
 * AuditLog, while every write carries one with the entity. Add returns the entity and the others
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
    public interface ILogisticCompany
    {
        [OperationContract]
        Task<LogisticCompany<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<LogisticCompany<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<LogisticCompany<Guid>> Add(AuditLog auditLog, LogisticCompany<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, LogisticCompany<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, LogisticCompany<Guid> contract);
    }
}
