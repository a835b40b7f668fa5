/*
 * Calls a remote IBiddingWorkData WCF service over SOAP, sending a username and password. Each
 * public operation builds a new ChannelFactory through GetFactory, creates one channel, awaits one
 * call, then closes the factory on success or aborts it on failure. Unless the instance was built
 * for .NET Core, GetFactory reloads binding limits, timeouts, credentials and the endpoint from
 * AppSettings on every call; otherwise the caller must set the public properties first. Most
 * operations wrap failures in a generic Exception carrying the cause as InnerException, while Add
 * and Update rethrow the original.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Contracts.Bidding.Services;
using Galsavel.Milefen.Core.Domain.Bidding;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Services.Proxy
{
    public class BiddingWorkDataProxy
    {
        /// <summary>
        /// With isNetCore true, AppSettings is never read, so any property the caller leaves unset
        /// keeps its default of zero or null when the binding is built.
        /// </summary>
        public BiddingWorkDataProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        public async Task<BiddingWorkData<Guid>> Get(AuditLog auditLog, Guid id)
        {
            // Declared outside the try so the catch can reach it; the null-conditional Abort
            // covers GetFactory throwing before assignment.
            ChannelFactory<IBiddingWorkData> factory = null;
            try
            {

                factory = GetFactory();

                // The channel is not closed on its own; closing the factory also closes the
                // channels it created.
                BiddingWorkData<Guid> BiddingWorkData = await factory.CreateChannel().Get(auditLog, id);
                factory.Close();

                return BiddingWorkData;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                // Every failure gets this message, including a fault returned by the service, so
                // the real cause is only in InnerException.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<BiddingWorkData<Guid>> Add(AuditLog auditLog, BiddingWorkData<Guid> contract)
        {

            // GetFactory runs outside the try here, so a configuration failure propagates as
            // GetFactory's wrapped exception with no Abort. Failures of the call itself are
            // rethrown unwrapped.
            ChannelFactory<IBiddingWorkData> factory = GetFactory();
            try
            {

                BiddingWorkData<Guid> BiddingWorkData = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();

                return BiddingWorkData;

            }
            catch
            {
                // Abort rather than Close, because Close on a faulted factory can itself throw and
                // hide the original exception.
                factory.Abort();
                throw;
            }
        }

        public async Task Update(AuditLog auditLog, BiddingWorkData<Guid> contract)
        {
            ChannelFactory<IBiddingWorkData> factory = GetFactory();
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

        public async Task Delete(AuditLog auditLog, BiddingWorkData<Guid> contract)
        {
            ChannelFactory<IBiddingWorkData> factory = null;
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
        /// The three identifiers and gridOptions are passed to the service unchanged and in the
        /// same order. gridOptions may be null.
        /// </summary>
        public async Task<GridResult<BiddingWorkData<Guid>>> GetListByOtherValues(AuditLog auditLog,  Guid id, Guid id3, string id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingWorkData> factory = null;
            try
            {

                factory = GetFactory();

                GridResult<BiddingWorkData<Guid>> BiddingWorkData = await factory.CreateChannel().GetListByOtherValues(auditLog, id, id3, id2, gridOptions);
                factory.Close();

                return BiddingWorkData;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// These limits are copied onto the binding by SetProxyConfiguration. Outside .NET Core
        /// mode, every GetFactory call overwrites them from AppSettings, so values set in code are
        /// lost.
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
        /// Fixed at construction and decides whether GetFactory reads AppSettings.
        /// </summary>
        private bool IsNetCore { get; set; }

        public string EndPointService { get; set; }

        public string ServiceUser { get; set; }

        public string ServicePass { get; set; }

        private ChannelFactory<IBiddingWorkData> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // TransportWithMessageCredential uses HTTPS for transport and carries the username
                // credential inside the SOAP message, so EndPointService must be an https address.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);

                // A null EndPointService makes the EndpointAddress constructor throw, and the
                // catch below wraps that exception.
                var factory = new ChannelFactory<IBiddingWorkData>(binding, new EndpointAddress(EndPointService))
                {
                    Credentials =
                {
                    UserName =
                    {
                        UserName=ServiceUser,
                        Password=ServicePass
                    }
                }
                };

                return factory;
            }
            catch (Exception ex)
            {
                // Operations that call GetFactory inside their own try wrap this exception a
                // second time. The cause then sits two InnerException levels down.
                throw new Exception("The configuration of en point has problem ", ex);
            }

        }


        /// <summary>
        /// Every key must be present. A missing key makes the indexer return null, so ToString
        /// throws NullReferenceException. A malformed number throws FormatException. GetFactory
        /// wraps either one.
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
            // Timeouts use TimeSpan text format; for example, "00:01:00" parses to one minute.
            openTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = System.Configuration.ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = System.Configuration.ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = System.Configuration.ConfigurationManager.AppSettings["BiddingWorkDataEndPoint"].ToString();
        }

        /// <summary>
        /// Copies the stored values onto a freshly created binding. ReaderQuotas cap the size and
        /// nesting of the XML the client will parse in replies.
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


        /// <summary>
        /// Follows the same create, call, close-or-abort pattern as Delete, but sends a
        /// BiddingProduct instead of the work data.
        /// </summary>
        public async Task InsertBiddingWorkDataIndividualProduct(AuditLog auditLog, BiddingProduct<Guid> contract)
        {
            ChannelFactory<IBiddingWorkData> factory = null;
            try
            {
                factory = GetFactory();

                await factory.CreateChannel().InsertBiddingWorkDataIndividualProduct(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Any failure, including one from GetFactory, is rethrown wrapped with the shared generic
        /// message.
        /// </summary>
        public async Task DeleteBiddingWorkDataIndividualProduct(AuditLog auditLog, BiddingProduct<Guid> contract)
        {
            ChannelFactory<IBiddingWorkData> factory = null;
            try
            {
                factory = GetFactory();

                await factory.CreateChannel().DeleteBiddingWorkDataIndividualProduct(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// The caller gets no result; success is shown only by the absence of an exception.
        /// </summary>
        public async Task UpdateBiddingWorkDataIndividualProduct(AuditLog auditLog, BiddingProduct<Guid> contract)
        {
            ChannelFactory<IBiddingWorkData> factory = null;
            try
            {
                factory = GetFactory();

                await factory.CreateChannel().UpdateBiddingWorkDataIndividualProduct(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }
    }
}
