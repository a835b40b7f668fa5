/*
 * Calls a remote supplier service over WCF for lookups, listings, writes and a formula-based
 * evaluation. GetFactory gives each operation its own connection: it builds a ChannelFactory from
 * binding limits, timeouts, an endpoint and credentials. These come from AppSettings on every call
 * unless the proxy was constructed with isNetCore true, when the caller supplies them through the
 * public properties. Each public method creates a channel from that factory and awaits a single
 * service operation. It closes the factory when the call succeeds and aborts it when anything
 * throws. Every public method except Add wraps failures in a new Exception with the original as
 * InnerException; Add rethrows the original. Only the write methods pass an AuditLog.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Supplier.Services;
using Galsavel.Milefen.Core.Domain.Supplier;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Galsavel.Milefen.Services.Proxies
{
    public class SupplierProxy
    {
        #region Constructor
        /// <summary>
        /// The flag is private and set once here; true makes GetFactory rely entirely on values the
        /// caller assigns to the public properties.
        /// </summary>
        public SupplierProxy(Boolean isNetCore = false)
        {
            IsNetCore = isNetCore;
        }
        #endregion

        #region Metodos

        /// <summary>
        /// The await completes before Close, so the factory stays open for the whole call and
        /// closing it also closes the channel. Any error, including a service fault, comes back as
        /// a plain Exception wrapping the original.
        /// </summary>
        public async Task<Supplier<Guid>> Get(Guid id)
        {
            // Null until GetFactory returns, so the catch aborts only a factory that exists.
            ChannelFactory<ISupplier> factory = null;
            try
            {
                factory = GetFactory();
                var channel = factory.CreateChannel();
                var result = await channel.Get(id);
                factory.Close();
                return result;
            }
            catch (Exception e)
            {
                // Abort is used instead of Close because Close on a faulted channel can throw
                // again and mask the first error.
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }

        /// <summary>
        /// The TIN string is forwarded unchanged; a null or empty value is left for the service to
        /// handle.
        /// </summary>
        public async Task<Supplier<Guid>> GetByTIN(string TIN)
        {
            ChannelFactory<ISupplier> factory = null;
            try
            {
                factory = GetFactory();
                var channel = factory.CreateChannel();
                var result = await channel.GetByTIN(TIN);
                factory.Close();
                return result;
            }
            catch (Exception e)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }

        public async Task<Supplier<Guid>> Add(AuditLog auditLog, Supplier<Guid> contract)
        {
            // GetFactory is outside the try, so a configuration error escapes with GetFactory's
            // own wrapping and no Abort is needed.
            var factory = GetFactory();
            try
            {
                var channel = factory.CreateChannel();
                var result = await channel.Add(auditLog, contract);
                factory.Close();
                return result;
            }
            catch
            {
                // The bare throw keeps the original exception type and stack trace, unlike the
                // other public methods of this class, which wrap.
                factory.Abort();
                throw;
            }
        }

        /// <summary>
        /// Unlike the contact proxies, Update here wraps its errors like Delete and the read
        /// methods, so callers of Add and Update see different exception shapes.
        /// </summary>
        public async Task Update(AuditLog auditLog, Supplier<Guid> contract)
        {
            ChannelFactory<ISupplier> factory = null;
            try
            {
                factory = GetFactory();
                var channel = factory.CreateChannel();
                await channel.Update(auditLog, contract);
                factory.Close();
            }
            catch (Exception e)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }

        public async Task Delete(AuditLog auditLog, Supplier<Guid> contract)
        {
            ChannelFactory<ISupplier> factory = null;
            try
            {
                factory = GetFactory();
                var channel = factory.CreateChannel();
                await channel.Delete(auditLog, contract);
                factory.Close();
            }
            catch (Exception e)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }


        /// <summary>
        /// gridOptions defaults to null and is forwarded as is.
        /// </summary>
        public async Task<GridResult<Supplier<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<ISupplier> factory = null;
            try
            {
                factory = GetFactory();
                var channel = factory.CreateChannel();
                var result = await channel.GetList(gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception e)
            {
                factory?.Abort();
                // This message ends with a trailing space, so callers comparing message text
                // exactly see a different string than from the other methods.
                throw new Exception("The configuration of en point has problem ", e);
            }
        }

        public async Task<GridResult<Supplier<Guid>>> GetListByIdOptionTwo(Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<ISupplier> factory = null;
            try
            {
                factory = GetFactory();
                var channel = factory.CreateChannel();
                var result = await channel.GetListByIdOptionTwo(id, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception e)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }

        /// <summary>
        /// The arguments are forwarded in the order identifier, identifier3, identifier2, matching
        /// the service contract's parameter order rather than the numbering in their names.
        /// </summary>
        public async Task<GridResult<Supplier<Guid>>> GetListByOtherValues(Guid identifier, Guid identifier3, string identifier2, GridOptions gridOptions = null)
        {
            ChannelFactory<ISupplier> factory = null;
            try
            {
                factory = GetFactory();
                var channel = factory.CreateChannel();
                var result = await channel.GetListByOtherValues(identifier, identifier3, identifier2, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception e)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }

        /// <summary>
        /// The aprobado flag and grid options pass straight through; the proxy does no filtering
        /// itself.
        /// </summary>
        public async Task<GridResult<Supplier<Guid>>> GetListSupplier(bool aprobado, GridOptions gridOptions = null)
        {
            ChannelFactory<ISupplier> factory = null;
            try
            {
                factory = GetFactory();
                var channel = factory.CreateChannel();
                var result = await channel.GetListSupplier(aprobado, gridOptions);
                factory.Close();
                return result;
            }
            catch (Exception e)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }

        /// <summary>
        /// The whole supplier object is sent, and the decimal result is computed by the service,
        /// not by this proxy.
        /// </summary>
        public async Task<decimal> Evaluation(Supplier<Guid> supplier)
        {
            ChannelFactory<ISupplier> factory = null;
            try
            {
                factory = GetFactory();
                var channel = factory.CreateChannel();
                var result = await channel.Evaluation(supplier);
                factory.Close();
                return result;
            }
            catch (Exception e)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }

        /// <summary>
        /// Takes no arguments and returns the Formula object built by the service.
        /// </summary>
        public async Task<Formula> GetFormula()
        {
            ChannelFactory<ISupplier> factory = null;
            try
            {
                factory = GetFactory();
                var channel = factory.CreateChannel();
                var result = await channel.GetFormula();
                factory.Close();
                return result;
            }
            catch (Exception e)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }

        /// <summary>
        /// The formula text is sent as a plain string with no checks on the client side.
        /// </summary>
        public async Task SaveFormula(string formula)
        {
            ChannelFactory<ISupplier> factory = null;
            try
            {
                factory = GetFactory();
                var channel = factory.CreateChannel();
                await channel.SaveFormula(formula);
                factory.Close();
            }
            catch (Exception e)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", e);
            }
        }
        #endregion

        #region Metods 

        /// <summary>
        /// Builds an unopened factory on every call, never reusing one. The order is fixed: load
        /// settings if needed, configure the binding, build the endpoint, then set credentials.
        /// TransportWithMessageCredential needs an https endpoint and carries the user name and
        /// password inside each message.
        /// </summary>
        ChannelFactory<ISupplier> GetFactory()
        {
            try
            {
                // In the default mode this runs on every call, so values a caller assigned to the
                // public properties are overwritten.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);
                var endpoint = new EndpointAddress(EndPointService);
                var factory = new ChannelFactory<ISupplier>(binding, endpoint);
                factory.Credentials.UserName.UserName = ServiceUser;
                factory.Credentials.UserName.Password = ServicePass;
                return factory;
            }
            catch (Exception e)
            {
                // A missing key makes AppSettings return null and ToString throw, and bad numeric
                // or time text throws FormatException; either becomes the inner exception here.
                throw new Exception("The configuration of en point has problem ", e);
            }
        }

        #endregion

        #region Configuration
        /// <summary>
        /// Without AppSettings these stay at 0, TimeSpan.Zero and null until assigned, and
        /// GetFactory applies them unchecked.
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
        bool IsNetCore { get; set; }
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// Reads fifteen keys; SupplierEndPoint is the only one specific to this proxy, while
        /// limits, timeouts, UserName and Password use the same key names as the two contact
        /// proxies.
        /// </summary>
        void GetNotNetCoreConfig()
        {
            //limites de la configuracion del httpBinding del proxy
            maxBufferPoolSize = long.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = int.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = long.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());

            // cotas del binding del proxy
            maxDepth = int.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = int.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = int.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());

            maxBytesPerRead = int.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = int.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());

            // TimeSpan.Parse reads strings such as 00:02:00, giving a two-minute timeout.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());

            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = ConfigurationManager.AppSettings["SupplierEndPoint"].ToString();
        }

        /// <summary>
        /// Must run before the ChannelFactory is built from the binding; it copies the size limits,
        /// the timeouts and the XML reader quotas.
        /// </summary>
        void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = maxBufferPoolSize;
            binding.MaxBufferSize = maxBufferSize;
            binding.MaxReceivedMessageSize = maxReceivedMessageSize;
            binding.OpenTimeout = openTimeout;
            binding.CloseTimeout = closeTimeout;
            binding.SendTimeout = sendTimeout;
            binding.ReceiveTimeout = receiveTimeout;

            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;

            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        }
        #endregion
    }
}
