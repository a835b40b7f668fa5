/*
 * Wraps each operation of the IBiddingProduct WCF service in an async method that builds a fresh
 * channel factory, awaits one remote call and then tears the factory down. GetFactory builds every
 * factory. Unless the instance was created for .NET Core, it first reloads binding limits,
 * timeouts, credentials and the endpoint address from appSettings into the public properties.
 * SetProxyConfiguration then copies those properties onto a BasicHttpBinding. With isNetCore true
 * the caller must fill those properties before the first call. On success the factory is closed;
 * on failure it is aborted and the exception is rethrown, in most methods wrapped in a new
 * Exception.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Bidding.Services;
using Galsavel.Milefen.Core.Domain.Bidding;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Configuration;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Galsavel.Milefen.Services.Proxy
{
    /// <summary>
    /// No channel is held between calls; the only state is the configuration properties, which
    /// GetFactory overwrites from appSettings on every call when IsNetCore is false.
    /// </summary>
    public class BiddingProductProxy
    {
        /// <summary>
        /// With true, the appSettings read is skipped and the properties stay as the caller sets
        /// them. The default, false, reads them through ConfigurationManager.
        /// </summary>
        public BiddingProductProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        public async Task<BiddingProduct<Guid>> Get(AuditLog auditLog, Guid id)
        {
            // Declared null outside the try so the catch can tell whether GetFactory returned a
            // factory; if GetFactory threw, factory is still null and the ?. skips Abort.
            ChannelFactory<IBiddingProduct> factory = null;
            try
            {
                factory = GetFactory();
                // The channel is created from the factory and used for this single call; closing
                // the factory afterwards also closes the channels it created.
                BiddingProduct<Guid> result = await factory.CreateChannel().Get(auditLog, id);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // Abort drops the factory without the graceful close, which on a faulted channel
                // would itself throw instead of releasing it.
                factory?.Abort();
                // Every failure, including a fault returned by the service, is wrapped with this
                // message, with the real cause in InnerException. A failure inside GetFactory is
                // wrapped there first, so its cause sits at InnerException.InnerException.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        public async Task<GridResult<BiddingProduct<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingProduct> factory = null;
            try
            {
                factory = GetFactory();
                // gridOptions is passed through unchanged, null included.
                GridResult<BiddingProduct<Guid>> result = await factory.CreateChannel().GetListByIdOptionTwo(auditLog, id, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        public async Task<GridResult<BiddingProduct<Guid>>> GenerateExcel(AuditLog auditLog, Guid id, string email, IEnumerable<Core.Domain.IFF.TypeSaleTax<Guid>> listtax)
        {
            ChannelFactory<IBiddingProduct> factory = null;
            try
            {
                factory = GetFactory();
                GridResult<BiddingProduct<Guid>> result = await factory.CreateChannel().GenerateExcel(auditLog, id, email, listtax);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        public async Task<GridResult<BiddingProduct<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingProduct> factory = null;
            try
            {
                factory = GetFactory();
                // Arguments are forwarded in parameter order (id, id3, id2); swapping the two
                // Guids would still compile, so their order must match the contract.
                GridResult<BiddingProduct<Guid>> result = await factory.CreateChannel().GetListByOtherValues(auditLog, id, id3, id2, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        public async Task<BiddingProduct<Guid>> Add(AuditLog auditLog, BiddingProduct<Guid> contract)
        {
            // GetFactory runs before the try, so a configuration error escapes with only
            // GetFactory's own wrapping; no Abort is needed because no factory exists yet.
            var factory = GetFactory();
            try
            {
                BiddingProduct<Guid> result = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();
                return result;
            }
            catch
            {
                factory.Abort();
                // The original exception is rethrown as is rather than wrapped, so callers of Add
                // and Update see the service's own exception type and stack.
                throw;
            }
        }

        public async Task Update(AuditLog auditLog, BiddingProduct<Guid> contract)
        {
            var factory = GetFactory();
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
        public async Task Delete(AuditLog auditLog, BiddingProduct<Guid> contract)
        {
            try
            {
                // The using block disposes the factory when the block exits, whether the call
                // returned or threw; on success Close has already run before that.
                using (var factory = GetFactory())
                {
                    await factory.CreateChannel().Delete(auditLog, contract);
                    factory.Close();
                }
            }
            catch (Exception ex)
            {
                // The cause is kept as InnerException, as in the read methods.
                throw new Exception("The configuration of en point has problem", ex);
            }
        }
        public async Task<GridResult<BiddingProduct<Guid>>> CargueArchivo(AuditLog auditLog, List<XElement> xmlElements, Guid identifier, bool IsCreate, string email, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingProduct> factory = null;
            try
            {
                factory = GetFactory();
                // The XML list travels inside the SOAP request; the grid that comes back must fit
                // within maxReceivedMessageSize and the reader quotas or the call fails.
                var result = await factory.CreateChannel().CargueArchivo(auditLog, xmlElements, identifier, IsCreate, email, gridOptions);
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
        /// Builds a new, unopened factory on each call. Settings must be loaded before
        /// SetProxyConfiguration copies them and before EndPointService is used for the address.
        /// Any error, such as a missing setting or an invalid URI, comes out as an Exception with
        /// this message and the cause inside.
        /// </summary>
        private ChannelFactory<IBiddingProduct> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // TransportWithMessageCredential requires an https endpoint for transport security
                // and sends the user name and password inside the SOAP message.
                BasicHttpBinding httpBinding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(httpBinding);
                var endPoint = new EndpointAddress(EndPointService);
                ChannelFactory<IBiddingProduct> factory = new ChannelFactory<IBiddingProduct>(httpBinding, endPoint);
                // Credentials are set on the factory before any channel is created, so channels
                // created from it carry these values.
                factory.Credentials.UserName.UserName = ServiceUser;
                factory.Credentials.UserName.Password = ServicePass;
                return factory;
            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        public async Task<GridResult<BiddingProduct<Guid>>> GetProductsNotOfferByBiddingSupplier(AuditLog auditLog, Guid BiddingSupplierID, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingProduct> factory = null;
            try
            {
                factory = GetFactory();
                GridResult<BiddingProduct<Guid>> result = await factory.CreateChannel().GetProductsNotOfferByBiddingSupplier(auditLog, BiddingSupplierID, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        public async Task EditQuantityProducts(AuditLog auditLog, Dictionary<string, object> dic)
        {
            ChannelFactory<IBiddingProduct> factory = null;
            try
            {
                factory = GetFactory();
                // dic is forwarded unchanged; since its values are typed object, each must be a
                // type the service's serializer can handle.
                await factory.CreateChannel().EditQuantityProducts(auditLog,dic);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }
        /// <summary>
        /// Binding limits and timeouts copied onto the binding by SetProxyConfiguration. When
        /// IsNetCore is false they are overwritten from appSettings on each call, so values a
        /// caller sets are replaced. When true they keep whatever the caller set, zero by default.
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
        /// Fixed at construction; decides whether GetFactory reads appSettings.
        /// </summary>
        private bool IsNetCore { get; set; }

        /// <summary>
        /// Endpoint URI and user name credentials. They come from the appSettings keys
        /// BiddingProductEndPoint, UserName and Password unless IsNetCore is true.
        /// </summary>
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// Reads all fifteen settings by key. A missing key yields null from AppSettings, and
        /// ToString then throws. A value that is not a valid number or time span throws from Parse.
        /// For the timeouts, a value such as 00:01:30 parses as one minute thirty seconds.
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
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = ConfigurationManager.AppSettings["BiddingProductEndPoint"].ToString();
        }
        /// <summary>
        /// Copies the twelve numeric settings onto the binding. The last five go to ReaderQuotas,
        /// which limit XML depth and string and array lengths when a received message is read.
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
    }
}
