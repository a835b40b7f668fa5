/*
 * Declares a WCF service contract for country category variables keyed by Guid, with a lookup, two
 * grid listings, and add, update and delete. Only the writes take an AuditLog, and only Add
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
    public interface ICountryCategoryVariable
    {
        [OperationContract]
        Task<CountryCategoryVariable<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<CountryCategoryVariable<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Takes a CountryID Guid before the GridOptions. Like the other reads in this contract, it
        /// carries no AuditLog.
        /// </summary>
        [OperationContract]
        Task<GridResult<CountryCategoryVariable<Guid>>> GetListByCountry(Guid CountryID, GridOptions gridOptions);

        [OperationContract]
        Task<CountryCategoryVariable<Guid>> Add(AuditLog auditLog, CountryCategoryVariable<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, CountryCategoryVariable<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, CountryCategoryVariable<Guid> contract);
    }
}
