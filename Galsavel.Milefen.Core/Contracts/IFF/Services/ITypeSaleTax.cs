/*
 * Exposes TypeSaleTax<Guid> records through a WCF service contract of five Task-returning
 * operations: Guid lookup, GridOptions listing, and AuditLog-bearing add, update and delete.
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
    public interface ITypeSaleTax
    {
        [OperationContract]
        Task<TypeSaleTax<Guid>> Get(Guid id);

        /// <summary>
        /// The list comes back wrapped in a GridResult rather than as a plain collection.
        /// </summary>
        [OperationContract]
        Task<GridResult<TypeSaleTax<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<TypeSaleTax<Guid>> Add(AuditLog auditLog, TypeSaleTax<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, TypeSaleTax<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, TypeSaleTax<Guid> contract);
    }
}
