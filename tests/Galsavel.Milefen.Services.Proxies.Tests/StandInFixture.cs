/*
 * Runs a MilefenServicesHost for the tests on the port of the CompanyEndPoint setting, using the
 * configured credentials, and disposes it with the fixture. Configure<T> fills a proxy's public
 * properties from app settings matched by property name.
 */
using System;
using System.Configuration;
using System.IO;
using MilefenServices;
using Xunit;

namespace Galsavel.Milefen.Services.Proxies.Tests
{
    /// <summary>
    /// Starts the backend stand-in in the test process, where App.config's endpoints point.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        public StandInFixture()
        {
            int port = new Uri(ConfigurationManager.AppSettings["CompanyEndPoint"]).Port;
            Host = MilefenServicesHost.Start(port, ConfigurationManager.AppSettings["UserName"], ConfigurationManager.AppSettings["Password"], TextWriter.Null);
        }

        public MilefenServicesHost Host { get; }

        public void Dispose() => Host.Dispose();

        /// <summary>
        /// Sets a proxy made with isNetCore: true through its public properties, from App.config's values.
        /// </summary>
        public static T Configure<T>(T proxy, string endPoint, string password = null)
        {
            foreach (var property in proxy.GetType().GetProperties())
            {
                // Three names get fixed sources, and a null password falls back to the configured
                // one.
                string value = property.Name switch
                {
                    "EndPointService" => endPoint,
                    "ServiceUser" => ConfigurationManager.AppSettings["UserName"],
                    "ServicePass" => password ?? ConfigurationManager.AppSettings["Password"],
                    _ => ConfigurationManager.AppSettings[property.Name],
                };
                // Properties with no matching setting keep their current value.
                if (value != null)
                {
                    // TimeSpan needs Parse because Convert.ChangeType cannot convert a string to
                    // it; "00:01:30" gives 90 seconds.
                    property.SetValue(proxy, property.PropertyType == typeof(TimeSpan) ? TimeSpan.Parse(value) : Convert.ChangeType(value, property.PropertyType));
                }
            }

            return proxy;
        }
    }

    /// <summary>
    /// xUnit shares one fixture, and so one host, across all classes in this collection.
    /// </summary>
    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
