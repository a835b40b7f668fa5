/*
 * Wraps a remote IContractStatus service for getting, listing, adding, updating and deleting
 * contract statuses. Each call builds a new ChannelFactory through GetFactory, which rereads
 * limits, timeouts, credentials and the ContractStatusEndPoint address from appSettings unless the
 * instance was created with isNetCore true. Every failure is rethrown wrapped in a plain
 * Exception. Get and GetList send no audit log, while Add, Update and Delete do. Get, GetList and
 * Add close the factory on success and abort it on failure, whereas Update and Delete rely on a
 * using block to dispose it.
 */
namespace Galsavel.Milefen.Services.Proxies
{
    using System;
    using System.Configuration;
    using System.ServiceModel;
    using System.Threading.Tasks;

    using Galsavel.Milefen.Core.Audit;
    using Galsavel.Milefen.Core.Contracts.IFF.Services;
    using Galsavel.Milefen.Core.Domain.IFF;
    using Galsavel.Milefen.Core.Infrastructure;

    /// <summary>
    /// The contract status proxy.
    /// </summary>
    public class ContractStatusProxy
    { 
        #region Contrutor
        /// <summary>
        /// Initializes a new instance of the <see cref="ContractStatusProxy"/> class.
        /// </summary>
        /// <param name="isNetCore">
        /// The is net core.
        /// </param>
        public ContractStatusProxy(bool isNetCore = false)
        {
            // Chooses the configuration source once. When true, the caller must set every public
            // property before the first call, because GetFactory reads them as they stand.
            this.IsNetCore = isNetCore;
        }
        #endregion

        #region 
        /// <summary>
        /// contract status get.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>The <see cref="Task{ContractStatus}"/>.</returns>
        public async Task<ContractStatus<Guid>> Get(Guid id)
        {
            // Starts as null so the catch can tell whether GetFactory itself failed before a
            // factory existed.
            ChannelFactory<IContractStatus> factory = null;
            try
            {
                factory = this.GetFactory();
                // Only the id is sent to the service; no audit log is attached to reads in this
                // class.
                var contract = await factory.CreateChannel().Get(id);
                // Reached only after the call succeeds. If Close throws, the catch below aborts
                // the factory instead.
                factory.Close();
                return contract;
            }
            catch (Exception e)
            {
                // The null-conditional skips Abort when GetFactory threw and no factory was ever
                // created.
                factory?.Abort();
                // Service faults, transport errors and configuration problems all come out as the
                // same outer Exception; the real cause is in InnerException.
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
        #endregion
        #region method list
        /// <summary>
        /// The get list.
        /// </summary>
        /// <param name="gridOptions">
        /// The grid options.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<GridResult<ContractStatus<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<IContractStatus> factory = null;
            try
            {
                factory = this.GetFactory();
                // A null gridOptions, which is the default, is forwarded to the service unchanged.
                var result = await factory.CreateChannel().GetList(gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception e)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
        #endregion
        #region Method Add
        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="auditLog">
        /// The audit log.
        /// </param>
        /// <param name="contract">
        /// The contract.
        /// </param>
        /// <returns>
        /// The <see cref="Task{ContractStatus}"/>.
        /// </returns>
        public async Task<ContractStatus<Guid>> Add(AuditLog auditLog, ContractStatus<Guid> contract)
        {
            ChannelFactory<IContractStatus> factory = null;
            try
            {
                factory = this.GetFactory();
                // Returns the object the service sends back, not the contract passed in.
                var result = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();
                return result;
            }
            catch (Exception e)
            {
                factory?.Abort();
                // Even a configuration failure from GetFactory ends up here, so it arrives wrapped
                // twice: this wrapper, then GetFactory's, then the original.
                throw new Exception("The configuration of en point has problem ", e);
            }
        
        }
        #endregion
        #region  Method update
        /// <summary>
        /// The update.
        /// </summary>
        /// <param name="auditLog">
        /// The audit log.
        /// </param>
        /// <param name="contract">
        /// The contract.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task Update(AuditLog auditLog, ContractStatus<Guid> contract)
        {
            try
            {
                // The using block disposes the factory on every way out of the block. On the
                // normal path the explicit Close runs first; if the call throws, Dispose runs
                // instead and no Abort is issued.
                using (var factory = this.GetFactory())
                {
                    // The only sign of success is the await finishing without an exception.
                    await factory.CreateChannel().Update(auditLog, contract);
                    factory.Close();
                }
            }
            catch (Exception e)
            {
                // Also catches failures from GetFactory and from disposing the factory, wrapping
                // all of them the same way.
                throw new Exception("The configuration of en point has problem", e);
            }
        }
        #endregion
        #region Delete
        /// <summary>
        /// The delete.
        /// </summary>
        /// <param name="auditLog">
        /// The audit log.
        /// </param>
        /// <param name="contract">
        /// The contract.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task Delete(AuditLog auditLog, ContractStatus<Guid> contract)
        {
            try
            {
                using (var factory = this.GetFactory())
                {
                    // Same structure as Update: the using block ends the factory's life whether or
                    // not the remote delete succeeds.
                    await factory.CreateChannel().Delete(auditLog, contract);
                    factory.Close();
                }
            }
            catch (Exception e)
            {
                // A failed delete and a bad setting are indistinguishable here without checking
                // InnerException.
                throw new Exception("The configuration of en point has problem", e);
            }
        }
        #endregion
        #region Others logic methds.
        /// <summary>
        /// Get factory.
        /// </summary>
        /// <returns>
        /// The <see cref="ChannelFactory{IContractStatus}"/>.
        /// </returns>
        private ChannelFactory<IContractStatus> GetFactory()
        {
            try
            {
                // Rereads appSettings on every call so the binding below reflects current values;
                // in isNetCore mode the caller's property values are used unchanged.
                if (!this.IsNetCore)
                {
                    this.GetNotNetCoreConfig();
                }

                // Uses HTTPS transport with the user name and password sent inside the SOAP
                // message, so the endpoint is expected to be an https address.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                this.SetProxyConfiguration(binding);
                // The endpoint is taken from EndPointService exactly as loaded or assigned; it is
                // not checked here.
                var factory = new ChannelFactory<IContractStatus>(binding, new EndpointAddress(this.EndPointService));
                // Credentials are set before any channel is created, so every channel from this
                // factory carries them.
                factory.Credentials.UserName.UserName = this.ServiceUser;
                factory.Credentials.UserName.Password = this.ServicePass;
                return factory;
            }
            catch (Exception e)
            {
                // Any parse failure, missing key or binding setup error is wrapped once here and
                // again by the calling method.
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
        #endregion

        #region Propiedades
        /// <summary>
        /// These limits feed SetProxyConfiguration. In config-file mode they are replaced from
        /// appSettings on every call, so values assigned by a caller do not last.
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
        /// Set only by the constructor; it decides whether GetNotNetCoreConfig runs.
        /// </summary>
        private bool IsNetCore { get; set; }
        /// <summary>
        /// The service address. In config-file mode it comes from the ContractStatusEndPoint key.
        /// </summary>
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
            // Every key must exist. A missing key gives null, and calling ToString on it throws
            // NullReferenceException; a non-numeric value throws FormatException.
            maxBufferPoolSize = Int64.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = Int32.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = Int64.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = Int32.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = Int32.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = Int32.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = Int32.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = Int32.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());

            // Parsed as TimeSpan text, so "00:00:30" means thirty seconds and a bare "30" means
            // thirty days.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = ConfigurationManager.AppSettings["ContractStatusEndPoint"].ToString();
        }

        /// <summary>
        /// The set proxy configuration.
        /// </summary>
        /// <param name="binding">
        /// The binding.
        /// </param>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // Copies the property values as they stand, so it must run after GetNotNetCoreConfig
            // in GetFactory. A value the binding rejects throws here.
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
