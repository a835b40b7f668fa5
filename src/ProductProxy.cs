/*
 * Calls a remote product service over WCF, building a new channel factory for every request. Each
 * public method gets a factory from GetFactory, which does the following in order: unless the
 * instance was built with isNetCore true, it reloads limits, timeouts, credentials and the
 * endpoint from appSettings into the public properties; it copies them onto a BasicHttpBinding;
 * and it attaches the username and password. The method then creates a channel and forwards its
 * arguments unchanged. It closes the factory on success and aborts it on failure. With isNetCore
 * true, the caller must fill the public configuration properties before the first call, because
 * nothing else sets them.
 */
using System.Configuration;
using System.ServiceModel;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Product.Services;
using Galsavel.Milefen.Core.Domain.Product;
using Galsavel.Milefen.Core.Infrastructure;
using System.Threading.Tasks;
using System;

namespace Galsavel.Milefen.Services.Proxies
{
    /// <summary>
    /// Keeps no open connection between calls; the only state that lasts across calls is the
    /// configuration properties at the bottom of the class.
    /// </summary>
    public class ProductProxy
    {
        #region Public Methods  

        /// <summary>
        /// With false, the default, every GetFactory call reads appSettings. With true, the public
        /// properties stay exactly as the caller set them.
        /// </summary>
        public ProductProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        /// <summary>
        /// Fetches one product by id. Any failure, whether building the factory or a fault from the
        /// service, reaches the caller as a plain Exception with the original kept as
        /// InnerException.
        /// </summary>
        public async Task<Product<Guid>> Get(AuditLog auditLog, Guid id)
        {
            // Declared outside the try so the catch can reach it; it is still null if GetFactory
            // throws, and the null-conditional Abort then does nothing.
            ChannelFactory<IProduct> factory = null;
            try
            {
                factory = GetFactory();
                Product<Guid> contract = await factory.CreateChannel().Get(auditLog, id);
                // Runs only after the awaited call has finished. Closing the factory also closes
                // the channel it created, so the channel needs no cleanup of its own.
                factory.Close();
                return contract;
            }
            catch (Exception ex)
            {
                // Abort rather than Close, because Close on a faulted communication object throws
                // and would replace the exception being handled.
                factory?.Abort();
                // Every exception type becomes System.Exception with this fixed message, so
                // callers must look at InnerException to tell a configuration error from a service
                // fault.
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// gridOptions is forwarded as given, including null; the proxy applies no default of its
        /// own.
        /// </summary>
        public async Task<GridResult<Product<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IProduct> factory = null;
            try
            {
                factory = GetFactory();
                GridResult<Product<Guid>> response = await factory.CreateChannel().GetList(auditLog, gridOptions);
                factory.Close();
                return response;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<GridResult<Product<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IProduct> factory = null;
            try
            {
                factory = GetFactory();
                GridResult<Product<Guid>> contract = await factory.CreateChannel().GetListByIdOptionTwo(auditLog, id, gridOptions);
                factory.Close();
                return contract;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this method builds the replacement exception from ex.Message, so
        /// the caller sees the underlying error text directly while InnerException still holds the
        /// original.
        /// </summary>
        public async Task<GridResult<Product<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IProduct> factory = null;
            try
            {
                factory = GetFactory();
                GridResult<Product<Guid>> contract = await factory.CreateChannel().GetListByOtherValues(auditLog, id, id3, id2, gridOptions);
                factory.Close();
                return contract;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception(ex.Message, ex);
            }
        }

        public async Task<GridResult<Product<Guid>>> GetListParentOption(AuditLog auditLog, Guid id, string email, GridOptions gridOptions = null)
        {
            ChannelFactory<IProduct> factory = null;
            try
            {
                factory = GetFactory();
                GridResult<Product<Guid>> contract = await factory.CreateChannel().GetListParentOption(auditLog, id, email, gridOptions);
                factory.Close();
                return contract;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// GetFactory runs before the try, so a configuration failure leaves this method carrying
        /// the exception GetFactory threw, without reaching Abort. Inside the catch, factory is
        /// therefore never null.
        /// </summary>
        public async Task<Product<Guid>> Add(AuditLog auditLog, Product<Guid> contract)
        {
            ChannelFactory<IProduct> factory = GetFactory();
            try
            {
                Product<Guid> result = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();
                return result;
            }
            catch
            {
                factory.Abort();
                // The bare throw rethrows the original exception with its stack trace. Callers of
                // Add and Update see service faults unwrapped, unlike the other methods in this
                // class.
                throw;
            }
        }

        /// <summary>
        /// Awaits the remote operation only for completion; nothing is returned to the caller.
        /// </summary>
        public async Task GenerateReport(AuditLog auditLog, string email)
        {
            ChannelFactory<IProduct> factory = null;
            try
            {

                factory = GetFactory();
                await factory.CreateChannel().GenerateReport(auditLog, email);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task CreateTemplate(AuditLog auditLog, string email, bool IsUpdate)
        {
            ChannelFactory<IProduct> factory = null;
            try
            {

                factory = GetFactory();
                await factory.CreateChannel().CreateTemplate(auditLog, email, IsUpdate);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Follows the same pattern as Add: the factory is built outside the try and errors are
        /// rethrown unchanged.
        /// </summary>
        public async Task Update(AuditLog auditLog, Product<Guid> contract)
        {
            ChannelFactory<IProduct> factory = GetFactory();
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

        /// <summary>
        /// Factory creation, the call and Close all run inside Task.Run on a thread-pool thread;
        /// the await resumes once the lambda returns or throws.
        /// </summary>
        public async Task Delete(AuditLog auditLog, Product<Guid> contract)
        {
            ChannelFactory<IProduct> factory = null;
            try
            {

                await Task.Run(() =>
                {
                    // Assigns the captured local, so the catch below sees the same instance and
                    // can abort it. If GetFactory throws here, factory stays null and Abort is
                    // skipped.
                    factory = GetFactory();
                    factory.CreateChannel().Delete(auditLog, contract);
                    factory.Close();
                });
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Same Task.Run shape as Delete, with Email, Token and IsUpdate passed through unchanged.
        /// </summary>
        public async Task InsertOrUpdateProducts(AuditLog auditLog, string Email, Guid Token, bool IsUpdate)
        {
            ChannelFactory<IProduct> factory = null;
            try
            {

                await Task.Run(() =>
                {
                    factory = GetFactory();
                    factory.CreateChannel().InsertOrUpdateProducts(auditLog, Email, Token, IsUpdate);
                    factory.Close();
                });
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        #endregion

        #region Private Methods    

        /// <summary>
        /// Builds a new factory on every call, so nothing is cached and a changed appSetting takes
        /// effect on the next request. The properties must be loaded first, because
        /// SetProxyConfiguration, the endpoint address and the credentials all read them.
        /// </summary>
        private ChannelFactory<IProduct> GetFactory()
        {
            try
            {
                // On the isNetCore path, numeric and TimeSpan properties the caller never assigned
                // stay at zero and are copied to the binding as zero.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // TransportWithMessageCredential uses HTTPS for the transport and carries the
                // username and password inside the SOAP message, so EndPointService is expected to
                // be an https address.
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);
                // A null EndPointService makes the EndpointAddress constructor throw, and that
                // error is wrapped below. The nested initializer fills the factory's existing
                // credentials object rather than replacing it.
                return new ChannelFactory<IProduct>(binding, new EndpointAddress(EndPointService))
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
                // Errors from reading settings, parsing or building the binding land here. Public
                // methods that call GetFactory inside their own try wrap this exception a second
                // time, which puts the root cause two InnerException levels down.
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
        bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// Overwrites each property from its key, so values a caller assigned are replaced on every
        /// call. A missing key makes AppSettings return null and the ToString call throw. Text that
        /// fails to parse throws FormatException, or OverflowException for numbers out of range.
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
            // TimeSpan.Parse accepts the hh:mm:ss form; for example, "00:01:00" gives one minute.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            // The endpoint key is specific to this class, while UserName and Password are the same
            // keys the other proxies read.
            EndPointService = ConfigurationManager.AppSettings["ProductEndPoint"].ToString();
        }

        /// <summary>
        /// The binding's setters check their values, so an out-of-range number such as a zero
        /// buffer size can throw here; GetFactory then wraps it.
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
