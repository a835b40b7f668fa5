/*
 * Sends each IDomainEntity operation through its own WCF channel factory, passing an AuditLog on
 * every call, the reads included. GetFactory builds the factory on each call, first reloading
 * limits, timeouts, credentials and the DomainEntityEndPoint address from appSettings unless
 * isNetCore was true, then handing the properties to SetProxyConfiguration for a BasicHttpBinding.
 * A successful call closes the factory, and a failed one aborts it and either wraps the exception
 * (Get, GetList) or rethrows it unchanged (Add, Update, Delete).
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Membership.Services;
using Galsavel.Milefen.Core.Domain.Membership;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Galsavel.Milefen.Services.Proxy
{
    public class DomainEntityProxy
    {
        #region Constructor
        /// <summary>
        /// isNetCore true skips appSettings entirely, leaving the binding values to whatever the
        /// caller set on the public properties.
        /// </summary>
        public DomainEntityProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }
        #endregion

        #region Abstracts
        /// <summary>
        /// The auditLog goes to the service with the id; any failure comes back as a plain
        /// Exception whose InnerException holds the cause, two levels deep when GetFactory failed.
        /// </summary>
        public async Task<DomainEntity<Guid>> Get(AuditLog auditLog, Guid id)
        {
            ChannelFactory<IDomainEntity> factory = null;
            try
            {
                factory = GetFactory();
                DomainEntity<Guid> result = await factory.CreateChannel().Get(auditLog, id);
                // Runs after the await so the result is already received; closing the factory also
                // closes the channel it created.
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // factory is null when GetFactory threw; Abort is chosen over Close because Close
                // on a faulted factory throws.
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// A null gridOptions is forwarded to the service as it is, alongside the auditLog.
        /// </summary>
        public async Task<GridResult<DomainEntity<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IDomainEntity> factory = null;
            try
            {
                factory = GetFactory();
                GridResult<DomainEntity<Guid>> result = await factory.CreateChannel().GetList(auditLog, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<DomainEntity<Guid>> Add(AuditLog auditLog, DomainEntity<Guid> contract)
        {
            // GetFactory runs before the try, so its wrapped exception reaches the caller directly
            // and no Abort is needed for a factory that was never built.
            ChannelFactory<IDomainEntity> factory = GetFactory();
            try
            {
                DomainEntity<Guid> result = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();
                return result;
            }
            catch
            {
                // The bare throw keeps the original exception type and stack trace, unlike the
                // wrapping in Get and GetList.
                factory.Abort();
                throw;
            }
        }

        public async Task Update(AuditLog auditLog, DomainEntity<Guid> contract)
        {
            ChannelFactory<IDomainEntity> factory = GetFactory();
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

        public async Task Delete(AuditLog auditLog, DomainEntity<Guid> contract)
        {
            ChannelFactory<IDomainEntity> factory = GetFactory();
            try
            {
                await factory.CreateChannel().Delete(auditLog, contract);
                factory.Close();
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }
        #endregion

        #region Privates
        /// <summary>
        /// A fresh factory is built per call; the configuration it uses is read at the moment of
        /// the call.
        /// </summary>
        private ChannelFactory<IDomainEntity> GetFactory()
        {

            try
            {

                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // Transport security plus message credentials: the address must be https, and
                // ServiceUser and ServicePass are sent inside the SOAP message.
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);

                return new ChannelFactory<IDomainEntity>(binding, new EndpointAddress(EndPointService)) 
                { Credentials = { UserName = { UserName = ServiceUser, Password = ServicePass } } };

            }
            catch(Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// When isNetCore is false every one of these is replaced from appSettings on each call, so
        /// caller assignments are lost.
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
        #endregion

        #region Config
        /// <summary>
        /// A missing key gives null from the AppSettings indexer and the ToString call then throws;
        /// bad numbers throw FormatException or OverflowException, and properties read before the
        /// failure keep their new values.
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
            // DomainEntityEndPoint is the setting that points this proxy at its own service; the
            // other keys are shared.
            this.EndPointService = ConfigurationManager.AppSettings["DomainEntityEndPoint"].ToString();
        }

        /// <summary>
        /// Sizes and timeouts go on the binding, the last five values on ReaderQuotas, which limit
        /// XML depth, string and array lengths, bytes per read and name table size.
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = maxBufferPoolSize;
            // Must match maxReceivedMessageSize under buffered transfer, the binding default;
            // being an int, it cannot take 2147483648, which the long property accepts.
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
        #endregion

    }
}
