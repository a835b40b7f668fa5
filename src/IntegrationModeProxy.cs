using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.IFF.Services;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Galsavel.Milefen.Services.Proxies
{
    /// <summary>
    /// Clase para proporcionar el acceso a los servicios IntegrationMode
    /// </summary>
    public class IntegrationModeProxy
    {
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
        /// When true, GetFactory skips AppSettings and uses the public properties exactly as the
        /// caller set them.
        /// </summary>
        private bool IsNetCore { get; set; }
        /// <summary>
        /// A null address makes the EndpointAddress constructor throw. The scheme must be https
        /// because of the binding's security mode.
        /// </summary>
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        /// <summary>
        /// Constructor de la calse según entorno de aplicación
        /// </summary>
        public IntegrationModeProxy(bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        /// <summary>
        /// Método Get: Servicio de datos
        /// </summary>
        /// <param name="id">ID del registro por el que se buscará información en la base de datos</param>
        /// <returns>Objeto con la información del registro</returns>
        public async Task<IntegrationMode<Guid>> Get(Guid id)
        {
            // Left null until GetFactory succeeds, so the catch can tell whether there is a
            // factory to abort.
            ChannelFactory<IIntegrationMode> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                IntegrationMode<Guid> contract = await channelFactory
                    .CreateChannel()
                    .Get(id);

                // Closing the factory closes the channel it created as well. A failed call skips
                // this and is aborted instead.
                channelFactory.Close();

                return contract;
            }
            catch (Exception ex)
            {
                // Close on a faulted factory throws and would replace the original error, so Abort
                // is used to tear it down.
                channelFactory?.Abort();
                // Service faults are wrapped too, so callers see System.Exception and must read
                // InnerException for the real cause. A configuration failure ends up nested inside
                // a second wrapper with the same message.
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Método GetList: Servicio de datos
        /// </summary>
        /// <param name="gridOptions">
        /// Objeto que contiene la configuración del filtrado, 
        /// página y ordenamiento de la consulta
        /// </param>
        /// <returns>
        /// Objeto con la lista de datos según filtro aplicado
        /// </returns>
        public async Task<GridResult<IntegrationMode<Guid>>> GetList(GridOptions gridOptions = null)
        {
            ChannelFactory<IIntegrationMode> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                GridResult<IntegrationMode<Guid>> contract = await channelFactory
                    .CreateChannel()
                    .GetList(gridOptions);

                channelFactory.Close();

                return contract;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                // gridOptions may be null and is passed to the service unchanged; how null is
                // handled is up to the service.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Método Add: Servicio de datos
        /// </summary>
        /// <param name="auditLog">
        /// Objeto con la información del log de auditoria para el objeto a almacenar
        /// </param>
        /// <param name="contract">
        /// Objeto con la información a guardar
        /// </param>
        /// <returns>
        /// Objeto con la información guardada
        /// </returns>
        public async Task<IntegrationMode<Guid>> Add(AuditLog auditLog, IntegrationMode<Guid> contract)
        {
            ChannelFactory<IIntegrationMode> channelFactory = null;
            try
            {
                // Unlike the Add of the supplier product proxy, factory creation is inside the
                // try, so configuration errors get the same wrapping as service errors.
                channelFactory = GetFactory();

                IntegrationMode<Guid> contractAdded = await channelFactory
                    .CreateChannel()
                    .Add(auditLog, contract);

                channelFactory.Close();

                return contractAdded;
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Método Update: Servicio de datos
        /// </summary>
        /// <param name="auditLog">
        ///Objeto con la información del log de auditoria para el objeto a actualizar
        /// </param>
        /// <param name="contract">
        /// Objeto con la información a actualizar
        /// </param>
        public async Task Update(AuditLog auditLog, IntegrationMode<Guid> contract)
        {
            ChannelFactory<IIntegrationMode> channelFactory = null;
            try
            {
                channelFactory = GetFactory();

                await channelFactory
                   .CreateChannel()
                   .Update(auditLog, contract);

                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Método Delete: Servicio de datos
        /// </summary>
        /// <param name="auditLog">
        /// Objeto con la información del log de auditoria para el objeto a eliminar
        /// </param>
        /// <param name="contract">
        /// Objeto con la información a eliminar
        /// </param>
        public async Task Delete(AuditLog auditLog, IntegrationMode<Guid> contract)
        {
            ChannelFactory<IIntegrationMode> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                await channelFactory
                   .CreateChannel()
                   .Delete(auditLog, contract);

                channelFactory.Close();
            }
            catch (Exception ex)
            {
                channelFactory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// Crea la fábrica de canales del servicio
        /// </summary>
        private ChannelFactory<IIntegrationMode> GetFactory()
        {
            try
            {
                // Outside .NET Core the settings are reread on every call and overwrite any values
                // assigned to the public properties.
                if (!IsNetCore)
                    GetNotNetCoreConfig();

                // The message credential defaults to user name, which matches the user name and
                // password set on the factory below.
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

                // The sizes and timeouts go on the binding before the factory is created from it.
                SetProxyConfiguration(binding);

                EndpointAddress endpointAddress = new EndpointAddress(EndPointService);

                // Credentials are set while the factory is still unopened; once CreateChannel
                // opens it they can no longer change.
                return new ChannelFactory<IIntegrationMode>(binding, endpointAddress)
                {
                    Credentials =
                    {
                        UserName = { UserName = ServiceUser, Password = ServicePass }
                    }
                };

            }
            catch (Exception ex)
            {
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Obtiene los valores de configuración fuera del entorno core
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            // AppSettings returns null for a missing key, so ToString throws; the exception is
            // wrapped by GetFactory. Numbers must fit the target type, e.g. maxBufferSize above
            // 2147483647 throws OverflowException.
            maxBufferPoolSize = long.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = int.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = long.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = int.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = int.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = int.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = int.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = int.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            // TimeSpan.Parse reads "hh:mm:ss" or "d.hh:mm:ss", so "00:01:30" is 90 seconds and
            // "1.00:00:00" is one day.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            // The UserName and Password keys are shared by every proxy; only the endpoint key is
            // specific to this service.
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = ConfigurationManager.AppSettings["IntegrationModeEndPoint"].ToString();
        }

        /// <summary>
        /// Asigna los parámetros de configuración al binding
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = maxBufferPoolSize;
            // Buffered transfer mode, which stays the default here, requires this to equal
            // maxReceivedMessageSize; for example, 65536 and 65536.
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
    }
}
