/*
 * Exposes HistoricalConsumption<Guid> records over WCF: Guid lookup and several list queries with
 * no AuditLog, AuditLog-bearing add, update and delete, a SaveMassive call driven by an int,
 * averaging queries returning AverageInfo, and validation of StructureXLS rows.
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
    public interface IHistoricalConsumption
    {
        [OperationContract]
        Task<HistoricalConsumption<Guid>> Get(Guid id);

        [OperationContract]
        Task<HistoricalConsumption<Guid>> Add(AuditLog auditLog, HistoricalConsumption<Guid> pp);

        /// <summary>
        /// Takes only an int control and no AuditLog, and returns an ActionResult wrapping
        /// HistoricalConsumption&lt;Guid&gt;.
        /// </summary>
        [OperationContract]
        Task<ActionResult<HistoricalConsumption<Guid>>> SaveMassive(int control);

        [OperationContract]
        Task Update(AuditLog auditLog, HistoricalConsumption<Guid> pp);

        [OperationContract]
        Task Delete(AuditLog auditLog, HistoricalConsumption<Guid> pp);

        [OperationContract]
        Task<GridResult<HistoricalConsumption<Guid>>> GetList(GridOptions gridOptions);

        [OperationContract]
        Task<GridResult<HistoricalConsumption<Guid>>> GetListHC(string product);

        /// <summary>
        /// Both GetListMultipleParams variants have identical signatures, a list of strings in and
        /// AverageInfo rows out, so only the operation name selects one.
        /// </summary>
        [OperationContract]
        Task<GridResult<AverageInfo>> GetListMultipleParams(List<string> parameters);

        [OperationContract]
        Task<GridResult<AverageInfo>> GetListMultipleParams2(List<string> parameters);

        [OperationContract]
        Task<GridResult<HistoricalConsumption<Guid>>> GetListPagingQueryAsync(QueryDefinition query, GridOptions gridOptions);

        /// <summary>
        /// Returns a bare Task; the Token Guid and email are the only inputs besides the rows.
        /// </summary>
        [OperationContract]
        Task ValidateHistoricalConsumption(List<StructureXLS> structureXLs, Guid Token, string email);
    }
}
