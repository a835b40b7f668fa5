using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Contract.Services;
using Galsavel.Milefen.Core.Domain.Contract;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Services.Proxy
{
    /// <summary>
    /// El ContractCategoryProxy Proxy 
    /// </summary>
    public class ContractCategoryProxy
    {
        /// <summary>
        /// El constructor del ContractCategoryProxy Proxy 
        /// </summary>
        /// <param name="isNetCore"></param>
        public ContractCategoryProxy(bool isNetCore = false)
        {
            // With isNetCore true, appSettings are never read, so the caller must set
            // EndPointService, ServiceUser, ServicePass and every size and timeout property before
            // the first call. Any left unset reach the binding as null or zero.
            IsNetCore = isNetCore;
        }

        #region Metodos para llamar a los metodos del contrato de Contract

        /// <summary>
        /// Este medtodo me permite consultar un (1) registro en la (ContractCategory)
        /// </summary>
        /// <param name="auditLog">Representa el log de auditoria</param>
        /// <param name="id">Representa el id</param>
        /// <returns>Retorna un Objeto</returns>
        public async Task<ContractCategory<Guid>> Get(AuditLog auditLog, Guid id)
        {
            ChannelFactory<IContractCategory> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                // A new factory is built and thrown away on every call; nothing is cached or
                // shared between calls.
                var result = await channelFactory.CreateChannel().Get(auditLog, id);
                // Closing the factory also closes the channel it created. It runs only after the
                // awaited reply has arrived.
                channelFactory.Close();
                return result;
            }
            catch (Exception exc)
            {
                // Abort is used instead of Close because Close on a faulted factory can itself
                // throw. The null check covers a failure in GetFactory before the factory is
                // assigned.
                channelFactory?.Abort();
                // Every failure reaches the caller as a plain Exception with this message,
                // including an error returned by the service. The real cause is in InnerException.
                // For a GetFactory failure it is one level deeper, because GetFactory already
                // wrapped it once.
                throw new Exception("The configuration of en point has problem ", exc);
            }
        }

        /// <summary>
        /// Este medtodo me permite consultar una lista en la (ContractCategory)
        /// </summary>
        /// <param name="auditLog">Representa el log de auditoria</param>
        /// <param name="gridOptions">Representa en grid options</param>
        /// <returns>Retorna un Objeto</returns>
        public async Task<GridResult<ContractCategory<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractCategory> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().GetList(auditLog, gridOptions);
                channelFactory.Close();
                return result;
            }
            catch (Exception exc)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", exc);
            }
        }

        /// <summary>
        /// Este medtodo me permite consultar una lista por id option two en la (ContractCategory)
        /// </summary>
        /// <param name="auditLog">Representa el log de auditoria</param>
        /// <param name="gridOptions">Representa en grid options</param>
        /// <param name="id">Representa el id</param>
        /// <returns>Retorna un Objeto</returns>
        public async Task<GridResult<ContractCategory<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractCategory> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().GetListByIdOptionTwo(auditLog, id, gridOptions);
                channelFactory.Close();
                return result;
            }
            catch (Exception exc)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem ", exc);
            }
        }

        /// <summary>
        /// Este metodo es un paginada pero utilizando el procedure del contrato y el id
        /// </summary>
        /// <returns>Retorna una GridResult con la lista asociada</returns>
        public async Task<GridResult<ContractCategory<Guid>>> GetListPaginadoById(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IContractCategory> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().GetListPaginadoById(auditLog, id, gridOptions);
                channelFactory.Close();
                return result;
            }
            catch (Exception exc)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", exc);
            }

        }

        /// <summary>
        /// Este medtodo me permite insertar un (1) registro en la (ContractCategory)
        /// </summary>
        /// <param name="auditLog">Representa el log de auditoria</param>
        /// <param name="contract">Representa el objeto</param>
        /// <returns>Retorna un Objeto</returns>
        public async Task<ContractCategory<Guid>> Add(AuditLog auditLog, ContractCategory<Guid> contract)
        {
            // GetFactory runs outside the try. A configuration failure therefore propagates with
            // only GetFactory's wrapping, and no factory exists yet to abort.
            var channelFactory = GetFactory();
            try
            {
                var result = await channelFactory.CreateChannel().Add(auditLog, contract);
                channelFactory.Close();
                return result;
            }
            catch
            {
                channelFactory.Abort();
                // Unlike the other methods, errors from the call or from Close are rethrown
                // unwrapped with their original stack. Callers of Add cannot rely on the wrapper
                // message.
                throw;
            }
        }

        /// <summary>
        /// Este medtodo me permite actualizar un (1) registro en la (ContractCategory)
        /// </summary>
        /// <param name="auditLog">Representa el log de auditoria</param>
        /// <param name="contract">Representa el objeto</param>
        /// <returns>No Retorna nada</returns>
        public async Task Update(AuditLog auditLog, ContractCategory<Guid> contract)
        {
            ChannelFactory<IContractCategory> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                await channelFactory.CreateChannel().Update(auditLog, contract);
                channelFactory.Close();
            }
            catch (Exception exc)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", exc);
            }
        }

        /// <summary>
        /// Este medtodo me permite eliminar un (1) registro en la (ContractCategory)
        /// </summary>
        /// <param name="auditLog">Representa el log de auditoria</param>
        /// <param name="contract">Representa el objeto</param>
        /// <returns>No Retorna nada</returns>
        public async Task Delete(AuditLog auditLog, ContractCategory<Guid> contract)
        {
            ChannelFactory<IContractCategory> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                await channelFactory.CreateChannel().Delete(auditLog, contract);
                channelFactory.Close();
            }
            catch (Exception exc)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", exc);
            }
        }
        #endregion

        #region Channel Factory
        /// <summary>
        /// Este método contiene el channel factory del end point generico
        /// </summary>
        /// <returns>Retorna un channel factory</returns>
        private ChannelFactory<IContractCategory> GetFactory()
        {
            try
            {
                // With IsNetCore false, this overwrites every public property from appSettings on
                // each call. Values a caller assigns to those properties then have no effect.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // TransportWithMessageCredential needs an https address in EndPointService. The
                // user name and password are sent inside the message.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                // This must come after the config read so the binding gets the values just loaded.
                SetProxyConfiguration(binding);
                // The initializer fills the factory's existing Credentials object in place. It has
                // to happen before CreateChannel opens the factory, because the credentials cannot
                // be changed after that.
                var channelFactory = new ChannelFactory<IContractCategory>(binding, new EndpointAddress(EndPointService))
                {
                    Credentials = { UserName = { UserName = ServiceUser, Password = ServicePass } }
                };
                return channelFactory;
            }
            catch (Exception exc)
            {
                throw new Exception("The configuration of en point has problem ", exc);
            }
        }
        #endregion

        #region Propiedades para el binding y parametros para el end point para el servicio de Contract

        /// <summary>
        /// Estas propiedades contienen la configuracion del Binding 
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
        /// Esta propiedad contiene si se utilia el core o no
        /// </summary>
        private bool IsNetCore { get; set; }

        /// <summary>
        /// Esta propiedad contiene el endpoint 
        /// </summary>
        public string EndPointService { get; set; }

        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// Este método me permite traer la lectura del config de la librerira si no es netcore
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            // A missing key makes the indexer return null, and ToString then throws. A value Parse
            // cannot read throws FormatException. GetFactory wraps both.
            maxBufferPoolSize = Int64.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = Int32.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = Int64.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = Int32.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = Int32.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = Int32.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = Int32.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = Int32.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            // Timeouts use TimeSpan format; for example, "00:01:30" is one minute and thirty
            // seconds.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            // Only the endpoint key differs between the proxies. UserName and Password are shared
            // keys, so every proxy logs in with the same account.
            EndPointService = ConfigurationManager.AppSettings["ContractCategoryEndPoint"].ToString();
        }
        /// <summary>
        /// Este método aplica al binding la configuracion de tamaños, tiempos y cuotas
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = maxBufferPoolSize;
            // With the binding's default buffered transfer mode, MaxBufferSize must equal
            // MaxReceivedMessageSize (for example, both 65536), or opening fails.
            binding.MaxBufferSize = maxBufferSize;
            binding.MaxReceivedMessageSize = maxReceivedMessageSize;
            binding.OpenTimeout = openTimeout;
            binding.CloseTimeout = closeTimeout;
            binding.SendTimeout = sendTimeout;
            binding.ReceiveTimeout = receiveTimeout;
            // Reader quotas limit how much XML the reply deserializer accepts. A reply that breaks
            // one of them fails even when it is within MaxReceivedMessageSize.
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        }
        #endregion
    }
}
