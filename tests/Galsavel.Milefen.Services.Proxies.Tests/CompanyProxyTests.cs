using System;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Galsavel.Milefen.Core;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Company;
using Galsavel.Milefen.Core.Infrastructure;
using Galsavel.Milefen.Services.Proxy;
using MilefenServices;
using Xunit;

namespace Galsavel.Milefen.Services.Proxies.Tests
{
    [Collection("stand-in")]
    public class CompanyProxyTests
    {
        private const string Refusal = "The user name or password is incorrect.";

        private readonly MilefenServicesHost host;
        private readonly AuditLog auditLog = new AuditLog { UserName = "tester" };

        public CompanyProxyTests(StandInFixture fixture)
        {
            host = fixture.Host;
            host.Store.Clear();
        }

        [Fact]
        public async Task RecordsMakeTheRoundTrip()
        {
            var proxy = new CompanyProxy();
            var first = await proxy.Add(auditLog, new Company<Guid> { Name = "Andina" });
            var second = await proxy.Add(auditLog, new Company<Guid> { Name = "Caribe" });
            Assert.NotEqual(Guid.Empty, first.Id);
            Assert.Equal("Andina", (await proxy.Get(auditLog, first.Id)).Name);

            var page = await proxy.GetList(auditLog, new GridOptions { Page = 2, PageSize = 1 });
            Assert.Equal(2, page.Total);
            Assert.Equal(second.Id, Assert.Single(page.Data).Id);

            second.Name = "Caribe S.A.";
            await proxy.Update(auditLog, second);
            Assert.Equal("Caribe S.A.", (await proxy.Get(auditLog, second.Id)).Name);

            await proxy.Delete(auditLog, first);
            Assert.Null(await proxy.Get(auditLog, first.Id));
            Assert.Equal(new[] { second.Id }, (await proxy.GetList(auditLog)).Data.Select(company => company.Id));
        }

        [Fact]
        public async Task PropertiesSetByTheCallerTakeThePlaceOfTheConfig()
        {
            var proxy = StandInFixture.Configure(new CompanyProxy(true), ConfigurationManager.AppSettings["CompanyEndPoint"]);

            var added = await proxy.Add(auditLog, new Company<Guid> { Name = "Pacifico" });

            Assert.Equal("Pacifico", (await proxy.Get(auditLog, added.Id)).Name);
        }

        [Fact]
        public async Task AMissingSettingIsWrapped()
        {
            var proxy = StandInFixture.Configure(new CompanyProxy(true), endPoint: null);

            var ex = await Assert.ThrowsAsync<Exception>(() => proxy.Get(auditLog, Guid.NewGuid()));

            Assert.Equal("The configuration of en point has problem", ex.Message);
            Assert.IsType<ArgumentNullException>(ex.InnerException.InnerException);
        }

        [Fact]
        public async Task AWrongPasswordIsRefusedAndWrapped()
        {
            var proxy = StandInFixture.Configure(new CompanyProxy(true), ConfigurationManager.AppSettings["CompanyEndPoint"], "wrong");
            int before = host.Calls.Count;

            var ex = await Assert.ThrowsAsync<Exception>(() => proxy.Get(auditLog, Guid.NewGuid()));

            Assert.Equal("The configuration of en point has problem", ex.Message);
            Assert.Contains(Refusal, Messages(ex));
            Assert.Equal(before, host.Calls.Count);
        }

        [Fact]
        public async Task AnUnreachableEndpointIsWrapped()
        {
            var proxy = StandInFixture.Configure(new CompanyProxy(true), "https://localhost:1/CompanyService.svc");

            var ex = await Assert.ThrowsAsync<Exception>(() => proxy.GetList(auditLog));

            Assert.IsAssignableFrom<CommunicationException>(ex.InnerException);
        }

        [Fact]
        public async Task MethodsWithoutTheirOwnWrappingLetTheFailureThrough()
        {
            var proxy = StandInFixture.Configure(new CompanySupplierProxy(true), ConfigurationManager.AppSettings["VariableEndPoint"], "wrong");

            var ex = await Assert.ThrowsAnyAsync<CommunicationException>(() => proxy.Add(auditLog, new CompanySupplier<Guid>()));

            Assert.Contains(Refusal, Messages(ex));
        }

        [Fact]
        public async Task MassiveBiddingUpdatesWrapTheFailureInAFault()
        {
            var proxy = StandInFixture.Configure(new BiddinOfferSupplierProxy(true), ConfigurationManager.AppSettings["BiddinOfferSupplierEndPoint"], "wrong");

            var ex = await Assert.ThrowsAsync<FaultException>(() => proxy.UpdateMassiveAwardProduct(auditLog, new BlobStorageFileHandler(), Guid.NewGuid()));

            Assert.StartsWith("Error occurred that it try working with resource :", ex.Message);
            Assert.Contains(Refusal, ex.Message);
        }

        private static string Messages(Exception ex) => ex == null ? "" : ex.Message + " | " + Messages(ex.InnerException);
    }
}
