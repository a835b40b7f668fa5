/*
 * Forwards historical consumption queries and writes to a remote IHistoricalConsumptionNoSQL
 * service. Every public operation follows one pattern: GetFactory builds a new ChannelFactory, one
 * channel makes one awaited call, and the factory is closed on success or aborted on any failure
 * before the error is rethrown wrapped. GetFactory configures a BasicHttpBinding from the instance
 * properties, which the non-Core mode reloads from AppSettings on each call and the .NET Core mode
 * expects the caller to set beforehand. Nothing is cached between calls.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.PurchasePlanning;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Contracts.PurchasePlanning.Services;

namespace Galsavel.Milefen.Services.Proxies
{
    public class HistoricalConsumptionNoSQLProxy
    {
        /// <summary>
        /// With isNetCore true, no configuration is read; EndPointService, credentials, limits and
        /// timeouts must be assigned before the first call.
        /// </summary>
        public HistoricalConsumptionNoSQLProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        /// <summary>
        /// The parameters list is passed through untouched; its contents and the string key of the
        /// returned pair are defined by the service.
        /// </summary>
        public async Task<KeyValuePair<string, IEnumerable<HistoricalConsumption<Guid>>>> GetAll(List<object> parameters)
        {
            ChannelFactory<IHistoricalConsumptionNoSQL> factory = null;
            try
            {
                // Assigned inside the try so a GetFactory failure is caught here too; the factory
                // is then still null and the Abort below is skipped.
                factory = GetFactory();
                var result = await factory.CreateChannel().GetAll(parameters: parameters);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // Abort tears the factory down without the graceful close handshake, which a
                // faulted factory could not complete.
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }

        public async Task<IEnumerable<AverageInfo>> GetAverageData(List<object> parameters)
        {
            ChannelFactory<IHistoricalConsumptionNoSQL> factory = null;
            try
            {
                factory = GetFactory();
                var result = await factory.CreateChannel().GetAverageData(parameters: parameters);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }

        /// <summary>
        /// Same call shape as GetAverageData, returning AverageInfo items; only the remote
        /// operation differs.
        /// </summary>
        public async Task<IEnumerable<AverageInfo>> GetChartFilterInfo(List<object> parameters)
        {
            ChannelFactory<IHistoricalConsumptionNoSQL> factory = null;
            try
            {
                factory = GetFactory();
                var result = await factory.CreateChannel().GetChartFilterInfo(parameters: parameters);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }

        /// <summary>
        /// auditLog and the record go to the service in one request; the method returns nothing, so
        /// finishing the task is the only sign of success.
        /// </summary>
        public async Task Add(AuditLog auditLog, HistoricalConsumption<Guid> pp)
        {
            ChannelFactory<IHistoricalConsumptionNoSQL> factory = null;
            try
            {
                factory = GetFactory();
                await factory.CreateChannel().Add(auditLog: auditLog, pp: pp);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }

        /// <summary>
        /// control is forwarded as is, and the ActionResult&lt;int&gt; is returned exactly as the
        /// service sent it.
        /// </summary>
        public async Task<ActionResult<int>> SaveMassive(int control)
        {
            ChannelFactory<IHistoricalConsumptionNoSQL> factory = null;
            try
            {
                factory = GetFactory();
                var result = await factory.CreateChannel().SaveMassive(control: control);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }

        /// <summary>
        /// Builds the factory each time it is called, so a change to the properties or AppSettings
        /// takes effect on the next operation. Exceptions are wrapped here, then wrapped again by
        /// the calling operation's own catch.
        /// </summary>
        ChannelFactory<IHistoricalConsumptionNoSQL> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                SetProxyConfiguration(binding);

                // The credentials live on the factory, so every channel it creates authenticates
                // with ServiceUser and ServicePass.
                ChannelFactory<IHistoricalConsumptionNoSQL> factory = new ChannelFactory<IHistoricalConsumptionNoSQL>(binding, new EndpointAddress(EndPointService))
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
        /// Set only by the constructor and fixed for the life of the instance.
        /// </summary>
        bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// Reads the twelve binding values, the two credentials and the endpoint from AppSettings,
        /// overwriting whatever the properties held. An absent key throws on ToString and a bad
        /// number throws while parsing; values already assigned before the failure stay changed.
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
            // TimeSpan.Parse accepts hh:mm:ss, so "00:10:00" sets a ten-minute open timeout.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());

            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = ConfigurationManager.AppSettings["HistoricalConsumptionEndPoint"].ToString();
        }

        /// <summary>
        /// Must run before the factory is created, since the factory takes its settings from the
        /// binding at construction.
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
            // Reader quotas limit the XML reader that parses replies: nesting depth, string and
            // array length, bytes per read and name table size.
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        }
    }
}
