/*
 * Calls a remote SOAP service over WCF for one kind of record, exposing get-by-id, paged list,
 * add, update and delete as async methods. Each public call builds a fresh ChannelFactory through
 * GetFactory, opens one channel, awaits the single operation and closes the factory. On failure
 * the factory is aborted and the error is rethrown wrapped in a new Exception. GetFactory fills
 * the binding from the public size, timeout, endpoint and credential properties, which are
 * reloaded from AppSettings on every call unless the instance was built for .NET Core, in which
 * case the caller must set them first.
 */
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
    public class AdressPurposeProxy
    {
        /// <summary>
        /// Passing true skips AppSettings entirely, so the caller owns every public property below;
        /// false means they are overwritten from config on every call.
        /// </summary>
        public AdressPurposeProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        public async Task<AdressPurpose<Guid>> Get(Guid id)
        {
            // Declared outside the try and initialised to null so the catch can tell a GetFactory
            // failure (nothing to abort) from a failed service call.
            ChannelFactory<IAdressPurpose> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                // CreateChannel gives a proxy for the contract; the await completes when the
                // remote Get replies.
                var result = await channelFactory.CreateChannel().Get(id);
                // Closing the factory also closes the channel made from it; this runs only on
                // success.
                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                // Abort tears the factory down without the graceful close that could itself throw
                // on a faulted channel; the null check covers a GetFactory failure.
                channelFactory?.Abort();
                // Service faults and timeouts also end up here, so callers see a plain Exception
                // with the original kept as InnerException.
                throw new Exception("The configuration of en point has problem", ex);
            }
        }
        /// <summary>
        /// gridOptions defaults to null and is forwarded to the service unchanged.
        /// </summary>
        public async Task<GridResult<AdressPurpose<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<IAdressPurpose> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().GetList(gridOptions);
                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception(@"The configuration of en point has problem ", ex);
            }
        }
        /// <summary>
        /// The audit log travels in the same call as the record; the result is the object
        /// deserialised from the reply, not the instance passed in.
        /// </summary>
        public async Task<AdressPurpose<Guid>> Add(AuditLog auditLog, AdressPurpose<Guid> contract)
        {
            ChannelFactory<IAdressPurpose> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().Add(auditLog, contract);
                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }
        public async Task Update(AuditLog auditLog, AdressPurpose<Guid> contract)
        {
            ChannelFactory<IAdressPurpose> channelFactory = null;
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
        public async Task Delete(AuditLog auditLog, AdressPurpose<Guid> contract)
        {
            ChannelFactory<IAdressPurpose> channelFactory = null;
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

        /// <summary>
        /// Builds a new, unopened factory per call and caches nothing, so every public call repeats
        /// the config read and setup. A missing AppSettings key makes ToString throw on null and a
        /// malformed value makes Parse throw; both are wrapped here.
        /// </summary>
        ChannelFactory<IAdressPurpose> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // TransportWithMessageCredential needs an https endpoint and sends credentials
                // inside the SOAP message; its default message credential type is user name, which
                // is why only UserName and Password are set below.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                // Runs after GetNotNetCoreConfig so the binding sees the freshly loaded values.
                SetProxyConfiguration(binding);
                var channelFactory = new ChannelFactory<IAdressPurpose>(binding, new EndpointAddress(EndPointService));
                channelFactory.Credentials.UserName.UserName = ServiceUser;
                channelFactory.Credentials.UserName.Password = ServicePass;
                return channelFactory;
            }
            catch (Exception ex)
            {
                throw new Exception(@"The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Limits and timeouts copied onto the binding; with IsNetCore true they stay at zero
        /// unless set before the first call.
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

        private void GetNotNetCoreConfig()
        {
            // Int32.Parse and Int64.Parse use the current culture; a value above Int32.MaxValue
            // for an int setting throws OverflowException.
            maxBufferPoolSize = Int64.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = Int32.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = Int64.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = Int32.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = Int32.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = Int32.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = Int32.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = Int32.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            // TimeSpan.Parse reads the hh:mm:ss form, so "00:01:30" yields 90 seconds.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            // Only this endpoint key differs from the other proxies; UserName and Password are
            // shared keys.
            EndPointService = ConfigurationManager.AppSettings["AdressPurposeEndPoint"].ToString();
        }
        /// <summary>
        /// With the binding's default buffered transfer mode, WCF requires MaxBufferSize to equal
        /// MaxReceivedMessageSize, for example both 65536, or building the channel fails.
        /// ReaderQuotas bound XML depth, string, array and name-table sizes of incoming messages.
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = this.maxBufferPoolSize;
            binding.MaxBufferSize = this.maxBufferSize;
            binding.MaxReceivedMessageSize = this.maxReceivedMessageSize;
            binding.OpenTimeout = this.openTimeout;
            binding.CloseTimeout = this.closeTimeout;
            binding.SendTimeout = this.sendTimeout;
            binding.ReceiveTimeout = this.receiveTimeout;
            binding.ReaderQuotas.MaxDepth = this.maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = this.maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = this.maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = this.maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = this.maxNameTableCharCount;
        }
    }
}
