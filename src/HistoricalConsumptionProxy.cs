using System;
using System.ServiceModel;
using System.Configuration;
using Galsavel.Milefen.Core.Contracts.PurchasePlanning.Services;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.PurchasePlanning;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Infrastructure;
using System.Collections.Generic;

namespace Galsavel.Milefen.Services.Proxies
{
    /// <summary>
    /// Client for the historical consumption service. Each public call builds its own channel
    /// factory, makes one remote call and closes the factory. Only the binding and credential
    /// settings below persist on the instance.
    /// </summary>
    public class HistoricalConsumptionProxy
    {
        /// <summary>
        /// When isNetCore is false, every call reloads all settings from appSettings and overwrites
        /// the public properties. When it is true, the caller must set the properties before the
        /// first call, because a null endpoint or zero sizes make GetFactory throw.
        /// </summary>
        public HistoricalConsumptionProxy( bool isNetCore = false)
        {
            IsNetCore = isNetCore;
        }

        #region : CRUD resource
        /// <summary>
        /// Gets a result by Guid.
        /// </summary>
        /// <param name="id">is GUID </param>
        /// <returns>HistoricalConsumption</returns>
        public async Task<HistoricalConsumption<Guid>> Get(Guid id)
        {
            // Declared outside the try so the catch can abort it. It stays null when GetFactory
            // itself throws, hence the null-conditional Abort.
            ChannelFactory<IHistoricalConsumption> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                var Contract = await proxy.Get(id);
                // Closing the factory also closes the channel created from it. If Close throws
                // after the remote call has succeeded, the catch still reports a failure.
                factory.Close();
                return Contract;
            }
            catch (Exception ex)
            {
                // Abort rather than Close, because Close on a faulted factory throws again and
                // would replace the original error.
                factory?.Abort();
                // Every failure reaches the caller as a plain Exception with this message, a
                // service-side one included, and the cause is only in InnerException. A GetFactory
                // failure ends up wrapped twice.
                throw new Exception("The configuration of end point has problem", ex);
            }
        }

        /// <summary>
        /// Adds the specified <see cref="AuditLog"/> to database.
        /// </summary>
        /// <param name="auditLog">is <see cref="AuditLog"/> the class that has the general information of Audit.</param>
        /// <param name="pp"></param> <see cref="HistoricalConsumption<Guid>"/> the class that has the data of PurchasePlanning.
        /// <returns>ActionResult<HistoricalConsumption> Response</returns>
        public async Task<HistoricalConsumption<Guid>> Add(AuditLog auditLog, HistoricalConsumption<Guid> pp)
        {
            ChannelFactory<IHistoricalConsumption> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                // A Close failure after this await means the record may already be stored while
                // the caller still sees an exception.
                var Contract = await proxy.Add(auditLog, pp);
                factory.Close();
                return Contract;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }

        /// <summary>
        /// Save Historical Consumption on table Massive 
        /// </summary>
        /// <param name="control"> number temp</param>
        /// <returns>ActionResult<HistoricalConsumption> Response </returns>
        public async Task<ActionResult<HistoricalConsumption<Guid>>> SaveMassive(int control)
        {
            ChannelFactory<IHistoricalConsumption> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                var Contract = await proxy.SaveMassive(control);
                factory.Close();
                return Contract;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }



        /// <summary>
        /// Updates the specified <see cref="AuditLog"/> to database.
        /// </summary>
        /// <param name="auditLog">is <see cref="AuditLog"/> the class that has the general information of Audit.</param>
        /// <param name="pp"></param> <see cref="HistoricalConsumption"/> the class that has the data of PurchasePlanning.
        /// <returns>ActionResult<HistoricalConsumption</returns>
        public async Task Update(AuditLog auditLog, HistoricalConsumption<Guid> pp)
        {
            ChannelFactory<IHistoricalConsumption> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                await proxy.Update(auditLog, pp);
                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }

        /// <summary>
        /// Deletes the specified <see cref="AuditLog"/> from database.
        /// </summary>
        /// <param name="auditLog">is <see cref="AuditLog"/> the class that has the general information of Audit.</param>
        /// <param name="pp"></param> <see cref="HistoricalConsumption"/> the class that has the data of PurchasePlanning.
        /// <returns>ActionResult<HistoricalConsumption</returns>
        public async Task Delete(AuditLog auditLog, HistoricalConsumption<Guid> pp)
        {
            // Unlike most calls here, the factory is built outside the try. A GetFactory failure
            // arrives as GetFactory wrapped it, and a service failure is rethrown unchanged with
            // its own type and stack trace.
            var factory = GetFactory();
            try
            {
                var proxy = factory.CreateChannel();
                await proxy.Delete(auditLog, pp);
                factory.Close();
            }
            catch
            {
                // The factory is never null here, so no null check is needed.
                factory.Abort();
                throw;
            }
        }


        /// <summary>
        /// Gets a result by GetList.
        /// </summary>
        /// <param name="id">is gridOptions </param>
        /// <returns>GridResult<HistoricalConsumption<Guid>></returns>
        public async Task<GridResult<HistoricalConsumption<Guid>>> GetList(GridOptions gridOptions = null)
        {
            // A call without arguments binds to this overload. A literal null argument is
            // ambiguous with GetList(string) and does not compile.
            ChannelFactory<IHistoricalConsumption> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                var Contract = await proxy.GetList(gridOptions);
                factory.Close();
                return Contract;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }


        /// <summary>
        /// Get List By Product
        /// </summary>
        /// <param name="parameters">is Product</param>
        /// <returns>GridResult<HistoricalConsumption<Guid>>> Response</returns>
        public async Task<GridResult<HistoricalConsumption<Guid>>> GetList(string product)
        {
            ChannelFactory<IHistoricalConsumption> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                // The string overload maps to the service's GetListHC operation, not to GetList.
                var Contract = await proxy.GetListHC(product);
                factory.Close();
                return Contract;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem ", ex);
            }
        }

        /// <summary>
        /// Calcs the average by specifict nums.
        /// </summary>
        /// <param name="parameters">is <see List><string></string></param> The specefic values to apply average.
        /// <returns><see GridResult<AverageInfo></see>The series and average of series</returns>
        public async Task<GridResult<AverageInfo>> GetListMultipleParams(List<string> parameters)
        {
            ChannelFactory<IHistoricalConsumption> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                var Contract = await proxy.GetListMultipleParams(parameters);
                factory.Close();
                return Contract;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem ", ex);
            }
        }

        /// <summary>
        /// Calcs the average by specifict nums.
        /// </summary>
        /// <param name="parameters">is <see List><string></string></param> The specefic values to apply average.
        /// <returns><see GridResult<AverageInfo></see>The series and average of series</returns>
        public async Task<GridResult<AverageInfo>> GetListMultipleParams2(List<string> parameters)
        {
            ChannelFactory<IHistoricalConsumption> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                // Same request as GetListMultipleParams, but sent to the separate
                // GetListMultipleParams2 operation.
                var Contract = await proxy.GetListMultipleParams2(parameters);
                factory.Close();
                return Contract;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem ", ex);
            }
        }

        /// <summary>
        /// Gets a result list by GetListInventoriesPlanningPagingAsync.
        /// </summary>
        /// <param name="parameters">is <see cref="QueryDefinition"/> the class that contains filters where will run in the sql serve instance</param>
        /// <param name="gridOptions">is <see cref="GridOptions"/> the class that has the general parameters of a grid.</param> 
        /// <returns>
        /// The data list structured in <see cref="GridResult<HistoricalConsumption>"/> with UseCaseResult, Total Records and List of <see cref="HistoricalConsumption<HistoricalConsumption>"/> 
        /// </returns>
        public async Task<GridResult<HistoricalConsumption<Guid>>> GetListPagingQuery(QueryDefinition query, GridOptions gridOptions = null)
        {
            ChannelFactory<IHistoricalConsumption> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                var Contract = await proxy.GetListPagingQueryAsync(query, gridOptions);
                factory.Close();
                return Contract;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem ", ex);
            }
        }

        /// <summary>
        ///Service to Validate Historical Consumption
        /// </summary>
        /// <param name="structureXLs">Historical Consumption with vam and quantity mount </param>
        /// <param name="Token">Token Temp</param>
        /// <param name="email">E-mail User </param>
        /// <returns>ActionResult<StructureXLS></returns>
        public async Task ValidateHistoricalConsumption(List<StructureXLS> structureXLs, Guid Token, string email)
        {
            ChannelFactory<IHistoricalConsumption> factory = null;
            try
            {
                factory = GetFactory();
                var proxy = factory.CreateChannel();
                // The service returns nothing, so the only outcome the caller sees is whether this
                // await throws.
                await proxy.ValidateHistoricalConsumption(structureXLs, Token, email);
                factory.Close();
               
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of end point has problem", ex);
            }
        }
        #endregion

        #region : Service Configuration
        /// <summary>
        /// Get Factory Using BasicHttpBinding with certificated.
        /// </summary>
        /// <returns>
        /// The Contract to use in Service.
        /// </returns>
        private ChannelFactory<IHistoricalConsumption> GetFactory()
        {

            try
            {
                // Reloaded on every call. Values a caller puts on the public properties are
                // therefore overwritten unless IsNetCore is true.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }
                // TransportWithMessageCredential carries the user name and password inside the
                // SOAP message over TLS, so EndPointService must use the https scheme.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);
                // A null EndPointService makes the EndpointAddress constructor throw, which
                // surfaces through the catch below.
                var factory = new ChannelFactory<IHistoricalConsumption>(binding, new EndpointAddress(EndPointService));
                factory.Credentials.UserName.UserName = ServiceUser;
                factory.Credentials.UserName.Password = ServicePass;
                return factory;
            }
            catch (Exception ex)
            {
                // One exception covers a missing key, an unparsable number, a value the binding
                // rejects or a bad address. The inner exception tells them apart.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }


        #endregion
        #region : Service App.config  

        public Int64 maxBufferPoolSize { get; set; }

        public Int32 maxBufferSize { get; set; }

        public Int64 maxReceivedMessageSize { get; set; }

        public Int32 maxDepth { get; set; }

        public Int32 maxStringContentLength { get; set; }

        public Int32 maxArrayLength { get; set; }

        public Int32 maxBytesPerRead { get; set; }

        public Int32 maxNameTableCharCount { get; set; }

        public TimeSpan openTimeout { get; set; }

        public TimeSpan closeTimeout { get; set; }

        public TimeSpan sendTimeout { get; set; }

        public TimeSpan receiveTimeout { get; set; }

        private bool IsNetCore { get; set; }
        public String EndPointService { get; set; }

        public String ServiceUser { get; set; }

        public String ServicePass { get; set; }

        private void GetNotNetCoreConfig()
        {
            // AppSettings returns null for a missing key and ToString then throws, so every key
            // read here must exist. Int32 values above 2147483647 make Parse throw
            // OverflowException.
            maxBufferPoolSize = Int64.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = Int32.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = Int64.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = Int32.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = Int32.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = Int32.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = Int32.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = Int32.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            // TimeSpan.Parse reads the hh:mm:ss form, so "00:10:00" is ten minutes and
            // "1.00:00:00" is one day.
            openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            // The other proxies here read the same UserName and Password keys; only the endpoint
            // key differs per service.
            ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = ConfigurationManager.AppSettings["HistoricalConsumptionEndPoint"].ToString();
        }

        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            binding.MaxBufferPoolSize = this.maxBufferPoolSize;
            // With the default buffered transfer mode, WCF requires MaxBufferSize to equal
            // MaxReceivedMessageSize, or building the channel fails. Because MaxBufferSize is
            // Int32, the shared value cannot exceed 2147483647.
            binding.MaxBufferSize = this.maxBufferSize;
            binding.MaxReceivedMessageSize = this.maxReceivedMessageSize;
            binding.OpenTimeout = this.openTimeout;
            binding.CloseTimeout = this.closeTimeout;
            binding.SendTimeout = this.sendTimeout;
            binding.ReceiveTimeout = this.receiveTimeout;
            // Reader quotas limit the XML reader on received messages. A reply deeper, longer or
            // larger than any of these fails to deserialize.
            binding.ReaderQuotas.MaxDepth = this.maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = this.maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = this.maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = this.maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = this.maxNameTableCharCount;
        }

        #endregion
    }
}
