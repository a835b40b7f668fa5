/*
 * Wraps a remote IDashboard service behind a single call, GetGraphic, which takes an audit log and
 * a GraficaDashboardAdmin request and returns a grid result of dashboard entries. Like
 * ContractCustomerProxy and ContractStatusProxy, it builds a new ChannelFactory through GetFactory
 * for each call, closes it on success, aborts it on failure and rethrows any error as a plain
 * Exception wrapping the original. Limits, timeouts, credentials and the DashboardEndPoint address
 * are reread from appSettings on every call unless the instance was created with isNetCore true.
 */
namespace Galsavel.Milefen.Services.Proxies
{
    using System;
    using System.Configuration;
    using System.ServiceModel;
    using System.Threading.Tasks;

    using Galsavel.Milefen.Core.Audit;
    using Galsavel.Milefen.Core.Contracts.Dashboard.Services;
    using Galsavel.Milefen.Core.Data;
    using Galsavel.Milefen.Core.Domain.Dashboard;
    using Galsavel.Milefen.Core.Infrastructure;

    /// <summary>
    /// The dashboard proxy.
    /// </summary>
    public class DashboardProxy
    {
        #region Contrutor
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardProxy"/> class.
        /// </summary>
        /// <param name="isNetCore">
        /// The is net core.
        /// </param>
        public DashboardProxy(bool isNetCore = false)
        {
            // When true, appSettings are never read and the caller must assign the endpoint,
            // credentials, limits and timeouts before calling GetGraphic.
            this.IsNetCore = isNetCore;
        }
        #endregion

        /// <summary>
        /// Consult graph it all.
        /// </summary>
        /// <param name="audilog">
        /// The audilog.
        /// </param>
        /// <param name="grafica">
        /// The grafica.
        /// </param>
        /// <returns>
        /// The <see cref="Task{GridResult}"/>.
        /// </returns>
        public async Task<GridResult<Dashboard<Guid>>> GetGraphic(AuditLog audilog, GraficaDashboardAdmin grafica)
        {
            // Starts as null so the catch can skip Abort when GetFactory fails before a factory
            // exists.
            ChannelFactory<IDashboard> factory = null;
            try
            {
                factory = this.GetFactory();
                // The audit log and request are forwarded unchanged, and the service's grid result
                // is returned as is.
                var graphic = await factory.CreateChannel().GetGraphic(audilog, grafica);
                // Runs only after the remote call succeeds; if Close itself throws, the catch
                // aborts the factory.
                factory.Close();
                return graphic;
            }
            catch (Exception e)
            {
                factory?.Abort();
                // Every failure, including configuration errors already wrapped by GetFactory, is
                // wrapped again, so callers must look at InnerException for the cause.
                throw new Exception("The configuration of en point has problem ", e);
            }
        }


        #region Others logic methds.
        /// <summary>
        /// Get factory.
        /// </summary>
        /// <returns>
        /// The <see cref="ChannelFactory{IDashboard}"/>.
        /// </returns>
        private ChannelFactory<IDashboard> GetFactory()
        {
            try
            {
                // Rereads the configuration on each call, replacing any values assigned to the
                // public properties.
                if (!this.IsNetCore)
                {
                    this.GetNotNetCoreConfig();
                }

                // Uses HTTPS transport with user-name credentials carried in the SOAP message, so
                // DashboardEndPoint is expected to be an https address.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                this.SetProxyConfiguration(binding);
                var factory = new ChannelFactory<IDashboard>(binding, new EndpointAddress(this.EndPointService));
                factory.Credentials.UserName.UserName = this.ServiceUser;
                factory.Credentials.UserName.Password = this.ServicePass;
                return factory;
            }
            catch (Exception e)
            {
                // Wraps failures from reading settings or building the binding and factory, such
                // as a missing key or an unparsable number.
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
        #endregion

        #region Propiedades
        /// <summary>
        /// Binding limits and timeouts applied by SetProxyConfiguration; in config-file mode they
        /// come from the same appSettings keys the other proxies read.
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
        /// Set only by the constructor, so the configuration source stays fixed for the instance.
        /// </summary>
        private bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        #endregion

        #region Configuration
        /// <summary>
        /// Configuration for NotNetCore
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            // Each key must be present and parseable with the current culture. A missing key
            // throws NullReferenceException at ToString, and GetFactory wraps it.
            maxBufferPoolSize = Int64.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = Int32.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = Int64.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = Int32.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = Int32.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = Int32.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = Int32.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = Int32.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());

            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            // Only this endpoint key is specific to the dashboard service; the credential and
            // limit keys are shared.
            EndPointService = ConfigurationManager.AppSettings["DashboardEndPoint"].ToString();
        }

        /// <summary>
        /// The set proxy configuration.
        /// </summary>
        /// <param name="binding">
        /// The binding.
        /// </param>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // Copies values as they stand, with no checks of its own. A value the binding rejects
            // throws, and GetFactory wraps it.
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
        #endregion
    }
}
