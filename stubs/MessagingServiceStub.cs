// Stand-in for the remote messaging service: it answers the SOAP calls of MessagingInboundService
// over HttpListener, keeps its state in memory and, having no phones, delivers every message it
// sends into its own inbox.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace SYRIVO.Sdk.Stubs
{
    /// <summary>
    /// A small working replacement for the remote messaging service
    /// </summary>
    public class MessagingServiceStub : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Service = "http://sdk.bt.example/2007/07/Messaging/Inbound";

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, List<string>> sentMessages = new Dictionary<string, List<string>>();
        private readonly Dictionary<string, string> eventingUrls = new Dictionary<string, string>();
        private readonly List<XElement> inbox = new List<XElement>();

        /// <summary>
        /// Starts serving at the given prefix, such as http://localhost:8085/
        /// </summary>
        /// <param name="prefix">the address served</param>
        public MessagingServiceStub(string prefix)
        {
            Prefix = prefix;
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The address served, which is also the sender of every received message
        /// </summary>
        public string Prefix { get; private set; }

        /// <summary>
        /// Stops serving
        /// </summary>
        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            XElement answer;
            try
            {
                XElement request = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                answer = Perform(request);
            }
            catch (Exception e)
            {
                answer = Fault("soap:Server", e.Message);
            }
            XDocument envelope = new XDocument(new XElement(Soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", answer)));
            context.Response.StatusCode = answer.Name == Soap + "Fault" ? 500 : 200;
            context.Response.ContentType = "text/xml; charset=utf-8";
            using (XmlWriter writer = XmlWriter.Create(context.Response.OutputStream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                envelope.Save(writer);
            }
            context.Response.Close();
        }

        private XElement Perform(XElement request)
        {
            string operation = request.Name.LocalName;
            switch (operation)
            {
                case "sendMessage":
                case "sendMessageWithEventing":
                    string messageId = Send(Values(request, "recipientUris", "uri"), (string)request.Element(Service + "messageText"));
                    string url = (string)request.Element(Service + "url");
                    if (url != null)
                    {
                        eventingUrls[messageId] = url;
                    }
                    return Response(operation, new XElement(Service + "messageId", messageId));
                case "getMessageDeliveryStatuses":
                    string sentId = (string)request.Element(Service + "messageId");
                    if (sentId == null || !sentMessages.ContainsKey(sentId))
                    {
                        return Fault("soap:Client", "No message was sent with the id '" + sentId + "'.");
                    }
                    return Response(operation, new XElement(Service + "messageDeliveryStatuses",
                        sentMessages[sentId].Select(uri => new XElement(Service + "messageDeliveryStatus",
                            new XElement(Service + "destinationUri", uri),
                            new XElement(Service + "messageStatus", "Delivered")))));
                case "getReceivedMessages":
                    string keyword = (string)request.Element(Service + "keyword") ?? "";
                    return Response(operation, new XElement(Service + "messages", inbox.Where(message => keyword.Length == 0
                        || string.Equals((string)message.Element(Service + "keyword"), keyword, StringComparison.OrdinalIgnoreCase))));
                case "clearReceivedMessages":
                    List<string> messageIds = Values(request, "messageIds", "messageId");
                    int cleared = inbox.RemoveAll(message => messageIds.Contains((string)message.Element(Service + "messageId")));
                    return Response(operation, new XElement(Service + "clearedCount", cleared));
                default:
                    return Fault("soap:Client", "The service has no operation '" + operation + "'.");
            }
        }

        private string Send(List<string> recipientUris, string messageText)
        {
            string messageId = Guid.NewGuid().ToString("N");
            sentMessages[messageId] = recipientUris;
            string keyword = (messageText ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? "";
            foreach (string recipientUri in recipientUris)
            {
                inbox.Add(new XElement(Service + "message",
                    new XElement(Service + "messageId", Guid.NewGuid().ToString("N")),
                    new XElement(Service + "keyword", keyword),
                    new XElement(Service + "senderUri", Prefix),
                    new XElement(Service + "destinationUri", recipientUri),
                    new XElement(Service + "messageText", messageText),
                    new XElement(Service + "receiveTime", DateTime.UtcNow)));
            }
            return messageId;
        }

        private static List<string> Values(XElement request, string listName, string itemName)
        {
            return request.Elements(Service + listName).Elements(Service + itemName).Select(item => item.Value).ToList();
        }

        private static XElement Response(string operation, XElement result)
        {
            return new XElement(Service + operation + "Response", result);
        }

        private static XElement Fault(string code, string text)
        {
            // The detail element marks a fault about the request's body: without it the proxy
            // reads a fault about the headers.
            return new XElement(Soap + "Fault", new XElement("faultcode", code), new XElement("faultstring", text), new XElement("detail"));
        }
    }
}
