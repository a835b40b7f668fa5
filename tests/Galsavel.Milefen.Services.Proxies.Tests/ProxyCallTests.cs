using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Linq;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain;
using Galsavel.Milefen.Core.Infrastructure;
using MilefenServices;
using Xunit;

namespace Galsavel.Milefen.Services.Proxies.Tests
{
    /// <summary>
    /// A row for every public method of every proxy: the stand-in must receive the call of the proxy's contract
    /// with the arguments given, in their order, and the proxy must return what the stand-in answered.
    /// </summary>
    [Collection("stand-in")]
    public class ProxyCallTests
    {
        /// <summary>
        /// Proxy methods that call an operation of another name, as meant.
        /// </summary>
        private static readonly Dictionary<string, string> OperationOf = new Dictionary<string, string>
        {
            ["TeamMemberProxy.GetListParent(AuditLog, Guid, GridOptions)"] = "GetListByIdOptionTwo",
            ["HistoricalConsumptionProxy.GetList(String)"] = "GetListHC",
        };

        private static readonly Assembly Proxies = typeof(CompanyProxy).Assembly;

        private readonly MilefenServicesHost host;
        private int next;

        public ProxyCallTests(StandInFixture fixture)
        {
            host = fixture.Host;
        }

        public static IEnumerable<object[]> Methods() =>
            from type in Proxies.GetExportedTypes()
            where type.IsClass && type.Name.EndsWith("Proxy")
            from method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            where !method.IsSpecialName
            orderby type.Name, method.Name
            select new object[] { RowName(method) };

        [Theory]
        [MemberData(nameof(Methods))]
        public async Task EveryProxyMethodReachesTheStandInAndReturnsItsAnswer(string row)
        {
            MethodInfo method = Proxies.GetExportedTypes().SelectMany(type => type.GetMethods()).Single(m => RowName(m) == row);
            object proxy = Activator.CreateInstance(method.DeclaringType, new object[] { false });
            object[] arguments = method.GetParameters().Select(parameter => Make(parameter.ParameterType)).ToArray();
            host.Store.Clear();
            Seed(ResultTypeOf(method.ReturnType), arguments.FirstOrDefault(argument => argument is Guid));
            int before = host.Calls.Count;

            var task = (Task)method.Invoke(proxy, arguments);
            await task;
            object returned = method.ReturnType.IsGenericType ? task.GetType().GetProperty("Result").GetValue(task) : null;

            RecordedCall call = Assert.Single(host.Calls.Skip(before));
            Type contract = method.DeclaringType.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                .Select(m => m.ReturnType).Single(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ChannelFactory<>))
                .GetGenericArguments()[0];
            Assert.Equal(contract.Name, call.Contract);
            Assert.Equal(OperationOf.TryGetValue(row, out string operation) ? operation : method.Name, call.Operation);
            Assert.Equal(ConfigurationManager.AppSettings["UserName"], call.User);
            Assert.Equal(arguments.Length, call.Arguments.Length);
            for (int i = 0; i < arguments.Length; i++)
            {
                Assert.True(Same(arguments[i], call.Arguments[i]), $"argument {i} ({method.GetParameters()[i].Name}) did not arrive as given");
            }

            Assert.True(Same(call.Answer, returned), "the proxy did not return the stand-in's answer");
        }

        [Theory]
        [MemberData(nameof(Methods))]
        public async Task EveryProxyMethodLetsGoOfItsConnectionWhenTheCallFails(string row)
        {
            MethodInfo method = Proxies.GetExportedTypes().SelectMany(type => type.GetMethods()).Single(m => RowName(m) == row);
            object proxy = StandInFixture.Configure(Activator.CreateInstance(method.DeclaringType, new object[] { true }), ConfigurationManager.AppSettings["CompanyEndPoint"], "wrong");
            object[] arguments = method.GetParameters().Select(parameter => Make(parameter.ParameterType)).ToArray();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            int before = OpenConnections();

            await Assert.ThrowsAnyAsync<Exception>(() => (Task)method.Invoke(proxy, arguments));

            Assert.Equal(before, OpenConnections());
        }

        /// <summary>
        /// The connections that this process holds open to the stand-in.
        /// </summary>
        private static int OpenConnections() =>
            IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
                .Count(c => c.State == TcpState.Established && c.RemoteEndPoint.Port == new Uri(ConfigurationManager.AppSettings["CompanyEndPoint"]).Port);

        private static string RowName(MethodInfo method) =>
            $"{method.DeclaringType.Name}.{method.Name}({string.Join(", ", method.GetParameters().Select(p => p.ParameterType.Name.Split('`')[0]))})";

        /// <summary>
        /// The store holds a record of the type that the method answers, so that the answer carries data.
        /// </summary>
        private void Seed(Type type, object id)
        {
            Type entity = type.GetProperty("Id")?.DeclaringType;
            if (entity != null && entity.IsGenericType && entity.GetGenericTypeDefinition() == typeof(Entity<>))
            {
                object record = Make(type);
                type.GetProperty("Id").SetValue(record, id ?? Guid.NewGuid());
                host.Store.Put(record);
            }
        }

        private static Type ResultTypeOf(Type returnType)
        {
            Type type = returnType.IsGenericType ? returnType.GetGenericArguments()[0] : returnType;
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(GridResult<>) || typeof(IEnumerable).IsAssignableFrom(type)))
            {
                return type.GetGenericArguments()[0];
            }

            return type;
        }

        /// <summary>
        /// A value of the type, distinct from every other value that this test makes.
        /// </summary>
        private object Make(Type type)
        {
            int n = ++next;
            Type item = type.IsGenericType ? type.GetGenericArguments()[0] : null;
            switch (type)
            {
                case var t when t == typeof(string):
                    return "text-" + n;
                case var t when t == typeof(Guid):
                    return Guid.NewGuid();
                case var t when t == typeof(bool):
                    return n % 2 == 0;
                case var t when t == typeof(object):
                    return Guid.NewGuid();
                case var t when t == typeof(XElement):
                    return new XElement("row", new XAttribute("n", n));
                case var t when t.IsPrimitive:
                    return Convert.ChangeType(n, t);
                case var t when t == typeof(AuditLog):
                    return new AuditLog { UserName = "user-" + n };
                case var t when t == typeof(GridOptions):
                    return new GridOptions { Page = 1, PageSize = 10 + n };
                case var t when t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>):
                    var dictionary = (IDictionary)Activator.CreateInstance(t);
                    dictionary.Add(Make(t.GetGenericArguments()[0]), Make(t.GetGenericArguments()[1]));
                    return dictionary;
                case var t when typeof(IEnumerable).IsAssignableFrom(t):
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                    list.Add(Make(item));
                    list.Add(item == typeof(object) ? "text-" + n : Make(item));
                    return list;
            }

            object made = Activator.CreateInstance(type);
            foreach (var property in type.GetProperties().Where(p => p.CanWrite && (p.PropertyType == typeof(string) || p.PropertyType == typeof(Guid))))
            {
                property.SetValue(made, Make(property.PropertyType));
            }

            return made;
        }

        /// <summary>
        /// Same values: simple values equal, sequences item by item, records property by property.
        /// </summary>
        private static bool Same(object expected, object actual)
        {
            if (expected == null || actual == null)
            {
                return expected == null && actual == null;
            }

            Type type = expected.GetType();
            if (type.IsPrimitive || expected is string || expected is Guid)
            {
                return expected.Equals(actual);
            }

            if (expected is XElement element)
            {
                return actual is XElement other && XNode.DeepEquals(WithoutNamespaceDeclarations(element), WithoutNamespaceDeclarations(other));
            }

            if (expected is IEnumerable items)
            {
                var left = items.Cast<object>().ToList();
                var right = ((IEnumerable)actual).Cast<object>().ToList();
                return left.Count == right.Count && left.Zip(right, Same).All(same => same);
            }

            return type == actual.GetType()
                && type.GetProperties().Where(p => p.GetIndexParameters().Length == 0).All(p => Same(p.GetValue(expected), p.GetValue(actual)));
        }

        private static XElement WithoutNamespaceDeclarations(XElement element) =>
            new XElement(element.Name, element.Attributes().Where(attribute => !attribute.IsNamespaceDeclaration), element.Nodes());
    }
}
