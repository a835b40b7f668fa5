/*
 * Forwards supplier product variable requests over WCF to an ISupplierProductVariable service:
 * single and list reads without an audit log, and add, update and delete with one. Each call
 * builds a new ChannelFactory in GetFactory, sends one request on one channel, then closes the
 * factory or aborts it on any exception. GetFactory configures the binding from public properties
 * that are reloaded from AppSettings on every call unless the instance was built with isNetCore
 * true. Get, GetList and Update wrap errors in a generic Exception, while Add and Delete rethrow
 * the original.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Infrastructure;
using Galsavel.Milefen.Core.Domain.Supplier;
using Galsavel.Milefen.Core.Contracts.Supplier.Services;

namespace Galsavel.Milefen.Services.Proxies
{
    /// <summary>
    /// Apart from the settings properties nothing persists between calls; every request opens and
    /// disposes of its own factory.
    /// </summary>
    public class SupplierProductVariableProxy
    {
        /// <summary>
        /// In .NET Core mode AppSettings is never read, so the caller supplies the endpoint, the
        /// credentials, the limits and the timeouts; unset values stay zero or null.
        /// </summary>
        public SupplierProductVariableProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        /// <summary>
        /// The id is the only argument sent; there is no audit log on reads here.
        /// </summary>
        public async Task<SupplierProductVariable<Guid>> Get(Guid id)
        {
            // Left null until GetFactory returns, so the catch aborts only a factory that was
            // actually created.
            ChannelFactory<ISupplierProductVariable> channelFactory = null;
            try
            {

                channelFactory = GetFactory();
                var channel = channelFactory.CreateChannel();

                // One request per channel; the await ends with the reply or with a timeout from
                // the binding.
                SupplierProductVariable<Guid> result = await channel.Get(id);

                // Closing the factory closes its channel too; if this throws, the catch runs and
                // the result is lost.
                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                // Abort releases the factory immediately; the rethrown Exception keeps the
                // original as InnerException, and a GetFactory error ends up wrapped twice.
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem",
                    ex);
            }
        }

        /// <summary>
        /// Passes gridOptions through even when null, leaving its meaning to the service.
        /// </summary>
        public async Task<GridResult<SupplierProductVariable<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<ISupplierProductVariable> channelFactory = null;
            try
            {

                channelFactory = GetFactory();
                var channel = channelFactory.CreateChannel();

                var result = await channel.GetList(gridOptions);

                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ",
                    ex);
            }

        }

        /// <summary>
        /// Because GetFactory is called before the try, a configuration error reaches the caller as
        /// GetFactory's wrapped exception with no Abort.
        /// </summary>
        public async Task<SupplierProductVariable<Guid>> Add(AuditLog auditLog, SupplierProductVariable<Guid> contract)
        {
            var channelFactory = GetFactory();
            try
            {
                var channel = channelFactory.CreateChannel();

                SupplierProductVariable<Guid> result = await channel.Add(auditLog, contract);

                channelFactory.Close();

                return result;
            }
            catch
            {
                channelFactory.Abort();
                // A bare throw keeps the original exception and stack trace.
                throw;
            }
        }

        /// <summary>
        /// This Update wraps errors like Get, whereas Add and Delete rethrow them unchanged.
        /// </summary>
        public async Task Update(AuditLog auditLog, SupplierProductVariable<Guid> contract)
        {
            ChannelFactory<ISupplierProductVariable> channelFactory = null;
            try
            {

                channelFactory = GetFactory();
                var channel = channelFactory.CreateChannel();

                await channel.Update(auditLog, contract);

                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem",
                    ex);
            }
        }

        /// <summary>
        /// Sends the full contract with the audit log and rethrows errors unchanged, as Add does.
        /// </summary>
        public async Task Delete(AuditLog auditLog, SupplierProductVariable<Guid> contract)
        {
            var channelFactory = GetFactory();
            try
            {
                var channel = channelFactory.CreateChannel();

                await channel.Delete(auditLog, contract);

                channelFactory.Close();
            }
            catch
            {
                channelFactory.Abort();
                throw;
            }
        }

        /// <summary>
        /// Creates a new factory on each call, so changed settings apply from the next request.
        /// </summary>
        private ChannelFactory<ISupplierProductVariable> GetFactory()
        {
            try
            {
                // In AppSettings mode all fifteen public properties are reassigned here each time,
                // replacing values set by the caller.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // With this security mode the address must be https, and the username and password
                // travel inside each SOAP message.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                SetProxyConfiguration(binding);

                return new ChannelFactory<ISupplierProductVariable>(binding,
                                                 new EndpointAddress(EndPointService))
                {
                    Credentials = { UserName = { UserName = ServiceUser, Password = ServicePass } }
                };
            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }


        }

        #region Properties

        /// <summary>
        /// These limits are zero until set or loaded, and are copied onto the binding for each
        /// factory.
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
        /// TimeSpan.Parse reads values such as 00:02:00, which is two minutes.
        /// </summary>
        public TimeSpan openTimeout { get; set; }

        public TimeSpan closeTimeout { get; set; }

        public TimeSpan sendTimeout { get; set; }

        public TimeSpan receiveTimeout { get; set; }

        private bool IsNetCore { get; set; }

        /// <summary>
        /// Read from the SupplierProductVariableEndPoint key in AppSettings mode.
        /// </summary>
        public string EndPointService { get; set; }

        public string ServiceUser { get; set; }

        public string ServicePass { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Each key must exist and parse: a missing key makes ToString throw
        /// NullReferenceException, a bad value throws FormatException, and GetFactory wraps either.
        /// Only the endpoint key is specific to this proxy.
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
            EndPointService = ConfigurationManager.AppSettings["SupplierProductVariableEndPoint"].ToString();
        }

        /// <summary>
        /// Copies all twelve limits and timeouts onto the binding; the ReaderQuotas part limits
        /// incoming XML, and MaxReceivedMessageSize limits the whole message.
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
