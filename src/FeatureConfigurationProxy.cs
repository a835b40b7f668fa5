/*
 * Calls the remote IFeatureConfiguration service over WCF for get, list, add, update and delete,
 * building a new connection for each call. Each public method takes a fresh ChannelFactory from
 * GetFactory, creates a channel, awaits one operation, and closes the factory on success or aborts
 * it on failure. On the non-.NET Core path GetFactory first refreshes every setting from
 * AppSettings. SetProxyConfiguration moves the quotas and timeouts onto the binding. With
 * isNetCore true, the caller must assign the endpoint, credentials, quotas and timeouts before any
 * call.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Feature;
using Galsavel.Milefen.Core.Domain.Feature;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Services.Proxies
{
    public class FeatureConfigurationProxy
    {
        /// <summary>
        /// These are quotas and timeouts for the binding. When IsNetCore is false they are
        /// overwritten from AppSettings on every GetFactory call.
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
        /// Set only by the constructor. When true, the configuration file is ignored and the public
        /// properties are used as they are.
        /// </summary>
        private bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }
        public FeatureConfigurationProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }

        public async Task<FeatureConfiguration<Guid>> Get(AuditLog auditLog, Guid id)
        {
            // Stays null if GetFactory throws, which is why the catch aborts through ?. and not
            // directly.
            ChannelFactory<IFeatureConfiguration> factory = null;
            try
            {
                factory = GetFactory();
                var client = factory.CreateChannel();
                var response = await client.Get(auditLog, id);
                // Closing the factory also closes its channel; no factory or channel outlives this
                // call.
                factory.Close();
                return response;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                // Wraps every failure in one generic Exception with the cause as InnerException. A
                // setup error arrives already wrapped by GetFactory, so the original error is two
                // levels deep.
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task<GridResult<FeatureConfiguration<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IFeatureConfiguration> factory = null;
            try
            {
                factory = GetFactory();
                var client = factory.CreateChannel();
                var response = await client.GetList(auditLog,  gridOptions);
                factory.Close();
                return response;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<FeatureConfiguration<Guid>> Add(AuditLog auditLog, FeatureConfiguration<Guid> contract)
        {
            // Outside the try, so a setup failure passes out with GetFactory's single wrapper and
            // there is nothing to abort.
            var factory = GetFactory();
            try
            {
                var client = factory.CreateChannel();
                var response = await client.Add(auditLog, contract);
                factory.Close();
                return response;
            }
            catch
            {
                factory.Abort();
                // Rethrows the original error unchanged, with its type and stack trace preserved,
                // unlike the wrapping in Get, GetList and Update.
                throw;
            }
        }

        public async Task Update(AuditLog auditLog, FeatureConfiguration<Guid> contract)
        {
            ChannelFactory<IFeatureConfiguration> factory = null;
            try
            {
                factory = GetFactory();
                var client = factory.CreateChannel();
                await client.Update(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task Delete(AuditLog auditLog, FeatureConfiguration<Guid> contract)
        {
            // As in Add, GetFactory runs before the try, so its exception is not wrapped a second
            // time.
            var factory = GetFactory();
            try
            {
                var client = factory.CreateChannel();
                await client.Delete(auditLog, contract);
                factory.Close();
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }

        private ChannelFactory<IFeatureConfiguration> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // This security mode expects an https endpoint, and the user name and password set
                // below are sent as message credentials.
                BasicHttpBinding WCFBinding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(WCFBinding);
                // The factory is opened on the first CreateChannel call, not here.
                var factory =
                    new ChannelFactory<IFeatureConfiguration>(WCFBinding, new EndpointAddress(this.EndPointService));
                factory.Credentials.UserName.UserName = ServiceUser;
                factory.Credentials.UserName.Password = ServicePass;

                return factory;
            }
            catch (Exception ex)
            {
                // Turns any setup error, such as a failed Parse, a missing setting or an invalid
                // endpoint URI, into one Exception with the cause kept as InnerException.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        
        /// <summary>
        /// Reads fifteen AppSettings keys. A missing key returns null and ToString then throws
        /// NullReferenceException; a malformed value throws from Parse. For example, an openTimeout
        /// of "00:00:30" becomes thirty seconds.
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
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            this.ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            this.ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            this.EndPointService = ConfigurationManager.AppSettings["VariableEndPoint"].ToString();
        }

        /// <summary>
        /// Applies the properties to the binding exactly as stored; only the binding's own setters
        /// check ranges. On the .NET Core path, unset values are zero.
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
