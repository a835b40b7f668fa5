/*
 * Wraps calls to a remote purchase order reason service over a BasicHttpBinding that sends user
 * name credentials over HTTPS. Each public method builds a fresh ChannelFactory through
 * GetFactory, creates one channel and awaits a single call. It then closes the factory on success
 * or aborts it on failure. GetFactory loads limits, timeouts, credentials and the endpoint from
 * AppSettings unless the instance was built for .NET Core, in which case the caller must set the
 * properties first. SetProxyConfiguration then copies them onto the binding.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.IFF.Services;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Galsavel.Milefen.Services.Proxies
{
    public class PurchaseOrderReasonProxy
    {
        /// <summary>
        /// With isNetCore true nothing is read from configuration, so every property in the region
        /// below must be assigned before the first call or it reaches the binding as null, zero or
        /// TimeSpan.Zero.
        /// </summary>
        public PurchaseOrderReasonProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }

        /// <summary>
        /// Get and GetList pass no AuditLog, unlike Add, Update and Delete.
        /// </summary>
        public async Task<PurchaseOrderReason<Guid>> Get(System.Guid id)
        {
            // Kept outside the try so the catch can abort it; it stays null if GetFactory throws,
            // hence the null-conditional Abort.
            ChannelFactory<IPurchaseOrderReason> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                var result = await service.Get(id);
                // Only reached when the awaited call succeeds; closing the factory also closes the
                // channel created from it.
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                // Any failure, whether from configuration, transport or the service, is rethrown
                // as a plain Exception with a fixed message, and the real cause is in
                // InnerException; configuration errors are wrapped twice because GetFactory wraps
                // them too.
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }


        public async Task<GridResult<PurchaseOrderReason<Guid>>> GetList(
            GridOptions gridOptions = null)
        {
            ChannelFactory<IPurchaseOrderReason> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                // A null gridOptions is passed through unchanged.
                var result = await service.GetList(gridOptions);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<PurchaseOrderReason<Guid>> Add(AuditLog auditLog, PurchaseOrderReason<Guid> contract)
        {
            ChannelFactory<IPurchaseOrderReason> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                var result = await service.Add(auditLog, contract);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task Update(AuditLog auditLog, PurchaseOrderReason<Guid> contract)
        {
            ChannelFactory<IPurchaseOrderReason> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                // No result is returned, so the task completing is the only success signal.
                await service.Update(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task Delete(AuditLog auditLog, PurchaseOrderReason<Guid> contract)
        {
            // Here GetFactory runs before the try, so a configuration failure propagates with only
            // GetFactory's own wrapping, and no Abort runs because no factory exists yet.
            var factory = GetFactory();
            try
            {
                var service = factory.CreateChannel();

                await service.Delete(auditLog, contract);
                factory.Close();
            }
            catch
            {
                // factory cannot be null here, so Abort needs no null check; the bare throw
                // rethrows the original exception with its stack trace, so callers of Delete see
                // the underlying exception rather than the generic wrapper used by the other
                // methods.
                factory.Abort();
                throw;
            }
        }

        #region Propiedades 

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

        private bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Runs for every operation, rereading configuration and building a new binding and factory
        /// each time.
        /// </summary>
        private ChannelFactory<IPurchaseOrderReason> GetFactory()
        {
            try
            {
                if (!this.IsNetCore)
                {
                    this.GetNotNetCoreConfig();
                }
                // Under TransportWithMessageCredential the user name and password travel in the
                // SOAP message over HTTPS, so EndPointService is expected to be an https address.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                this.SetProxyConfiguration(binding);
                return new ChannelFactory<IPurchaseOrderReason>(binding, new EndpointAddress(this.EndPointService))
                {
                    Credentials =
                    {
                        UserName = { UserName = this.ServiceUser, Password = this.ServicePass }
                    }
                };
            }
            catch (Exception ex)
            {
                // The calling method's catch wraps this again, leaving the original error two
                // InnerException levels down.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        private void GetNotNetCoreConfig()
        {
            // A missing key makes AppSettings return null and ToString throw, and a malformed
            // value makes Parse throw; either stops the read partway with earlier properties
            // already replaced.
            maxBufferPoolSize = long.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = int.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = long.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());

            maxDepth = int.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = int.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = int.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = int.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = int.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());

            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());

            // UserName and Password are shared key names, while the endpoint key below is the only
            // one specific to this service.
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();

            EndPointService = ConfigurationManager.AppSettings["PurchaseOrderReasonEndPoint"].ToString();
        }

        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // Values go onto the binding as stored; in WCF's default buffered mode, maxBufferSize
            // is expected to match maxReceivedMessageSize, for example both 65536.
            binding.MaxBufferPoolSize = this.maxBufferPoolSize;
            binding.MaxBufferSize = this.maxBufferSize;
            binding.MaxReceivedMessageSize = this.maxReceivedMessageSize;
            binding.OpenTimeout = this.openTimeout;
            binding.CloseTimeout = this.closeTimeout;
            binding.SendTimeout = this.sendTimeout;
            binding.ReceiveTimeout = this.receiveTimeout;

            // Reader quotas bound the depth and size of the XML read from incoming messages.
            binding.ReaderQuotas.MaxDepth = this.maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = this.maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = this.maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = this.maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = this.maxNameTableCharCount;
        }

        #endregion

    }
}
