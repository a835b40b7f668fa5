/*
 * Wraps calls to the ITemplatePodiumCriteriaTemplate service. Each public method builds its own
 * ChannelFactory through GetFactory, makes one awaited call on a new channel and closes the
 * factory. Get, GetList and GetListParent catch any failure, abort the factory if one exists and
 * rethrow the error wrapped in a new Exception. Add, Update and Delete create the factory before
 * their try and rethrow the original exception untouched after aborting. GetFactory reloads
 * settings from AppSettings unless the instance is in .NET Core mode, and SetProxyConfiguration
 * applies them to the binding.
 */
using System;
using System.Threading.Tasks;
using System.ServiceModel;
using System.Configuration;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;
using Galsavel.Milefen.Core.Contracts.IFF.Services;
using Galsavel.Milefen.Core.Audit;


namespace Galsavel.Milefen.Services.Proxies
{
    public class TemplatePodiumCriteriaTemplateProxy
    {
        /// <summary>
        /// false, the default, makes GetFactory reread AppSettings on every call; true leaves all
        /// configuration to the properties, which must be set before any operation.
        /// </summary>
        public TemplatePodiumCriteriaTemplateProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }

        /// <summary>
        /// Values for the binding and its reader quotas. Outside .NET Core mode GetFactory
        /// overwrites them on each call.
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
        private Boolean IsNetCore { get; set; }
        /// <summary>
        /// In AppSettings mode these are read from "TemplatePodiumCriteriaTemplateEndPoint",
        /// "UserName" and "Password".
        /// </summary>
        public String EndPointService { get; set; }
        public String ServiceUser { get; set; }
        public String ServicePass { get; set; }

        public async Task<TemplatePodiumCriteriaTemplate<Guid>> Get(Guid id)
        {
            ChannelFactory<ITemplatePodiumCriteriaTemplate> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                // The reply is awaited before Close; closing the factory also closes the channel
                // created from it.
                var result = await channelFactory.CreateChannel().Get(id);
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // The factory is null when GetFactory failed, and that error then carries two
                // layers of wrapping. Failures from the call or from Close abort the factory and
                // are wrapped once.
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task<GridResult<TemplatePodiumCriteriaTemplate<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<ITemplatePodiumCriteriaTemplate> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().GetList(gridOptions);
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
        /// identifer is forwarded as is. Like Get and GetList, this read sends no AuditLog.
        /// </summary>
        public async Task<GridResult<TemplatePodiumCriteriaTemplate<Guid>>> GetListParent(Guid identifer)
        {
            ChannelFactory<ITemplatePodiumCriteriaTemplate> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().GetListParent(identifer);
                channelFactory.Close();
                return result;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        public async Task<TemplatePodiumCriteriaTemplate<Guid>> Add(AuditLog auditLog, TemplatePodiumCriteriaTemplate<Guid> contract)
        {
            // Being outside the try, a GetFactory failure reaches the caller wrapped only by
            // GetFactory, and channelFactory is never null in the catch.
            var channelFactory = GetFactory();
            try
            {
                var result = await channelFactory.CreateChannel().Add(auditLog, contract);
                channelFactory.Close();
                return result;
            }
            catch
            {
                // Abort drops the factory without a graceful close. The bare throw then rethrows
                // the service or Close exception unchanged, with its stack trace, unlike the read
                // methods.
                channelFactory.Abort();
                throw;
            }
        }

        public async Task Update(AuditLog auditLog, TemplatePodiumCriteriaTemplate<Guid> contract)
        {
            var channelFactory = GetFactory();
            try
            {
                await channelFactory.CreateChannel().Update(auditLog, contract); 
                channelFactory.Close();
            }
            catch
            {
                channelFactory.Abort();
                throw;
            }
        }

        public async Task Delete(AuditLog auditLog, TemplatePodiumCriteriaTemplate<Guid> contract)
        {
            var channelFactory = GetFactory();
            try
            {
                await channelFactory.CreateChannel().Delete(auditLog, contract);
                channelFactory.Close();
            }
            catch
            {
                channelFactory.Abort();
                throw;
            }
        }
        #region Private Methods

        /// <summary>
        /// Permite obtener los datos configurados en el -Web.config, y convertirlos a su respectivo tipo.
        /// </summary>
        private ChannelFactory<ITemplatePodiumCriteriaTemplate> GetFactory()
        {
            try
            {
               // Replaces every property from AppSettings before the binding is built, unless
               // IsNetCore is true.
               if (!this.IsNetCore) { this.GetNotNetCoreConfig(); }

                // TransportWithMessageCredential needs an https address and sends the username and
                // password from the factory credentials.
                BasicHttpBinding basicHttpBinding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(basicHttpBinding);

                return new ChannelFactory<ITemplatePodiumCriteriaTemplate>(basicHttpBinding, new EndpointAddress(this.EndPointService))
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
            // A missing key yields null and ToString throws; non-numeric or badly formatted
            // TimeSpan text such as "1 minute" makes Parse throw. GetFactory wraps both.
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
            EndPointService = ConfigurationManager.AppSettings["TemplatePodiumCriteriaTemplateEndPoint"].ToString();

        }

        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // Buffered transfer mode is kept, so WCF expects MaxBufferSize to equal
            // MaxReceivedMessageSize. The reader quotas limit parsing of replies.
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

        #endregion Private Methods
    }
}
