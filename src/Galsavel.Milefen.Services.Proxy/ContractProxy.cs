/*
 * Forwards contract operations to a remote WCF IContract service from the client side. Every
 * public method gets a fresh ChannelFactory from GetFactory, makes one awaited call through a new
 * channel, then closes the factory on success or aborts it on failure, so no connection outlives a
 * call. GetFactory either reloads binding limits, timeouts, credentials and the endpoint from app
 * settings on every call, or, on .NET Core, uses the public properties the caller assigned
 * beforehand. Those values configure a BasicHttpBinding with transport security and user-name
 * message credentials. Most methods wrap any failure in a generic Exception whose inner exception
 * holds the real cause, while Add and Update rethrow the original.
 */
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Contracts.Contract.Services;
using Galsavel.Milefen.Core.Domain.Contract;
using Galsavel.Milefen.Core.Infrastructure;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Galsavel.Milefen.Services.Proxy
{
    /// <summary>
    /// Holds no channel between calls. Its only state is the configuration properties below, which
    /// GetFactory reads each time it builds a factory.
    /// </summary>
    public class ContractProxy
    {
        #region Methods

        /// <summary>
        /// Get by identifier
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<Core.Domain.Contract.Contract<Guid>> Get(AuditLog auditLog, Guid id)
        {
            // Declared outside the try and left null until GetFactory succeeds, so the catch
            // aborts only a factory that actually exists.
            ChannelFactory<IContract> factory = null;
            try
            {
                factory = GetFactory();

                // The channel serves exactly this one call, and closing the factory afterwards
                // also closes the channels it created.
                Core.Domain.Contract.Contract<Guid> result = await factory.CreateChannel().Get(auditLog, id);

                // Close runs only after the awaited call has returned. If Close itself throws,
                // control falls into the catch and the factory is aborted instead.
                factory.Close();
                return result;
            }
            catch(Exception ex) {
                factory?.Abort();
                // Service faults, network errors and configuration errors all surface with this
                // same message, so the real cause is only in the inner exception. Errors from
                // GetFactory arrive wrapped twice.
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }



        /// <summary>
        /// GetList
        /// </summary>
        /// <param name="gridOptions"></param>
        /// <returns></returns>
        public async Task<GridResult<Core.Domain.Contract.Contract<Guid>>> GetList(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IContract> factory = null;
            try
            {
                factory = GetFactory();

                // A null gridOptions, the default, is forwarded to the service unchanged.
                GridResult<Core.Domain.Contract.Contract<Guid>> result = await factory.CreateChannel().GetList(auditLog,gridOptions);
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
        /// Same pattern as GetList, but passes an extra id to the service operation of the same
        /// name.
        /// </summary>
        public async Task<GridResult<Core.Domain.Contract.Contract<Guid>>> GetListByIdOptionTwo(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IContract> factory = null;
            try
            {
                factory = GetFactory();

                GridResult<Core.Domain.Contract.Contract<Guid>> result = await factory.CreateChannel().GetListByIdOptionTwo(auditLog, id, gridOptions);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }
        public async Task<GridResult<Core.Domain.Contract.Contract<Guid>>> GetListByIdOptionOne(AuditLog auditLog, Guid id, GridOptions gridOptions = null)
        {
            ChannelFactory<IContract> factory = null;
            try
            {
                factory = GetFactory();

                GridResult<Core.Domain.Contract.Contract<Guid>> result = await factory.CreateChannel().GetListByIdOptionOne(auditLog, id, gridOptions);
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
        /// GetListPaging
        /// </summary>
        /// <param name="gridOptions"></param>
        /// <returns></returns>
        public async Task<GridResult<Core.Domain.Contract.Contract<Guid>>> GetListPaging(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IContract> factory = null;
            try
            {
                factory = GetFactory();

                GridResult<Core.Domain.Contract.Contract<Guid>> result = await factory.CreateChannel().GetListPaging(auditLog,gridOptions);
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
        /// <param name="contract"></param>
        /// <returns></returns>
        public async Task<List<Core.Domain.Contract.Contract<Guid>>> Add(AuditLog auditLog, List<Core.Domain.Contract.Contract<Guid>> contract, string Email)
        {

            // Unlike most methods, GetFactory runs outside the try here. A configuration failure
            // leaves already wrapped by GetFactory with nothing to abort, and a failing service
            // call is rethrown unchanged rather than wrapped.
            ChannelFactory<IContract> factory = GetFactory();
            try
            {
                List<Core.Domain.Contract.Contract<Guid>> result = await factory.CreateChannel().Add(auditLog,contract, Email);

                factory.Close();
                return result;
            }
            catch
            {
                factory.Abort();
                // A bare throw keeps the original exception type and stack trace for the caller.
                throw;
            }
        }
        /// <summary>
        /// Arguments are forwarded by position, so swapping the two Guid arguments at a call site
        /// is not caught by the compiler.
        /// </summary>
        public async Task<GridResult<Core.Domain.Contract.Contract<Guid>>> GetListByOtherValues(AuditLog auditLog, Guid identifer, Guid identifer3, string identifer2, GridOptions gridOptions = null)
        {
            ChannelFactory<IContract> factory = null;
            try
            {
                factory = GetFactory();

                GridResult<Core.Domain.Contract.Contract<Guid>> result = await factory.CreateChannel().GetListByOtherValues(auditLog, identifer, identifer3, identifer2, gridOptions);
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
        /// Update
        /// </summary>
        /// <param name="contract"></param>
        /// <returns></returns>
        public async Task Update(AuditLog auditLog, Core.Domain.Contract.Contract<Guid> contract)
        {
            // As in Add, the factory is built before the try and exceptions from the call are
            // rethrown as they are.
            ChannelFactory<IContract> factory = GetFactory();
            try
            {

                await factory.CreateChannel().Update(auditLog,contract);

                // Update returns no value, so completing without an exception is the only sign of
                // success.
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
        /// <param name="contract"></param>
        /// <returns></returns>
        public async Task Delete(AuditLog auditLog, Core.Domain.Contract.Contract<Guid> contract)
        {
            ChannelFactory<IContract> factory = null;
            try
            {
                factory = GetFactory();
                await factory.CreateChannel().Delete(auditLog, contract);

                factory.Close();
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem", ex);
            }
        }

        /// <summary>
        /// GetContractsforPurchaseOrderCreate
        /// </summary>
        /// <param name="gridOptions"></param>
        /// <returns></returns>
        public async Task<GridResult<Core.Domain.Contract.Contract<Guid>>> GetContractsforPurchaseOrderCreate(AuditLog auditLog, GridOptions gridOptions = null)
        {
            ChannelFactory<IContract> factory = null;
            try
            {
                factory = GetFactory();

                GridResult<Core.Domain.Contract.Contract<Guid>> result = await factory.CreateChannel().GetContractsforPurchaseOrderCreate(auditLog,gridOptions);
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
        /// The only method here that sends no AuditLog. The service operation receives just the
        /// identifiers and the grid options.
        /// </summary>
        public async Task<GridResult<Core.Domain.Contract.Contract<Guid>>> GetListContractToSupplier(
            Guid identifer,
            Guid identifer3,
            string identifer2,
            GridOptions gridOptions = null)
        {
            ChannelFactory<IContract> factory = null;
            try
            {
                factory = GetFactory();

                GridResult<Core.Domain.Contract.Contract<Guid>> result = await factory.CreateChannel().GetListContractToSupplier(identifer,
                    identifer3,
                    identifer2, gridOptions);
                factory.Close();

                return result;
            }
            catch (Exception ex)
            {
                factory?.Abort();
                throw new Exception("The configuration of en point has problem ", ex);
            }
        }

        #endregion Methods

        /// <summary>
        /// Instance
        /// </summary>
        /// <param name="isNetCore"></param>
        public ContractProxy(bool isNetCore = false)
        {
            // Fixed for the object's lifetime. False makes GetFactory read app settings on each
            // call, and true makes it rely on the public properties set by the caller.
            IsNetCore = isNetCore;
        }
        /// <summary>
        /// Builds a new, unopened factory on every call. The caller owns it and must Close or Abort
        /// it.
        /// </summary>
        private ChannelFactory<IContract> GetFactory()
        {
            try
            {
                // On .NET Framework the settings are read again on each call, so any values the
                // caller put in the public properties are overwritten before use. On .NET Core
                // nothing is read, and an unset property keeps its default of 0, TimeSpan.Zero or
                // null.
                if (!IsNetCore)
                {
                    GetNotNetCoreConfig();
                }

                // TransportWithMessageCredential secures the channel with HTTPS and carries the
                // user name and password inside the message, so EndPointService must be an https
                // address.
                BasicHttpBinding bind = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);
                // Size limits, reader quotas and timeouts come from the properties, however they
                // were filled.
                SetProxyConfiguration(bind);

                ChannelFactory<IContract> factory = new ChannelFactory<IContract>(
                                bind,
                                new EndpointAddress(EndPointService)
                          );

                // Credentials are set before any channel exists, because callers create the
                // channel only after this method returns.
                factory.Credentials.UserName.UserName = ServiceUser;
                factory.Credentials.UserName.Password = ServicePass;


                return factory;

            }
            catch (Exception ex)
            {
                // A missing setting, an unparsable value or a malformed endpoint all end up here
                // under the generic message.
                throw new Exception("The configuration of en point has problem ", ex);
            }

        }

        /// <summary>
        /// Each of these values is copied onto the binding by SetProxyConfiguration. Their names
        /// match the app-settings keys read in GetNotNetCoreConfig.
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
        /// <summary>
        /// Address, user name and password of the service. On .NET Framework they come from the
        /// ContractEndPoint, UserName and Password settings, and on .NET Core the caller assigns
        /// them.
        /// </summary>
        public string EndPointService { get; set; }
        public string ServiceUser { get; set; }
        public string ServicePass { get; set; }
        /// <summary>
        /// Every key is required: AppSettings returns null for a missing key, and the ToString call
        /// then throws. Each value must also parse as its property's type; for example, openTimeout
        /// "00:01:00" becomes one minute.
        /// </summary>
        private void GetNotNetCoreConfig()
        {
            maxBufferPoolSize = long.Parse(System.Configuration.ConfigurationManager.AppSettings["maxBufferPoolSize"].ToString());
            maxBufferSize = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxBufferSize"].ToString());
            maxReceivedMessageSize = long.Parse(System.Configuration.ConfigurationManager.AppSettings["maxReceivedMessageSize"].ToString());
            maxDepth = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxDepth"].ToString());
            maxStringContentLength = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxStringContentLength"].ToString());
            maxArrayLength = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxArrayLength"].ToString());
            maxBytesPerRead = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxBytesPerRead"].ToString());
            maxNameTableCharCount = int.Parse(System.Configuration.ConfigurationManager.AppSettings["maxNameTableCharCount"].ToString());
            openTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["openTimeout"].ToString());
            closeTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["closeTimeout"].ToString());
            sendTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["sendTimeout"].ToString());
            receiveTimeout = TimeSpan.Parse(System.Configuration.ConfigurationManager.AppSettings["receiveTimeout"].ToString());
            ServiceUser = System.Configuration.ConfigurationManager.AppSettings["UserName"].ToString();
            ServicePass = System.Configuration.ConfigurationManager.AppSettings["Password"].ToString();
            EndPointService = System.Configuration.ConfigurationManager.AppSettings["ContractEndPoint"].ToString();
        }
        /// <summary>
        /// Copies each stored value onto the binding and its ReaderQuotas. The quotas bound the
        /// depth, string length, array length, bytes per read and name-table size of the XML
        /// accepted in replies.
        /// </summary>
        private void SetProxyConfiguration(BasicHttpBinding binding)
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

    }

}
