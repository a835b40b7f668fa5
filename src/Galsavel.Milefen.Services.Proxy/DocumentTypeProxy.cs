/*
 * Calls a remote document type service over WCF, creating and disposing of a channel factory
 * around each single operation. GetFactory reloads binding limits, timeouts, credentials and the
 * DocumentTypeEndPoint address from appSettings unless isNetCore was true, and
 * SetProxyConfiguration applies them to a BasicHttpBinding with transport security and message
 * credentials. Get and GetList send no AuditLog, while Add, Update and Delete do. Reads wrap
 * errors in a new Exception, and writes rethrow them untouched after aborting the factory.
 */
using Galsavel.Milefen.Core.Contracts.IFF.Services;
using Galsavel.Milefen.Core.Domain.IFF;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core.Audit;

namespace Galsavel.Milefen.Services.Proxy
{
    public class DocumentTypeProxy
    {
        #region Atributos

        /// <summary>
        /// With isNetCore true, configuration is never read, so every public property must be
        /// assigned by the caller before any operation.
        /// </summary>
        public DocumentTypeProxy(bool isNetCore = false)
        {
            this.IsNetCore = isNetCore;
        }

        /// <summary>
        /// These are passed directly to the binding and its reader quotas. When IsNetCore is false,
        /// GetFactory overwrites them from appSettings on each call, so assignments made by a
        /// caller do not last.
        /// </summary>
        public long maxBufferPoolSize { get; set; }
        public int maxBufferSize { get; set; }
        public long maxReceivedMessageSize { get; set; }
        public int maxDepth { get; set; }
        public int maxStringContentLength { get; set; }
        public int maxArrayLength { get; set; }
        public int maxBytesPerRead { get; set; }
        public int maxNameTableCharCount { get; set; }
        /// <summary>
        /// Each timeout is parsed from text such as 00:00:30, which gives thirty seconds.
        /// </summary>
        public TimeSpan openTimeout { get; set; }
        public TimeSpan closeTimeout { get; set; }
        public TimeSpan sendTimeout { get; set; }
        public TimeSpan receiveTimeout { get; set; }
        private bool IsNetCore { get; set; }

        /// <summary>
        /// The endpoint comes from DocumentTypeEndPoint, and the shared UserName and Password keys
        /// supply the credentials attached to every request.
        /// </summary>
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// getNotNetCoreConfig
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            // If a key is absent, the indexer returns null and ToString throws
            // NullReferenceException. If a number is malformed, Parse throws FormatException.
            // GetFactory turns both into its own Exception.
            this.maxBufferPoolSize = long.Parse(ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            this.maxBufferSize = Int32.Parse(ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            this.maxReceivedMessageSize = long.Parse(ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            this.maxDepth = Int32.Parse(ConfigurationManager.AppSettings["maxDepth"].ToString());
            this.maxStringContentLength = Int32.Parse(ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            this.maxArrayLength = Int32.Parse(ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            this.maxBytesPerRead = Int32.Parse(ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            this.maxNameTableCharCount = Int32.Parse(ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            this.openTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["openTimeout"].ToString());
            this.closeTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["closeTimeout"].ToString());
            this.sendTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["sendTimeout"].ToString());
            this.receiveTimeout = TimeSpan.Parse(ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            this.ServiceUser = ConfigurationManager.AppSettings["UserName"].ToString();
            this.ServicePass = ConfigurationManager.AppSettings["Password"].ToString();
            this.EndPointService = ConfigurationManager.AppSettings["DocumentTypeEndPoint"].ToString();
        }

        /// <summary>
        /// setProxyConfiguration
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
        {
            // Under the default buffered transfer mode, WCF demands MaxBufferSize equal
            // MaxReceivedMessageSize. For example, both could be 2147483647, the int limit.
            binding.MaxBufferPoolSize = maxBufferPoolSize;
            binding.MaxBufferSize = maxBufferSize;
            binding.MaxReceivedMessageSize = maxReceivedMessageSize;
            binding.OpenTimeout = openTimeout;
            binding.CloseTimeout = closeTimeout;
            binding.SendTimeout = sendTimeout;
            binding.ReceiveTimeout = receiveTimeout;
            // These quotas cap XML depth, string length, array length, bytes per read and name
            // table size while a reply is deserialized.
            binding.ReaderQuotas.MaxDepth = maxDepth;
            binding.ReaderQuotas.MaxStringContentLength = maxStringContentLength;
            binding.ReaderQuotas.MaxArrayLength = maxArrayLength;
            binding.ReaderQuotas.MaxBytesPerRead = maxBytesPerRead;
            binding.ReaderQuotas.MaxNameTableCharCount = maxNameTableCharCount;
        }

        /// <summary>
        /// Obtiene la estructura de comunicación seteada en el Service
        /// </summary>
        /// <returns></returns>
        private ChannelFactory<IDocumentType> GetFactory()
        {
            try
            {
                // This check is repeated on every call. A proxy built without the .NET Core flag
                // therefore always uses the configured values.
                if (!this.IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // This security mode needs an https endpoint and carries the user name and
                // password in the message header.
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                SetProxyConfiguration(binding);
                var factory = new ChannelFactory<IDocumentType>(binding, new EndpointAddress(EndPointService))
                {
                    Credentials =
                    {
                        UserName =
                        {
                            UserName = ServiceUser,
                            Password = ServicePass
                        }
                    }
                };

                return factory;
            }
            catch (Exception ex)
            {
                // The cause is kept as InnerException. Configuration, parsing and address errors
                // all share this one message.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        #endregion

        #region My Methods
        /// <summary>
        /// Get
        /// </summary>;
        /// <returns>DocumentType</returns>
        public async Task<DocumentType<Guid>> Get(Guid id)
        {
            // The factory starts as null so that the catch can tell whether GetFactory succeeded.
            // If it did not, factory?.Abort() does nothing.
            ChannelFactory<IDocumentType> factory = null;
            try
            {
                factory = GetFactory();
                // This operation takes only the id and sends no audit log. Closing the factory
                // afterwards also closes the channel created here.
                var result = await factory.CreateChannel().Get(id);
                factory.Close();
                return result;
            }
            catch (Exception ex)
            {
                // Abort drops the factory without a graceful close. The rethrown Exception has a
                // fixed message, so a service fault and a configuration error look alike until
                // InnerException is checked.
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        /// <summary>
        /// Get List
        /// </summary>
        /// <returns>List DocumentType</returns>
        public async Task<GridResult<DocumentType<Guid>>> GetList( GridOptions gridOptions = null)
        {
            ChannelFactory<IDocumentType> factory = null;
            try
            {
                factory = GetFactory();
                // gridOptions is forwarded unchanged, including null.
                var result = await factory.CreateChannel().GetList(gridOptions);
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
        /// Add
        /// </summary>
        /// <returns>Add-DocumentType</returns>
        public async Task<DocumentType<Guid>> Add(AuditLog auditLog, DocumentType<Guid> contract)
        {
            // The factory is built outside the try, so a configuration error propagates as
            // GetFactory's wrapped Exception, without any Abort.
            var factory = GetFactory();
            try
            {
                var result = await factory.CreateChannel().Add(auditLog, contract);
                factory.Close();
                return result;
            }
            catch
            {
                factory.Abort();
                // The bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// Update
        /// </summary>
        public async Task Update(AuditLog auditLog, DocumentType<Guid> contract)
        {
            // This has the same shape as Add, without a result: await the call, close on success,
            // abort and rethrow on failure.
            var factory = GetFactory();
            try
            {
                await factory.CreateChannel().Update(auditLog, contract);
                factory.Close();
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }

        /// <summary>
        /// Delete
        /// </summary>
        public async Task Delete(AuditLog auditLog, DocumentType<Guid> contract)
        {
            // Delete sends the whole contract, not only its id, together with the audit log.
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

        #endregion
    }
}
