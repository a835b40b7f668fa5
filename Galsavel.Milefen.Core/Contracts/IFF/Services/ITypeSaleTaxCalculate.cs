/*
 * Exposes TypeSaleTaxCalculate<Guid> records over WCF with get, add, update and delete but no list
 * operation, so callers can reach a record only through its Guid.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.IFF;

namespace Galsavel.Milefen.Core.Contracts.IFF.Services
{
    [ServiceContract]
    public interface ITypeSaleTaxCalculate
    {
        [OperationContract]
        Task<TypeSaleTaxCalculate<Guid>> Get(Guid id);

        /// <summary>
        /// In each write the AuditLog comes before the record.
        /// </summary>
        [OperationContract]
        Task<TypeSaleTaxCalculate<Guid>> Add(AuditLog auditLog, TypeSaleTaxCalculate<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, TypeSaleTaxCalculate<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, TypeSaleTaxCalculate<Guid> contract);
    }
}
