/*
 * Wraps calls to a remote purchase order product detail service reached over SOAP on a
 * BasicHttpBinding. Every public operation follows the same path. GetFactory builds a fresh
 * ChannelFactory, a channel is created, and the single remote call is awaited. The factory is then
 * closed on success or aborted on any exception, and the exception is rethrown wrapped in a
 * generic Exception. Unless the instance was built for .NET Core, GetFactory first fills the
 * properties from AppSettings, and SetProxyConfiguration then copies them onto the binding, so
 * those properties are shared state between the two steps.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.PurchaseOrder.Services;
using Galsavel.Milefen.Core.Domain.PurchaseOrder;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Galsavel.Milefen.Services.Proxies
{
    public class PurchaseOrderProductDetailProxy
    {
        /// <summary>
        /// With isNetCore true the AppSettings read is skipped, so EndPointService, the
        /// credentials, the size limits and the timeouts must be assigned through the properties
        /// before any call; unset, they stay null, zero or TimeSpan.Zero and go straight into the
        /// binding.
        /// </summary>
        public PurchaseOrderProductDetailProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }

        public async Task<PurchaseOrderProductDetail<Guid>> Get(AuditLog auditLog, System.Guid id)
        {
            // Declared outside the try so the catch can reach it; it is still null if GetFactory
            // throws, hence the null-conditional Abort below.
            ChannelFactory<IPurchaseOrderProductDetail> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                var result = await service.Get(auditLog, id);
                // Reached only after the awaited call succeeds; closing the factory also closes
                // the channel it created.
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                // Abort tears the factory down without the graceful close handshake, which a
                // faulted factory needs. Any failure, including a service fault or timeout, is
                // rethrown as a plain Exception with a fixed message, so callers must read
                // InnerException for the cause; a configuration failure is wrapped twice because
                // GetFactory wraps it too.
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }


        public async Task<GridResult<PurchaseOrderProductDetail<Guid>>> GetListByIdOptionOne(AuditLog auditLog, Guid identifer,
            GridOptions gridOptions = null)
        {
            ChannelFactory<IPurchaseOrderProductDetail> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                // gridOptions is forwarded as given, so the null default reaches the service
                // unchanged.
                var result = await service.GetListByIdOptionOne(auditLog, identifer, gridOptions);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<GridResult<PurchaseOrderProductDetail<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer,
            GridOptions gridOptions = null)
        {
            ChannelFactory<IPurchaseOrderProductDetail> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                var result = await service.GetListByIdOptionTwo(auditLog, identifer, gridOptions);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<GridResult<PurchaseOrderProductDetail<Guid>>> GetListPaginadoById(AuditLog auditLog, Guid identifer,
            GridOptions gridOptions = null)
        {
            ChannelFactory<IPurchaseOrderProductDetail> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                var result = await service.GetListPaginadoById(auditLog, identifer, gridOptions);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<GridResult<PurchaseOrderProductDetail<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3,
            string id2,
            GridOptions gridOptions = null)
        {
            ChannelFactory<IPurchaseOrderProductDetail> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                // Arguments are forwarded in the order id, id3, id2; keep this order in step with
                // the service signature if either changes.
                var result = await service.GetListByOtherValues(auditLog, id, id3, id2, gridOptions);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<PurchaseOrderProductDetail<Guid>> Add(AuditLog auditLog, PurchaseOrderProductDetail<Guid> contract)
        {
            ChannelFactory<IPurchaseOrderProductDetail> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                var result = await service.Add(auditLog, contract);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task Update(AuditLog auditLog, PurchaseOrderProductDetail<Guid> contract)
        {
            ChannelFactory<IPurchaseOrderProductDetail> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                // No result comes back, so the task completing is the only success signal.
                await service.Update(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task Delete(AuditLog auditLog, PurchaseOrderProductDetail<Guid> contract)
        {
            ChannelFactory<IPurchaseOrderProductDetail> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                await service.Delete(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }


        public async Task<GridResult<PurchaseOrderProductDetail<Guid>>> SendProductsfromSupplier(AuditLog auditLog, string email,
            List<PurchaseOrderProductDetail<Guid>> products, bool Excel, Guid UserID)
        {
            ChannelFactory<IPurchaseOrderProductDetail> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                // The whole product list travels in one request, so its size counts against the
                // limits on the binding, such as maxArrayLength.
                var result = await service.SendProductsfromSupplier(auditLog, email, products, Excel, UserID);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }


        public async Task GenerateExcelSendMassive(AuditLog auditLog, Guid Identifier, string email)
        {
            ChannelFactory<IPurchaseOrderProductDetail> factory = null;
            try
            {
                factory = GetFactory();
                var service = factory.CreateChannel();

                await service.GenerateExcelSendMassive(auditLog, Identifier, email);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        #region Propiedades 

        /// <summary>
        /// Copied onto the binding; in WCF's default buffered transfer mode, maxBufferSize is
        /// expected to equal maxReceivedMessageSize, for example both 65536.
        /// </summary>
        public long maxBufferPoolSize { get; set; }
        public int maxBufferSize { get; set; }
        public long maxReceivedMessageSize { get; set; }

        /// <summary>
        /// Reader quotas limit how deep and how large the XML of an incoming message may be.
        /// </summary>
        public int maxDepth { get; set; }
        public int maxStringContentLength { get; set; }
        public int maxArrayLength { get; set; }
        public int maxBytesPerRead { get; set; }
        public int maxNameTableCharCount { get; set; }

        /// <summary>
        /// Read from text such as 00:01:00, which TimeSpan.Parse turns into one minute.
        /// </summary>
        public TimeSpan openTimeout { get; set; }
        public TimeSpan closeTimeout { get; set; }
        public TimeSpan sendTimeout { get; set; }
        public TimeSpan receiveTimeout { get; set; }

        /// <summary>
        /// Set only by the constructor; decides whether GetFactory overwrites the properties below
        /// from AppSettings on every call.
        /// </summary>
        private bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }
        #endregion



        #region Methods

        /// <summary>
        /// Called once per operation, so configuration is reread and a new binding and factory are
        /// built for each remote call rather than cached.
        /// </summary>
        private ChannelFactory<IPurchaseOrderProductDetail> GetFactory()
        {
            try
            {
                if (!this.IsNetCore)
                {
                    this.GetNotNetCoreConfig();
                }
                // TransportWithMessageCredential runs over HTTPS and carries the user name and
                // password inside the SOAP message, so EndPointService is expected to be an https
                // address.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                this.SetProxyConfiguration(binding);
                return new ChannelFactory<IPurchaseOrderProductDetail>(binding, new EndpointAddress(this.EndPointService))
                {
                    Credentials =
                    {
                        UserName = { UserName = this.ServiceUser, Password = this.ServicePass }
                    }
                };
            }
            catch (Exception ex)
            {
                // The caller's catch wraps this again, so the original error sits two
                // InnerException levels down.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        private void GetNotNetCoreConfig()
        {
            // A missing key makes AppSettings return null and ToString throw, and a malformed
            // value makes Parse throw; either stops the read partway, leaving earlier properties
            // already overwritten.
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

            // UserName and Password are shared key names, while the endpoint key below is specific
            // to this service.
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();

            EndPointService = ConfigurationManager.AppSettings["PurchaseOrderProductDetailEndPoint"].ToString();
        }

        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // With IsNetCore true, these are whatever the caller assigned, so unassigned values
            // arrive as zero.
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

        #endregion

    }
}
