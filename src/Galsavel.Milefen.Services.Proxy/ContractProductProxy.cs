/*
 * Gives async access to a remote WCF service for contract products, forwarding an AuditLog and
 * each method's arguments to the matching service operation. Each method builds its own
 * ChannelFactory through GetFactory, calls one operation on a new channel, then closes the
 * factory, or aborts it and throws a wrapped Exception on any failure. GetFactory takes its
 * binding limits, timeouts, credentials and address from AppSettings when isNetCore is false, or
 * else from the public properties. Those properties are the only state calls on one instance
 * share.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Contract.Services;
using Galsavel.Milefen.Core.Domain.Contract;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Galsavel.Milefen.Services.Proxy
{
    public class ContractProductProxy
    {
        #region IIS connec
        /// <summary>
        /// isNetCore false means settings come from AppSettings on every call; true means the
        /// caller supplies them through the public properties.
        /// </summary>
        public ContractProductProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        public async Task<ContractProduct<Guid>> Get(AuditLog auditLog, Guid id)
        {
            // Kept null until GetFactory returns, which the catch relies on to skip Abort.
            ChannelFactory<IContractProduct> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().Get(auditLog, id);
                // Closing the factory also closes the channel it created. A failure during Close
                // lands in the catch as well.
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // A faulted factory cannot be closed cleanly, so it is aborted. When GetFactory
                // threw, the variable is still null and nothing is aborted.
                channelFactory?.Abort();

                // Configuration errors arrive here already wrapped by GetFactory and are wrapped
                // again, so the cause sits two InnerException levels down.
                throw new Exception("The configuration of en point has problem ", ex);
            }

        }

        /// <summary>
        /// gridOptions may be null and is sent to the service unchanged.
        /// </summary>
        public async Task<GridResult<ContractProduct<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractProduct> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var grid = await channelFactory.CreateChannel().GetList(auditLog, gridOptions);
                channelFactory.Close();
                return grid;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();

                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Forwards id and gridOptions unchanged under the same open, call and close sequence.
        /// </summary>
        public async Task<GridResult<ContractProduct<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractProduct> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var grid = await channelFactory.CreateChannel().GetListByIdOptionTwo(auditLog, id, gridOptions);
                channelFactory.Close();
                return grid;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();

                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Arguments reach the service in the order id, id3, id2.
        /// </summary>
        public async Task<GridResult<ContractProduct<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractProduct> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var grid = await channelFactory.CreateChannel().GetListByOtherValues(auditLog, id, id3, id2, gridOptions);
                channelFactory.Close();
                return grid;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();

                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Unlike some proxies, Add builds the factory inside the try, so its failures are wrapped
        /// and reported the same way as those of the other methods.
        /// </summary>
        public async Task<ContractProduct<Guid>> Add(AuditLog auditLog, ContractProduct<Guid> contract)
        {
            ChannelFactory<IContractProduct> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().Add(auditLog, contract);
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();

                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// No value is returned; the task completes after the factory has closed.
        /// </summary>
        public async Task Update(AuditLog auditLog, ContractProduct<Guid> contract)
        {
            ChannelFactory<IContractProduct> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                await channelFactory.CreateChannel().Update(auditLog, contract);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();

                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Same sequence as Update; the whole entity is sent, not just an identifier.
        /// </summary>
        public async Task Delete(AuditLog auditLog, ContractProduct<Guid> contract)
        {
            ChannelFactory<IContractProduct> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                await channelFactory.CreateChannel().Delete(auditLog, contract);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();

                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Returns a new factory for a single call, with configuration loaded if needed and the
        /// binding and credentials applied. Every exception is wrapped in one message.
        /// </summary>
        private ChannelFactory<IContractProduct> GetFactory()
        {
            try
            {
                // In AppSettings mode this runs on every call and overwrites any property values
                // the caller set.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // Message credentials over HTTPS: the address in EndPointService must use the
                // https scheme for this binding.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);

                // The user name and password are copied from ServiceUser and ServicePass when the
                // factory is built.
                return new ChannelFactory<IContractProduct>(binding, new EndpointAddress(EndPointService))
                {
                    Credentials = { UserName = { UserName = ServiceUser, Password = ServicePass } }
                };
            }
            catch (Exception ex)
            {

                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Private and assigned only in the constructor.
        /// </summary>
        private bool IsNetCore { get; set; }
        /// <summary>
        /// With isNetCore true, nothing fills these, so the caller must set each one before the
        /// first call; defaults of zero, TimeSpan.Zero and null go straight into the binding.
        /// </summary>
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }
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
        /// Each key is read with ToString, so a missing key throws NullReferenceException, and bad
        /// text throws FormatException from Parse. Either way, the values parsed before the failure
        /// stay assigned.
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
            // The timeouts use TimeSpan text such as "00:00:30", which gives 30 seconds.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            // Only the endpoint key is specific to contract products; the user name and password
            // keys are shared names.
            EndPointService = ConfigurationManager.AppSettings["ContractProductEndPoint"].ToString();
        }

        /// <summary>
        /// Copies the properties onto the binding and its ReaderQuotas, where the quotas cap the
        /// depth, string length, array length and bytes read while a message is deserialized.
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = maxBufferPoolSize;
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
