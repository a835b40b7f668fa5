/*
 * Calls a remote IPodiumCriteria service to read, list, add, update and delete podium criteria
 * records. For each operation GetFactory creates a new ChannelFactory, secured with HTTPS and
 * username credentials, and the method makes one awaited call through a new channel, then closes
 * the factory or aborts it if anything fails. Binding limits, timeouts, endpoint and credentials
 * come from the instance properties. In the default mode those are reloaded from AppSettings on
 * every call; in .NET Core mode the caller has to set them first.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Contracts.IFF.Services;

namespace Galsavel.Milefen.Services.Proxies
{
    public class PodiumCriteriaProxy
    {
        /// <summary>
        /// The flag only decides whether GetFactory reloads settings from AppSettings; it cannot be
        /// changed after construction.
        /// </summary>
        public PodiumCriteriaProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        /// <summary>
        /// A failure in GetFactory or in the remote call is caught alike, the factory is aborted if
        /// it exists, and a plain Exception with the original as InnerException is thrown.
        /// </summary>
        public async Task<PodiumCriteria<Guid>> Get(Guid id)
        {
            ChannelFactory<IPodiumCriteria> factory = null;
            try
            {
                factory = GetFactory();
                var result = await factory.CreateChannel().Get(id: id);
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
        /// A null gridOptions is forwarded unchanged, leaving paging and filtering defaults to the
        /// service.
        /// </summary>
        public async Task<GridResult<PodiumCriteria<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<IPodiumCriteria> factory = null;
            try
            {
                factory = GetFactory();
                var result = await factory.CreateChannel().GetList(gridOptions: gridOptions);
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
        /// Returns the record as the service sends it back, which can differ from the one passed
        /// in.
        /// </summary>
        public async Task<PodiumCriteria<Guid>> Add(AuditLog auditLog, PodiumCriteria<Guid> contract)
        {
            ChannelFactory<IPodiumCriteria> factory = null;
            try
            {
                factory = GetFactory();
                var result = await factory.CreateChannel().Add(auditLog: auditLog, contract: contract);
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
        /// No result is returned; a completed task means the service accepted the update.
        /// </summary>
        public async Task Update(AuditLog auditLog, PodiumCriteria<Guid> contract)
        {
            ChannelFactory<IPodiumCriteria> factory = null;
            try
            {
                factory = GetFactory();
                await factory.CreateChannel().Update(auditLog: auditLog, contract: contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Does not wrap errors: a configuration failure comes from GetFactory already wrapped, and
        /// a failed remote call keeps its original type.
        /// </summary>
        public async Task Delete(AuditLog auditLog, PodiumCriteria<Guid> contract)
        {
            var factory = GetFactory();
            try
            {
                   await factory.CreateChannel().Delete(auditLog: auditLog, contract: contract);
                factory.Close();
            }
            catch
            {
                // No null check is needed because the factory was created before the try block.
                factory.Abort();
                // throw; rethrows the caught exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Each call yields a new factory that the calling operation must Close or Abort.
        /// </summary>
        ChannelFactory<IPodiumCriteria> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // TransportWithMessageCredential needs an https endpoint and sends the username
                // and password inside the SOAP message.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                SetProxyConfiguration(binding);
                ChannelFactory<IPodiumCriteria> factory = new ChannelFactory<IPodiumCriteria>(binding, new EndpointAddress(EndPointService))
                {
                    Credentials =
                    {
                        UserName =
                        {
                            UserName = ServiceUser,
                            Password = ServicePass
                        }
                    }
                };

                return factory;
            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Binding limits and reader quotas, copied onto the binding by SetProxyConfiguration; in
        /// .NET Core mode any value left unset stays zero.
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
        /// Timeouts for open, close, send and receive; an unset one stays TimeSpan.Zero.
        /// </summary>
        public TimeSpan openTimeout { get; set; }
        public TimeSpan closeTimeout { get; set; }
        public TimeSpan sendTimeout { get; set; }
        public TimeSpan receiveTimeout { get; set; }

        bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// Overwrites every configuration property from AppSettings on each call. A missing key or
        /// a value that does not parse throws here, and GetFactory wraps the exception.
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
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());

            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            // Only the endpoint key is specific to this service; the credentials come from the
            // generic UserName and Password keys.
            EndPointService = ConfigurationManager.AppSettings["PodiumCriteriaEndPoint"].ToString();
        }

        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = maxBufferPoolSize;
            // MaxBufferSize has to match MaxReceivedMessageSize under the default buffered
            // transfer mode, e.g. 65536 for both.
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
