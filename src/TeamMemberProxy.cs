/*
 * Calls a remote ITeamMember service over WCF, passing an AuditLog with every operation, including
 * reads. Each public method creates its own ChannelFactory through GetFactory, opens one channel,
 * awaits one service operation, and closes the factory, or aborts it on any exception. Binding
 * sizes, reader quotas, timeouts, endpoint and credentials live in public properties. In the
 * default mode GetNotNetCoreConfig reloads those properties from appSettings at the start of each
 * factory build. With isNetCore true, GetNotNetCoreConfig is never called and the caller must set
 * them beforehand. Nothing is cached between calls.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Team.Services;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;

using TeamDomain = Galsavel.Milefen.Core.Domain.Team;
namespace Galsavel.Milefen.Services.Proxies
{
    public class TeamMemberProxy
    {
        /// <summary>
        /// True means appSettings is never read and the properties stay as the caller left them,
        /// zero or null if unset.
        /// </summary>
        public TeamMemberProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        #region Methods

        public async Task<TeamDomain.TeamMember<Guid>> Get(AuditLog auditLog, Guid id)
        {
            // Kept null until GetFactory returns, so the catch below skips Abort when the failure
            // happened while building the factory.
            ChannelFactory<ITeamMember> factory = null;
            try
            {

                factory = GetFactory();
                var service = factory.CreateChannel();

                TeamDomain.TeamMember<Guid> result = await service.Get(auditLog, id);

                // Closing waits until the awaited operation returns; closing the factory also
                // takes down the channel created from it, which is not closed on its own.
                factory.Close();

                return result;

            }
            catch (Exception ex)
            {
                // A faulted factory may throw from Close, so Abort is used to release it without
                // masking the error being handled.
                factory?.Abort();
                // Service faults, timeouts and configuration errors all come out as one plain
                // Exception with this message; the original is only in InnerException, and
                // configuration errors sit one level deeper inside GetFactory's own wrapper.
                throw new Exception("The configuration of en point has problem", ex);
            }

        }

        public async Task<TeamDomain.TeamMember<Guid>> Add(AuditLog auditLog, TeamDomain.TeamMember<Guid> contract)
        {
            ChannelFactory<ITeamMember> factory = null;
            try
            {

                factory = GetFactory();
                var service = factory.CreateChannel();

                // The returned member is the object decoded from the reply, not the contract
                // instance that was sent.
                TeamDomain.TeamMember<Guid> result = await service.Add(auditLog, contract);

                factory.Close();

                return result;

            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        public async Task Update(AuditLog auditLog, TeamDomain.TeamMember<Guid> contract)
        {

            ChannelFactory<ITeamMember> factory = null;
            try
            {

                factory = GetFactory();
                var service = factory.CreateChannel();

                await service.Update(auditLog, contract);

                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }

        }

        public async Task Delete(AuditLog auditLog, TeamDomain.TeamMember<Guid> contract)
        {

            // GetFactory is outside the try here, so configuration errors skip Abort and keep
            // GetFactory's wrapper, while the bare throw below rethrows service errors with their
            // original type and stack.
            ChannelFactory<ITeamMember> factory = GetFactory();
            try
            {
                var service = factory.CreateChannel();

                await service.Delete(auditLog, contract);

                factory.Close();
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }

        /// <summary>
        /// gridOptions may be null and is forwarded as is; the service decides what a null means.
        /// </summary>
        public async Task<GridResult<TeamDomain.TeamMember<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {

            ChannelFactory<ITeamMember> factory = null;
            try
            {

                factory = GetFactory();
                var service = factory.CreateChannel();

                GridResult<TeamDomain.TeamMember<Guid>> result = await service.GetList(auditLog, gridOptions);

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
        /// Forwards identifer and gridOptions to the service's GetListByIdOptionTwo operation; the
        /// name on this side differs from the operation it calls.
        /// </summary>
        public async Task<GridResult<TeamDomain.TeamMember<Guid>>> GetListParent(AuditLog auditLog, Guid identifer, GridOptions gridOptions = null)
        {

            ChannelFactory<ITeamMember> factory = null;
            try
            {

                factory = GetFactory();
                var service = factory.CreateChannel();

                // identifer goes through untouched, so Guid.Empty reaches the service as
                // Guid.Empty; any check on it happens remotely.
                GridResult<TeamDomain.TeamMember<Guid>> result = await service.GetListByIdOptionTwo(auditLog, identifer, gridOptions);

                factory.Close();

                return result;

            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        #endregion
        #region Config
        private ChannelFactory<ITeamMember> GetFactory()
        {
            try
            {
                if(!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // TransportWithMessageCredential means HTTPS on the wire plus the user name and
                // password carried in the SOAP message, so the endpoint must use https.
                var Binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                // Has to run after the config reload above, since it copies whatever the
                // properties hold at this moment.
                SetProxyConfiguration(Binding);

                var Factory = new ChannelFactory<ITeamMember>(Binding, new EndpointAddress(EndPointService));
                // The user name credentials on the factory are attached to every message sent
                // through channels it creates.
                Factory.Credentials.UserName.UserName = ServiceUser;
                Factory.Credentials.UserName.Password = ServicePass;

                return Factory;

            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        private void GetNotNetCoreConfig()
        {
            // A missing key makes AppSettings return null and ToString throw; a value that does
            // not parse makes Parse throw. Either way GetFactory wraps the error. Size values are
            // plain byte counts.
            maxBufferPoolSize = long.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = int.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = long.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = int.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = int.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = int.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = int.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = int.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            // Timeouts use TimeSpan's [d.]hh:mm:ss text, so "00:00:30" means thirty seconds.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();    
            // The TeamMemberEndPoint key is the only key that sets this proxy's address; the size,
            // timeout and credential keys are shared with the other proxies.
            EndPointService = ConfigurationManager.AppSettings["TeamMemberEndPoint"].ToString();      
        }

        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = maxBufferPoolSize;
            binding.MaxBufferSize = maxBufferSize;
            // Under WCF's default buffered transfer mode, this must equal MaxBufferSize, so both
            // keys need the same value.
            binding.MaxReceivedMessageSize = maxReceivedMessageSize;
            binding.OpenTimeout = openTimeout;
            binding.CloseTimeout = closeTimeout;
            binding.SendTimeout = sendTimeout;
            binding.ReceiveTimeout = receiveTimeout;
            // These reader quotas bound the XML decoder for incoming replies; a reply over any
            // limit, for example longer strings than maxStringContentLength, fails to decode and
            // arrives as the wrapped Exception.
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Public so the caller can fill them when isNetCore is true; otherwise every factory build
        /// overwrites them from appSettings.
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
        /// Fixed by the constructor and checked on each GetFactory call.
        /// </summary>
        private bool IsNetCore { get; set; }        
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }
        #endregion
    }
}
