/*
 * Calls the remote supplier category operations over WCF and creates a new channel factory for
 * each call. Each public operation asks GetFactory for a factory. Unless the instance was built
 * with isNetCore true, GetFactory first refills the public size, timeout, credential and endpoint
 * properties from AppSettings. It then copies them onto a BasicHttpBinding through
 * SetProxyConfiguration and attaches the user name and password. The operation creates a channel,
 * awaits one remote call, and closes the factory on success or aborts it on failure. No factory or
 * channel is kept between calls, so the configuration properties are the only shared state, and
 * each call may overwrite them.
 */
namespace Galsavel.Milefen.Services.Proxy
{
    using Galsavel.Milefen.Core.Audit;
    using Galsavel.Milefen.Core.Contracts.Supplier.Services;
    using Galsavel.Milefen.Core.Domain.Supplier;
    using Galsavel.Milefen.Core.Infrastructure;
    using System;
    using System.Configuration;
    using System.ServiceModel;
    using System.Threading.Tasks;

    public class SupplierCategoryProxy 
    {
        /// <summary>
        /// With isNetCore true, AppSettings is never read, so the caller must set every public
        /// property before the first call. Any property left unset keeps its default: 0 for sizes,
        /// TimeSpan.Zero for timeouts, and null for the endpoint, user and password.
        /// </summary>
        public SupplierCategoryProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        //Config Proxy Properties
        public long maxBufferPoolSize { get; set; }
        /// <summary>
        /// This is an int while maxReceivedMessageSize is a long, so a configured value above
        /// 2147483647 parses only for the latter. With the binding's default buffered transfer
        /// mode, WCF requires the two to be equal.
        /// </summary>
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
        /// Set once in the constructor. When false, GetFactory reloads configuration on every call
        /// and replaces any values assigned to the public properties.
        /// </summary>
        private bool IsNetCore { get; set; }

        //Config Service Properties
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// A missing key makes AppSettings return null, so ToString throws a
        /// NullReferenceException. Unparsable text throws from Parse. GetFactory wraps both
        /// failures.
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            maxBufferPoolSize = Int64.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = Int32.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = Int64.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = Int32.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = Int32.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = Int32.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = Int32.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = Int32.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());

            // TimeSpan.Parse accepts the hh:mm:ss form, so a setting of 00:01:30 gives a 90 second
            // timeout.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());

            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();

            // This is the only key that differs from the certification proxy. The user name and
            // password come from the shared UserName and Password keys.
            EndPointService = ConfigurationManager.AppSettings["SupplierCategoryEndPoint"].ToString();
        }

        /// <summary>
        /// Must run after configuration is loaded, because it only copies the current property
        /// values, and before the factory is built from the binding.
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

        /// <summary>
        /// Returns a new, unopened factory each time. Any failure while loading configuration or
        /// building the binding, endpoint or credentials is rethrown as a plain Exception, with the
        /// cause as InnerException.
        /// </summary>
        private ChannelFactory<ISupplierCategory> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // TransportWithMessageCredential secures the connection at the transport level and
                // carries the user name and password inside each message, so the endpoint must be
                // an https address.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                SetProxyConfiguration(binding);

                var factory = new ChannelFactory<ISupplierCategory>(binding, new EndpointAddress(EndPointService));

                factory.Credentials.UserName.UserName = ServiceUser;
                factory.Credentials.UserName.Password = ServicePass;
                return factory;
            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<SupplierCategory<Guid>> Get(Guid id)
        {
            // The factory starts as null so the catch can tell whether GetFactory failed before
            // anything needed aborting.
            ChannelFactory<ISupplierCategory> factory = null;
            try
            {
                factory = GetFactory();
                var client = factory.CreateChannel();
                var result = await client.Get(id);
                // Closing the factory also closes the channel it created, and this happens only
                // after the result has arrived.
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // Abort tears the factory down without a graceful close, which a faulted channel
                // needs. The null check covers a failure inside GetFactory.
                factory?.Abort();
                // Configuration, network and remote service errors all surface with this same
                // message, so only the InnerException tells them apart.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// gridOptions is forwarded unchanged, including null.
        /// </summary>
        public async Task<GridResult<SupplierCategory<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<ISupplierCategory> factory = null;
            try
            {
                factory = GetFactory();
                var client = factory.CreateChannel();
                var result = await client.GetList(gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<GridResult<SupplierCategory<Guid>>> GetListByIdOptionTwo(Guid identifer, GridOptions gridOptions = null)
        {
            ChannelFactory<ISupplierCategory> factory = null;
            try
            {
                factory = GetFactory();
                var client = factory.CreateChannel();
                var result = await client.GetListByIdOptionTwo(identifer, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<GridResult<SupplierCategory<Guid>>> GetListPaginadoById(Guid Id, GridOptions gridOptions = null)
        {
            ChannelFactory<ISupplierCategory> factory = null;
            try
            {
                factory = GetFactory();
                var client = factory.CreateChannel();
                var result = await client.GetListPaginadoById(Id, gridOptions);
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
        /// Method Add object.
        /// </summary>
        /// <param name="contract">Parameter based on  object and  Business Logic .</param>
        /// <returns>Return the result of the crud operation.</returns>
        public async Task<SupplierCategory<Guid>> Add(AuditLog auditLog, SupplierCategory<Guid> contract)
        {
            // Unlike the other operations, GetFactory runs before the try. Configuration errors
            // therefore keep GetFactory's wrapping, and the catch never sees a null factory.
            var factory = GetFactory();
            try
            {
                var client = factory.CreateChannel();
                var result = await client.Add(auditLog, contract);
                factory.Close();
                return result;
            }
            catch
            {
                factory.Abort();
                // A bare rethrow keeps the original exception and its stack trace, so remote
                // errors from Add reach the caller unwrapped.
                throw;
            }
        }

        /// <summary>
        /// Method Update object.
        /// </summary>
        /// <param name="contract">Parameter based on  object and  Business Logic .</param>
        /// <returns>Return the result of the crud operation.</returns>
        public async Task Update(AuditLog auditLog, SupplierCategory<Guid> contract)
        {
            // Update and Delete follow Get's wrapping pattern rather than Add's rethrow, so their
            // failures arrive as a generic Exception.
            ChannelFactory<ISupplierCategory> factory = null;
            try
            {
                factory = GetFactory();
                var client = factory.CreateChannel();
                await client.Update(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Method Delete object.
        /// </summary>
        /// <param name="contract">Parameter based on  object and  Business Logic .</param>
        /// <returns>Return the result of the crud operation.</returns>
        public async Task Delete(AuditLog auditLog, SupplierCategory<Guid> contract)
        {
            ChannelFactory<ISupplierCategory> factory = null;
            try
            {
                factory = GetFactory();
                var client = factory.CreateChannel();
                await client.Delete(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }         
    }
}
