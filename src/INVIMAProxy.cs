/*
 * Calls a remote IINVIMA service over WCF to read one record, list records, and add, update or
 * delete a record with an AuditLog. Every public call gets a brand-new ChannelFactory from
 * GetFactory, makes one channel, awaits one operation, then closes the factory on success or
 * aborts it on error. GetFactory builds the binding from the public limit, timeout, endpoint and
 * credential properties. It refreshes those properties from appSettings first unless the proxy was
 * created for .NET Core, in which case the caller must fill them in.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Product.Services;
using Galsavel.Milefen.Core.Domain.Product;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Configuration;
using System.Threading.Tasks;
using System.ServiceModel;

namespace Galsavel.Milefen.Services.Proxies
{
    /// <summary>
    /// Proxy configuration 
    /// </summary>
    public class INVIMAProxy
    {
        /// <summary>
        /// Passing true skips appSettings, so every public property must be assigned before the
        /// first call; false reloads them each time.
        /// </summary>
        public INVIMAProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }


        /// <summary>
        /// Method to consume the service and bring a register
        /// </summary>
        /// <param name="id">Register id</param>
        /// <returns>Task</returns>
        public async Task<INVIMA<Guid>> Get(Guid id)
        {
            // Kept outside the try so the catch can abort it; it is still null if GetFactory
            // threw, hence the null-conditional Abort.
            ChannelFactory<IINVIMA> factory = null;
            try
            {
                factory = GetFactory();

                // A separate channel per call; nothing is pooled between calls.
                var result = await factory.CreateChannel().Get(id);

                // Reached only when the service call succeeded, so the factory is closed
                // gracefully before the record is returned.
                factory.Close();

                return result;
            }
            catch (Exception exception)
            {
                // On any failure the factory is aborted rather than closed, and the cause is
                // wrapped in a generic Exception as its InnerException; configuration errors
                // arrive wrapped twice because GetFactory has wrapped them already.
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", exception);
            }
        }

        /// <summary>
        /// Method to consume the service the get the list records
        /// </summary>
        /// <param name="gridOptions">Grid configuration Options</param>
        /// <returns>Task</returns>
        public async Task<GridResult<INVIMA<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<IINVIMA> factory = null;
            try
            {
                factory = GetFactory();

                // A null gridOptions is forwarded as is, leaving its meaning to the service.
                var result = await factory.CreateChannel().GetList(gridOptions);

                factory.Close();

                return result;
            }
            catch (Exception exception)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", exception);
            }
        }

        /// <summary>
        /// Method to consume the besiness to save a record
        /// </summary>
        /// <param name="auditLog">Parameters for audit</param>
        /// <param name="contract">Register to save</param>
        /// <returns>Task</returns>
        public async Task<INVIMA<Guid>> Add(AuditLog auditLog, INVIMA<Guid> contract)
        {
            // Obtained before the try, so a GetFactory error is not caught here and reaches the
            // caller carrying only GetFactory's wrapper.
            var factory = GetFactory();
            try
            {

                var result = await factory.CreateChannel().Add(auditLog, contract);

                factory.Close();

                return result;
            }
            catch
            {
                // Rethrows the service exception unchanged, keeping its type and stack trace, in
                // contrast to the wrapping used by Get, GetList and Update.
                factory.Abort();
                throw;
            }
        }

        /// <summary>
        /// Method to consume the businrss to update a record
        /// </summary>
        /// <param name="auditLog">Parameters for audit</param>
        /// <param name="contract">Register to update</param>
        /// <returns>Task</returns>
        public async Task Update(AuditLog auditLog, INVIMA<Guid> contract)
        {
            ChannelFactory<IINVIMA> factory = null;
            try
            {
                // Like Get: any failure comes back as a generic Exception wrapping the real cause.
                factory = GetFactory();

                await factory.CreateChannel().Update(auditLog, contract);

                factory.Close();
            }
            catch (Exception exception)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", exception);
            }
        }

        /// <summary>
        /// Method to consume the business to delete a record
        /// </summary>
        /// <param name="auditLog">Parameters for audit</param>
        /// <param name="contract">Register to delete</param>
        /// <returns>Task</returns>
        public async Task Delete(AuditLog auditLog, INVIMA<Guid> contract)
        {
            // Created outside the try, as in Add, so both configuration errors and service faults
            // skip the extra wrapper.
            var factory = GetFactory();
            try
            {

                await factory.CreateChannel().Delete(auditLog, contract);

                factory.Close();
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }


        /// <summary>
        /// Produces a new factory every time. The settings must be loaded before the binding and
        /// the endpoint address are built, since both read the properties that loading sets.
        /// </summary>
        private ChannelFactory<IINVIMA> GetFactory()
        {
            try
            {

                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // TransportWithMessageCredential sends the username and password in the SOAP
                // message over HTTPS, so EndPointService must be an https address.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                SetProxyConfiguration(binding);

                // The credentials are assigned into the factory's existing UserName credential
                // object.
                var httpFactory = new ChannelFactory<IINVIMA>(binding, new EndpointAddress(EndPointService))
                {
                    Credentials = { UserName = { UserName = ServiceUser, Password = ServicePass } }

                };

                return httpFactory;
            }
            catch (Exception exception)
            {
                // Wraps errors such as a missing setting, a parse failure or an invalid address
                // before the calling method sees them.
                throw new Exception("The configuration of en point has problem ", exception);
            }
        }

        #region SecurityConfiguration

        /// <summary>
        /// Values that SetProxyConfiguration copies onto every binding. In .NET Framework mode they
        /// are replaced by appSettings on each call; otherwise they keep whatever the caller
        /// assigned, or 0 and TimeSpan.Zero.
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
        /// <summary>
        /// Set once in the constructor and read only by GetFactory.
        /// </summary>
        private bool IsNetCore { get; set; }
        /// <summary>
        /// Used when each factory is built; a null address makes EndpointAddress throw during
        /// GetFactory.
        /// </summary>
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// Method to consume the configuration in .NEt framework context
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            // A missing key gives null, so ToString throws, and unparsable text makes Parse throw;
            // both surface through GetFactory's wrapper.
            maxBufferPoolSize = long.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = int.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = long.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = int.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = int.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = int.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = int.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = int.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            // Timeouts are written as hh:mm:ss, so "00:00:45" yields 45 seconds.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());

            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();

            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();

            // Only this endpoint key is specific to this proxy; the credentials come from the
            // shared UserName and Password keys.
            EndPointService = ConfigurationManager.AppSettings["INVIMAEndPoint"].ToString();

        }

        /// <summary>
        /// set the configuration in the binding
        /// </summary>
        /// <param name="binding">Basic http binding</param>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // In buffered mode WCF requires maxBufferSize and maxReceivedMessageSize to match.
            // Zero values left from an unconfigured .NET Core proxy are rejected by several of
            // these setters.
            binding.MaxBufferPoolSize = maxBufferPoolSize;
            binding.MaxBufferSize = maxBufferSize;
            binding.MaxReceivedMessageSize = maxReceivedMessageSize;
            binding.OpenTimeout = openTimeout;
            binding.CloseTimeout = closeTimeout;
            binding.SendTimeout = sendTimeout;
            binding.ReceiveTimeout = receiveTimeout;
            // Reader quotas cap the depth, string length, array length, read size and name table
            // of incoming XML; a larger reply fails during deserialization.
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        }
        #endregion
    }
}
