/*
 * Exposes the IBidding WCF service operations as async methods. Each one builds its own channel
 * factory, makes one remote call and then closes the factory or, on any exception, aborts it.
 * GetFactory produces the factory: unless isNetCore was passed, it refreshes the public limit,
 * timeout, credential and endpoint properties from appSettings, and SetProxyConfiguration applies
 * them to a BasicHttpBinding. Add, Update, ExportBidding and GetBiddingtoOffRehabilitate rethrow
 * the original exception; the other methods wrap it in a new Exception whose InnerException holds
 * the cause.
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
    /// <summary>
    /// No channel or factory outlives a call. The only state is the configuration properties, which
    /// are rewritten from appSettings on every call unless the instance was built with isNetCore
    /// true.
    /// </summary>
    public class BiddingProxy
    {
        /// <summary>
        /// Pass true when the caller supplies EndPointService, the credentials and the limits
        /// itself instead of reading them through ConfigurationManager.
        /// </summary>
        public BiddingProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        public async Task<Bidding<Guid>> Get(AuditLog auditLog, Guid id)
        {
            // Stays null until GetFactory returns, so the catch aborts only a factory that exists.
            ChannelFactory<IBidding> factory = null;
            try
            {
                factory = GetFactory();
                Bidding<Guid> result = await factory.CreateChannel().Get(auditLog, id);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                // Wrapping happens for service faults too, not only for configuration problems, so
                // callers must inspect InnerException. If GetFactory failed, its own wrapped
                // exception is the inner one, giving two levels.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        public async Task<GridResult<Bidding<Guid>>> GetListByIdOptionOne(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IBidding> factory = null;
            try
            {
                factory = GetFactory();
                // Same call shape as GetListByIdOptionTwo, with only the contract operation
                // differing; gridOptions may be null.
                GridResult<Bidding<Guid>> result = await factory.CreateChannel().GetListByIdOptionOne(auditLog, id, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        public async Task<GridResult<Bidding<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IBidding> factory = null;
            try
            {
                factory = GetFactory();
                GridResult<Bidding<Guid>> result = await factory.CreateChannel().GetListByIdOptionTwo(auditLog, id, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        public async Task<GridResult<Bidding<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IBidding> factory = null;
            try
            {
                factory = GetFactory();
                GridResult<Bidding<Guid>> result = await factory.CreateChannel().GetListByOtherValues(auditLog, id, id3, id2, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        public async Task<Bidding<Guid>> Add(AuditLog auditLog, Bidding<Guid> contract)
        {
            // Created before the try, so when GetFactory throws nothing needs aborting, and its
            // already wrapped exception propagates from here.
            var factory = GetFactory();
            try
            {
                Bidding<Guid> result = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();
                return result;
            }
            catch
            {
                factory.Abort();
                // A bare throw keeps the original exception and stack trace, so callers can catch
                // service faults by type.
                throw;
            }
        }

        public async Task Update(AuditLog auditLog, Bidding<Guid> contract)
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
        /// The whole list comes back in one response, which must fit within maxReceivedMessageSize
        /// and the reader quotas or the call fails and is wrapped below.
        /// </summary>
        public async Task<GridResult<Bidding<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IBidding> factory = null;
            try
            {
                factory = GetFactory();
                GridResult<Bidding<Guid>> result = await factory.CreateChannel().GetList(auditLog, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        /// <summary>
        /// Id and email are forwarded unchanged; nothing is returned, so success only means the
        /// call completed without a fault.
        /// </summary>
        public async Task ExportBidding(AuditLog auditLog, Guid Id, string email)
        {
            var factory = GetFactory();
            try
            {
                await factory.CreateChannel().ExportBidding(auditLog, Id, email);
                factory.Close();

            }
            catch
            {
                factory.Abort();
                throw;
            }
        }

        /// <summary>
        /// Takes no argument besides auditLog; as with the other void operations here, errors reach
        /// the caller unwrapped.
        /// </summary>
        public async Task GetBiddingtoOffRehabilitate(AuditLog auditLog)
        {
            var factory = GetFactory();
            try
            {
                await factory.CreateChannel().GetBiddingtoOffRehabilitate(auditLog);
                factory.Close();
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }
        /// <summary>
        /// The factory is created inside the try, so a configuration failure and a service failure
        /// both pass through the Abort-and-wrap path.
        /// </summary>
        public async Task Delete(AuditLog auditLog, Bidding<Guid> contract)
        {
            ChannelFactory<IBidding> factory = null;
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
        /// The steps run in order: load settings, build the binding, apply limits, then bind the
        /// address from EndPointService. A null or malformed EndPointService makes EndpointAddress
        /// throw, and that error is wrapped here.
        /// </summary>
        private ChannelFactory<IBidding> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // This security mode requires an https address and carries ServiceUser and
                // ServicePass as a user name token in each SOAP message.
                BasicHttpBinding httpBinding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(httpBinding);
                var endPoint = new EndpointAddress(EndPointService);
                ChannelFactory<IBidding> factory = new ChannelFactory<IBidding>(httpBinding, endPoint);
                // Set on the factory rather than on a channel, so every channel it creates uses
                // them.
                factory.Credentials.UserName.UserName = ServiceUser;
                factory.Credentials.UserName.Password = ServicePass;
                return factory;
            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Limits and timeouts for the binding. With IsNetCore false, any value a caller assigns is
        /// replaced from appSettings on the next call; with true, they keep their zero defaults
        /// until set.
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
        /// Set once by the constructor and read only by GetFactory.
        /// </summary>
        private bool IsNetCore { get; set; }

        /// <summary>
        /// Address and user name credentials for the IBidding endpoint; the address comes from the
        /// BiddingEndPoint key when settings are read from appSettings.
        /// </summary>
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// Each value is parsed strictly. A missing key makes ToString throw on null, bad text
        /// makes Parse throw, and an int setting above 2147483647 throws OverflowException.
        /// Timeouts use TimeSpan text, for example 00:10:00 for ten minutes.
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
            EndPointService = ConfigurationManager.AppSettings["BiddingEndPoint"].ToString();
        }
        /// <summary>
        /// Maps the properties one to one. In the default buffered transfer mode, WCF requires
        /// MaxBufferSize to equal MaxReceivedMessageSize, so the two settings must hold the same
        /// number.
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
