/*
 * Calls a remote bidding-category service over WCF, building a short-lived channel factory for
 * each operation. Each public method asks GetFactory for a new ChannelFactory, creates a channel
 * from it, awaits the single service call, closes the factory and returns the result. GetFactory
 * builds a BasicHttpBinding with transport security and message-level username credentials. Its
 * limits, timeouts, credentials and endpoint are either reloaded from appSettings on every call
 * or, when the instance was created with isNetCore true, taken from whatever the caller has put in
 * the public properties. Failures abort the factory and are rethrown wrapped in a general
 * Exception, except in Add.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Bidding.Services;
using Galsavel.Milefen.Core.Domain.Bidding;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Galsavel.Milefen.Services.Proxy
{
    public class BiddingCategoryProxy
    {
        #region Properties

        /// <summary>
        /// Binding size limits that SetProxyConfiguration copies onto the binding. In appSettings
        /// mode every call overwrites them from configuration, so values set here only take effect
        /// when IsNetCore is true.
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
        /// Binding timeouts; TimeSpan.Parse reads config text such as 00:01:00 as one minute.
        /// </summary>
        public TimeSpan openTimeout { get; set; }
        public TimeSpan closeTimeout { get; set; }
        public TimeSpan sendTimeout { get; set; }
        public TimeSpan receiveTimeout { get; set; }
        /// <summary>
        /// Fixed in the constructor. False means settings come from appSettings on every call; true
        /// means the caller must fill the public properties before the first call.
        /// </summary>
        private bool IsNetCore { get; set; }
        /// <summary>
        /// Address given to EndpointAddress; with TransportWithMessageCredential it is expected to
        /// be an https URI.
        /// </summary>
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        #endregion Properties

        /// <summary>
        /// Defaults to appSettings mode; pass true when the properties will be supplied by the
        /// caller instead.
        /// </summary>
        public BiddingCategoryProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        #region Implementacion interface

        /// <summary>
        /// Each call builds and discards its own factory, so no connection state is kept between
        /// calls. The factory variable is declared before try so the catch can abort it when
        /// GetFactory succeeded but the service call failed.
        /// </summary>
        public async Task<BiddingCategory<Guid>> Get(AuditLog auditLog, Guid id)
        {
            ChannelFactory<IBiddingCategory> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                BiddingCategory<Guid> result = await channelFactory.CreateChannel().Get(auditLog, id);

                // Closing the factory also closes the channel created from it, and this line is
                // reached only when the service call completed without throwing.
                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                // Null-conditional because GetFactory itself may have thrown, leaving no factory.
                // Abort tears it down without the graceful close, which could itself fail on a
                // faulted channel.
                channelFactory?.Abort();
                // Service faults, timeouts and configuration errors all surface with this same
                // message; the real cause is only in InnerException.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// gridOptions may be null and is forwarded unchanged, since this proxy does no paging or
        /// filtering itself.
        /// </summary>
        public async Task<GridResult<BiddingCategory<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingCategory> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                GridResult<BiddingCategory<Guid>> result = await channelFactory.CreateChannel().GetList(auditLog, gridOptions);

                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Same call pattern as Get, forwarding id and gridOptions to the service method of the
        /// same name.
        /// </summary>
        public async Task<GridResult<BiddingCategory<Guid>>> GetListPaginadoById(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingCategory> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                GridResult<BiddingCategory<Guid>> result = await channelFactory.CreateChannel().GetListPaginadoById(auditLog, id, gridOptions);

                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task<GridResult<BiddingCategory<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingCategory> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                GridResult<BiddingCategory<Guid>> result = await channelFactory.CreateChannel().GetListByIdOptionTwo(auditLog, identifer, gridOptions);

                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Unlike the other methods, GetFactory runs outside the try. A configuration error
        /// therefore reaches the caller as GetFactory's wrapped exception without an Abort, and a
        /// failed service call is rethrown unwrapped with its original type.
        /// </summary>
        public async Task<BiddingCategory<Guid>> Add(AuditLog auditLog, BiddingCategory<Guid> contract)
        {
            ChannelFactory<IBiddingCategory> channelFactory = GetFactory();
            try
            {

                BiddingCategory<Guid> result = await channelFactory.CreateChannel().Add(auditLog, contract);

                channelFactory.Close();

                return result;
            }
            catch
            {
                channelFactory.Abort();
                throw;
            }
        }

        public async Task Update(AuditLog auditLog, BiddingCategory<Guid> contract)
        {
            ChannelFactory<IBiddingCategory> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                await channelFactory.CreateChannel().Update(auditLog, contract);

                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task Delete(AuditLog auditLog, BiddingCategory<Guid> contract)
        {
            ChannelFactory<IBiddingCategory> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                await channelFactory.CreateChannel().Delete(auditLog, contract);

                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        #endregion Implementacion interface

        #region Private

        /// <summary>
        /// Runs on every public call, so in appSettings mode configuration is re-read each time and
        /// any edits made to the properties between calls are overwritten.
        /// </summary>
        private ChannelFactory<IBiddingCategory> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // TransportWithMessageCredential secures the transport and carries the username
                // and password inside each SOAP message, which is why Credentials.UserName is
                // filled below.
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                SetProxyConfiguration(binding);

                return new ChannelFactory<IBiddingCategory>(binding, new EndpointAddress(EndPointService))
                {
                    Credentials = { UserName = { UserName = ServiceUser, Password = ServicePass } }
                };
            }
            catch (Exception ex)
            {
                // Wraps parse errors, missing appSettings keys and address errors. Every public
                // method except Add wraps this again, so there the cause sits two InnerException
                // levels down.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// A missing key makes the AppSettings indexer return null, so ToString throws; a value
        /// that is not a valid number or TimeSpan makes Parse throw. Either one stops GetFactory
        /// before any factory exists.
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
            // UserName and Password are generic keys, while the endpoint key below is specific to
            // this service.
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = ConfigurationManager.AppSettings["BiddingCategoryEndPoint"].ToString();
        }

        /// <summary>
        /// Must run after the properties are populated. With IsNetCore true and nothing set, the
        /// binding receives the properties' default values, meaning zero sizes and zero timeouts.
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = maxBufferPoolSize;
            binding.MaxBufferSize = maxBufferSize;
            binding.MaxReceivedMessageSize = maxReceivedMessageSize;
            binding.OpenTimeout = openTimeout; //Configuración de TimeOut
            binding.CloseTimeout = closeTimeout; //Configuración de TimeOut
            binding.SendTimeout = sendTimeout; //Configuración de TimeOut
            binding.ReceiveTimeout = receiveTimeout; //Configuración de TimeOut
            // ReaderQuotas bound the XML reader while it deserializes replies, for example nesting
            // depth and the length of a single string or array.
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        }

        #endregion Private
    }
}
