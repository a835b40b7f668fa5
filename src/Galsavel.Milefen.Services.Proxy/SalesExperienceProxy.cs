using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.IFF.Services;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Services.Proxy
{
    /// <summary>
    /// El SalesExperienceProxy Proxy 
    /// </summary>
    public class SalesExperienceProxy
    {
        /// <summary>
        /// El constructor del SalesExperienceProxy Proxy 
        /// </summary>
        /// <param name="isNetCore"></param>
        public SalesExperienceProxy(bool isNetCore = false)
        {
            // With isNetCore false, each call reloads sizes, timeouts, credentials and
            // SalesExperienceEndPoint from appSettings, discarding values assigned to the public
            // properties. With true, the caller must set all of them before calling any method.
            IsNetCore = isNetCore;
        }

        #region Metodos para llamar a los metodos del contrato de IFF

        /// <summary>
        /// Este medtodo me permite consultar un (1) registro en la (SalesExperience)
        /// </summary>
        /// <param name="id">Representa el id</param>
        /// <returns>Retorna un Objeto</returns>
        public async Task<SalesExperience<Guid>> Get(Guid id)
        {
            // Null until GetFactory returns, which is why the catch uses a null-conditional Abort.
            ChannelFactory<ISalesExperience> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().Get(id);
                // Closing the factory closes its channel as well. Close runs only after the
                // awaited operation has completed, and a new factory is built on the next call.
                channelFactory.Close();
                return result;
            }
            catch (Exception exc)
            {
                // Abort is used because Close on a faulted channel can itself throw and hide the
                // first exception.
                channelFactory?.Abort();
                // Any failure, whether from configuration, transport or a fault returned by the
                // service, is rethrown as a generic Exception with this message. Callers must look
                // at InnerException for the cause.
                throw new Exception("The configuration of en point has problem ", exc);
            }
        }

        /// <summary>
        /// Este medtodo me permite consultar una lista en la (SalesExperience)
        /// </summary>
        /// <param name="gridOptions">Representa en grid options</param>
        /// <returns>Retorna un Objeto</returns>
        public async Task<GridResult<SalesExperience<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<ISalesExperience> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().GetList(gridOptions);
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
        /// Este medtodo me permite insertar un (1) registro en la (SalesExperience)
        /// </summary>
        /// <param name="auditLog">Representa el log de auditoria</param>
        /// <param name="contract">Representa el objeto</param>
        /// <returns>Retorna un Objeto</returns>
        public async Task<SalesExperience<Guid>> Add(AuditLog auditLog, SalesExperience<Guid> contract)
        {
            // Obtained before the try, so configuration errors propagate as GetFactory wrapped
            // them, and channelFactory is never null inside the catch.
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
                // The original exception is rethrown as is, so write operations keep their
                // exception type while Get and GetList do not.
                throw;
            }
        }

        /// <summary>
        /// Este medtodo me permite actualizar un (1) registro en la (SalesExperience)
        /// </summary>
        /// <param name="auditLog">Representa el log de auditoria</param>
        /// <param name="contract">Representa el objeto</param>
        /// <returns>No Retorna nada</returns>
        public async Task Update(AuditLog auditLog, SalesExperience<Guid> contract)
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

        /// <summary>
        /// Este medtodo me permite eliminar un (1) registro en la (SalesExperience)
        /// </summary>
        /// <param name="auditLog">Representa el log de auditoria</param>
        /// <param name="contract">Representa el objeto</param>
        /// <returns>No Retorna nada</returns>
        public async Task Delete(AuditLog auditLog, SalesExperience<Guid> contract)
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
        #endregion

        #region Channel Factory
        /// <summary>
        /// Este método contiene el channel factory del end point generico
        /// </summary>
        /// <returns>Retorna un channel factory</returns>
        private ChannelFactory<ISalesExperience> GetFactory()
        {
            try
            {
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // TransportWithMessageCredential requires an https EndPointService. ServiceUser
                // and ServicePass go in the message header over that secured transport.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);
                // The credentials are written through the factory's existing Credentials object,
                // not a new one, and must be in place before CreateChannel is called.
                var channelFactory = new ChannelFactory<ISalesExperience>(binding, new EndpointAddress(EndPointService))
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

        #region Propiedades para el binding y parametros para el end point para el servicio de IFF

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
            // Any absent key yields null and ToString throws, and a malformed number or TimeSpan
            // makes Parse throw. Both surface from GetFactory as its configuration exception. The
            // UserName and Password keys are the same ones the other proxies read. Only the
            // endpoint key is specific to this service.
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
            EndPointService = ConfigurationManager.AppSettings["SalesExperienceEndPoint"].ToString();
        }
        /// <summary>
        /// Este método aplica al binding la configuracion de tamaños, tiempos y cuotas
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // Properties left at zero, as happens under isNetCore true when they are not assigned,
            // are rejected by the size setters. Under the default buffered mode, MaxBufferSize has
            // to match MaxReceivedMessageSize, e.g. both 65536.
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
