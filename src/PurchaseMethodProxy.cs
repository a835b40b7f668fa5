/*
 * Calls a remote purchase-method service over WCF with a new channel factory per request.
 * GetFactory takes its settings from appSettings, or from caller-set properties when isNetCore is
 * true, applies them to a BasicHttpBinding and adds the username and password. Each public method
 * makes one call, then closes the factory or aborts it on error. Get and GetList carry no audit
 * log; Add, Update and Delete do.
 */
using Galsavel.Milefen.Core.Contracts.IFF.Services;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;
using System.Configuration;
using System.ServiceModel;
using Galsavel.Milefen.Core.Audit;
using System.Threading.Tasks;
using System;

namespace Galsavel.Milefen.Services.Proxies
{
    /// <summary>
    /// Keeps only configuration properties between calls; each request builds and disposes of its
    /// own factory.
    /// </summary>
    public class PurchaseMethodProxy
    {
        #region Public Methods  

        /// <summary>
        /// True means GetFactory never reads appSettings and relies on the public properties below.
        /// </summary>
        public PurchaseMethodProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        /// <summary>
        /// Wraps every failure in a plain Exception with the original as InnerException, whether it
        /// came from configuration or from the service.
        /// </summary>
        public async Task<PurchaseMethod<Guid>> Get(Guid id)
        {
            // Null until GetFactory succeeds, which is why the catch uses a null-conditional
            // Abort.
            ChannelFactory<IPurchaseMethod> factory = null;
            try
            {
                factory = GetFactory();
                PurchaseMethod<Guid> contract = await factory.CreateChannel().Get(id);
                // The await has completed before Close runs, and closing the factory closes its
                // channel too.
                factory.Close();
                return contract;
            }
            catch (Exception ex)
            {
                // Abort is used because Close on a faulted factory would throw and mask the
                // original error.
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Passes gridOptions through, null included, without supplying defaults.
        /// </summary>
        public async Task<GridResult<PurchaseMethod<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<IPurchaseMethod> factory = null;
            try
            {
                factory = GetFactory();
                GridResult<PurchaseMethod<Guid>> response = await factory.CreateChannel().GetList(gridOptions);
                factory.Close();
                return response;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Service faults are wrapped in the generic configuration message here, not rethrown
        /// unchanged.
        /// </summary>
        public async Task<PurchaseMethod<Guid>> Add(AuditLog auditLog, PurchaseMethod<Guid> contract)
        {
            ChannelFactory<IPurchaseMethod> factory = null;
            try
            {
                factory = GetFactory();
                PurchaseMethod<Guid> result = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task Update(AuditLog auditLog, PurchaseMethod<Guid> contract)
        {
            ChannelFactory<IPurchaseMethod> factory = null;
            try
            {
                factory = GetFactory();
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
        /// GetFactory is outside the try, so configuration errors reach the caller as GetFactory's
        /// wrapped exception without any Abort.
        /// </summary>
        public async Task Delete(AuditLog auditLog, PurchaseMethod<Guid> contract)
        {
            ChannelFactory<IPurchaseMethod> factory = GetFactory();
            try
            {
                await factory.CreateChannel().Delete(auditLog, contract);
                factory.Close();
            }
            catch
            {
                factory.Abort();
                // The original exception propagates as is, with its stack trace intact.
                throw;
            }
        }

        #endregion

        #region Private Methods    

        /// <summary>
        /// Builds a fresh factory each call, so appSettings changes apply to the next request.
        /// </summary>
        private ChannelFactory<IPurchaseMethod> GetFactory()
        {
            try
            {
                // On the isNetCore path, properties the caller left unset stay at zero or null and
                // fail when the binding or endpoint address is built.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // HTTPS transport with the username and password inside the SOAP message; the
                // endpoint is expected to be https.
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);
                // A null EndPointService makes the EndpointAddress constructor throw, and that
                // error is wrapped below.
                return new ChannelFactory<IPurchaseMethod>(binding, new EndpointAddress(EndPointService))
                {
                    Credentials =
                    {
                        UserName =
                        {
                            UserName = ServiceUser,
                            Password = ServicePass
                        }
                    }
                };
            }
            catch (Exception ex)
            {
                // The public methods that call this inside their own try add a second wrapper,
                // putting the root cause two InnerException levels down.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        #endregion

        #region Proxy configuration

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
        /// Assigned only in the constructor.
        /// </summary>
        bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// Overwrites each property on every call. A missing key fails at ToString, and text that
        /// does not parse fails in the Parse call.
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
            // Timeouts use the hh:mm:ss form; for example, "00:00:30" gives thirty seconds.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            // The endpoint key is specific to this class; the UserName and Password keys are
            // shared with the other proxies.
            EndPointService = ConfigurationManager.AppSettings["PurchaseMethodEndPoint"].ToString();
        }

        /// <summary>
        /// Copies the properties onto the binding and its reader quotas, whose setters reject
        /// invalid values such as a zero maximum depth.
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
