/*
 * Calls a remote bidding-status service over a secured BasicHttpBinding, building a fresh
 * ChannelFactory for each operation. Every public method asks GetFactory for that factory. Unless
 * the proxy was built with isNetCore true, GetFactory first refreshes the public settings
 * properties from app settings, and SetProxyConfiguration then copies them onto the binding. Get,
 * GetList and Add close the factory on success and abort it on failure, while Update and Delete
 * dispose it through a using block. All of them rethrow a new Exception whose InnerException holds
 * the original.
 */
using Galsavel.Milefen.Core;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.IFF.Services;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Galsavel.Milefen.Services.Proxies
{
    public class BiddingStatusProxy
    {
        /// <summary>
        /// isNetCore false, the default, makes every factory build reread app settings and
        /// overwrite the public properties. True leaves the properties exactly as the caller set
        /// them, so they must be filled before the first call.
        /// </summary>
        public BiddingStatusProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        public async Task<BiddingStatus<Guid>> Get(AuditLog auditLog, Guid id)
        {
            // Declared outside the try so the catch can reach it. It stays null when GetFactory
            // throws, and the null-conditional Abort then does nothing.
            ChannelFactory<IBiddingStatus> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                BiddingStatus<Guid> result = await channelFactory.CreateChannel().Get(auditLog, id);

                // Close runs only after the awaited result is in hand. If Close itself throws,
                // that exception also lands in the catch below.
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // Abort drops the factory without the close handshake, which is what a faulted
                // factory needs.
                channelFactory?.Abort();
                // Configuration, transport and remote failures all get the same message, so
                // callers must read InnerException to tell them apart. A failure inside GetFactory
                // arrives wrapped twice, once there and once here.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<GridResult<BiddingStatus<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingStatus> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                GridResult<BiddingStatus<Guid>> result = await channelFactory.CreateChannel().GetList(auditLog, gridOptions);

                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<BiddingStatus<Guid>> Add(AuditLog auditLog, BiddingStatus<Guid> contract)
        {
            ChannelFactory<IBiddingStatus> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                BiddingStatus<Guid> result = await channelFactory.CreateChannel().Add(auditLog, contract);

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
        /// Update and Delete use a using block instead, so the factory is disposed on every exit
        /// path rather than aborted in a catch.
        /// </summary>
        public async Task Update(AuditLog auditLog, BiddingStatus<Guid> contract)
        {
            try
            {
                using (ChannelFactory<IBiddingStatus> channelFactory = GetFactory())
                {
                    await channelFactory.CreateChannel().Update(auditLog, contract);

                    channelFactory.Close();
                    return;
                }
            }
            catch (Exception ex)
            {
                // This also catches an exception thrown by that disposal, because the using block
                // sits inside the try.
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task Delete(AuditLog auditLog, BiddingStatus<Guid> contract)
        {
            try
            {
                using (ChannelFactory<IBiddingStatus> channelFactory = GetFactory())
                {
                    await channelFactory.CreateChannel().Delete(auditLog, contract);

                    channelFactory.Close();
                    return;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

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
        /// Nothing is cached: each operation rereads settings and rebuilds the binding and factory,
        /// and the factory is returned unopened.
        /// </summary>
        private ChannelFactory<IBiddingStatus> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // TransportWithMessageCredential secures the transport and sends the user name and
                // password inside each message, so EndPointService needs an https address.
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                // Limits go onto the binding before the factory below is constructed from it.
                SetProxyConfiguration(binding);

                var channelFactory = new ChannelFactory<IBiddingStatus>(binding, new EndpointAddress(EndPointService));

                channelFactory.Credentials.UserName.UserName = ServiceUser;
                channelFactory.Credentials.UserName.Password = ServicePass;

                return channelFactory;

            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// A missing key makes the lookup return null and the ToString call throw, and unparsable
        /// text makes Parse throw; either way the failure ends in GetFactory's catch. Timeouts use
        /// TimeSpan text, so a value of 00:01:00 gives one minute.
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
            // Only this endpoint key is particular to this proxy; the limit and credential keys
            // are the same ones the other proxies read.
            EndPointService = ConfigurationManager.AppSettings["BiddingStatusEndPoint"].ToString();
        }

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
