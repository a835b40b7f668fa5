/*
 * Calls a remote bidding-supplier service over WCF, creating a fresh channel factory for every
 * operation. Each public method gets a factory from GetFactory, opens a channel, awaits one
 * service call, closes the factory and returns the reply. GetFactory configures a BasicHttpBinding
 * with transport security plus username credentials in the message. It takes its sizes, timeouts,
 * credentials and address either from appSettings, re-read on every call, or from the public
 * properties when the constructor was given isNetCore true. Errors abort the factory; all methods
 * except Add rethrow them inside a general Exception, while Add rethrows the original.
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
    public class BiddingSupplierProxy
    {
        #region Properties

        /// <summary>
        /// Size limits in bytes, applied by SetProxyConfiguration. In appSettings mode each call
        /// overwrites them, so setting them only matters when IsNetCore is true.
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
        /// Timeouts parsed from text like 00:00:30, which gives thirty seconds.
        /// </summary>
        public TimeSpan openTimeout { get; set; }
        public TimeSpan closeTimeout { get; set; }
        public TimeSpan sendTimeout { get; set; }
        public TimeSpan receiveTimeout { get; set; }
        /// <summary>
        /// Set once by the constructor and never changed. It decides whether GetFactory reloads
        /// appSettings or trusts the public properties as they stand.
        /// </summary>
        private bool IsNetCore { get; set; }
        /// <summary>
        /// Read from the BiddingSupplierEndPoint key in appSettings mode. Because the binding uses
        /// transport security, an https address is expected.
        /// </summary>
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        #endregion Properties

        /// <summary>
        /// False, the default, selects appSettings; true requires the caller to fill every property
        /// before the first call.
        /// </summary>
        public BiddingSupplierProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        #region Implementacion interface

        /// <summary>
        /// A new factory is built and discarded per call. The variable starts null so the catch can
        /// tell whether GetFactory got far enough to need an Abort.
        /// </summary>
        public async Task<BiddingSupplier<Guid>> Get(AuditLog auditLog, Guid id)
        {
            ChannelFactory<IBiddingSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                BiddingSupplier<Guid> biddingSupplier = await channelFactory.CreateChannel().Get(auditLog, id);

                // Closing the factory closes the channel made from it; this runs only after the
                // awaited call returned normally.
                channelFactory.Close();

                return biddingSupplier;
            }
            catch (Exception ex)
            {
                // Null when GetFactory threw. Otherwise Abort discards the factory immediately
                // instead of attempting a graceful close on a possibly faulted channel.
                channelFactory?.Abort();
                // The message is identical for every failure, including service faults and
                // timeouts, so callers must read InnerException to learn what went wrong.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// A null gridOptions is passed through as-is, and any paging it describes is applied by
        /// the service, not here.
        /// </summary>
        public async Task<GridResult<BiddingSupplier<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                GridResult<BiddingSupplier<Guid>> biddingSupplier = await channelFactory.CreateChannel().GetList(auditLog, gridOptions);

                channelFactory.Close();

                return biddingSupplier;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// identifer and gridOptions go to the service untouched; the proxy adds no validation.
        /// </summary>
        public async Task<GridResult<BiddingSupplier<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                GridResult<BiddingSupplier<Guid>> biddingSupplier = await channelFactory.CreateChannel().GetListByIdOptionTwo(auditLog, identifer, gridOptions);

                channelFactory.Close();

                return biddingSupplier;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Same pattern as GetListByIdOptionTwo, differing only in the service operation it
        /// invokes.
        /// </summary>
        public async Task<GridResult<BiddingSupplier<Guid>>> GetListByIdOptionOne(AuditLog auditLog, Guid identifer, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                GridResult<BiddingSupplier<Guid>> biddingSupplier = await channelFactory.CreateChannel().GetListByIdOptionOne(auditLog, identifer, gridOptions);

                channelFactory.Close();

                return biddingSupplier;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        /// <summary>
        /// The parameters are forwarded in the order id, id3, id2, matching their order in this
        /// signature, so callers must keep the two Guids in that order.
        /// </summary>
        public async Task<GridResult<BiddingSupplier<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3,string id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                GridResult<BiddingSupplier<Guid>> biddingSupplier = await channelFactory.CreateChannel().GetListByOtherValues(auditLog, id,id3, id2, gridOptions);

                channelFactory.Close();

                return biddingSupplier;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// GetFactory is called before the try, so its wrapped configuration exception escapes
        /// directly. A failed service call is then aborted and rethrown with its original type and
        /// stack, not wrapped.
        /// </summary>
        public async Task<BiddingSupplier<Guid>> Add(AuditLog auditLog, BiddingSupplier<Guid> contract)
        {
            ChannelFactory<IBiddingSupplier> channelFactory = GetFactory();
            try
            {

                BiddingSupplier<Guid> result = await channelFactory.CreateChannel().Add(auditLog, contract);

                channelFactory.Close();

                return result;
            }
            catch
            {
                channelFactory.Abort();
                throw;
            }
        }

        /// <summary>
        /// Completes without a value once the service call has returned and the factory has closed.
        /// </summary>
        public async Task Update(AuditLog auditLog, BiddingSupplier<Guid> contract)
        {
            ChannelFactory<IBiddingSupplier> channelFactory = null;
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

        /// <summary>
        /// The whole contract object is sent rather than just its key, matching the service
        /// signature.
        /// </summary>
        public async Task Delete(AuditLog auditLog, BiddingSupplier<Guid> contract)
        {
            ChannelFactory<IBiddingSupplier> channelFactory = null;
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
        /// Returns the service's boolean answer directly; a transport or service error is thrown
        /// rather than turned into false.
        /// </summary>
        public async Task<Boolean> IsRehabilitateOfferToSupplier(AuditLog auditLog, Guid BiddingSupplierID)
        {
            ChannelFactory<IBiddingSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                Boolean offerRehabilitated = await channelFactory.CreateChannel().IsRehabilitateOfferToSupplier(auditLog, BiddingSupplierID);

                channelFactory.Close();

                return offerRehabilitated;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        /// <summary>
        /// Unlike the other operations, this one and GetListOffersToSupplier send no AuditLog,
        /// because the service methods they call take none.
        /// </summary>
        public async Task<GridResult<BiddingSupplier<Guid>>> GetListNewOffersToSupplier(Guid id, Guid id3, string id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                GridResult<BiddingSupplier<Guid>> offersToSupplier = await channelFactory.CreateChannel().GetListNewOffersToSupplier (id, id3, id2, gridOptions);

                channelFactory.Close();

                return offersToSupplier;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        /// <summary>
        /// Same argument order as GetListNewOffersToSupplier: id, id3, then the string id2.
        /// </summary>
        public async Task<GridResult<BiddingSupplier<Guid>>> GetListOffersToSupplier(Guid id, Guid id3, string id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddingSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                GridResult<BiddingSupplier<Guid>> offersToSupplier = await channelFactory.CreateChannel().GetListOffersToSupplier(id, id3, id2, gridOptions);

                channelFactory.Close();

                return offersToSupplier;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        #endregion Implementacion interface

        #region Private

        /// <summary>
        /// Runs on every public call, so in appSettings mode configuration file edits are picked up
        /// on the next call, and property changes made in between are lost.
        /// </summary>
        private ChannelFactory<IBiddingSupplier> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // With TransportWithMessageCredential the transport is encrypted and the username
                // and password travel in each SOAP message, hence the credentials set on the
                // factory.
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                SetProxyConfiguration(binding);

                // The initializer sets the credentials before any channel is created from this
                // factory.
                return new ChannelFactory<IBiddingSupplier>(binding, new EndpointAddress(EndPointService))
                {
                    Credentials = { UserName = { UserName = ServiceUser, Password = ServicePass } }
                };
            }
            catch (Exception ex)
            {
                // Wraps missing keys, parse failures and address errors. The public methods other
                // than Add wrap it again, leaving the original cause two InnerException levels
                // deep.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// A missing key returns null from AppSettings, so the chained ToString throws; a malformed
        /// number or TimeSpan makes Parse throw. Either way no factory is created.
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
            // UserName and Password use generic key names, unlike the endpoint key below.
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = ConfigurationManager.AppSettings["BiddingSupplierEndPoint"].ToString();
        }

        /// <summary>
        /// Copies the current property values onto the binding. With IsNetCore true and no
        /// properties set, sizes and timeouts are all zero.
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
            // Reader quotas limit how large or deeply nested an incoming XML reply may be before
            // deserialization fails.
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        }

        #endregion Private
    }
}
