/*
 * Exposes suppliers over WCF: Guid and TIN lookups, GetList plus three filtered list queries, an
 * Evaluation returning a decimal, reading and saving a Formula, and add, update and delete. Only
 * the three writes take an AuditLog, and the entity is fully qualified because a bare Supplier
 * here resolves to the Contracts.Supplier namespace.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Supplier;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Supplier.Services
{
    [ServiceContract]
    public interface ISupplier
    {
        [OperationContract]
        Task<Domain.Supplier.Supplier<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<Domain.Supplier.Supplier<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<Domain.Supplier.Supplier<Guid>> GetByTIN(string TIN);

        [OperationContract]
        Task<GridResult<Domain.Supplier.Supplier<Guid>>> GetListByIdOptionTwo(Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<Domain.Supplier.Supplier<Guid>>> GetListByOtherValues(Guid identifier, Guid identifier3, string identifier2, GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<Domain.Supplier.Supplier<Guid>>> GetListSupplier(bool aprobado, GridOptions gridOptions);

        /// <summary>
        /// Takes a whole supplier record and returns a single decimal.
        /// </summary>
        [OperationContract]
        Task<decimal> Evaluation(Domain.Supplier.Supplier<Guid> supplier);

        [OperationContract]
        Task<Formula> GetFormula();

        /// <summary>
        /// The formula goes in as a plain string, while GetFormula returns a Formula object.
        /// </summary>
        [OperationContract]
        Task SaveFormula(string formula);

        [OperationContract]
        Task<Domain.Supplier.Supplier<Guid>> Add(AuditLog auditLog, Domain.Supplier.Supplier<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, Domain.Supplier.Supplier<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, Domain.Supplier.Supplier<Guid> contract);
    }
}
