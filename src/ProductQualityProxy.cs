/*
 * Wraps one remote IProductQuality service behind async methods, and each call builds its own WCF
 * channel factory. Every operation calls GetFactory, creates a channel, awaits exactly one service
 * call, then closes the factory; on any failure it aborts the factory and rethrows. GetFactory
 * reloads binding sizes, timeouts, credentials and the endpoint from appSettings into the public
 * properties, unless the proxy was built in .NET Core mode. It then copies those values onto a
 * BasicHttpBinding that uses transport security with username credentials carried in the message.
 */
using System;
using System.ServiceModel;
using System.Configuration;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Infrastructure;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Contracts.IFF.Services;

namespace Galsavel.Milefen.Services.Proxies
{
    public class ProductQualityProxy
    {

        /// <summary>
        /// With isNetCore true, appSettings are never read, so the caller must assign
        /// EndPointService, ServiceUser, ServicePass and every size and timeout property before
        /// calling an operation; otherwise the binding gets zero sizes, zero timeouts and null
        /// strings.
        /// </summary>
        public ProductQualityProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        #region : CRUD resource
        /// <summary>
        /// Gets a result by Guid.
        /// </summary>
        /// <param name="id">is GUID </param>
        /// <returns>ProductQuality</returns>
        public async Task<ProductQuality<Guid>> Get(Guid id)
        {
            // Declared outside the try so the catch can reach it; it is still null if GetFactory
            // threw, hence the null-conditional Abort below.
            ChannelFactory<IProductQuality> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                var Contract = await proxy.Get(id);
                // Closing the factory also closes the channel it created, so no channel outlives
                // this call.
                factory.Close();
                return Contract;
            }
            catch (Exception ex)
            {
                // Abort rather than Close, because Close on a faulted factory would throw again.
                factory?.Abort();
                // Every failure, including an error returned by the service itself, leaves with
                // this same message, so callers must read InnerException to learn the real cause.
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Gets a result by GetList.
        /// </summary>
        /// <param name="id">is gridOptions </param>
        /// <returns>GridResult<ProductQuality<Guid>></returns>
        public async Task<GridResult<ProductQuality<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<IProductQuality> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                // A null gridOptions is passed through as is; the service decides what an absent
                // grid setting means.
                var Contract = await proxy.GetList(gridOptions);
                factory.Close();
                return Contract;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Adds the specified <see cref="AuditLog"/> to database.
        /// </summary>
        /// <param name="auditLog">is <see cref="AuditLog"/> the class that has the general information of Audit.</param>
        /// <param name="contract"></param> <see cref="ProductQuality<Guid>"/> the class that has the record to add.
        /// <returns>ProductQuality</returns>
        public async Task<ProductQuality<Guid>> Add(AuditLog auditLog, ProductQuality<Guid> contract)
        {
            ChannelFactory<IProductQuality> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                // Returns the record the service sends back, not the contract passed in, so
                // server-assigned values appear only on this result.
                var record = await proxy.Add(auditLog, contract);
                factory.Close();
                return record;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Updates the specified <see cref="AuditLog"/> to database.
        /// </summary>
        /// <param name="auditLog">is <see cref="AuditLog"/> the class that has the general information of Audit.</param>
        /// <param name="contract"></param> <see cref="ProductQuality<Guid>"/> the class that has the record to update.
        /// <returns>ProductQuality</returns>
        public async Task Update(AuditLog auditLog, ProductQuality<Guid> contract)
        {
            ChannelFactory<IProductQuality> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                // Nothing comes back, so success is known only by the absence of an exception.
                await proxy.Update(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Deletes the specified <see cref="AuditLog"/> from database.
        /// </summary>
        /// <param name="auditLog">is <see cref="AuditLog"/> the class that has the general information of Audit.</param>
        /// <param name="contract"></param> <see cref="ProductQuality<Guid>"/> the class that has the record to delete.
        /// <returns>ProductQuality</returns>
       public async Task Delete(AuditLog auditLog, ProductQuality<Guid> contract)
        {
            // GetFactory is called outside the try, so configuration errors arrive already wrapped
            // by GetFactory. The catch then rethrows service errors unchanged with throw;, unlike
            // the other operations, which wrap them.
            var factory = GetFactory();
            try
            {
                var proxy = factory.CreateChannel();
                await proxy.Delete(auditLog, contract);
                factory.Close();
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }
        #endregion

        #region : Service Configuration
        /// <summary>
        /// Get Factory Using BasicHttpBinding with certificated.
        /// </summary>
        /// <returns>
        /// The Contract to use in Service.
        /// </returns>
        private ChannelFactory<IProductQuality> GetFactory()
        {
            try
            {
                // Settings are re-read on every call and overwrite any values a caller put in the
                // properties.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // TransportWithMessageCredential needs an https endpoint; the username and
                // password travel in the SOAP message security header over that secured transport.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);
                var factory = new ChannelFactory<IProductQuality>(binding, new EndpointAddress(EndPointService));
                factory.Credentials.UserName.UserName = ServiceUser;
                factory.Credentials.UserName.Password = ServicePass;
                return factory;
            }
            catch (Exception ex)
            {
                // In the operations this exception is wrapped once more, so a bad setting such as
                // maxDepth="abc" reaches the caller as Exception, then Exception, then
                // FormatException.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

  
        #endregion
        #region : Service App.config  

        /// <summary>
        /// These public properties carry the binding limits; with a .NET Core proxy they are the
        /// only source of these values, and they default to zero.
        /// </summary>
        public Int64 maxBufferPoolSize { get;  set; }

        public Int32 maxBufferSize { get;  set; }

        public Int64 maxReceivedMessageSize { get;  set; }

        public Int32 maxDepth { get;  set; }

        public Int32 maxStringContentLength { get;  set; }

        public Int32 maxArrayLength { get;  set; }

        public Int32 maxBytesPerRead { get;  set; }

        public Int32 maxNameTableCharCount { get;  set; }

        public TimeSpan openTimeout { get;  set; }

        public TimeSpan closeTimeout { get;  set; }

        public TimeSpan sendTimeout { get;  set; }

        public TimeSpan receiveTimeout { get;  set; }

        /// <summary>
        /// Set only in the constructor; it decides whether GetFactory loads appSettings.
        /// </summary>
        private bool IsNetCore { get; set; }
        public String EndPointService { get; set; }

        public String ServiceUser { get; set; }

        public String ServicePass { get; set; }



        /// <summary>
        /// Every key must be present: a missing key makes ToString throw a NullReferenceException,
        /// and a malformed number or time throws a FormatException. A timeout written as "00:01:00"
        /// parses to one minute.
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
            // The endpoint key is specific to this proxy, while the UserName and Password keys are
            // shared names read the same way by any proxy that uses them.
            EndPointService = ConfigurationManager.AppSettings["ProductQualityEndPoint"].ToString();
        }

        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // The sizes are copied field by field; in buffered transfer mode, which is the default
            // here, WCF rejects a binding whose MaxBufferSize differs from MaxReceivedMessageSize,
            // so configure the two to match.
            binding.MaxBufferPoolSize = this.maxBufferPoolSize;
            binding.MaxBufferSize = this.maxBufferSize;
            binding.MaxReceivedMessageSize = this.maxReceivedMessageSize;
            binding.OpenTimeout = this.openTimeout;
            binding.CloseTimeout = this.closeTimeout;
            binding.SendTimeout = this.sendTimeout;
            binding.ReceiveTimeout = this.receiveTimeout;
            // Reader quotas bound how deep and how large the XML of each received message may be;
            // a reply that exceeds any of them fails during deserialization.
            binding.ReaderQuotas.MaxDepth = this.maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = this.maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = this.maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = this.maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = this.maxNameTableCharCount;
        }

        #endregion
    }
}
