using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Contracts.IFF.Services;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;

namespace Galsavel.Milefen.Services.Proxy
{
    /// <summary>
    /// El ConfigurationTableProxy Proxy 
    /// </summary>
    public class ConfigurationTableProxy
    {
        /// <summary>
        /// El constructor del ConfigurationTableProxy Proxy 
        /// </summary>
        /// <param name="isNetCore"></param>
        public ConfigurationTableProxy(bool isNetCore = false)
        {
            // When isNetCore is true the configuration file is not read, so all public properties
            // must be assigned before calling the service.
            IsNetCore = isNetCore;
        }

        #region Metodos para llamar a los metodos del contrato de IFF

        /// <summary>
        /// Este medtodo me permite traer un listado por coleccion y contrato de la (ConfigurationTable)
        /// </summary>
        /// <param name="gridOptions">Representa en grid options</param>
        /// <param name="id">Representa el id del contrato</param>
        /// <param name="id3">Representa el id del codigo de la configuracion</param>
        /// <param name="id2">Representa el codigo de configuracion</param>
        /// <returns>Retorna un Objeto</returns>
        public async Task<GridResult<ConfigurationTable<Guid>>> GetListByOtherValues(Guid id, Guid id3, string id2, GridOptions gridOptions = null)
        {
            // Stays null if GetFactory throws, which the catch checks before aborting.
            ChannelFactory<IConfigurationTable> channelFactory = null;
            try
            {
                channelFactory = GetFactory();
                var result = await channelFactory.CreateChannel().GetListByOtherValues(id, id3, id2, gridOptions);
                channelFactory.Close();
                return result;
            }
            catch (Exception exc)
            {
                // Abort releases a faulted factory without throwing. Close here could raise a
                // second exception that hides the first.
                channelFactory?.Abort();
                // Service faults and configuration errors share this message. The real cause is in
                // InnerException, or one level deeper if GetFactory failed.
                throw new Exception("The configuration of en point has problem ", exc);
            }
        }
        #endregion

        #region Channel Factory
        /// <summary>
        /// Este método contiene el channel factory del end point generico
        /// </summary>
        /// <returns>Retorna un channel factory</returns>
        private ChannelFactory<IConfigurationTable> GetFactory()
        {
            try
            {
                // Every call reloads all the settings, replacing values a caller may have set on
                // the properties.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // Transport security with message credentials requires an https endpoint. The user
                // name and password travel in the message headers.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);
                // A null or malformed EndPointService throws here and is wrapped below.
                var channelFactory = new ChannelFactory<IConfigurationTable>(binding, new EndpointAddress(EndPointService))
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
            // Each key is required: a missing one makes ToString throw on null. Timeouts use
            // d.hh:mm:ss, so "00:00:30" is thirty seconds and "1" is one day.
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
            // Only this endpoint key is specific to ConfigurationTable. The credential keys are
            // shared with the other proxies.
            EndPointService = ConfigurationManager.AppSettings["ConfigurationTableEndPoint"].ToString();
        }
        /// <summary>
        /// Este método aplica al binding la configuracion de tamaños, tiempos y cuotas
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // Sizes and reader quotas must be positive, and in buffered mode maxBufferSize must
            // equal maxReceivedMessageSize, for example both 65536.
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
