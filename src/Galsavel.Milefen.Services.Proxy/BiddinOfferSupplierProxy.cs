/*
 * A client-side wrapper that forwards bidding-offer operations to a remote WCF service described
 * by IBiddinOfferSupplier. Every public operation takes the same path. GetFactory builds a new
 * ChannelFactory, optionally reloading its settings from AppSettings, and SetProxyConfiguration
 * copies the size limits and timeouts onto a BasicHttpBinding; then a channel is created, the
 * remote call is awaited and the factory is closed. The settings properties are shared state read
 * by every call, and when the instance is built with isNetCore true they are never loaded from
 * configuration, so the caller must assign them before the first call. On failure the factory is
 * aborted and a new exception is thrown, whose type depends on the operation.
 */
namespace Galsavel.Milefen.Services.Proxy
{
    using Galsavel.Milefen.Core;
    using Galsavel.Milefen.Core.Audit;
    using Galsavel.Milefen.Core.Contracts.Bidding.Services;
    using Galsavel.Milefen.Core.Domain.Bidding;
    using Galsavel.Milefen.Core.Infrastructure;
    using System;
    using System.ServiceModel;
    using System.Threading.Tasks;

    /// <summary>
    /// No channel is kept between calls, because each operation creates and closes its own factory.
    /// In AppSettings mode the public settings properties are rewritten on every call.
    /// </summary>
    public class BiddinOfferSupplierProxy
    {
        /// <summary>
        /// isNetCore chooses where binding settings come from. False, the default, reloads them
        /// from AppSettings on every call. True leaves them to whatever the caller assigned, and if
        /// nothing was assigned the defaults are 0, TimeSpan.Zero and null.
        /// </summary>
        public BiddinOfferSupplierProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }

        /// <summary>
        /// Fetches one record by id. The await sits inside the try, so a fault from the remote
        /// operation, a failed channel creation and a failing Close all reach the catch alike. The
        /// cause is kept as the InnerException of a generic Exception with a fixed message, so
        /// callers must inspect InnerException to tell a configuration error from a service error.
        /// </summary>
        public async Task<BiddinOfferSupplier<Guid>> Get(AuditLog auditLog, Guid id)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                // A fresh factory is built for each call, and outside .NET Core mode GetFactory
                // also rereads every setting before building it.
                channelFactory = this.GetFactory();

                var service = channelFactory.CreateChannel();

                var contract = await service.Get(auditLog, id);

                // Close runs only after the awaited call returns, and closing the factory also
                // closes the channel it created. A failure or closeTimeout expiry here goes to the
                // catch like any other error.
                channelFactory.Close();

                return contract;
            }
            catch (Exception ex)
            {
                // The null-conditional is needed because GetFactory may throw before the
                // assignment. In that case the exception arriving here is already GetFactory's
                // wrapper, so the caller sees the fixed message nested twice, with the original
                // cause two InnerException levels down.
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// gridOptions defaults to null and is forwarded unchanged. The proxy does no paging or
        /// filtering of its own and returns the service's GridResult as received.
        /// </summary>
        public async Task<GridResult<BiddinOfferSupplier<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();

                var service = channelFactory.CreateChannel();

                var result = await service.GetList(auditLog, gridOptions);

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
        /// Same pattern as GetList, with one extra id forwarded before the optional grid options.
        /// </summary>
        public async Task<GridResult<BiddinOfferSupplier<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id,GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();

                var service = channelFactory.CreateChannel();

                var result = await service.GetListByIdOptionTwo(auditLog, id, gridOptions);

                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Forwards id, id3 and id2 in that order. id and id3 are both Guid, so swapping them here
        /// or in the call would still compile while sending the values to the wrong service
        /// parameters.
        /// </summary>
        public async Task<GridResult<BiddinOfferSupplier<Guid>>> GetListByOtherValues(AuditLog auditLog,Guid id,Guid id3,string id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();

                var service = channelFactory.CreateChannel();

                var result = await service.GetListByOtherValues(auditLog, id,id3,id2,gridOptions);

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
        /// Returns the object sent back by the service, not the contract passed in. The argument is
        /// serialized into the request, so values assigned on the service side appear only on the
        /// returned instance.
        /// </summary>
        public async Task<BiddinOfferSupplier<Guid>> Add(AuditLog auditLog, BiddinOfferSupplier<Guid> contract)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();

                var service = channelFactory.CreateChannel();

                var result = await service.Add(auditLog, contract);

                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Returns nothing. The task completes after the remote call has returned and the factory
        /// has closed.
        /// </summary>
        public async Task Update(AuditLog auditLog, BiddinOfferSupplier<Guid> contract)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();

                var service = channelFactory.CreateChannel();

                await service.Update(auditLog, contract);

                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }
        /// <summary>
        /// The identifier and email are passed through without checks, so a null or empty email
        /// reaches the service as given.
        /// </summary>
        public async Task GenerateExcelAwardMassive(AuditLog auditLog,Guid Id,string email)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();

                var service = channelFactory.CreateChannel();

                await service.GenerateExcelAwardMassive(auditLog,Id, email);

                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }
        
        /// <summary>
        /// Sends the whole contract rather than an id. Compare DeleteOfferSupplier, which takes a
        /// string id and reports failures as FaultException instead of a wrapped Exception.
        /// </summary>
        public async Task Delete(AuditLog auditLog, BiddinOfferSupplier<Guid> contract)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();

                var service = channelFactory.CreateChannel();

                await service.Delete(auditLog, contract);

                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Takes only the audit log and returns no data to the caller. Any failure still surfaces
        /// as the wrapped generic Exception.
        /// </summary>
        public async Task GetBOStoOffRehabilitate(AuditLog auditLog)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var service = channelFactory.CreateChannel();
                await service.GetBOStoOffRehabilitate(auditLog);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// The proxy passes no criteria besides the audit log, so selecting which records are
        /// affected is left entirely to the service.
        /// </summary>
        public async Task DeleteSimulatedOffersExpired(AuditLog auditLog)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var service = channelFactory.CreateChannel();
                await service.DeleteSimulatedOffersExpired(auditLog);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }


        /// <summary>
        /// Same shape as GenerateExcelAwardMassive: an identifier and an email are forwarded
        /// unchecked.
        /// </summary>
        public async Task GenerateProductQualityMassive(AuditLog auditLog, Guid Id, string email)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var service = channelFactory.CreateChannel();
                await service.GenerateProductQualityMassive(auditLog, Id, email);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// When the argument is omitted, BiddingProductID is new Guid(), that is Guid.Empty, and it
        /// is forwarded as such. The proxy cannot tell an omitted value from an explicitly passed
        /// empty Guid.
        /// </summary>
        public async Task AwardAutomaticProcess(AuditLog auditLog, Guid Id, Guid BiddingProductID = new Guid())
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var service = channelFactory.CreateChannel();
                await service.AwardAutomaticProcess(auditLog, Id, BiddingProductID);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        #region RehabilitateMassive

        /// <summary>
        /// IsSimulated is forwarded as given. The proxy adds no behaviour of its own for simulated
        /// runs.
        /// </summary>
        public async Task GenerateRehabilitateMassive(AuditLog auditLog, Guid Id, string email, bool IsSimulated)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {

                channelFactory = GetFactory();

                var service = channelFactory.CreateChannel();

                await service.GenerateRehabilitateMassive(auditLog, Id, email, IsSimulated);

                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        #endregion


        #region MakeOffer

        /// <summary>
        /// BiddingSupplierID, email and the Rehabilitate flag go to the service unchanged, and
        /// failures are wrapped like those of the other template generators.
        /// </summary>
        public async Task GenerateOfferTemplate(AuditLog auditLog, Guid BiddingSupplierID, string email, bool Rehabilitate)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                var service = channelFactory.CreateChannel();

                await service.GenerateOfferTemplate(auditLog, BiddingSupplierID, email, Rehabilitate);

                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// IsUpdate and Rehabilitate are both bool and positional, so their order here and in the
        /// forwarded call must stay aligned.
        /// </summary>
        public async Task<GridResult<BiddinOfferSupplier<Guid>>> GetProductsToOffer(AuditLog auditLog, Guid BiddingSupplierID, bool IsUpdate, bool Rehabilitate, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();

                var service = channelFactory.CreateChannel();

                var result = await service.GetProductsToOffer(auditLog, BiddingSupplierID, IsUpdate, Rehabilitate, gridOptions);

                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Unlike the wrapping methods, failures surface as a FaultException built from ex.Message
        /// alone, so the inner exception and its stack trace are dropped. If GetFactory failed,
        /// that message is GetFactory's fixed text rather than the underlying configuration error.
        /// </summary>
        public async Task MakeSupplierOffer(AuditLog auditLog, BlobStorageFileHandler blobStorageFileHandler, BiddingSupplier<Guid> BiddingSupplier, bool IsRehabilitate)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                var service = channelFactory.CreateChannel();

                await service.MakeSupplierOffer(auditLog, blobStorageFileHandler, BiddingSupplier, IsRehabilitate);

                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();

                throw new FaultException(ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's grid for one bidding supplier, with optional grid options passed
        /// through as null when omitted.
        /// </summary>
        public async Task<GridResult<BiddinOfferSupplier<Guid>>> GetProductsOfferByBiddingSupplier(AuditLog auditLog, Guid BiddingSupplierID, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();

                var service = channelFactory.CreateChannel();

                var result = await service.GetProductsOfferByBiddingSupplier(auditLog, BiddingSupplierID, gridOptions);

                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Argument order identifer, identifer3, identifer2 mirrors GetListByOtherValues: two Guids
        /// and then a string, all forwarded unchanged.
        /// </summary>
        public async Task<GridResult<BiddinOfferSupplier<Guid>>> GetContractsExtraforCreate(AuditLog auditLog, Guid identifer,Guid identifer3, string identifer2, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                var service = channelFactory.CreateChannel();
                var result = await service.GetContractsExtraforCreate(auditLog, identifer, identifer3,identifer2, gridOptions);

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
        /// Takes no grid options, so the caller cannot shape the result. It is returned exactly as
        /// the service sends it.
        /// </summary>
        public async Task<GridResult<BiddinOfferSupplier<Guid>>> GetPodiumByBiddingProduct(AuditLog auditLog, Guid BiddingProductID)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                var service = channelFactory.CreateChannel();
                var result = await service.GetPodiumByBiddingProduct(auditLog, BiddingProductID);
                channelFactory.Close();

                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// The BlobStorageFileHandler is sent to the service as an ordinary argument. Failures
        /// become a FaultException whose text is a fixed prefix followed directly by the original
        /// message; no inner exception is kept.
        /// </summary>
        public async Task UpdateMassiveProductQuality(AuditLog auditLog, BlobStorageFileHandler blobStorageFileHandler,Guid BiddingID)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var service = channelFactory.CreateChannel();
                await service.UpdateMassiveProductQuality(auditLog, blobStorageFileHandler, BiddingID);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();

                // Worked example: if ex.Message is "Timeout", the fault text is "Error occurred
                // that it try working with resource :Timeout", with no space after the colon.
                throw new FaultException("Error occurred that it try working with resource :" + ex.Message);
            }
        }

        /// <summary>
        /// Same shape and error reporting as UpdateMassiveProductQuality: the file handler and
        /// bidding id are forwarded, and failures become a prefixed FaultException.
        /// </summary>
        public async Task UpdateMassiveAwardProduct(AuditLog auditLog, BlobStorageFileHandler blobStorageFileHandler, Guid BiddingID)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var service = channelFactory.CreateChannel();
                await service.UpdateMassiveAwardProduct(auditLog, blobStorageFileHandler, BiddingID);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();

                throw new FaultException("Error occurred that it try working with resource :" + ex.Message);
            }
        }

        /// <summary>
        /// Same shape and error reporting as UpdateMassiveProductQuality.
        /// </summary>
        public async Task UpdateMassiveChangeQuantity(AuditLog auditLog, BlobStorageFileHandler blobStorageFileHandler, Guid BiddingID)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var service = channelFactory.CreateChannel();
                await service.UpdateMassiveChangeQuantity(auditLog, blobStorageFileHandler, BiddingID);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();

                throw new FaultException("Error occurred that it try working with resource :" + ex.Message);
            }
        }


        /// <summary>
        /// Adds the IsSimulated flag to the UpdateMassive pattern and keeps the same prefixed
        /// FaultException on failure.
        /// </summary>
        public async Task RehabilitateMassiveAwardProduct(AuditLog auditLog, BlobStorageFileHandler blobStorageFileHandler, Guid BiddingID, bool IsSimulated)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var service = channelFactory.CreateChannel();
                await service.RehabilitateMassiveAwardProduct(auditLog, blobStorageFileHandler, BiddingID, IsSimulated);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();

                throw new FaultException("Error occurred that it try working with resource :" + ex.Message);
            }
        }

        /// <summary>
        /// The id is a string here, unlike the Guid ids elsewhere, and is forwarded without parsing
        /// or validation.
        /// </summary>
        public async Task DeleteOfferSupplier(AuditLog auditLog, String Id)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var service = channelFactory.CreateChannel();
                await service.DeleteOfferSupplier(auditLog, Id);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();

                throw new FaultException("Error occurred that it try working with resource :" + ex.Message);
            }
        }

        /// <summary>
        /// Rehabilitate and Consulta are both bool and passed by position after the two Guids, so
        /// their order must match the service contract.
        /// </summary>
        public async Task<GridResult<BiddinOfferSupplier<Guid>>> GetProductsNotOfferByBiddingSupplier(AuditLog auditLog, Guid BiddingSupplierID, Guid SupplierID, bool Rehabilitate, bool Consulta, GridOptions gridOptions = null)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();

                var service = channelFactory.CreateChannel();

                var result = await service.GetProductsNotOfferByBiddingSupplier(auditLog, BiddingSupplierID, SupplierID, Rehabilitate, Consulta, gridOptions);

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
        /// Failures become an ApplicationException carrying only ex.Message, so callers catching
        /// Exception still see it, but the original exception object is not attached.
        /// </summary>
        public async Task MakeOfferFromGrid(AuditLog auditLog, BiddinOfferSupplier<Guid> model)
        {
            ChannelFactory<IBiddinOfferSupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                var service = channelFactory.CreateChannel();

                await service.MakeOfferFromGrid(auditLog, model);

                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new ApplicationException(ex.Message);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Binding limits are loaded by GetNotNetCoreConfig or set by the caller, and
        /// SetProxyConfiguration copies each one onto the binding. maxBufferPoolSize and
        /// maxReceivedMessageSize are long because the matching binding properties are long.
        /// </summary>
        public long maxBufferPoolSize { get; set; }

        /// <summary>
        /// The binding keeps BasicHttpBinding's default buffered transfer mode, where WCF requires
        /// MaxBufferSize to equal MaxReceivedMessageSize, for example 65536 for both. Mismatched
        /// values fail when the channel is built.
        /// </summary>
        public int maxBufferSize { get; set; }

        public long maxReceivedMessageSize { get; set; }

        /// <summary>
        /// maxDepth and the four values below are XML reader quotas covering nesting depth, string
        /// length, array length, bytes per read and name-table characters. A reply exceeding any of
        /// them fails to deserialize and lands in the calling method's catch.
        /// </summary>
        public int maxDepth { get; set; }

        public int maxStringContentLength { get; set; }

        public int maxArrayLength { get; set; }

        public int maxBytesPerRead { get; set; }

        public int maxNameTableCharCount { get; set; }

        /// <summary>
        /// The four timeouts are read with TimeSpan.Parse, so a setting such as "00:01:00" means
        /// one minute. openTimeout bounds opening, sendTimeout a request and its reply, and
        /// closeTimeout the Close in each operation.
        /// </summary>
        public TimeSpan openTimeout { get; set; }

        public TimeSpan closeTimeout { get; set; }

        public TimeSpan sendTimeout { get; set; }

        public TimeSpan receiveTimeout { get; set; }

        /// <summary>
        /// Private and assigned only by the constructor, so the configuration mode is fixed for the
        /// instance's lifetime.
        /// </summary>
        bool IsNetCore { get; set; }

        /// <summary>
        /// The address is handed to EndpointAddress. With TransportWithMessageCredential security
        /// it must be an https address.
        /// </summary>
        public string EndPointService { get; set; }

        /// <summary>
        /// Sent as the UserName credential on every factory, together with ServicePass.
        /// </summary>
        public string ServiceUser { get; set; }

        public string ServicePass { get; set; }

        #endregion

        #region Auxiliar Methods

        /// <summary>
        /// Reads fifteen AppSettings keys each time it runs. A missing key gives null and the
        /// following ToString throws NullReferenceException. A malformed number or TimeSpan throws
        /// FormatException, and a number outside the int or long range throws OverflowException.
        /// Properties assigned before the failing key keep their new values, and GetFactory wraps
        /// the error.
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            this.maxBufferPoolSize = long.Parse(System.Configuration.ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            this.maxBufferSize = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            this.maxReceivedMessageSize = long.Parse(System.Configuration.ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            this.maxDepth = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxDepth"].ToString());
            this.maxStringContentLength = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            this.maxArrayLength = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            this.maxBytesPerRead = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            this.maxNameTableCharCount = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            this.openTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["openTimeout"].ToString());
            this.closeTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["closeTimeout"].ToString());
            this.sendTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["sendTimeout"].ToString());
            this.receiveTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            // UserName and Password are generic key names, while BiddinOfferSupplierEndPoint is
            // named for this service.
            this.ServiceUser = System.Configuration.ConfigurationManager.AppSettings["UserName"].ToString();
            this.ServicePass = System.Configuration.ConfigurationManager.AppSettings["Password"].ToString();
            this.EndPointService = System.Configuration.ConfigurationManager.AppSettings["BiddinOfferSupplierEndPoint"].ToString();
        }

        /// <summary>
        /// Builds a fully configured factory without opening it. CreateChannel opens it on first
        /// use, which is where openTimeout applies.
        /// </summary>
        private ChannelFactory<IBiddinOfferSupplier> GetFactory()
        {
            try
            {
                // In .NET Core mode nothing is read, so the binding uses the current property
                // values, including the 0, TimeSpan.Zero and null defaults if the caller never set
                // them.
                if (!this.IsNetCore)
                {
                    this.GetNotNetCoreConfig();
                }

                // HTTPS protects the transport, and the user name and password travel in the SOAP
                // security header of each message.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                // The binding gets all limits and timeouts before it is passed to the factory
                // constructor.
                this.SetProxyConfiguration(binding);

                // The object initializer fills the factory's existing UserName credential in
                // place, so each new factory carries ServiceUser and ServicePass before any
                // channel is created.
                return new ChannelFactory<IBiddinOfferSupplier>(binding, new EndpointAddress(this.EndPointService))
                {
                    Credentials = { UserName = { UserName = ServiceUser, Password = ServicePass } }
                };
            }
            catch (Exception ex)
            {
                // Any failure above, from reading settings to building the binding or address, is
                // wrapped here. The caller's own catch then wraps it again.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Copies every stored limit and timeout onto the binding without checks. Range validation
        /// is left to the binding's own property setters, whose exceptions GetFactory wraps.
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
            // The quotas are set on the binding's existing ReaderQuotas object rather than on a
            // replacement instance.
            binding.ReaderQuotas.MaxDepth = this.maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = this.maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = this.maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = this.maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = this.maxNameTableCharCount;
        }

        #endregion


    }
}
