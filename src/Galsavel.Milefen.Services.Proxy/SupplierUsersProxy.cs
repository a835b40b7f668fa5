/*
 * Forwards supplier-user operations to a remote WCF ISupplierUsers service from the client side.
 * Each public method gets a fresh ChannelFactory from GetFactory, makes one awaited call through a
 * new channel, and closes the factory on success or aborts it on failure. GetFactory either
 * reloads binding limits, timeouts, credentials and the SupplierUsersEndPoint address from app
 * settings on every call, or, on .NET Core, uses the public properties set by the caller. Most
 * failures are rethrown as a generic Exception carrying the real cause as its inner exception,
 * while Add rethrows the original.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Supplier.Services;
using Galsavel.Milefen.Core.Domain.Supplier;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Galsavel.Milefen.Services.Proxy
{
    public class SupplierUsersProxy
    {
        #region Constructors

        /// <summary>
        /// isNetCore decides once whether configuration comes from the app settings file (false) or
        /// from properties the caller assigns (true).
        /// </summary>
        public SupplierUsersProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Get by identifier
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<SupplierUsers<Guid>> Get(Guid id)
        {
            // Null until GetFactory succeeds, so the catch aborts only a factory that exists.
            ChannelFactory<ISupplierUsers> factory = null;
            try
            {
                factory = GetFactory();

                // Get and GetList send no AuditLog; only Add, Update and Delete do.
                SupplierUsers<Guid> result = await factory.CreateChannel().Get(id);

                // The factory is closed only after the awaited call returns. An exception from
                // Close falls into the catch and triggers Abort.
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                // Service faults and configuration errors alike get this message, so the inner
                // exception is the only place the cause appears.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<SupplierUsers<Guid>> Add(AuditLog auditLog, SupplierUsers<Guid> contract)
        {

            // Built outside the try. A configuration failure leaves here already wrapped by
            // GetFactory, and nothing is aborted because no factory exists yet.
            ChannelFactory<ISupplierUsers> factory = GetFactory();
            try
            {
                SupplierUsers<Guid> result = await factory.CreateChannel().Add(auditLog, contract);

                factory.Close();
                return result;
            }
            catch
            {
                factory.Abort();
                // Rethrows the original exception unchanged, so callers of Add see different
                // exception types than callers of the other methods.
                throw;
            }
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="contract"></param>
        /// <returns></returns>
        public async Task Update(AuditLog auditLog, SupplierUsers<Guid> contract)
        {
            ChannelFactory<ISupplierUsers> factory = null;
            try
            {
                factory = GetFactory();

                // Completes without a value, so the absence of an exception is the only success
                // signal.
                await factory.CreateChannel().Update(auditLog,contract);

                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="contract"></param>
        /// <returns></returns>
        public async Task Delete(AuditLog auditLog, SupplierUsers<Guid> contract)
        {
            ChannelFactory<ISupplierUsers> factory = null;
            try
            {
                factory = GetFactory();
                await factory.CreateChannel().Delete(auditLog, contract);

                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// GetList
        /// </summary>
        /// <param name="gridOptions"></param>
        /// <returns></returns>
        public async Task<GridResult<SupplierUsers<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<ISupplierUsers> factory = null;
            try
            {
                factory = GetFactory();

                // A null gridOptions, the default, is forwarded as is.
                GridResult<SupplierUsers<Guid>> result = await factory.CreateChannel().GetList(gridOptions);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }

        }

        #endregion Methods

        /// <summary>
        /// Returns a new, unopened factory on each call. The caller owns it and must Close or Abort
        /// it.
        /// </summary>
        private ChannelFactory<ISupplierUsers> GetFactory()
        {
            try
            {
                // On .NET Framework, values the caller put in the public properties are
                // overwritten here before every call. On .NET Core, unset properties stay at 0,
                // TimeSpan.Zero or null.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // HTTPS transport, with the user name and password carried in the message, so the
                // endpoint must be an https address.
                BasicHttpBinding bind = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(bind);

                ChannelFactory<ISupplierUsers> factory = new ChannelFactory<ISupplierUsers>(
                                bind,
                                new EndpointAddress(EndPointService)
                          );

                // Set before the caller creates a channel from the returned factory.
                factory.Credentials.UserName.UserName = ServiceUser;
                factory.Credentials.UserName.Password = ServicePass;


                // Any failure above, such as a missing setting or a bad address, is rethrown
                // wrapped under the generic message.
                return factory;

            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }

        }

        /// <summary>
        /// Copied one to one onto the binding by SetProxyConfiguration. Their names match the
        /// app-settings keys read below.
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
        /// Set only by the constructor, and read by GetFactory on every call.
        /// </summary>
        bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// Each key must exist and parse as its property's type, otherwise GetFactory wraps the
        /// failure. For example, "00:01:00" for sendTimeout becomes one minute. The endpoint comes
        /// from SupplierUsersEndPoint, while the credentials use the UserName and Password keys.
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            maxBufferPoolSize = long.Parse(System.Configuration.ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = long.Parse(System.Configuration.ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            openTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = System.Configuration.ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = System.Configuration.ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = System.Configuration.ConfigurationManager.AppSettings["SupplierUsersEndPoint"].ToString();
        }

        /// <summary>
        /// Copies the stored limits and timeouts onto the binding and onto the reader quotas that
        /// bound the XML accepted in replies.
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
