/*
 * Wraps the ICompanySupplier WCF service contract: get, list, add, update and delete company
 * suppliers, plus two filtered list queries, as async calls that take an AuditLog and pass it on
 * to the service. Each public method obtains a fresh ChannelFactory from GetFactory, awaits one
 * remote call on a new channel and closes the factory. Add and Delete let the original exception
 * escape after aborting, while the other methods wrap failures in a new Exception. Binding limits,
 * timeouts, the endpoint and credentials live in public properties. GetFactory refreshes these
 * from app settings before each call unless the instance was built with isNetCore true.
 */
using System;
using System.Configuration;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Company;
using Galsavel.Milefen.Core.Domain;
using Galsavel.Milefen.Core.Domain.Company;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Services.Proxies
{
    public class CompanySupplierProxy
    {
        /// <summary>
        /// With isNetCore true, nothing is read from app settings, so the caller must fill in the
        /// public configuration properties before calling any operation.
        /// </summary>
        public CompanySupplierProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }
        /// <summary>
        /// The AuditLog is sent with the read as well as with the writes; this proxy does not use
        /// it locally.
        /// </summary>
        public async Task<CompanySupplier<Guid>> Get(AuditLog auditLog, Guid id)
        {
            ChannelFactory<ICompanySupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                CompanySupplier<Guid>  objDto = await channelFactory.CreateChannel().Get(auditLog, id);
                channelFactory.Close();
                return objDto;
            }
            catch (Exception e)
            {
                // GetFactory may fail before assignment, which leaves channelFactory null; the
                // null-conditional call avoids a NullReferenceException that would hide the real
                // error.
                channelFactory?.Abort();
                // The original exception, including service faults, is kept only as
                // InnerException.
                throw new Exception("The configuration of en point has problem", e);
            }
        }

        /// <summary>
        /// A null gridOptions goes to the service as null.
        /// </summary>
        public async Task<GridResult<CompanySupplier<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<ICompanySupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                GridResult<CompanySupplier<Guid>> result = await channelFactory.CreateChannel().GetList(auditLog, gridOptions);
                channelFactory.Close();
                return result;
            }
            catch (Exception e)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
        public async Task<CompanySupplier<Guid>> Add(AuditLog auditLog, CompanySupplier<Guid> contract)
        {
            // Created outside the try: if GetFactory fails, its wrapped exception propagates
            // directly and nothing needs aborting.
            ChannelFactory<ICompanySupplier> channelFactory = GetFactory();
            try
            {
                // The returned supplier comes from the service and may carry values the service
                // assigned, so callers should use it rather than the contract they sent.
                CompanySupplier<Guid> CompanySupplier = await channelFactory.CreateChannel().Add(auditLog, contract);
                channelFactory.Close();
                return CompanySupplier;
            }
            catch
            {
                channelFactory.Abort();
                // Rethrows the original exception unchanged, unlike Get, GetList and Update.
                throw;
            }
        }
        public async Task Update(AuditLog auditLog, CompanySupplier<Guid> contract)
        {
            ChannelFactory<ICompanySupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                await channelFactory.CreateChannel().Update(auditLog, contract);
                channelFactory.Close();
            }
            catch (Exception e)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }
        public async Task Delete(AuditLog auditLog, CompanySupplier<Guid> contract)
        {
            // Same pattern as Add: factory failures escape wrapped by GetFactory, and call
            // failures escape unwrapped after Abort.
            ChannelFactory<ICompanySupplier> channelFactory = GetFactory();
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
        /// <summary>
        /// The arguments are forwarded in the order identifer, identifer3, identifer2, which
        /// differs from the declaration order. identifer3 defaults to Guid.Empty and identifer2 to
        /// null, so callers can leave them out.
        /// </summary>
        public async Task<GridResult<CompanySupplier<Guid>>> GetSupplierActiveByCategory(AuditLog auditLog, Guid identifer, Guid identifer3 = new Guid(), string identifer2 = null, GridOptions gridOptions = null)
        {
            ChannelFactory<ICompanySupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                GridResult<CompanySupplier<Guid>> result = await channelFactory.CreateChannel().GetSupplierActiveByCategory(auditLog, identifer, identifer3, identifer2, gridOptions);
                channelFactory.Close();
                return result;
            }
            catch (Exception e)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
        /// <summary>
        /// State and DeleteSupplier are passed straight through; DeleteSupplier defaults to false
        /// when omitted.
        /// </summary>
        public async Task<GridResult<CompanySupplier<Guid>>> GetCompanySupplierByState(AuditLog auditLog, bool State, GridOptions gridOptions = null, bool DeleteSupplier = false)
        {
            ChannelFactory<ICompanySupplier> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                GridResult<CompanySupplier<Guid>> result = await channelFactory.CreateChannel().GetCompanySupplierByState(auditLog, State, gridOptions, DeleteSupplier);
                channelFactory.Close();
                return result;
            }
            catch (Exception e)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", e);
            }
        }

        //_______________________________________________________________________________________________
        public long maxBufferPoolSize { get; set; }

        /// <summary>
        /// Copied into each new binding by SetProxyConfiguration, where they size the buffers and
        /// messages that are accepted.
        /// </summary>
        public int maxBufferSize { get; set; }

        public long maxReceivedMessageSize { get; set; }

        public int maxDepth { get; set; }

        public int maxStringContentLength { get; set; }

        public int maxArrayLength { get; set; }

        public int maxBytesPerRead { get; set; }

        public int maxNameTableCharCount { get; set; }

        /// <summary>
        /// The four timeouts bound opening, closing, sending and receiving on the binding; each is
        /// parsed with TimeSpan.Parse when read from settings.
        /// </summary>
        public TimeSpan openTimeout { get; set; }

        public TimeSpan closeTimeout { get; set; }

        public TimeSpan sendTimeout { get; set; }

        public TimeSpan receiveTimeout { get; set; }

        /// <summary>
        /// Set only by the constructor; when false, every GetFactory call reloads the properties
        /// below from app settings.
        /// </summary>
        private bool IsNetCore { get; set; }

        public string EndPointService { get; set; }

        public string ServiceUser { get; set; }

        public string ServicePass { get; set; }

        /// <summary>
        /// A missing key makes ToString throw on null, and a malformed number or time span makes
        /// Parse throw. Either error leaves the properties partly updated, and GetFactory wraps it.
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
            //________________________________________________________________________________________________
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            // This proxy takes its address from the VariableEndPoint setting; the UserName and
            // Password keys are shared with the other proxies.
            EndPointService = ConfigurationManager.AppSettings["VariableEndPoint"].ToString();
        }

        /// <summary>
        /// Must run before the ChannelFactory is constructed from this binding, so that the factory
        /// uses these values.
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
            //________________________________________________________________________________________________
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        } //SetProxyConfiguration


        private ChannelFactory<ICompanySupplier> GetFactory()
        {
            try
            {
                // In the default case the settings are re-read on every operation, so an instance
                // holds no configuration that outlives a call.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // With this mode the transport is HTTPS and the user name and password set below
                // travel in the message.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);
                // A new factory per call means nothing is pooled; each operation pays the factory
                // setup cost.
                var channelFactory = new ChannelFactory<ICompanySupplier>(binding, new EndpointAddress(EndPointService));
                channelFactory.Credentials.UserName.UserName = ServiceUser;
                channelFactory.Credentials.UserName.Password = ServicePass;
                return channelFactory;
            }
            catch (Exception e)
            {
                // The settings and construction errors above reach callers in this wrapper, with
                // the cause in InnerException.
                throw new Exception("The configuration of en point has problem ", e);
            }
        }
    }
}//Galsavel.Milefen.Services.Proxies
