/*
 * Calls a remote purchase planning service over WCF; the PurchasePlanningData alias stands for the
 * Guid-keyed planning entity. For each public method, GetFactory builds a fresh ChannelFactory,
 * one channel carries a single awaited call with its AuditLog, and the factory is closed on
 * success or aborted on failure. Delete rethrows the original exception, and the other methods
 * wrap it in a plain Exception. Settings come from appSettings on every call unless the instance
 * was created in .NET Core mode, in which case the caller's property values are used.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.PurchasePlanning.Services;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;
using PurchasePlanningData = Galsavel.Milefen.Core.Domain.PurchasePlanning.PurchasePlanning<System.Guid>;

namespace Galsavel.Milefen.Services.Proxies
{
    /// <summary>
    /// Holds configuration only; no channel or factory outlives a single method call.
    /// </summary>
    public class PurchasePlanningProxy
    {
        /// <summary>
        /// In .NET Core mode no configuration file is read, so the endpoint, credentials, limits
        /// and timeouts must all be assigned before use.
        /// </summary>
        public PurchasePlanningProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }

        /// <summary>
        /// The audit log is forwarded even on this read, unchanged, together with the id.
        /// </summary>
        public async Task<PurchasePlanningData> Get(AuditLog auditLog, Guid id)
        {
            // Stays null when GetFactory throws, hence the null-conditional Abort in the catch.
            ChannelFactory<IPurchasePlanning> factory = null;
            try
            {
                factory = GetFactory();

                // Closing the factory afterwards also closes this channel.
                PurchasePlanningData result = await factory.CreateChannel().Get(auditLog, id);

                factory.Close();

                return result;

            }
            catch (Exception ex)
            {
                // Abort skips the graceful shutdown, which could throw on a faulted channel.
                factory?.Abort();
                // Callers must read InnerException for the actual timeout, fault or configuration
                // error, and GetFactory errors are nested twice.
                throw new Exception("The configuration of end point has problem", ex);
            }
        }

        /// <summary>
        /// A null gridOptions reaches the service unchanged.
        /// </summary>
        public async Task<GridResult<PurchasePlanningData>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IPurchasePlanning> factory = null;
            try
            {

                factory = GetFactory();
                GridResult<PurchasePlanningData> gridResult = await factory.CreateChannel().GetList(auditLog, gridOptions);

                factory.Close();

                return gridResult;

            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }

        /// <summary>
        /// The result is the service's returned copy, so any values it assigns appear there rather
        /// than on pp.
        /// </summary>
        public async Task<PurchasePlanningData> Add(AuditLog auditLog, PurchasePlanningData pp)
        {
            ChannelFactory<IPurchasePlanning> factory = null;
            try
            {
                factory = GetFactory();
                PurchasePlanningData result = await factory.CreateChannel().Add(auditLog, pp);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }

        /// <summary>
        /// Completes without a value; an exception is the only sign of failure.
        /// </summary>
        public async Task Update(AuditLog auditLog, PurchasePlanningData pp)
        {
            ChannelFactory<IPurchasePlanning> factory = null;
            try
            {
                factory = GetFactory();
                await factory.CreateChannel().Update(auditLog, pp);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }

        /// <summary>
        /// Because GetFactory runs outside the try, its wrapped configuration error escapes
        /// directly. A failing remote call keeps its original exception type through the bare
        /// throw.
        /// </summary>
        public async Task Delete(AuditLog auditLog, PurchasePlanningData pp)
        {
            ChannelFactory<IPurchasePlanning> factory = GetFactory();
            try
            {
                await factory.CreateChannel().Delete(auditLog, pp);
                factory.Close();
            }
            catch
            {
                // factory is always set here, since GetFactory completed before the try.
                factory.Abort();
                throw;
            }
        }

        /// <summary>
        /// Nothing is cached; each call reparses settings in the default mode and builds a new
        /// binding.
        /// </summary>
        private ChannelFactory<IPurchasePlanning> GetFactory()
        {
            try
            {
                // This overwrites the public properties from appSettings, discarding anything the
                // caller set.
                if (!IsNetCore) GetNotNetCoreConfig();

                // The endpoint must use https, and the credentials travel in the SOAP message.
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);

                ChannelFactory<IPurchasePlanning> factory = new ChannelFactory<IPurchasePlanning>(
                    binding,
                    new EndpointAddress(EndPointService));

                // These fill the user name token that the security mode requires.
                factory.Credentials.UserName.UserName = ServiceUser;
                factory.Credentials.UserName.Password = ServicePass;

                return factory;
            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// SetProxyConfiguration copies these onto the binding; callers set them by hand only in
        /// .NET Core mode.
        /// </summary>
        public long maxBufferPoolSize { get; set; }
        public int maxBufferSize { get; set; }
        public long maxReceivedMessageSize { get; set; }
        public int maxDepth { get; set; }
        public int maxStringContentLength { get; set; }
        public int maxArrayLength { get; set; }
        public int maxBytesPerRead { get; set; }
        public int maxNameTableCharCount { get; set; }
        public TimeSpan openTimeout { get; set; }
        public TimeSpan closeTimeout { get; set; }
        public TimeSpan sendTimeout { get; set; }
        public TimeSpan receiveTimeout { get; set; }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        private bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// A missing key throws on ToString of null, and a bad value throws during parsing;
        /// GetFactory wraps either one.
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            maxBufferPoolSize = long.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = int.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = long.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = int.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = int.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = int.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = int.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = int.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            // hh:mm:ss values, so "00:02:00" is a two-minute close timeout.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            // The endpoint key is the only setting that differs from the sibling proxies.
            EndPointService = ConfigurationManager.AppSettings["PurchasePlanningEndPoint"].ToString();
        }

        /// <summary>
        /// Applies the stored values to the binding; the ReaderQuotas limits cap the size and
        /// nesting of incoming XML.
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = maxBufferPoolSize;
            // In buffered transfer this must equal MaxReceivedMessageSize, for example both
            // 524288, or channel creation fails.
            binding.MaxBufferSize = maxBufferSize;
            binding.MaxReceivedMessageSize = maxReceivedMessageSize;
            binding.OpenTimeout = openTimeout;
            binding.CloseTimeout = closeTimeout;
            binding.SendTimeout = sendTimeout;
            binding.ReceiveTimeout = receiveTimeout;
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        }

    }
}
