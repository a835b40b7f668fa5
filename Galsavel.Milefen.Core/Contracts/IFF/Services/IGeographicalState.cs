/*
 * Declares a WCF service contract for geographical states keyed by Guid, with a lookup, two grid
 * listings, and add, update and delete. Only the three writes take an AuditLog, and only Add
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
    public interface IGeographicalState
    {
        [OperationContract]
        Task<GeographicalState<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<GeographicalState<Guid>>> GetList(GridOptions gridOptions);

        /// <summary>
        /// Takes a Guid alongside the GridOptions, matching the method of the same name on the city
        /// contract.
        /// </summary>
        [OperationContract]
        Task<GridResult<GeographicalState<Guid>>> GetListByIdOptionTwo(Guid id, GridOptions gridOptions);

        [OperationContract]
        Task<GeographicalState<Guid>> Add(AuditLog auditLog, GeographicalState<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, GeographicalState<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, GeographicalState<Guid> contract);
    }
}
