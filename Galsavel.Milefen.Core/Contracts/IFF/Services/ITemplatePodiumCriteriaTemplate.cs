/*
 * Exposes TemplatePodiumCriteriaTemplate<Guid> records over WCF with get, list, add, update and
 * delete operations plus GetListParent, with an AuditLog required only on writes.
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
    public interface ITemplatePodiumCriteriaTemplate
    {
        [OperationContract]
        Task<TemplatePodiumCriteriaTemplate<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<TemplatePodiumCriteriaTemplate<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// GetListParent takes a bare Guid and no GridOptions, unlike GetList, so its GridResult is
        /// built without any caller-supplied grid settings.
        /// </summary>
        [OperationContract]
        Task<GridResult<TemplatePodiumCriteriaTemplate<Guid>>> GetListParent(Guid identifer);

        [OperationContract]
        Task<TemplatePodiumCriteriaTemplate<Guid>> Add(AuditLog auditLog, TemplatePodiumCriteriaTemplate<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, TemplatePodiumCriteriaTemplate<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, TemplatePodiumCriteriaTemplate<Guid> contract);
    }
}
