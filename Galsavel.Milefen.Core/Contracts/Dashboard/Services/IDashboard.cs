/*
 * Declares a WCF service contract with one asynchronous operation, GetGraphic, which takes an
 * AuditLog and a GraficaDashboardAdmin and returns dashboard rows keyed by Guid inside a
 * GridResult.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Data;
using Galsavel.Milefen.Core.Domain.Dashboard;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.Dashboard.Services
{
    [ServiceContract]
    public interface IDashboard
    {
        [OperationContract]
        Task<GridResult<Domain.Dashboard.Dashboard<Guid>>> GetGraphic(AuditLog audilog, GraficaDashboardAdmin grafica);
    }
}
