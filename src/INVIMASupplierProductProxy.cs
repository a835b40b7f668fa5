/*
 * Wraps a remote WCF supplier-product service so callers can get, list, add, update and delete
 * records. Each operation asks GetFactory for a new channel factory, makes one call on a channel
 * from it, and closes the factory afterwards, or aborts it on failure. Unless the instance was
 * created with isNetCore true, GetFactory first reloads the endpoint, credentials, buffer limits
 * and timeouts from AppSettings. It then copies them onto a BasicHttpBinding. With isNetCore true,
 * the caller must assign those properties before the first call.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Supplier.Services;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using P = Galsavel.Milefen.Core.Domain.Supplier;

namespace Galsavel.Milefen.Services.Proxies
{
    public class INVIMASupplierProductProxy
    {
        public INVIMASupplierProductProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        public async Task<P.INVIMASupplierProduct<Guid>> Get(System.Guid id)
        {
            // Stays null if GetFactory throws, hence the null-conditional Abort below.
            ChannelFactory<IINVIMASupplierProduct> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                // The channel serves a single call; closing the factory next also closes the
                // channels it created.
                var result = await channelFactory.CreateChannel().Get(id);
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // Abort drops the factory at once instead of attempting a graceful close, which a
                // faulted factory could not complete.
                channelFactory?.Abort();
                // Every failure, whether from GetFactory, the service or Close, reaches the caller
                // as a new Exception with the original as InnerException.
                throw new System.Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// gridOptions defaults to null and is passed on unchanged, so the service decides how a
        /// null request is paged.
        /// </summary>
        public async Task<GridResult<P.INVIMASupplierProduct<System.Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<IINVIMASupplierProduct> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().GetList(gridOptions);
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new System.Exception("The configuration of en point has problem ", ex);
            }
        }



        public async Task<P.INVIMASupplierProduct<System.Guid>> Add(AuditLog auditLog,
            P.INVIMASupplierProduct<Guid> contract)
        {
            // Runs before the try, so a GetFactory failure reaches the caller already wrapped by
            // GetFactory and nothing needs aborting.
            var channelFactory = GetFactory();
            try
            {

                var result = await channelFactory.CreateChannel().Add(auditLog, contract);
                channelFactory.Close();
                return result;
            }
            catch
            {
                channelFactory.Abort();
                // Unlike Get, GetList and Update, service and close failures are rethrown
                // unchanged with their stack trace.
                throw;
            }
        }

        /// <summary>
        /// Returns no value, so the caller learns of success only by the absence of an exception.
        /// </summary>
        public async Task Update(AuditLog auditLog, P.INVIMASupplierProduct<System.Guid> contract)
        {
            ChannelFactory<IINVIMASupplierProduct> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                await channelFactory.CreateChannel().Update(auditLog, contract);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new System.Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task Delete(AuditLog auditLog, P.INVIMASupplierProduct<System.Guid> contract)
        {
            // Error handling here matches Add rather than Update.
            var channelFactory = GetFactory();
            try
            {
                await channelFactory.CreateChannel().Delete(auditLog, contract);
                channelFactory.Close();
            }
            catch
            {
                channelFactory.Abort();
                throw;
            }
        }

        /// <summary>
        /// Limits and timeouts are copied onto every binding; they start at zero and keep whatever
        /// the caller or GetNotNetCoreConfig last assigned.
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


        private ChannelFactory<IINVIMASupplierProduct> GetFactory()
        {
            try
            {
                // Settings are re-read on every call, so on this path values assigned to the
                // public properties are overwritten.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // TransportWithMessageCredential secures the connection with HTTPS and sends the
                // user name and password inside the SOAP message, so EndPointService must be an
                // https address.
                var binding
                    = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);
                var channelFactory = new ChannelFactory<IINVIMASupplierProduct>(
                    binding,
                    new EndpointAddress(EndPointService));
                // With isNetCore true these come straight from the properties and stay null unless
                // the caller set them.
                channelFactory.Credentials.UserName.UserName = ServiceUser;
                channelFactory.Credentials.UserName.Password = ServicePass;
                return channelFactory;
            }
            catch (Exception ex)
            {
                throw new System.Exception("The configuration of en point has problem ", ex);
            }
        }

        private bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// A missing key makes the indexer return null so ToString throws, and a malformed value
        /// makes Parse throw; GetFactory wraps both.
        /// </summary>
        private void GetNotNetCoreConfig()
        {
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
            // TimeSpan.Parse accepts hh:mm:ss, so "00:01:30" gives a ninety-second timeout.
            openTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout =
                TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            // The UserName and Password keys are shared with the other proxies, while the endpoint
            // key names this service.
            ServiceUser = System.Configuration.ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = System.Configuration.ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService =
                System.Configuration.ConfigurationManager.AppSettings["INVIMASupplierProductEndPoint"].ToString();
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
            // Reader quotas cap the nesting depth, string and array length, bytes per read and
            // name table size of incoming XML; a message over any of them fails while being read.
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        }
    }
}
