/*
 * Reads, lists, adds, updates and deletes TypeSaleTax items through a WCF service. Each method
 * creates its own ChannelFactory via GetFactory, makes one awaited call on a new channel, then
 * closes the factory or aborts it on error. GetFactory refreshes the binding limits, credentials
 * and TypeSaleTaxEndPoint address from app settings unless isNetCore was true. Get, GetList, Add
 * and Update wrap failures in a new Exception. Delete rethrows the original exception instead.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.IFF.Services;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Services.Proxies
{
    public class TypeSaleTaxProxy
    {
        /// <summary>
        /// True means no app settings are read; the caller must set the endpoint, credentials and
        /// limits first.
        /// </summary>
        public TypeSaleTaxProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }

        public async Task<TypeSaleTax<Guid>> Get(Guid id)
        {
            // Left null so a failure inside GetFactory reaches the catch without a factory to
            // abort.
            ChannelFactory<ITypeSaleTax> channelFactory = null;
            try
            {

                channelFactory = this.GetFactory();
                var result = await channelFactory.CreateChannel().Get(id);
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
        /// GetList takes no audit log, and a null gridOptions is forwarded unchanged to the
        /// service.
        /// </summary>
        public async Task<GridResult<TypeSaleTax<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<ITypeSaleTax> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                var result = await channelFactory.CreateChannel().GetList(gridOptions);
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // Abort, not Close, since the factory may be faulted, and Close would then throw
                // over the real error.
                channelFactory?.Abort();

                // The cause is kept as InnerException; configuration errors are nested twice
                // because GetFactory wraps them first.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<TypeSaleTax<Guid>> Add(AuditLog auditLog, TypeSaleTax<Guid> contract)
        {
            ChannelFactory<ITypeSaleTax> channelFactory = null;
            try
            {
                channelFactory = this.GetFactory();
                // The result comes from the service, so fields it assigns appear there rather than
                // in the contract passed in.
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

        public async Task Update(AuditLog auditLog, TypeSaleTax<Guid> contract)
        {
            ChannelFactory<ITypeSaleTax> channelFactory = null;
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
        public async Task Delete(AuditLog auditLog, TypeSaleTax<Guid> contract)
        {
            // Unlike the other operations, the factory is built before the try. A configuration
            // error therefore surfaces with only GetFactory's wrapper.
            var channelFactory = this.GetFactory();
            try
            {
                await channelFactory.CreateChannel().Delete(auditLog, contract);
                channelFactory.Close();
            }
            catch
            {
                // No null check is needed, because the factory already exists when the try begins.
                channelFactory.Abort();
                // Rethrows the original exception unwrapped, so service faults from Delete reach
                // the caller as thrown.
                throw;
            }
        }

        /// <summary>
        /// Shared state read by SetProxyConfiguration; reloaded before every call when isNetCore is
        /// false.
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

        /// <summary>
        /// Each call returns a new factory; the caller must close or abort it, as every operation
        /// here does.
        /// </summary>
        private ChannelFactory<ITypeSaleTax> GetFactory()
        {
            try
            {
                if (!this.IsNetCore)
                {
                    this.GetNotNetCoreConfig();
                }

                //Create Binding

                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                // The security mode requires an https endpoint address, and the sizes and timeouts
                // are set before the factory takes the binding.
                this.SetProxyConfiguration(binding);

                //Create ChannelFactory
                var channelFactory = new ChannelFactory<ITypeSaleTax>(binding, new EndpointAddress(this.EndPointService));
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
        /// Each key must be present and parsable. A missing key throws NullReferenceException from
        /// ToString, and bad text throws FormatException. A timeout of 00:10:00 parses to ten
        /// minutes.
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
            // Only this key differs from the other proxies' settings.
            this.EndPointService = ConfigurationManager.AppSettings["TypeSaleTaxEndPoint"].ToString();
        }

        /// <summary>
        /// Values are copied unchecked, and the binding's setters reject those they do not accept.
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
