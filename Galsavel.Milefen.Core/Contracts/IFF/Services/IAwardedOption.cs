/*
 * Declares a WCF service contract for awarded options keyed by Guid. Reads take only an id or
 * GridOptions, while Add, Update and Delete each take an AuditLog and the entity. Add alone
 * returns the entity.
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
    public interface IAwardedOption
    {
        [OperationContract]
        Task<AwardedOption<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<AwardedOption<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<AwardedOption<Guid>> Add(AuditLog auditLog, AwardedOption<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, AwardedOption<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, AwardedOption<Guid> contract);
    }
}
