#region using
using System.Configuration;
using System.ServiceModel;
using System;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Infrastructure;
using Galsavel.Milefen.Core.Contracts.IFF.Services;
#endregion using

namespace Galsavel.Milefen.Services.Proxy
{
    /// <summary>
    /// Client proxy for the payment method service.
    /// </summary>
    public class PaymentMethodProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentMethodProxy"/> class.
        /// </summary>
        /// <param name="isNetCore">Whether the settings are supplied by the caller instead of the app settings.</param>
        public PaymentMethodProxy(bool isNetCore = false)
        {
            // When isNetCore is true the caller must assign every public setting before the first
            // call. When it is false they are replaced from the app settings on each call.
            IsNetCore = isNetCore;
        }

        /// <summary>
        /// Get by identifier
        /// </summary>
        /// <param name="id">The id</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">The configuration of en point has problem </exception>
        public async Task<PaymentMethod<Guid>> Get(Guid id)
        {
            ChannelFactory<IPaymentMethod> factory = null;
            try
            {
                factory = GetFactory();
                // The read operations send no AuditLog; only Add, Update and Delete pass one.
                var resultData = await factory.CreateChannel().Get(id);
                // Closing the factory after the reply also closes the channel it created.
                factory.Close();

                return resultData;
            }
            catch (Exception ex)
            {
                // The factory is null when GetFactory failed. Abort is used because Close throws
                // on a faulted channel.
                factory?.Abort();
                // Every error, including a service fault, arrives under this message, and the
                // cause is in InnerException.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Get List
        /// </summary>
        /// <param name="gridOptions"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception">The configuration of en point has problem </exception>
        public async Task<GridResult<PaymentMethod<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<IPaymentMethod> factory = null;
            try
            {
                factory = GetFactory();
                // A null gridOptions is passed to the service as is.
                var resultGridResult = await factory.CreateChannel().GetList(gridOptions);
                factory.Close();

                return resultGridResult;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Add new record
        /// </summary>
        /// <param name="auditLog">Audit log for user action</param>
        /// <param name="contract">Data for create new record</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">The configuration of en point has problem </exception>
        public async Task<PaymentMethod<Guid>> Add(AuditLog auditLog, PaymentMethod<Guid> contract)
        {
            // Built outside the try, so a configuration error comes from GetFactory already
            // wrapped and skips the catch below.
            var factory = GetFactory();
            try
            {
                var resultData = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();

                return resultData;
            }
            catch
            {
                factory.Abort();
                // Unlike Get and GetList, the original exception is rethrown unwrapped, so service
                // faults keep their type.
                throw;
            }
        }

        /// <summary>
        /// Update record
        /// </summary>
        /// <param name="auditLog">Audit log for user action</param>
        /// <param name="contract">Data for update existent record</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">The configuration of en point has problem</exception>
        public async Task Update(AuditLog auditLog, PaymentMethod<Guid> contract)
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
        /// <summary>
        /// Logicall update record
        /// </summary>
        /// <param name="auditLog">Audit log for user action</param>
        /// <param name="contract">Data for logicall update existent record</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">The configuration of en point has problem</exception>
        public async Task Delete(AuditLog auditLog, PaymentMethod<Guid> contract)
        {
            var factory = GetFactory();
            try
            {
                // The record is passed to the service's Delete operation as given, and its result
                // decides what is removed.
                await factory.CreateChannel().Delete(auditLog, contract);
                factory.Close();

            }
            catch
            {
                // Abort discards the channel without the exception that Close would raise on a
                // faulted state.
                factory.Abort();
                throw;
            }
        }
        /// <summary>
        /// Gets the factory.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception">The configuration of en point has problem </exception>
        private ChannelFactory<IPaymentMethod> GetFactory()
        {
            try
            {
                // Whether IsNetCore is false
                if (!IsNetCore)
                {
                    // This must run before SetProxyConfiguration, which copies the loaded values
                    // into the binding.
                    GetNotNetCoreConfig();
                }
                // TransportWithMessageCredential requires an https endpoint. The user name and
                // password travel in the message over that transport.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);

                // EndPointService must be an absolute URI, or this constructor throws inside the
                // wrapping catch. The initializer sets the credentials before CreateChannel opens
                // the factory.
                return new ChannelFactory<IPaymentMethod>(binding, new EndpointAddress(EndPointService))
                {
                    Credentials =
                        {
                           UserName =
                            {
                               UserName = ServiceUser, Password = ServicePass
                            }
                        }
                };
            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        #region Recupera los datos desde el Settings
        /// <summary>
        /// Gets or sets the maximum size of the buffer pool.
        /// </summary>
        /// <value>
        /// The maximum size of the buffer pool.
        /// </value>
        public long maxBufferPoolSize { get; set; }
        /// <summary>
        /// Gets or sets the size of the maximum buffer.
        /// </summary>
        /// <value>
        /// The size of the maximum buffer.
        /// </value>
        public int maxBufferSize { get; set; }
        /// <summary>
        /// Gets or sets the size of the maximum received message.
        /// </summary>
        /// <value>
        /// The size of the maximum received message.
        /// </value>
        public long maxReceivedMessageSize { get; set; }
        /// <summary>
        /// Gets or sets the maximum depth.
        /// </summary>
        /// <value>
        /// The maximum depth.
        /// </value>
        public int maxDepth { get; set; }
        /// <summary>
        /// Gets or sets the size of the maximum string content length.
        /// </summary>
        /// <value>
        /// The size of the maximum string content length.
        /// </value>
        public int maxStringContentLength { get; set; }
        /// <summary>
        /// Gets or sets the maximum length of the array.
        /// </summary>
        /// <value>
        /// The maximum length of the array.
        /// </value>
        public int maxArrayLength { get; set; }
        /// <summary>
        /// Gets or sets the maximum bytes per read.
        /// </summary>
        /// <value>
        /// The maximum bytes per read.
        /// </value>
        public int maxBytesPerRead { get; set; }
        /// <summary>
        /// Gets or sets the size of the maximum name table character count.
        /// </summary>
        /// <value>
        /// The size of the maximum name table character count.
        /// </value>
        public int maxNameTableCharCount { get; set; }

        /// <summary>
        /// Gets or sets the open timeout.
        /// </summary>
        /// <value>
        /// The open timeout.
        /// </value>
        public TimeSpan openTimeout { get; set; }
        /// <summary>
        /// Gets or sets the close timeout.
        /// </summary>
        /// <value>
        /// The close timeout.
        /// </value>
        public TimeSpan closeTimeout { get; set; }
        /// <summary>
        /// Gets or sets the send timeout.
        /// </summary>
        /// <value>
        /// The send timeout.
        /// </value>
        public TimeSpan sendTimeout { get; set; }
        /// <summary>
        /// Gets or sets the receive timeout.
        /// </summary>
        /// <value>
        /// The receive timeout.
        /// </value>
        public TimeSpan receiveTimeout { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the settings are supplied by the caller.
        /// </summary>
        /// <value>
        /// <c>true</c> if the app settings are not read; otherwise, <c>false</c>.
        /// </value>
        private bool IsNetCore { get; set;}
        /// <summary>
        /// The address, user name and password come from the app settings unless isNetCore is true,
        /// in which case the caller must set them.
        /// </summary>
        public string EndPointService { get; set; }
        public string ServiceUser { get;  set; }
        public string ServicePass { get; set; }
        #endregion

        #region Metodos
        /// <summary>
        /// A missing key makes AppSettings return null, so ToString throws. Malformed values throw
        /// from Parse. GetFactory reports both under its wrapping message.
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
                // Timeout text uses TimeSpan format, for example "00:00:45" for 45 seconds.
                openTimeout = System.TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
                closeTimeout = System.TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
                sendTimeout = System.TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
                receiveTimeout = System.TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
                ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
                ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
                // This is the only key specific to the payment method service.
                EndPointService = ConfigurationManager.AppSettings["PaymentMethodEndPoint"].ToString();
        }

        private void SetProxyConfiguration(BasicHttpBinding binding)
        {

            // With the default buffered transfer mode, WCF requires maxBufferSize to equal
            // maxReceivedMessageSize, for example 65536 for both. If they differ, building the
            // channel fails.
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
