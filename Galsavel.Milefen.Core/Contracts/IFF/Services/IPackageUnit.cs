/*
 * Declares a WCF service contract for package units keyed by Guid. Get and GetList take no
 * AuditLog, while each write takes one beside the entity. Add returns the entity and the others
 * return a bare Task.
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
    public interface IPackageUnit
    {
        [OperationContract]
        Task<PackageUnit<Guid>> Get(Guid id);

        [OperationContract]
        Task<GridResult<PackageUnit<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<PackageUnit<Guid>> Add(AuditLog auditLog, PackageUnit<Guid> contract);

        [OperationContract]
        Task Update(AuditLog auditLog, PackageUnit<Guid> contract);

        [OperationContract]
        Task Delete(AuditLog auditLog, PackageUnit<Guid> contract);
    }
}
