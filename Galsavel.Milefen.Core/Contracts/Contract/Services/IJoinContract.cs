/*
 * WCF service contract for JoinContract records keyed by Guid. Each operation takes the caller's
 * AuditLog first. It offers Get, four list variants, and add, update and delete calls that take
 * the full entity.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Contract;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Contract.Services
{
    [ServiceContract]
    public interface IJoinContract
    {
        [OperationContract]
        Task<JoinContract<Guid>> Get(AuditLog auditLog, Guid id);

        [OperationContract]
        Task<GridResult<JoinContract<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<JoinContract<Guid>>> GetListPaginadoById(AuditLog auditLog, Guid id, GridOptions gridOptions);

        /// <summary>
        /// Arguments come in the order id, id3, id2, so a caller passing them by position puts the
        /// second Guid before the string.
        /// </summary>
        [OperationContract]
        Task<GridResult<JoinContract<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions);

        /// <summary>
        /// The parameter is spelled identifer, and WCF uses that name as the message part name.
        /// </summary>
        [OperationContract]
        Task<GridResult<JoinContract<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions);

        [OperationContract]
        Task<JoinContract<Guid>> Add(AuditLog auditLog, JoinContract<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, JoinContract<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, JoinContract<Guid> contract);
    }
}
