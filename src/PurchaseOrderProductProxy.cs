/*
 * Exposes the purchase-order-product WCF service as per-call async methods, most of which send an
 * AuditLog along with their arguments. Each operation gets a fresh ChannelFactory from GetFactory,
 * creates a channel, awaits the single remote call and then closes the factory. If anything fails,
 * it aborts the factory when one exists and throws a new Exception that wraps the original.
 * GetFactory refreshes limits, timeouts, credentials and the endpoint from AppSettings unless the
 * instance was built for .NET Core, in which case the public properties must be set first.
 * SetProxyConfiguration transfers those properties onto the BasicHttpBinding before the factory is
 * built.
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
using System.Xml.Linq;

namespace Galsavel.Milefen.Services.Proxies
{
    public class PurchaseOrderProductProxy
    {
        /// <summary>
        /// With the default false, every call rereads AppSettings; with true, the caller owns every
        /// property below and must set them before the first operation.
        /// </summary>
        public PurchaseOrderProductProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }

        /// <summary>
        /// Limits copied onto the binding on each call. Outside .NET Core mode they are overwritten
        /// from AppSettings every time GetFactory runs, so assigning them has no lasting effect
        /// there.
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
        /// <summary>
        /// Outside .NET Core mode these come from the keys "PurchaseOrderProductEndPoint",
        /// "UserName" and "Password".
        /// </summary>
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        public async Task<PurchaseOrderProduct<Guid>> Get(AuditLog auditLog, Guid id)
        {
            ChannelFactory<IPurchaseOrderProduct> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                // The reply is awaited before Close, so the factory stays open until the service
                // answers; closing the factory also closes the channel it created.
                PurchaseOrderProduct<Guid> result = await channelFactory.CreateChannel().Get(auditLog, id);
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // The factory is null when GetFactory itself failed, so Abort is skipped. In that
                // case the configuration error has already been wrapped by GetFactory and is
                // wrapped again here. A failure in Close also ends up here, because Close sits
                // inside the try.
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// identifer and gridOptions (null by default) are forwarded unchanged, and the GridResult
        /// is whatever the service returns.
        /// </summary>
        public async Task<GridResult<PurchaseOrderProduct<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid identifer, GridOptions gridOptions = null)
        {
            ChannelFactory<IPurchaseOrderProduct> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                GridResult<PurchaseOrderProduct<Guid>> result = await channelFactory.CreateChannel().GetListByIdOptionTwo(auditLog, identifer, gridOptions);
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
        /// The values are forwarded in exactly the order id, id3, id2. Because id and id3 are both
        /// Guid, swapping them at a call site still compiles but sends different arguments.
        /// </summary>
        public async Task<GridResult<PurchaseOrderProduct<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid id, Guid id3, string id2, GridOptions gridOptions = null)
        {
            ChannelFactory<IPurchaseOrderProduct> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                GridResult<PurchaseOrderProduct<Guid>> result = await channelFactory.CreateChannel().GetListByOtherValues(auditLog, id, id3, id2, gridOptions);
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
        /// The returned product is the one deserialized from the service reply, not the contract
        /// instance passed in.
        /// </summary>
        public async Task<PurchaseOrderProduct<Guid>> Add(AuditLog auditLog, PurchaseOrderProduct<Guid> contract)
        {
            ChannelFactory<IPurchaseOrderProduct> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                PurchaseOrderProduct<Guid> result = await channelFactory.CreateChannel().Add(auditLog, contract);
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
        /// Completes with no value: success only means that neither the call nor Close threw.
        /// </summary>
        public async Task Update(AuditLog auditLog, PurchaseOrderProduct<Guid> contract)
        {
            ChannelFactory<IPurchaseOrderProduct> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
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
        /// Returns no data to the caller; the task only signals completion or a wrapped failure.
        /// SupplierID and ContractID are both Guid and sit side by side, so their order at the call
        /// site matters.
        /// </summary>
        public async Task GetProductsForPurchaseOrder(AuditLog auditLog, Guid SupplierID,Guid ContractID, string email)
        {
            ChannelFactory<IPurchaseOrderProduct> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                await channelFactory.CreateChannel().GetProductsForPurchaseOrder(auditLog, SupplierID, ContractID, email);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task Delete(AuditLog auditLog, PurchaseOrderProduct<Guid> contract)
        {
            ChannelFactory<IPurchaseOrderProduct> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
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
        /// The XElement list is serialized into the request together with identifier and the
        /// optional gridOptions. The client-side MaxReceivedMessageSize and reader quotas limit
        /// only the reply, not this outgoing list.
        /// </summary>
        public async Task<GridResult<PurchaseOrderProduct<Guid>>> CargueArchivo(AuditLog auditLog, List<XElement> xmlElements, Guid identifier, GridOptions gridOptions = null)
        {
            ChannelFactory<IPurchaseOrderProduct> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                GridResult<PurchaseOrderProduct<Guid>> result = await channelFactory.CreateChannel().CargueArchivo(auditLog, xmlElements, identifier, gridOptions);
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
        /// The whole list goes out in one request, so any failure is reported once, for the entire
        /// call.
        /// </summary>
        public async Task UpdateQuantitySupplierTaked(AuditLog auditLog, List<PurchaseOrderProduct<Guid>> contract)
        {
            ChannelFactory<IPurchaseOrderProduct> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                await channelFactory.CreateChannel().UpdateQuantitySupplierTaked(auditLog, contract);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }



        /// <summary>
        /// The dictionary is sent as is and its keys are not read here. Values typed as object must
        /// be types the service's serializer can handle.
        /// </summary>
        public async Task RejectPurchaseOrderProducts(AuditLog auditLog, Dictionary<string, object> dic)
        {
            ChannelFactory<IPurchaseOrderProduct> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                await channelFactory.CreateChannel().RejectPurchaseOrderProducts(auditLog, dic);
                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }
        #region Private Methods

        /// <summary>
        /// Permite obtener los datos configurados en el -Web.config, y convertirlos a su respectivo tipo.
        /// </summary>
        private ChannelFactory<IPurchaseOrderProduct> GetFactory()
        {
            try
            {
                // Runs on every call outside .NET Core mode, so property values are replaced
                // before the binding is built.
                if (!this.IsNetCore) { this.GetNotNetCoreConfig(); }

                // Transport security needs an https endpoint address; the username and password
                // travel as message credentials.
                BasicHttpBinding basicHttpBinding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(basicHttpBinding);

                // The initializer fills the factory's existing Credentials.UserName object rather
                // than replacing it.
                return new ChannelFactory<IPurchaseOrderProduct>(basicHttpBinding, new EndpointAddress(this.EndPointService))
                {
                    Credentials = { UserName = { UserName = this.ServiceUser, Password = this.ServicePass } }
                };
            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        private void GetNotNetCoreConfig()
        {
            // Each key must be present and parseable. A missing key gives null and ToString
            // throws, while bad text makes Parse throw; GetFactory wraps both. Example timeout
            // text: "00:00:30" for thirty seconds.
            this.maxBufferPoolSize = Int64.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            this.maxBufferSize = Int32.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            this.maxReceivedMessageSize = Int64.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            this.maxDepth = Int32.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            this.maxStringContentLength = Int32.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            this.maxArrayLength = Int32.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            this.maxBytesPerRead = Int32.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            this.maxNameTableCharCount = Int32.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            this.openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            this.closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            this.sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            this.receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            this.ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            this.ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = ConfigurationManager.AppSettings["PurchaseOrderProductEndPoint"].ToString();
        }

        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // The binding stays in buffered transfer mode, where WCF requires MaxBufferSize and
            // MaxReceivedMessageSize to hold the same number.
            binding.MaxBufferPoolSize = this.maxBufferPoolSize;
            binding.MaxBufferSize = this.maxBufferSize;
            binding.MaxReceivedMessageSize = this.maxReceivedMessageSize;
            binding.OpenTimeout = this.openTimeout;
            binding.CloseTimeout = this.closeTimeout;
            binding.SendTimeout = this.sendTimeout;
            binding.ReceiveTimeout = this.receiveTimeout;
            // These quotas cap how the XML reader parses replies: depth, string length, array
            // length, bytes per read and name-table characters.
            binding.ReaderQuotas.MaxDepth = this.maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = this.maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = this.maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = this.maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = this.maxNameTableCharCount;
        }

        #endregion Private Methods
    }
}
