/*
 * Wraps a remote IContractCustomer service so callers can get, list, add, update and delete
 * contract customers with one await each. Every public call builds a fresh ChannelFactory through
 * GetFactory, creates one channel, awaits the single operation and then closes the factory. On
 * failure it aborts the factory and, in all methods but Add, rethrows the error wrapped in a plain
 * Exception. GetFactory fills the size, timeout, credential and endpoint properties from
 * appSettings on every call unless the instance was built with isNetCore true, in which case the
 * caller must set those public properties first. SetProxyConfiguration then copies them onto a
 * BasicHttpBinding that uses transport security with user-name message credentials.
 */
namespace Galsavel.Milefen.Services.Proxies
{
    using Galsavel.Milefen.Core.Audit;
    using Galsavel.Milefen.Core.Contracts.Contract.Services;
    using Galsavel.Milefen.Core.Domain.Contract;
    using Galsavel.Milefen.Core.Infrastructure;
    using System;
    using System.Configuration;
    using System.ServiceModel;    
    using System.Threading.Tasks;

    /// <summary>
    /// The contract proxy.
    /// </summary>
    public class ContractCustomerProxy
    {
        #region Contrutor
        /// <summary>
        /// Initializes a new instance of the <see cref="ContractCustomerProxy"/> class.
        /// </summary>
        /// <param name="isNetCore">
        /// The is net core.
        /// </param>
        public ContractCustomerProxy(bool isNetCore = false)
        {
            // Fixed for the life of the instance. With true, GetFactory never reads appSettings,
            // so the public limit, timeout, endpoint and credential properties keep whatever the
            // caller assigned, or their defaults (0, TimeSpan.Zero, null) if nothing was assigned.
            this.IsNetCore = isNetCore;
        }
        #endregion
        #region proxy method.

        #region
        /// <summary>
        /// contract get.
        /// </summary>
        /// <param name="auditLog">
        /// The audit log.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>The <see cref="Task{ContractCustomer}"/>.</returns>
        public async Task<ContractCustomer<Guid>> Get(AuditLog auditLog, Guid id)
        {
            // Declared as null outside the try so the catch can tell a failure inside GetFactory,
            // where no factory exists yet, from a failure after the factory was built.
            ChannelFactory<IContractCustomer> factory = null;
            try
            {
                // A new factory is built on every call and nothing is cached, so in config-file
                // mode each call rereads appSettings and picks up edited values.
                factory = this.GetFactory();
                // The channel is used for this one operation and is not closed on its own; closing
                // the factory on the next line also closes the channels it created.
                var contract = await factory.CreateChannel().Get(auditLog,  id);
                // Close runs only after the await succeeds. If closing a faulted factory throws,
                // control still reaches the catch below and the factory is aborted.
                factory.Close();
                return contract;
            }
            catch (Exception e)
            {
                // Abort is used here because a faulted factory cannot be closed gracefully. The
                // null-conditional covers the case where GetFactory threw before factory was
                // assigned.
                factory?.Abort();
                // Every failure is rethrown as a plain Exception with the original as
                // InnerException, whether it is a missing setting, a transport error or a fault
                // from the service, so callers must inspect InnerException to tell them apart.
                // When GetFactory failed, the chain is two wrappers deep: this one, then
                // GetFactory's, then the original.
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
        #endregion

        #region
        /// <summary>
        /// contract get list.
        /// </summary>
        /// <param name="auditLog">
        /// The audit log.
        /// </param>
        /// <param name="gridOptions">
        /// The grid options.
        /// </param>
        /// <returns>The <see cref="Task{ContractCustomer}"/>.</returns>
        public async Task<GridResult<ContractCustomer<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractCustomer> factory = null;
            try
            {
                factory = this.GetFactory();
                // A null gridOptions, which is the default, is forwarded to the service unchanged.
                var result = await factory.CreateChannel().GetList(auditLog, gridOptions);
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
         
        #region
        /// <summary>
        /// contract get list.
        /// </summary>
        /// <param name="auditLog">
        /// The audit log.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="gridOptions">
        /// The grid options.
        /// </param>
        /// <returns>The <see cref="Task{ContractCustomer}"/>.</returns>
        public async Task<GridResult<ContractCustomer<Guid>>> GetListByIdOptionOne(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractCustomer> factory = null;
            try
            {
                factory = this.GetFactory();
                // Follows the same create, call, close and abort pattern as Get; id and
                // gridOptions are forwarded untouched.
                var result = await factory.CreateChannel().GetListByIdOptionOne(auditLog, id, gridOptions);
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
        #region

        /// <summary>
        /// contract get list.
        /// </summary>
        /// <param name="auditLog">
        /// The audit log.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="gridOptions">
        /// The grid options.
        /// </param>
        /// <returns>The <see cref="Task{ContractCustomer}"/>.</returns>
        public async Task<GridResult<ContractCustomer<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractCustomer> factory = null;
            try
            {
                factory = this.GetFactory();
                // Same pattern as GetListByIdOptionOne; only the remote operation called differs.
                var result = await factory.CreateChannel().GetListByIdOptionTwo(auditLog, id, gridOptions);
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

        #region
        /// <summary>
        /// contract get list.
        /// </summary>
        /// <param name="auditLog">
        /// The audit log.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="id3">
        /// The second id.
        /// </param>
        /// <param name="id2">
        /// The text value.
        /// </param>
        /// <param name="gridOptions">
        /// The grid options.
        /// </param>
        /// <returns>The <see cref="Task{ContractCustomer}"/>.</returns>
        public async Task<GridResult<ContractCustomer<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractCustomer> factory = null;
            try
            {
                factory = this.GetFactory();
                // The arguments go out in the order id, id3, id2, which follows the service
                // signature rather than the numeric suffixes. Because id and id3 are both Guid,
                // swapping them would still compile.
                var result = await factory.CreateChannel().GetListByOtherValues(auditLog, id, id3, id2, gridOptions);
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

        #region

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
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<ContractCustomer<Guid>> Add(AuditLog auditLog, ContractCustomer<Guid> contract)
        {
            // The factory is built before the try in this method. A failure in GetFactory
            // therefore reaches the caller as GetFactory's own wrapper, with no second layer and
            // no Abort, since there is nothing to abort yet.
            var factory = this.GetFactory();
            try
            {
                var contractCustomer = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();
                return contractCustomer;
            }
            catch
            {
                // factory cannot be null at this point, so no null check is needed. The bare throw
                // keeps the original exception and its stack trace instead of wrapping it.
                factory.Abort();
                throw;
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
        public async Task Update(AuditLog auditLog, ContractCustomer<Guid> contract)
        {
            ChannelFactory<IContractCustomer> factory = null;
            try
            {
                factory = this.GetFactory();
                // The service returns nothing, so the only sign of success is the await finishing
                // without an exception.
                await factory.CreateChannel().Update(auditLog, contract);
                factory.Close();
            }
            catch (Exception e)
            {
                factory?.Abort();
                // Wrapped the same way as the reads, so at the outer level a failed update looks
                // the same as a bad setting.
                throw new Exception("The configuration of en point has problem", e);
            }
        }
        #endregion
        #region Method delete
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
        public async Task Delete(AuditLog auditLog, ContractCustomer<Guid> contract)
        {
            ChannelFactory<IContractCustomer> factory = null;
            try
            {
                factory = this.GetFactory();
                // Sends the full contract together with the audit log. As with Update, the only
                // sign of success is completing without an exception.
                await factory.CreateChannel().Delete(auditLog, contract);
                factory.Close();
            }
            catch (Exception e)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }
        #endregion

        #endregion

        #region logic methods and intern methods.
        /// <summary>
        /// Get factory.
        /// </summary>
        /// <returns>
        /// The <see cref="ChannelFactory{IContractCustomer}"/>.
        /// </returns>
        private ChannelFactory<IContractCustomer> GetFactory()
        {
            try
            {
                // Reloading here, before the binding is built, is what lets SetProxyConfiguration
                // and the endpoint below see the appSettings values. Without it, they use the
                // property values as they currently stand.
                if (!this.IsNetCore)
                {
                    this.GetNotNetCoreConfig();
                }

                // TransportWithMessageCredential carries the message over HTTPS and puts the user
                // name and password inside the SOAP message, so EndPointService is expected to be
                // an https address.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                // Must run after GetNotNetCoreConfig, because it copies the properties as they are
                // at this moment.
                this.SetProxyConfiguration(binding);
                // The factory is created but not opened here; it opens implicitly when the caller
                // first calls CreateChannel.
                var factory = new ChannelFactory<IContractCustomer>(binding, new EndpointAddress(this.EndPointService));
                // Credentials are set before any channel exists, so every channel from this
                // factory sends them.
                factory.Credentials.UserName.UserName = this.ServiceUser;
                factory.Credentials.UserName.Password = this.ServicePass;
                return factory;
            }
            catch (Exception e)
            {
                // Wraps, once, any failure while reading settings or building the binding and
                // factory, such as a missing key or an unparsable number. The calling method then
                // wraps it a second time.
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
        #endregion

        #region Propiedades
        /// <summary>
        /// These message-size and reader-quota limits are copied onto the binding. They are
        /// overwritten from appSettings on every call unless isNetCore is true.
        /// </summary>
        public long maxBufferPoolSize { get; set; }
        public int maxBufferSize { get; set; }
        public long maxReceivedMessageSize { get; set; }
        public int maxDepth { get; set; }
        public int maxStringContentLength { get; set; }
        public int maxArrayLength { get; set; }
        public int maxBytesPerRead { get; set; }
        public int maxNameTableCharCount { get; set; }
        /// <summary>
        /// Timeouts for the binding. In config-file mode they are parsed from text such as
        /// "00:01:00", which is one minute.
        /// </summary>
        public TimeSpan openTimeout { get; set; }
        public TimeSpan closeTimeout { get; set; }
        public TimeSpan sendTimeout { get; set; }
        public TimeSpan receiveTimeout { get; set; }
        /// <summary>
        /// Private and set only by the constructor, so the configuration source cannot change after
        /// construction.
        /// </summary>
        private bool IsNetCore { get; set; }
        /// <summary>
        /// The service address passed to EndpointAddress. In config-file mode it comes from the
        /// ContractCustomerEndPoint key.
        /// </summary>
        public string EndPointService { get; set; }
        /// <summary>
        /// User-name credentials attached to each factory. In config-file mode they come from the
        /// UserName and Password keys.
        /// </summary>
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }
        #endregion
        #region Configuration
        /// <summary>
        /// Configuration for NotNetCore
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            // Every key must be present: indexing AppSettings yields null for a missing key, and
            // calling ToString on null throws NullReferenceException, which GetFactory then wraps.
            // Numbers are parsed with the current culture. A value out of range throws
            // OverflowException; for example, "3000000000" is larger than Int32 allows
            // (2147483647).
            maxBufferPoolSize = Int64.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = Int32.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = Int64.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = Int32.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = Int32.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = Int32.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = Int32.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = Int32.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());

            // TimeSpan.Parse accepts forms such as "00:05:00" (five minutes) or "1.00:00:00" (one
            // day). A bare "5" is read as five days, not five seconds.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            // The UserName and Password keys are the same ones read by ContractStatusProxy and
            // DashboardProxy; only the endpoint key differs between these classes.
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = ConfigurationManager.AppSettings["ContractCustomerEndPoint"].ToString();
        }

        /// <summary>
        /// The set proxy configuration.
        /// </summary>
        /// <param name="binding">
        /// The binding.
        /// </param>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // Copies the current property values as they are, with no checks of its own; a value
            // the binding rejects throws here and surfaces through GetFactory's wrapper.
            // MaxBufferSize is an int while MaxReceivedMessageSize is a long, and in the default
            // buffered transfer mode WCF expects the two to match.
            binding.MaxBufferPoolSize = this.maxBufferPoolSize;
            binding.MaxBufferSize = this.maxBufferSize;
            binding.MaxReceivedMessageSize = this.maxReceivedMessageSize;
            binding.OpenTimeout = this.openTimeout;
            binding.CloseTimeout = this.closeTimeout;
            binding.SendTimeout = this.sendTimeout;
            binding.ReceiveTimeout = this.receiveTimeout;
            // Reader quotas bound the XML parsing of messages: nesting depth, string and array
            // length, bytes per read and name-table size.
            binding.ReaderQuotas.MaxDepth = this.maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = this.maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = this.maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = this.maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = this.maxNameTableCharCount;
        }
        #endregion
    }
}
