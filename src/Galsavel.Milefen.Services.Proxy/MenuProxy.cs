/*
 * Calls the remote IMenu service over WCF, with one short-lived channel factory per operation.
 * Each public method gets a new factory from GetFactory. GetFactory reloads the settings from app
 * settings when IsNetCore is false, applies them to an HTTPS username-credential binding, and
 * points the factory at the MenuEndPoint address. The method then awaits the call and closes the
 * factory, or aborts it on failure.
 */
namespace Galsavel.Milefen.Services.Proxy
{
    using Core.Contracts.Membership.Services;
    using Core.Audit;
    using Core.Domain.Membership;
    using Core.Infrastructure;
    using System;
    using System.Configuration;
    using System.ServiceModel;
    using System.Threading.Tasks;

    public class MenuProxy
    {
        public MenuProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        /// <summary>
        /// These values apply to every binding this proxy builds. When IsNetCore is false, each
        /// call replaces them with app-settings values, so setting them by hand only matters in
        /// .NET Core mode.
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
        private bool IsNetCore { get; set; }

        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// Wraps any failure, including configuration errors, in a new Exception whose
        /// InnerException holds the cause.
        /// </summary>
        public async Task<Menu<Guid>> Get(AuditLog auditLog, Guid id)
        {
            ChannelFactory<IMenu> _factory = null;
            try
            {
                _factory = GetFactory();
                Menu<Guid> result = await _factory.CreateChannel().Get(auditLog, id);
                _factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // The factory is null here when GetFactory itself threw, hence the conditional
                // call.
                _factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Configuration errors escape before the try, already wrapped by GetFactory. Remote errors
        /// are rethrown with their original type after the abort.
        /// </summary>
        public async Task<Menu<Guid>> Add(AuditLog auditLog, Menu<Guid> contract)
        {
            ChannelFactory<IMenu> _factory = GetFactory();
            try
            {
                Menu<Guid> result = await _factory.CreateChannel().Add(auditLog, contract);
                _factory.Close();
                return result;
            }
            catch
            {
                // Abort releases the factory immediately; a graceful Close is only attempted on
                // the success path.
                _factory.Abort();
                throw;
            }
        }

        public async Task Update(AuditLog auditLog, Menu<Guid> contract)
        {
            ChannelFactory<IMenu> _factory = GetFactory();
            try
            {
                await _factory.CreateChannel().Update(auditLog, contract);
                _factory.Close();
            }
            catch
            {
                _factory.Abort();
                throw;
            }
        }

        public async Task Delete(AuditLog auditLog, Menu<Guid> contract)
        {
            ChannelFactory<IMenu> _factory = GetFactory();
            try
            {
                await _factory.CreateChannel().Delete(auditLog, contract);
                _factory.Close();
            }
            catch
            {
                _factory.Abort();
                throw;
            }
        }



        /// <summary>
        /// Passes a null gridOptions through to the service unchanged, and wraps errors the same
        /// way as Get.
        /// </summary>
        public async Task<GridResult<Menu<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IMenu> _factory = null;
            try
            {
                _factory = GetFactory();
                GridResult<Menu<Guid>> result = await _factory.CreateChannel().GetList(auditLog, gridOptions);
                _factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                _factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }


        /// <summary>
        /// No factory is reused: every call reads settings, if needed, then builds a binding and a
        /// factory. Any exception raised while doing so is wrapped with the configuration message.
        /// </summary>
        private ChannelFactory<IMenu> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }


                // Transport security needs an https address; the username and password travel as
                // message credentials.
                BasicHttpBinding _binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(_binding);

                ChannelFactory<IMenu> _factory = new ChannelFactory<IMenu>(_binding, new EndpointAddress(EndPointService));
                _factory.Credentials.UserName.UserName = ServiceUser;
                _factory.Credentials.UserName.Password = ServicePass;

                return _factory;
            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }


        /// <summary>
        /// A missing key gives null, and the ToString call then throws; unparsable numbers or
        /// TimeSpan text throw too. Keys read before the failing one stay updated.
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
            // MenuEndPoint is the only key unique to this proxy.
            EndPointService = ConfigurationManager.AppSettings["MenuEndPoint"].ToString();
        }

        /// <summary>
        /// Values are copied without checks; invalid ones, such as unset zero sizes, are rejected
        /// by the binding's setters and wrapped by GetFactory.
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = maxBufferPoolSize;
            // Buffered transfer, the binding's default, requires this to equal
            // MaxReceivedMessageSize.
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
