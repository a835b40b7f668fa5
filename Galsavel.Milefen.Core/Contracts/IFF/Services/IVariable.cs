/*
 * Exposes Variable<Guid> records as a WCF service contract: Get by Guid and GetList by GridOptions
 * read without an AuditLog, while Add, Update and Delete each take one before the record.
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
    public interface IVariable
    {
        [OperationContract]
        Task<Variable<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<Variable<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Add is the only write returning a Variable&lt;Guid&gt;; Update and Delete yield a bare
        /// Task.
        /// </summary>
        [OperationContract]
        Task<Variable<Guid>> Add(AuditLog auditLog, Variable<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Variable<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Variable<Guid> contract);
    }
}
