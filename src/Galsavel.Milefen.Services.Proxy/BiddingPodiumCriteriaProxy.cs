/*
 * Calls the remote bidding podium criteria service (get, add, update, delete and two paged list
 * queries) over a basic HTTP binding that needs HTTPS plus a user name and password sent in the
 * message. Each public method asks GetFactory for a new ChannelFactory, makes one call on a
 * channel from it, then closes the factory on success or aborts it on failure. GetFactory first
 * fills the public settings properties from appSettings unless the proxy was built with isNetCore
 * true, then copies them onto the binding in SetProxyConfiguration. The settings properties are
 * the only state the calls share, and each call overwrites them again from configuration.
 */
using System;
using System.ServiceModel;
using Galsavel.Milefen.Core.Infrastructure;
using System.Configuration;
using Galsavel.Milefen.Core.Domain.Bidding;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Bidding.Services;

namespace Galsavel.Milefen.Services.Proxy
{
    public class BiddingPodiumCriteriaProxy
    {
        /// <summary>
        /// With isNetCore true, configuration files are never read, so the caller must set
        /// EndPointService, ServiceUser, ServicePass and every size and timeout property before the
        /// first call; values left at zero, TimeSpan.Zero or null are applied to the binding as
        /// they are.
        /// </summary>
        public BiddingPodiumCriteriaProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }
        /// <summary>
        /// Any failure here, whether a configuration problem or a fault from the service, reaches
        /// the caller as a new Exception with a fixed message, and the real cause is in
        /// InnerException.
        /// </summary>
        public async Task<BiddingPodiumCriteria<Guid>> Get(AuditLog auditLog, Guid id)
        {
            ChannelFactory<IBiddingPodiumCriteria> factory = null;
            try
            {
                // GetFactory is called inside the try, so a configuration failure is wrapped
                // twice: the outer exception's InnerException is GetFactory's exception, and that
                // one's InnerException holds the original error.
                factory = this.GetFactory();
                BiddingPodiumCriteria<Guid> result = await factory.CreateChannel().Get(auditLog, id);
                // Closing the factory after the awaited call also closes the channel it created,
                // so the connection is released only once the result has arrived.
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // The null check is needed because factory is still null when GetFactory itself
                // threw.
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Unlike Get, service faults are rethrown unchanged after the abort, so callers of Add see
        /// the original exception type.
        /// </summary>
        public async Task<BiddingPodiumCriteria<Guid>> Add(AuditLog auditLog, BiddingPodiumCriteria<Guid> contract)
        {
            // Because this call sits outside the try, a configuration failure comes straight from
            // GetFactory's wrapper and no Abort is attempted, since there is no factory to abort.
            ChannelFactory<IBiddingPodiumCriteria> factory = this.GetFactory();
            try
            {
                BiddingPodiumCriteria<Guid> result = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();
                return result;
            }
            catch
            {
                factory.Abort();
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        /// <summary>
        /// Follows the Add pattern: the factory is built before the try and service errors pass
        /// through unwrapped.
        /// </summary>
        public async Task Update(AuditLog auditLog, BiddingPodiumCriteria<Guid> contract)
        {
            ChannelFactory<IBiddingPodiumCriteria> factory = this.GetFactory();
            try
            {
                await factory.CreateChannel().Update(auditLog, contract);
                factory.Close();
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }

        /// <summary>
        /// Follows the Get pattern: every failure, including a service fault, is wrapped in an
        /// Exception with the fixed message.
        /// </summary>
        public async Task Delete(AuditLog auditLog, BiddingPodiumCriteria<Guid> contract)
        {
            ChannelFactory<IBiddingPodiumCriteria> factory = null;
            try
            {
                factory = this.GetFactory();
                await factory.CreateChannel().Delete(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// gridOptions defaults to null and is passed to the service as it is, so any paging or
        /// filtering defaults are decided on the service side.
        /// </summary>
        public async Task<GridResult<BiddingPodiumCriteria<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingPodiumCriteria> factory = null;
            try
            {
                factory = this.GetFactory();
                GridResult<BiddingPodiumCriteria<Guid>> result = await factory.CreateChannel().GetList(auditLog, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task<GridResult<BiddingPodiumCriteria<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingPodiumCriteria> factory = null;
            try
            {
                factory = this.GetFactory();
                GridResult<BiddingPodiumCriteria<Guid>> result = await factory.CreateChannel().GetListByIdOptionTwo(auditLog, identifer, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Builds a new, unopened factory on every call, so changes to appSettings or to the public
        /// properties take effect on the next call; any exception while building it comes out
        /// wrapped with the endpoint message.
        /// </summary>
        private ChannelFactory<IBiddingPodiumCriteria> GetFactory()
        {
            try
            {
                if (!this.IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // TransportWithMessageCredential needs an HTTPS endpoint and carries the user name
                // and password in the SOAP message, which is why credentials are set below.
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                this.SetProxyConfiguration(binding);
                // SetProxyConfiguration must run before the factory is created, because the
                // factory uses this binding's sizes and timeouts.
                var channelFactory = new ChannelFactory<IBiddingPodiumCriteria>(binding, new EndpointAddress(this.EndPointService));
                {
                    channelFactory.Credentials.UserName.UserName = this.ServiceUser;
                    channelFactory.Credentials.UserName.Password = this.ServicePass;
                }
                return channelFactory;
            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        #region Parameter

        public Int64 maxBufferPoolSize { get; set; }
        public Int32 maxBufferSize { get; set; }
        public Int64 maxReceivedMessageSize { get; set; }
        public Int32 maxDepth { get; set; }
        public Int32 maxStringContentLength { get; set; }
        public Int32 maxArrayLength { get; set; }
        public Int32 maxBytesPerRead { get; set; }
        public Int32 maxNameTableCharCount { get; set; }
        public TimeSpan openTimeout { get; set; }
        public TimeSpan closeTimeout { get; set; }
        public TimeSpan sendTimeout { get; set; }
        public TimeSpan receiveTimeout { get; set; }
        private bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }
        #endregion

        #region Private Section

        /// <summary>
        /// Each lookup fails if its key is missing: the AppSettings indexer returns null, so
        /// ToString throws, and a value that cannot be parsed throws from Parse; GetFactory wraps
        /// both.
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            this.maxBufferPoolSize = Int64.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            this.maxBufferSize = Int32.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            this.maxReceivedMessageSize = Int64.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            this.maxDepth = Int32.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            this.maxStringContentLength = Int32.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            this.maxArrayLength = Int32.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            this.maxBytesPerRead = Int32.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            this.maxNameTableCharCount = Int32.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            // TimeSpan.Parse takes the hh:mm:ss form, so a setting of 00:01:30 gives a timeout of
            // 90 seconds.
            this.openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            this.closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            this.sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            this.receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());

            // The UserName and Password keys are shared with the other proxies that read the same
            // appSettings.
            this.ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            this.ServicePass = ConfigurationManager.AppSettings["Password"].ToString();

            // Only this key is particular to this service; all the other settings are read from
            // common keys.
            this.EndPointService = ConfigurationManager.AppSettings["BiddingPodiumCriteriaEndPoint"].ToString();
        }

     
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = this.maxBufferPoolSize;
            // With the binding's default buffered transfer mode, WCF expects MaxBufferSize and
            // MaxReceivedMessageSize to match, so the two settings should hold the same value.
            binding.MaxBufferSize = this.maxBufferSize;
            binding.MaxReceivedMessageSize = this.maxReceivedMessageSize;
            binding.OpenTimeout = this.openTimeout;
            binding.CloseTimeout = this.closeTimeout;
            binding.SendTimeout = this.sendTimeout;
            binding.ReceiveTimeout = this.receiveTimeout;
            // The reader quotas limit how deep, long and large the XML of an incoming message may
            // be before it is rejected.
            binding.ReaderQuotas.MaxDepth = this.maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = this.maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = this.maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = this.maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = this.maxNameTableCharCount;
        }

        #endregion
    }
}
