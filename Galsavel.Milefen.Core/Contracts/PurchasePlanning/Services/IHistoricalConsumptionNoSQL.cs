/*
 * Exposes a second HistoricalConsumption<Guid> contract over WCF, with queries taking an untyped
 * List<object> of parameters, an Add that returns no record, and a SaveMassive whose ActionResult
 * wraps an int.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.PurchasePlanning;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Core.Contracts.PurchasePlanning.Services
{
    [ServiceContract]
    public interface IHistoricalConsumptionNoSQL
    {
        /// <summary>
        /// GetAll pairs a string with an IEnumerable of records in a single KeyValuePair.
        /// </summary>
        [OperationContract]
        Task<KeyValuePair<string, IEnumerable<HistoricalConsumption<Guid>>>> GetAll(List<object> parameters);

        [OperationContract]
        Task<IEnumerable<AverageInfo>> GetAverageData(List<object> parameters);

        [OperationContract]
        Task<IEnumerable<AverageInfo>> GetChartFilterInfo(List<object> parameters);

        [OperationContract]
        Task Add(AuditLog auditLog, HistoricalConsumption<Guid> pp);

        [OperationContract]
        Task<ActionResult<int>> SaveMassive(int control);
    }
}
