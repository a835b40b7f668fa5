/*
 * Declares a WCF service contract for cities keyed by Guid, with a lookup, two grid listings, and
 * add, update and delete. Only the three writes take an AuditLog.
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
    public interface ICity
    {
        [OperationContract]
        Task<City<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<City<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Takes a Guid alongside the GridOptions, unlike GetList, which takes GridOptions alone.
        /// </summary>
        [OperationContract]
        Task<GridResult<City<Guid>>> GetListByIdOptionTwo(Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<City<Guid>> Add(AuditLog auditLog, City<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, City<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, City<Guid> contract);
    }
}
