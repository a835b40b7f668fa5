// A stand-in for the Milefen backend services: Kestrel on https://localhost:<port>, answering SOAP 1.1 for every
// [ServiceContract] interface of Galsavel.Milefen.Core, with a WS-Security UserName check and an in-memory store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Galsavel.Milefen.Core.Domain;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace MilefenServices
{
    /// <summary>
    /// One call as the stand-in received it.
    /// </summary>
    public class RecordedCall
    {
        public string Contract { get; set; }

        public string Operation { get; set; }

        public string User { get; set; }

        public object[] Arguments { get; set; }

        public object Answer { get; set; }
    }

    public sealed class MilefenServicesHost : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private static readonly XNamespace Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

        private static readonly Dictionary<string, OperationDescription> Operations = typeof(Entity<>).Assembly.GetTypes()
            .Where(type => type.IsInterface && type.IsDefined(typeof(ServiceContractAttribute), false))
            .SelectMany(type => ContractDescription.GetContract(type).Operations)
            .ToDictionary(operation => operation.Messages[0].Action);

        private readonly WebApplication app;
        private readonly string user;
        private readonly string password;
        private readonly TextWriter log;
        private readonly List<RecordedCall> calls = new List<RecordedCall>();

        private MilefenServicesHost(int port, string user, string password, TextWriter log)
        {
            this.user = user;
            this.password = password;
            this.log = log;
            Address = $"https://localhost:{port}/";

            var certificate = LocalhostCertificate.GetOrCreate();
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.ListenLocalhost(port, listen => listen.UseHttps(certificate)));
            app = builder.Build();
            app.Run(Handle);
        }

        public string Address { get; }

        public EntityStore Store { get; } = new EntityStore();

        /// <summary>
        /// Every call received so far, oldest first.
        /// </summary>
        public IReadOnlyList<RecordedCall> Calls
        {
            get
            {
                lock (calls)
                {
                    return calls.ToList();
                }
            }
        }

        public static MilefenServicesHost Start(int port, string user, string password, TextWriter log)
        {
            var host = new MilefenServicesHost(port, user, password, log);
            host.app.StartAsync().GetAwaiter().GetResult();
            return host;
        }

        public void WaitForShutdown() => app.WaitForShutdown();

        public void Dispose() => app.StopAsync().GetAwaiter().GetResult();

        private async Task Handle(HttpContext context)
        {
            string action = context.Request.Headers["SOAPAction"].ToString().Trim('"');
            XElement envelope = (await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted)).Root;
            XElement token = envelope.Element(Soap + "Header")?.Element(Wsse + "Security")?.Element(Wsse + "UsernameToken");
            string caller = token?.Element(Wsse + "Username")?.Value;

            string reply;
            try
            {
                if (caller != user || token.Element(Wsse + "Password")?.Value != password)
                {
                    throw new FaultException(new FaultReason("The user name or password is incorrect."),
                        new FaultCode("FailedAuthentication", Wsse.NamespaceName), action);
                }

                if (!Operations.TryGetValue(action, out OperationDescription operation))
                {
                    throw new FaultException(new FaultReason($"No service operation answers the action '{action}'."),
                        new FaultCode("ActionNotSupported", "http://schemas.microsoft.com/ws/2005/05/addressing/none"), action);
                }

                reply = Dispatch(operation, caller, envelope.Element(Soap + "Body").Elements().FirstOrDefault());
            }
            catch (Exception ex)
            {
                FaultCode code = (ex as FaultException)?.Code ?? new FaultCode("Server", Soap.NamespaceName);
                log.WriteLine($"[stand-in] {action} refused: {ex.Message}");
                reply = new XElement(Soap + "Fault",
                    new XElement("faultcode", new XAttribute(XNamespace.Xmlns + "a", code.Namespace), "a:" + code.Name),
                    new XElement("faultstring", ex.Message)).ToString(SaveOptions.DisableFormatting);
                context.Response.StatusCode = StatusCodes.Status500InternalServerError;
            }

            context.Response.ContentType = "text/xml; charset=utf-8";
            await context.Response.WriteAsync(Envelope(reply), context.RequestAborted);
        }

        private string Dispatch(OperationDescription operation, string caller, XElement request)
        {
            MessagePartDescription[] parts = operation.Messages[0].Body.Parts.OrderBy(part => part.Index).ToArray();
            object[] arguments = parts.Select(part => Read(part, request)).ToArray();

            MessageDescription response = operation.Messages[1];
            MessagePartDescription result = response.Body.ReturnValue;
            object answer = Store.Answer(operation.Name, arguments, result.Type);

            var call = new RecordedCall
            {
                Contract = operation.DeclaringContract.Name,
                Operation = operation.Name,
                User = caller,
                Arguments = arguments,
                Answer = answer,
            };
            lock (calls)
            {
                calls.Add(call);
            }

            log.WriteLine($"[stand-in] {call.Contract}.{call.Operation} user={caller} ({string.Join(", ", arguments.Select(Describe))}) -> {Describe(answer)}");

            var body = new XElement(XName.Get(response.Body.WrapperName, response.Body.WrapperNamespace));
            if (result.Type != typeof(void))
            {
                var serializer = new DataContractSerializer(result.Type, result.Name, result.Namespace);
                using XmlWriter writer = body.CreateWriter();
                serializer.WriteObject(writer, answer);
            }

            return body.ToString(SaveOptions.DisableFormatting);
        }

        private static object Read(MessagePartDescription part, XElement request)
        {
            XElement element = request?.Element(XName.Get(part.Name, part.Namespace));
            if (element == null)
            {
                return EntityStore.DefaultOf(part.Type);
            }

            using XmlReader reader = element.CreateReader();
            return new DataContractSerializer(part.Type, part.Name, part.Namespace).ReadObject(reader);
        }

        private static string Envelope(string body)
        {
            DateTime now = DateTime.UtcNow;
            return $"<s:Envelope xmlns:s=\"{Soap}\" xmlns:u=\"{Wsu}\"><s:Header>"
                + $"<o:Security s:mustUnderstand=\"1\" xmlns:o=\"{Wsse}\"><u:Timestamp u:Id=\"_0\">"
                + $"<u:Created>{now:yyyy-MM-ddTHH:mm:ss.fffZ}</u:Created><u:Expires>{now.AddMinutes(5):yyyy-MM-ddTHH:mm:ss.fffZ}</u:Expires>"
                + $"</u:Timestamp></o:Security></s:Header><s:Body>{body}</s:Body></s:Envelope>";
        }

        /// <summary>
        /// A short line for the log: simple values as they are, records with their simple properties.
        /// </summary>
        private static string Describe(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case string text:
                    return "\"" + text + "\"";
                case System.Collections.IEnumerable items when !(value is XElement):
                    return "[" + string.Join(", ", items.Cast<object>().Select(Describe)) + "]";
            }

            Type type = value.GetType();
            if (type.IsPrimitive || value is Guid || value is XElement)
            {
                return value.ToString();
            }

            var properties = new StringBuilder();
            foreach (var property in type.GetProperties().Where(p => p.GetIndexParameters().Length == 0))
            {
                object propertyValue = property.GetValue(value);
                properties.Append(properties.Length == 0 ? "" : ", ").Append(property.Name).Append('=')
                    .Append(propertyValue is System.Collections.IEnumerable && !(propertyValue is string) ? Describe(propertyValue) : propertyValue?.ToString() ?? "null");
            }

            return $"{type.Name.Split('`')[0]} {{{properties}}}";
        }
    }
}
