/*
 * Calls a remote audit service over WCF, using one short-lived channel per operation. Each public
 * method builds a ChannelFactory through GetFactory, awaits a single call on a new channel, then
 * closes the factory on success or aborts it on failure. GetFactory builds a BasicHttpBinding
 * secured with transport plus message credentials, sizes it from the public limit and timeout
 * properties, and attaches the user name and password. Those properties are shared instance state:
 * unless isNetCore was true, GetNotNetCoreConfig refills them from app settings on every call.
 * Get, GetList and DoAudit wrap failures in a new Exception, while Add, Update and Delete rethrow
 * the original.
 */
using System;
using System.Threading.Tasks;
using System.ServiceModel;
using System.Configuration;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Infrastructure;
using Galsavel.Milefen.Core.Contracts.Audit.Services;
using Galsavel.Milefen.Core.Domain.Audit;
using Galsavel.Milefen.Core.FileManager;

namespace Galsavel.Milefen.Services.Proxy
{
    public class AuditEntityProxy
    {
        /// <summary>
        /// Passing true skips the app-settings lookup, so the caller must set EndPointService, the
        /// credentials and every limit and timeout before the first call; otherwise they stay null,
        /// zero or TimeSpan.Zero.
        /// </summary>
        public AuditEntityProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }

        public async Task<AuditEntity<Guid>> Get(AuditLog auditLog, Guid id)
        {
            // Starts as null so the catch can tell whether GetFactory got far enough to create a
            // factory; the null-conditional Abort skips it otherwise.
            ChannelFactory<IAuditEntity> channelFactory = null;
            try
            {

                channelFactory = this.GetFactory();
                var result = await channelFactory.CreateChannel().Get(auditLog, id);
                // Closing the factory also closes the channel it created, and it runs only after
                // the awaited reply has arrived.
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // Abort rather than Close, because Close on a faulted factory throws and would
                // hide the original error.
                channelFactory?.Abort();
                // Service faults and configuration errors both leave as a plain Exception. A
                // configuration error is wrapped twice, once in GetFactory and again here, so its
                // cause sits at InnerException.InnerException.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<GridResult<AuditEntity<Guid>>> GetList(AuditLog auditLog,GridOptions gridOptions = null)
        {
            ChannelFactory<IAuditEntity> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                var result = await channelFactory.CreateChannel().GetList(auditLog, gridOptions);
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<AuditEntity<Guid>> Add(AuditLog auditLog, AuditEntity<Guid> contract)
        {
            // GetFactory runs before the try, so a configuration failure escapes with GetFactory's
            // single wrapper, and there is nothing to abort.
            var channelFactory = this.GetFactory();
            try
            {
                var result = await channelFactory.CreateChannel().Add(auditLog, contract);
                channelFactory.Close();
                return result;
            }
            catch
            {
                channelFactory.Abort();
                // Rethrows with the original stack trace, so callers of Add, Update and Delete see
                // service faults directly instead of the wrapper used by Get, GetList and DoAudit.
                throw;
            }
        }

        public async Task Update(AuditLog auditLog, AuditEntity<Guid> contract)
        {
            var channelFactory = this.GetFactory();
            try
            {
                await channelFactory.CreateChannel().Update(auditLog, contract);
                channelFactory.Close();
            }
            catch
            {
                channelFactory.Abort();
                throw;
            }
        }
        public async Task Delete(AuditLog auditLog, AuditEntity<Guid> contract)
        {
            var channelFactory = this.GetFactory();
            try
            {
                await channelFactory.CreateChannel().Delete(auditLog, contract);
                channelFactory.Close();
            }
            catch
            {
                channelFactory.Abort();
                throw;
            }
        }

        /// <summary>
        /// Sends a file descriptor together with the audit log; errors are wrapped as in Get.
        /// </summary>
        public async Task DoAudit(AuditLog auditLog, FileDescriptor MyObject)
        {
            ChannelFactory<IAuditEntity> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                await channelFactory.CreateChannel().DoAudit(auditLog, MyObject);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// With isNetCore false these are overwritten from app settings before every call, so
        /// values set by a caller are discarded.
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

        private bool IsNetCore { get; set; }

        public string EndPointService { get; set; }

        public string ServiceUser { get; set; }

        public string ServicePass { get; set; }

        /// <summary>
        /// Builds a new, unopened factory each time and caches nothing, so every operation repeats
        /// the binding setup and, in app-settings mode, fifteen setting reads.
        /// </summary>
        private ChannelFactory<IAuditEntity> GetFactory()
        {
            try
            {
                if (!this.IsNetCore)
                {
                    this.GetNotNetCoreConfig();
                }

                //Create Binding

                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                // This security mode needs an https endpoint and carries the user name and
                // password inside the message. The limits are applied here, before the binding is
                // handed to the factory.
                this.SetProxyConfiguration(binding);

                //Create ChannelFactory
                var channelFactory = new ChannelFactory<IAuditEntity>(binding, new EndpointAddress(this.EndPointService));
                channelFactory.Credentials.UserName.UserName = this.ServiceUser;
                channelFactory.Credentials.UserName.Password = this.ServicePass;

                return channelFactory;
            }
            catch (Exception ex)
            {
                // Also catches a null or malformed endpoint URI from the EndpointAddress
                // constructor.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// A missing key makes ToString throw NullReferenceException, and unparsable text throws
        /// FormatException, both wrapped by GetFactory. Timeouts use the hh:mm:ss form, so 00:01:30
        /// means ninety seconds.
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            this.maxBufferPoolSize = long.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            this.maxBufferSize = int.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            this.maxReceivedMessageSize = long.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            this.maxDepth = int.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            this.maxStringContentLength = int.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            this.maxArrayLength = int.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            this.maxBytesPerRead = int.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            this.maxNameTableCharCount = int.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            this.openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            this.closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            this.sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            this.receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            this.ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            this.ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            // The only proxy-specific key; the other fourteen are shared names.
            this.EndPointService = ConfigurationManager.AppSettings["AuditEntityEndPoint"].ToString();
        }

        /// <summary>
        /// Copies the values without checking them; the binding's setters decide what is accepted.
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = this.maxBufferPoolSize;
            binding.MaxBufferSize = this.maxBufferSize;
            binding.MaxReceivedMessageSize = this.maxReceivedMessageSize;
            binding.OpenTimeout = this.openTimeout;
            binding.CloseTimeout = this.closeTimeout;
            binding.SendTimeout = this.sendTimeout;
            binding.ReceiveTimeout = this.receiveTimeout;
            binding.ReaderQuotas.MaxDepth = this.maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = this.maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = this.maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = this.maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = this.maxNameTableCharCount;
        }
    }
}
