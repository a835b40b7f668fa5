/*
 * Declares a one-operation WCF service contract that takes the caller's AuditLog, a Body string
 * and an email string, and returns no data.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;

namespace Galsavel.Milefen.Core.Contracts.CommonFunctions.Services
{
    [ServiceContract]
    public interface ICommonFunctions
    {
        [OperationContract]
        Task SendEmailSupport(AuditLog auditLog, string Body, string email);
    }
}
