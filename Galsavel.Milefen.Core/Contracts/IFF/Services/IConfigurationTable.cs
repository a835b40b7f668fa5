/*
 * Declares a WCF service contract with one read operation that lists ConfigurationTable rows by
 * two Guids, a string and GridOptions. It takes no AuditLog, so the Audit namespace is not
 * imported.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.IFF.Services
{
    [ServiceContract]
    public interface IConfigurationTable
    {
        [OperationContract]
        Task<GridResult<ConfigurationTable<Guid>>> GetListByOtherValues(Guid id, Guid id3, string id2, GridOptions gridOptions);
    }
}
