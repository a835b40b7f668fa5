/*
 * Calls a remote ICategory service through WCF, opening a new ChannelFactory for every operation
 * and closing it after success or aborting it after failure. GetFactory reads settings from
 * appSettings via GetNotNetCoreConfig unless the proxy was created with isNetCore true, then
 * applies them to a BasicHttpBinding through SetProxyConfiguration and attaches the user name
 * credentials. Get, GetList, Add and Update rewrap every failure in a plain Exception. Delete
 * instead lets the original exception through after aborting.
 */
using AuditLog = Galsavel.Milefen.Core.Audit.AuditLog;
using Category = Galsavel.Milefen.Core.Domain.IFF.Category<System.Guid>;
using GridOptions = Galsavel.Milefen.Core.Infrastructure.GridOptions;
using GridResult = Galsavel.Milefen.Core.Infrastructure.GridResult<Galsavel.Milefen.Core.Domain.IFF.Category<System.Guid>>;
using ICategory = Galsavel.Milefen.Core.Contracts.IFF.Services.ICategory;

using System;
using System.Configuration;
using System.ServiceModel;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Services.Proxies
{
    #region Category

    /// <summary>
    /// Settings are instance properties; each call outside .NET Core mode reloads them from
    /// CategoryEndPoint and the shared keys, overwriting anything assigned in code.
    /// </summary>
    public class CategoryProxy
    {
        #region Properties

        /// <summary>
        /// With isNetCore true these must be set by the caller; zero for the buffer size, message
        /// size or reader quotas is rejected by WCF and GetFactory then throws.
        /// </summary>
        public long maxBufferPoolSize { get; set; }
        public int maxBufferSize { get; set; }
        public long maxReceivedMessageSize { get; set; }
        public int maxDepth { get; set; }
        public int maxStringContentLength { get; set; }
        public int maxArrayLength { get; set; }
        public int maxBytesPerRead { get; set; }
        public int maxNameTableCharCount { get; set; }
        /// <summary>
        /// Parsed with TimeSpan.Parse, so "00:00:30" means thirty seconds.
        /// </summary>
        public TimeSpan openTimeout { get; set; }
        public TimeSpan closeTimeout { get; set; }
        public TimeSpan sendTimeout { get; set; }
        public TimeSpan receiveTimeout { get; set; }
        /// <summary>
        /// Chosen once in the constructor and never changed afterwards.
        /// </summary>
        private bool IsNetCore { get; set; }
        /// <summary>
        /// Passed to EndpointAddress on every call; outside .NET Core mode it is replaced from
        /// appSettings first.
        /// </summary>
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        #endregion

        /// <summary>
        /// The default of false means every operation reads app.config settings before connecting.
        /// </summary>
        public CategoryProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        #region Read
        /// <summary>
        /// A failure in GetFactory is wrapped there and wrapped again here, so the root cause sits
        /// two InnerException levels down.
        /// </summary>
        public async System.Threading.Tasks.Task<Category> Get(Guid id)
        {
            // Starts null so the catch can tell whether a factory exists; Abort is skipped when
            // GetFactory itself threw.
            ChannelFactory<ICategory> factory = null;
            try
            {
                factory = GetFactory();
                var result = await factory.CreateChannel().Get(id);
                // Reached only after the awaited call succeeds; closing the factory also closes
                // the channel it created.
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                // Abort ends the factory immediately, avoiding a Close that could throw again on a
                // faulted channel.
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// gridOptions, null included, goes to the service as given and the GridResult comes back
        /// untouched.
        /// </summary>
        public async System.Threading.Tasks.Task<GridResult> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<ICategory> factory = null;
            try
            {
                factory = GetFactory();
                var result = await factory.CreateChannel().GetList(gridOptions);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        #endregion

        #region CUD

        /// <summary>
        /// The returned Category is the service's reply, not the contract argument.
        /// </summary>
        public async System.Threading.Tasks.Task<Category> Add(AuditLog auditLog, Category contract)
        {
            ChannelFactory<ICategory> factory = null;
            try
            {
                factory = GetFactory();
                var result = await factory.CreateChannel().Add(auditLog, contract);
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
        /// Completes once the service returns; there is no result to hand back.
        /// </summary>
        public async System.Threading.Tasks.Task Update(AuditLog auditLog, Category contract)
        {
            ChannelFactory<ICategory> factory = null;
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
        /// GetFactory runs before try, so a settings failure escapes wrapped once by GetFactory
        /// with no Abort needed. A failure during the call is rethrown after Abort with its
        /// original type and stack.
        /// </summary>
        public async System.Threading.Tasks.Task Delete(AuditLog auditLog, Category contract)
        {
            var factory = GetFactory();
            try
            {
                await factory.CreateChannel().Delete(auditLog, contract);
                factory.Close();
            }
            catch
            {
                factory.Abort();
                // A bare throw keeps the original exception, so callers see service and
                // communication exceptions directly instead of the generic wrapper the other
                // operations use.
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Each call builds a fresh binding and factory; nothing is cached between operations.
        /// </summary>
        private ChannelFactory<ICategory> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // The transport is secured with HTTPS while the user name and password travel in
                // the message.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);

                // The object initializer fills the factory's existing UserName credential in
                // place.
                return new ChannelFactory<ICategory>(binding, new EndpointAddress(EndPointService))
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
        /// Stops at the first missing or malformed key: a missing key yields null and ToString
        /// throws, bad numbers throw FormatException, and earlier properties keep their new values.
        /// For example maxBufferSize "65536" becomes 65536.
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
            // The one key specific to categories; the rest are shared with the other proxies.
            EndPointService = ConfigurationManager.AppSettings["CategoryEndPoint"].ToString();
        }

        /// <summary>
        /// With the default buffered transfer mode, WCF expects MaxBufferSize and
        /// MaxReceivedMessageSize to hold the same value.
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

            // These quotas limit the XML reader on replies; a long category list can exceed
            // MaxArrayLength and fail the call.
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        }
    }

    #endregion
}
