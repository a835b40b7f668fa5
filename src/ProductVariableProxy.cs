/*
 * Proxies a remote WCF service for product variables, with create, read, list, update and delete
 * operations that each carry an audit log. Each operation gets a new channel factory from
 * GetFactory, calls the service once through a channel, and closes the factory, aborting it
 * instead if anything throws. When the instance was built with isNetCore false, which is the
 * default, GetFactory refreshes the endpoint, credentials, buffer and reader limits and timeouts
 * from AppSettings. It then applies them to a BasicHttpBinding. With isNetCore true, the caller
 * must set those properties beforehand.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Product.Services;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using P = Galsavel.Milefen.Core.Domain.Product;

namespace Galsavel.Milefen.Services.Proxies
{
    public class ProductVariableProxy
    {
        public ProductVariableProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        public async Task<P.ProductVariable<Guid>> Get(AuditLog auditLog, System.Guid id)
        {
            // Declared outside the try and left null if GetFactory fails, which the
            // null-conditional Abort accounts for.
            ChannelFactory<IProductVariable> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                // The channel is used once; it closes along with its factory on the next line.
                var result = await channelFactory.CreateChannel().Get(auditLog, id);
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // Abort releases the factory without the graceful close handshake, so it also
                // works on a faulted factory.
                channelFactory?.Abort();
                // Failures from configuration, the remote call or Close all become a new Exception
                // whose InnerException holds the cause.
                throw new System.Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// gridOptions may be null and is forwarded unchanged, so the service applies its own
        /// defaults.
        /// </summary>
        public async Task<GridResult<P.ProductVariable<System.Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IProductVariable> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().GetList(auditLog, gridOptions);
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new System.Exception("The configuration of en point has problem ", ex);
            }
        }



        public async Task<P.ProductVariable<System.Guid>> Add(AuditLog auditLog, 
            P.ProductVariable<Guid> contract)
        {
            // Kept out of the try: if configuration fails, the exception GetFactory wrapped
            // propagates directly and there is no factory to abort.
            var channelFactory = GetFactory();
            try
            {
            
                var result = await channelFactory.CreateChannel().Add( auditLog,contract);
                channelFactory.Close();
                return result;
            }
            catch
            {
                channelFactory.Abort();
                // The original exception is rethrown with its stack trace, unlike the wrapping
                // done in Get, GetList and Update.
                throw;
            }
        }

        /// <summary>
        /// No return value; success means no exception, and any failure is wrapped as in Get.
        /// </summary>
        public async Task Update(AuditLog auditLog, P.ProductVariable<System.Guid> contract)
        {
            ChannelFactory<IProductVariable> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                await channelFactory.CreateChannel().Update(auditLog,contract);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new System.Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task Delete(AuditLog auditLog, P.ProductVariable<System.Guid>  contract)
        {
            // Matches Add: configuration errors arrive wrapped by GetFactory, while service and
            // close errors are rethrown unchanged.
            var channelFactory = GetFactory();
            try
            {
                await channelFactory.CreateChannel().Delete(auditLog,contract);
                channelFactory.Close();
            }
            catch
            {
                channelFactory.Abort();
                throw;
            }
        }


        /// <summary>
        /// Applied to every new binding; numeric limits default to 0 and timeouts to TimeSpan.Zero
        /// until set.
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


        private ChannelFactory<IProductVariable> GetFactory()
        {
            try
            {
                // Each call reloads configuration here, replacing anything the caller assigned to
                // the public properties.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // In this security mode, HTTPS protects the transport and the user name and
                // password travel in the SOAP message, so EndPointService must use https.
                var binding
                    = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);
                var channelFactory = new ChannelFactory<IProductVariable>(
                    binding,
                    new EndpointAddress(EndPointService));
                // Without configuration loading, these hold only what the caller set and are null
                // otherwise.
                channelFactory.Credentials.UserName.UserName = ServiceUser;
                channelFactory.Credentials.UserName.Password = ServicePass;
                return channelFactory;
            }
            catch (Exception ex)
            {
                // Wraps every setup error, such as a missing key, an unparsable number or a bad
                // address, with the cause kept as InnerException.
                throw new System.Exception("The configuration of en point has problem ", ex);
            }
        }

        private bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// A missing key returns null from the indexer, so ToString throws; a malformed value makes
        /// Parse throw; GetFactory turns both into its wrapped exception.
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            // Long-typed limits accept values above int.MaxValue, such as 2147483648, which would
            // overflow int.Parse.
            maxBufferPoolSize =
                long.Parse(System.Configuration.ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize =
                int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize =
                long.Parse(System.Configuration.ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength =
                int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead =
                int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount =
                int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            // "00:00:45" parses to a forty-five-second timeout.
            openTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout =
                TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = System.Configuration.ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = System.Configuration.ConfigurationManager.AppSettings["Password"].ToString();
            // The endpoint key is specific to this service, while the credential keys match the
            // other proxies.
            EndPointService =
                System.Configuration.ConfigurationManager.AppSettings["ProductVariableEndPoint"].ToString();
        }

        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = maxBufferPoolSize;
            binding.MaxBufferSize = maxBufferSize;
            binding.MaxReceivedMessageSize = maxReceivedMessageSize;
            binding.OpenTimeout = openTimeout;
            binding.CloseTimeout = closeTimeout;
            binding.SendTimeout = sendTimeout;
            binding.ReceiveTimeout = receiveTimeout;
            // These quotas limit the XML the channel will read: nesting depth, string and array
            // size, bytes per read and name table characters; exceeding one makes reading the
            // message fail.
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        }
    }
}
