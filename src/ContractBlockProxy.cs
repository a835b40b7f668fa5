/*
 * Wraps the IContractBlock WCF service contract to get, list, add, update and delete contract
 * blocks, and to run three list queries keyed by ids, each as one async remote call. Every public
 * method asks GetFactory for a new ChannelFactory, creates a channel, awaits the operation and
 * closes the factory, calling Abort when something throws. GetFactory fills a BasicHttpBinding
 * from the instance's limits and timeouts and attaches the endpoint and user-name credentials.
 * These values are refreshed from app settings on each call unless the constructor received
 * isNetCore true. In that case the caller sets them, and they persist across calls.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Contract;
using Galsavel.Milefen.Core.Contracts.Contract.Services;
using Galsavel.Milefen.Core.Domain.Contract;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Services.Proxies
{
    public class ContractBlockProxy
    {
        /// <summary>
        /// true means configuration comes only from the public properties; set EndPointService, the
        /// credentials and the limits before calling anything.
        /// </summary>
        public ContractBlockProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }
        /// <summary>
        /// The AuditLog and id are forwarded unchanged; the factory is used for this single request
        /// and then closed.
        /// </summary>
        public async Task<ContractBlock<Guid>> Get(AuditLog auditLog, Guid id)
        {
            ChannelFactory<IContractBlock> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                ContractBlock<Guid>  objDto = await channelFactory.CreateChannel().Get(auditLog, id);
                channelFactory.Close();
                return objDto;
            }
            catch (Exception e)
            {
                // channelFactory stays null if GetFactory throws, hence the null-conditional
                // Abort. If Close fails after a successful call, the factory is aborted and the
                // result is lost.
                channelFactory?.Abort();
                // Failures from configuration, transport and the service all look alike to callers
                // except through InnerException.
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
        /// <summary>
        /// gridOptions may be null; the service receives it as null and applies its own defaults.
        /// </summary>
        public async Task<GridResult<ContractBlock<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractBlock> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                GridResult<ContractBlock<Guid>> contractblock = await channelFactory.CreateChannel().GetList(auditLog, gridOptions);
                channelFactory.Close();
                return contractblock;
            }
            catch (Exception e)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", e);
            }
        }

        /// <summary>
        /// Differs from GetList only by the extra id that is sent to the remote
        /// GetListByIdOptionTwo operation.
        /// </summary>
        public async Task<GridResult<ContractBlock<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractBlock> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                GridResult<ContractBlock<Guid>> results = await channelFactory.CreateChannel().GetListByIdOptionTwo(auditLog, id, gridOptions);
                channelFactory.Close();
                return results;
            }
            catch (Exception e)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
        /// <summary>
        /// The parameters go to the service in the order id, id3, id2, with id3 a Guid and id2 a
        /// string.
        /// </summary>
        public async Task<GridResult<ContractBlock<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractBlock> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                GridResult<ContractBlock<Guid>> results = await channelFactory.CreateChannel().GetListByOtherValues(auditLog, id, id3, id2, gridOptions);
                channelFactory.Close();
                return results;
            }
            catch (Exception e)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
        /// <summary>
        /// Forwards id and gridOptions to GetListPaginadoById, with the same open, call, close and
        /// abort-on-failure handling as the other list calls.
        /// </summary>
        public async Task<GridResult<ContractBlock<Guid>>> GetListPaginadoById(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractBlock> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                GridResult<ContractBlock<Guid>> results = await channelFactory.CreateChannel().GetListPaginadoById(auditLog, id, gridOptions);
                channelFactory.Close();
                return results;
            }
            catch (Exception e)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }
        public async Task<ContractBlock<Guid>> Add(AuditLog auditLog, ContractBlock<Guid> contract)
        {
            // Obtained before the try, so a configuration failure propagates as GetFactory's
            // wrapped exception and the catch never sees a null factory.
            ChannelFactory<IContractBlock> channelFactory = GetFactory();
            try
            {
                // The service's copy of the block is returned, not the contract argument.
                ContractBlock<Guid> result = await channelFactory.CreateChannel().Add(auditLog, contract);
                channelFactory.Close();
                return result;
            }
            catch
            {
                channelFactory.Abort();
                // The original exception is rethrown as is; Add is the only method in this class
                // that does not wrap failures.
                throw;
            }
        }

        public async Task Update(AuditLog auditLog, ContractBlock<Guid> contract)
        {
            ChannelFactory<IContractBlock> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                await channelFactory.CreateChannel().Update(auditLog, contract);
                channelFactory.Close();
            }
            catch (Exception e)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }
        /// <summary>
        /// Unlike the other proxies' Delete, this one creates the factory inside the try and wraps
        /// failures like Update does.
        /// </summary>
        public async Task Delete(AuditLog auditLog, ContractBlock<Guid> contract)
        {
            ChannelFactory<IContractBlock> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                await channelFactory.CreateChannel().Delete(auditLog, contract);
                channelFactory.Close();
            }
            catch (Exception e)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }
        //_______________________________________________________________________________________________
        public long maxBufferPoolSize { get; set; }

        /// <summary>
        /// Applied to the binding by SetProxyConfiguration. Any value set here is replaced by app
        /// settings on the next call when IsNetCore is false.
        /// </summary>
        public int maxBufferSize { get; set; }

        public long maxReceivedMessageSize { get; set; }

        public int maxDepth { get; set; }

        public int maxStringContentLength { get; set; }

        public int maxArrayLength { get; set; }

        public int maxBytesPerRead { get; set; }

        public int maxNameTableCharCount { get; set; }

        /// <summary>
        /// Parsed from settings with TimeSpan.Parse, so a setting such as "00:02:00" becomes a
        /// two-minute timeout.
        /// </summary>
        public TimeSpan openTimeout { get; set; }

        public TimeSpan closeTimeout { get; set; }

        public TimeSpan sendTimeout { get; set; }

        public TimeSpan receiveTimeout { get; set; }

        /// <summary>
        /// Private and set only in the constructor, so the mode cannot change during the instance's
        /// lifetime.
        /// </summary>
        private bool IsNetCore { get; set; }

        /// <summary>
        /// Endpoint and credentials used by GetFactory. When they come from settings, the address
        /// is read from ContractBlockEndPoint and the credentials from UserName and Password.
        /// </summary>
        public string EndPointService { get; set; }

        public string ServiceUser { get; set; }

        public string ServicePass { get; set; }

        /// <summary>
        /// Reads twelve size, quota and timeout keys and then the three connection keys in order.
        /// The first missing or unparsable key throws, leaving earlier properties already updated,
        /// and GetFactory wraps the error.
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
            //________________________________________________________________________________________________
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = ConfigurationManager.AppSettings["ContractBlockEndPoint"].ToString();
        }

        /// <summary>
        /// Pure copying with no checks, so values that are out of range for the binding fail here
        /// and surface through GetFactory's wrapper.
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
            //________________________________________________________________________________________________
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        } //SetProxyConfiguration


        /// <summary>
        /// Reads settings if needed, builds the binding, applies the limits, then creates the
        /// factory with credentials. This order matters because the factory captures the binding
        /// and endpoint when it is constructed.
        /// </summary>
        private ChannelFactory<IContractBlock> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // TransportWithMessageCredential requires HTTPS transport and puts the user name
                // credential in the SOAP message.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);
                var channelFactory = new ChannelFactory<IContractBlock>(binding, new EndpointAddress(EndPointService));
                // These credentials apply to every channel the factory creates; here that is a
                // single channel per call.
                channelFactory.Credentials.UserName.UserName = ServiceUser;
                channelFactory.Credentials.UserName.Password = ServicePass;
                return channelFactory;
            }
            catch (Exception e)
            {
                // Every failure inside this method, from missing keys to an invalid endpoint
                // address, is rethrown in this one wrapper with the cause as InnerException.
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
    }
}
