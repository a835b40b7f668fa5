/*
 * Fetches the product list for a purchase order code from a remote WCF service. The single
 * operation builds a ChannelFactory through GetFactory, awaits one call, then closes the factory,
 * or aborts it and rethrows wrapped. GetFactory first reloads limits, timeouts, credentials and
 * the PurchaseOrderProductEndPoint address from app settings, unless isNetCore was true.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Contracts.VIEERPIntegration.Services;
using Galsavel.Milefen.Core.Domain.PurchaseOrder;

namespace Galsavel.Milefen.Services.Proxies
{
    public class VIEERPIntegrationProxy
    {
        /// <summary>
        /// With true, the caller must set the endpoint, credentials and every limit before calling.
        /// </summary>
        public VIEERPIntegrationProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }

        /// <summary>
        /// Passes the company id and code through unchecked and returns whatever list the service
        /// sends.
        /// </summary>
        public async Task<List<PurchaseOrderProduct<Guid>>> GetProductListByPurchaseOrderCode(Guid CompanyID, string purchaseordercode)
        {
            ChannelFactory<IVIEERPIntegration> channelFactory = null;
            try
            {
                // Created inside the try so configuration errors are wrapped here as well.
                channelFactory = this.GetFactory();
                var result = await channelFactory.CreateChannel().GetProductListByPurchaseOrderCode(CompanyID,purchaseordercode);
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                // A configuration error ends up wrapped twice, the first time in GetFactory.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Defaults are zero and TimeSpan.Zero until set or loaded from app settings.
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

        private ChannelFactory<IVIEERPIntegration> GetFactory()
        {
            try
            {
                // Runs before the binding is built because the binding and endpoint read the
                // properties it fills.
                if (!this.IsNetCore)
                {
                    this.GetNotNetCoreConfig();
                }

                //Create Binding

                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                this.SetProxyConfiguration(binding);

                //Create ChannelFactory
                var channelFactory = new ChannelFactory<IVIEERPIntegration>(binding, new EndpointAddress(this.EndPointService));
                // The message-credential mode sends this user name and password with every
                // request.
                channelFactory.Credentials.UserName.UserName = this.ServiceUser;
                channelFactory.Credentials.UserName.Password = this.ServicePass;

                return channelFactory;
            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// A missing key throws NullReferenceException and unparsable text FormatException, both
        /// wrapped by GetFactory.
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            this.maxBufferPoolSize = long.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            this.maxBufferSize = int.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            this.maxReceivedMessageSize = long.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            this.maxDepth = int.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            this.maxStringContentLength = int.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            this.maxArrayLength = int.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            this.maxBytesPerRead = int.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            this.maxNameTableCharCount = int.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            this.openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            this.closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            this.sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            this.receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            this.ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            this.ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            // The endpoint key is PurchaseOrderProductEndPoint, not a name matching this class.
            this.EndPointService = ConfigurationManager.AppSettings["PurchaseOrderProductEndPoint"].ToString();
        }

        /// <summary>
        /// Copies limits and reader quotas onto the binding without range checks.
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
