/*
 * Turns calls against the remote company-address service into async methods over WCF, building a
 * new channel factory for every call and closing it afterwards. Each public method calls
 * GetFactory. Unless the instance was built for .NET Core, GetFactory first reloads binding
 * limits, timeouts, credentials and the endpoint from appSettings into the public properties.
 * SetProxyConfiguration then copies those properties onto a BasicHttpBinding. With isNetCore true
 * nothing is read from configuration, so the caller must fill the properties before the first
 * call. Any failure reaches the caller as a plain Exception, with the real cause in
 * InnerException.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Company.Services;

namespace Galsavel.Milefen.Services.Proxies
{
    using Core.Domain.Company;
    using Core.Infrastructure;

    public class CompanyAddressProxy
    {
        #region Constructor

        /// <summary>
        /// The flag is fixed here for the life of the instance. False means appSettings are read
        /// again on every call, overwriting anything assigned to the properties.
        /// </summary>
        public CompanyAddressProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        #endregion

        #region Public Methods

        #region Queries Methods

        /// <summary>
        /// Method to get CompanyAddress by Id
        /// </summary>
        /// <param name="id">Id to find CompanyAddress</param>
        /// <param name="auditLog">Audit Log</param>
        /// <returns></returns>
        public async Task<CompanyAddress<Guid>> Get(AuditLog auditLog, Guid id)
        {
            // Declared outside the try so the catch can reach it. It stays null if GetFactory
            // throws, and then there is nothing to abort.
            ChannelFactory<ICompanyAddress> factory = null;
            try
            {
                factory = GetFactory();
                var result = await factory.CreateChannel().Get(auditLog, id);
                // Close runs only after the awaited call succeeds and shuts the factory down
                // gracefully. If Close itself throws, control still lands in the catch below.
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                // Abort tears the factory down at once without a graceful close, which is the way
                // to release a WCF object that may already be faulted.
                factory?.Abort();
                // Every error is wrapped with this same message, whether it comes from
                // configuration, the network or the service itself, so callers must read
                // InnerException to tell them apart.
                throw new Exception("The configuration of en point has problem", ex);
            }
        }
        /// <summary>
        /// Method used to get grid information for CompanyAddress
        /// </summary>
        /// <param name="auditLog">Audit Log</param>
        /// <param name="gridOptions">Grid Options</param>
        /// <returns>Returns the GridResult</returns>
        public async Task<GridResult<CompanyAddress<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<ICompanyAddress> factory = null;
            try
            {
                factory = GetFactory();
                // A null gridOptions, the default, goes to the service unchanged; this proxy does
                // no paging or filtering of its own.
                var result = await factory.CreateChannel().GetList(auditLog, gridOptions);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Method used to get grid information for CompanyAddress Filter by Id
        /// options two 
        /// </summary>
        /// <param name="auditLog">Audit Log</param>
        /// <param name="gridOptions">Grid Options</param>
        /// <returns>Returns the GridResult</returns>
        public async Task<GridResult<CompanyAddress<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<ICompanyAddress> factory = null;
            try
            {
                factory = GetFactory();
                var result = await factory.CreateChannel().GetListByIdOptionTwo(auditLog, id, gridOptions);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        #endregion

        #region Commands Methods
        /// <summary>
        /// Method used to persist the CompanyAddress information
        /// </summary>
        /// <param name="auditLog">Audit Log</param>
        /// <param name="contract"></param>
        /// <returns></returns>
        public async Task<CompanyAddress<Guid>> Add(AuditLog auditLog, CompanyAddress<Guid> contract)
        {
            ChannelFactory<ICompanyAddress> factory = null;
            try
            {
                factory = this.GetFactory();
                // Returns the entity the service sends back, not the contract that was passed in.
                var result = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }
        /// <summary>
        /// Method to persist the update of CompanyAddress
        /// </summary>
        /// <param name="auditLog">Audit Log</param>
        /// <param name="contract">CompanyAddress to update</param>
        /// <returns></returns>
        public async Task Update(AuditLog auditLog, CompanyAddress<Guid> contract)
        {
            ChannelFactory<ICompanyAddress> factory = null;
            try
            {
                factory = this.GetFactory();
                await factory.CreateChannel().Update(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Method to persist the CompanyAddress got deleted
        /// </summary>
        /// <param name="auditLog">Audit Log</param>
        /// <param name="contract">CompanyAddress to delete</param>
        /// <returns></returns>
        public async Task Delete(AuditLog auditLog, CompanyAddress<Guid> contract)
        {
            ChannelFactory<ICompanyAddress> factory = null;
            try
            {
                factory = this.GetFactory();
                await factory.CreateChannel().Delete(auditLog, contract);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }
        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Method to establish the comunication
        /// </summary>
        /// <returns>channelFactory</returns>
        private ChannelFactory<ICompanyAddress> GetFactory()
        {
            // Builds a new factory on every call in a fixed order: reload configuration if needed,
            // create the binding, apply the limits, then create the endpoint, factory and
            // credentials. This way the binding already carries its limits when the factory is
            // created from it.
            try
            {
                if (!IsNetCore)
                {
                    // Overwrites all fifteen properties each time, so on this path values set from
                    // outside do not survive.
                    this.GetNotNetCoreConfig();
                }

                // TransportWithMessageCredential secures the transport with HTTPS and sends the
                // user name and password as SOAP message credentials, so the endpoint has to be an
                // https address.
                var binding = new BasicHttpBinding
                {
                    Security = { Mode = BasicHttpSecurityMode.TransportWithMessageCredential },
                };

                this.SetProxyConfiguration(binding);

                var endPointAddress = new EndpointAddress(EndPointService);
                var channelFactory = new ChannelFactory<ICompanyAddress>(binding, endPointAddress);
                // Takes the credentials from the properties as they are at this moment. On the
                // .NET Core path they stay null unless the caller set them.
                channelFactory.Credentials.UserName.UserName = this.ServiceUser;
                channelFactory.Credentials.UserName.Password = this.ServicePass;

                return channelFactory;
            }
            catch (Exception ex)
            {
                // Configuration errors, such as a missing key or a number that won't parse, are
                // wrapped here and then wrapped again by the public method. The original cause
                // therefore sits two InnerException levels down.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        #region Proccesing Configurations

        #region Properties

        /// <summary>
        /// The numeric properties below start at zero and the timeouts at TimeSpan.Zero.
        /// GetNotNetCoreConfig or the caller must fill them, and SetProxyConfiguration copies them
        /// to the binding as they are.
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
        /// The service address handed to EndpointAddress. It has no default value.
        /// </summary>
        public string EndPointService { get; set; }

        public string ServiceUser { get; set; }

        public string ServicePass { get; set; }


        #endregion

        /// <summary>
        /// For not net core process get configurations
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            // Every key must be present. AppSettings returns null for a missing key, so the
            // ToString call then throws. Parse also throws on text that is not a number or is out
            // of range for the type.
            this.maxBufferPoolSize = long.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            this.maxBufferSize = Int32.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            this.maxReceivedMessageSize = long.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            this.maxDepth = Int32.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            this.maxStringContentLength = Int32.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            this.maxArrayLength = Int32.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            this.maxBytesPerRead = Int32.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            this.maxNameTableCharCount = Int32.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            // Timeouts are read as TimeSpan text, so a setting of 00:01:30 becomes one minute and
            // thirty seconds.
            this.openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            this.closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            this.sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            this.receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            this.ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            this.ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            // The endpoint is read from a key specific to this service, while the credentials come
            // from the generic UserName and Password keys.
            this.EndPointService = ConfigurationManager.AppSettings["CompanyAddressEndPoint"].ToString();
        }

        /// <summary>
        /// Method to seter all configurations
        /// </summary>
        /// <param name="binding"></param>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // Copies each stored value onto the binding with no checks of its own. A value the
            // binding rejects therefore surfaces as an exception inside GetFactory.
            binding.MaxBufferPoolSize = this.maxBufferPoolSize;
            binding.MaxBufferSize = this.maxBufferSize;
            binding.MaxReceivedMessageSize = this.maxReceivedMessageSize;
            binding.OpenTimeout = this.openTimeout;
            binding.CloseTimeout = this.closeTimeout;
            binding.SendTimeout = this.sendTimeout;
            binding.ReceiveTimeout = this.receiveTimeout;
            // ReaderQuotas limit how incoming XML is parsed: nesting depth, string and array
            // length, bytes per read and name-table size.
            binding.ReaderQuotas.MaxDepth = this.maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = this.maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = this.maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = this.maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = this.maxNameTableCharCount;
        }
        #endregion

        #endregion


    }
}
