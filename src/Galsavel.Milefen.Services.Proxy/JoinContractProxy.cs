/*
 * Calls the remote join contract service: a single get, add, update, delete and four paged list
 * queries by different keys. Each public method asks GetFactory for a new ChannelFactory over a
 * basic HTTP binding with HTTPS and message credentials, makes one call on a channel from it, then
 * closes the factory on success or aborts it on failure. GetFactory reloads the public settings
 * properties from appSettings unless isNetCore was true, and SetProxyConfiguration copies them
 * onto the binding. Two error styles are mixed: most methods wrap every failure in a new
 * Exception, while Add and Delete rethrow service errors unchanged.
 */
using System;
using System.ServiceModel;
using Galsavel.Milefen.Core.Infrastructure;
using System.Configuration;
using Galsavel.Milefen.Core.Domain.Contract;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Contract.Services;

namespace Galsavel.Milefen.Services.Proxy
{
    public class JoinContractProxy
    {
        /// <summary>
        /// isNetCore true skips reading configuration files, so the caller must set the endpoint,
        /// credentials and every limit property before calling.
        /// </summary>
        public JoinContractProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }
        /// <summary>
        /// Any failure here, service fault or configuration problem, is thrown as a new Exception
        /// with a fixed message and the cause in InnerException.
        /// </summary>
        public async Task<JoinContract<Guid>> Get(AuditLog auditLog, Guid id)
        {
            ChannelFactory<IJoinContract> factory = null;
            try
            {
                // Inside the try, so a configuration failure is wrapped twice: outer exception,
                // then GetFactory's exception, then the original error.
                factory = this.GetFactory();
                JoinContract<Guid> result = await factory.CreateChannel().Get(auditLog, id);
                // Closing the factory after the result arrives also closes the channel it created.
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // The null check covers the case where GetFactory threw before factory was
                // assigned.
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// A null gridOptions is sent to the service as it is, which then chooses its own paging
        /// defaults.
        /// </summary>
        public async Task<GridResult<JoinContract<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IJoinContract> factory = null;
            try
            {
                factory = this.GetFactory();
                GridResult<JoinContract<Guid>> result = await factory.CreateChannel().GetList(auditLog, gridOptions);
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
        /// Same flow as GetList, with id passed ahead of gridOptions to select which records are
        /// paged.
        /// </summary>
        public async Task<GridResult<JoinContract<Guid>>> GetListPaginadoById(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IJoinContract> factory = null;
            try
            {
                factory = this.GetFactory();
                GridResult<JoinContract<Guid>> result = await factory.CreateChannel().GetListPaginadoById(auditLog, id, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// The arguments go to the service in the order id, id3, id2, which differs from their
        /// names; keep that order if the signature changes.
        /// </summary>
        public async Task<GridResult<JoinContract<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, String id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IJoinContract> factory = null;
            try
            {
                factory = this.GetFactory();
                GridResult<JoinContract<Guid>> result = await factory.CreateChannel().GetListByOtherValues(auditLog,id, id3, id2, gridOptions);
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
        /// Same wrap-all error handling as GetList; identifer is forwarded unchanged.
        /// </summary>
        public async Task<GridResult<JoinContract<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions = null)
        {
            ChannelFactory<IJoinContract> factory = null;
            try
            {
                factory = this.GetFactory();
                GridResult<JoinContract<Guid>> result = await factory.CreateChannel().GetListByIdOptionTwo(auditLog, identifer, gridOptions);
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
        /// Service faults are rethrown unchanged after the abort, unlike the wrapping methods
        /// above.
        /// </summary>
        public async Task<JoinContract<Guid>> Add(AuditLog auditLog, JoinContract<Guid> contract)
        {
            // Outside the try, so a configuration failure comes from GetFactory's wrapper and no
            // Abort is attempted.
            ChannelFactory<IJoinContract> factory = this.GetFactory();
            try
            {
                JoinContract<Guid> result = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();
                return result;
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }

        /// <summary>
        /// Unlike Add and Delete, Update wraps service faults too, so callers must look at
        /// InnerException for the real cause.
        /// </summary>
        public async Task Update(AuditLog auditLog, JoinContract<Guid> contract)
        {
            ChannelFactory<IJoinContract> factory = null;
            try
            {
                factory = this.GetFactory();
                await factory.CreateChannel().Update(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Matches Add: the factory is built before the try and a service error passes through with
        /// its original type and stack trace.
        /// </summary>
        public async Task Delete(AuditLog auditLog, JoinContract<Guid> contract)
        {
            ChannelFactory<IJoinContract> factory = this.GetFactory();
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

        /// <summary>
        /// Builds a new, unopened factory on every call, so configuration changes take effect on
        /// the next call; any failure comes out wrapped.
        /// </summary>
        private ChannelFactory<IJoinContract> GetFactory()
        {
            try
            {
                if (!this.IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // This mode needs an HTTPS endpoint and carries the user name and password set
                // below inside the SOAP message.
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                // Must run before the factory is created, because the factory uses the binding's
                // sizes and timeouts.
                this.SetProxyConfiguration(binding);
                var channelFactory = new ChannelFactory<IJoinContract>(binding, new EndpointAddress(this.EndPointService));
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
        /// A missing key makes the AppSettings indexer return null and ToString throw, and
        /// malformed values throw from Parse; GetFactory wraps either failure.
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
            // TimeSpan.Parse reads hh:mm:ss, so 00:02:00 yields a two-minute open timeout.
            this.openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            this.closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            this.sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            this.receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());

            this.ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            this.ServicePass = ConfigurationManager.AppSettings["Password"].ToString();

            // Only this endpoint key is particular to join contracts; the other keys are shared
            // with the sibling proxies.
            this.EndPointService = ConfigurationManager.AppSettings["JoinContractEndPoint"].ToString();
        }

     
        /// <summary>
        /// With buffered transfer, the binding's default, MaxBufferSize and MaxReceivedMessageSize
        /// should hold the same value.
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
            // The reader quotas limit how deep, long and large the XML of an incoming message may
            // be; a larger reply is rejected when it is received.
            binding.ReaderQuotas.MaxDepth = this.maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = this.maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = this.maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = this.maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = this.maxNameTableCharCount;
        }

        #endregion
    }
}
