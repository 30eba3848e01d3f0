// A STAND-IN for the central license service that the site license server's CentralLicenseProxy calls.
// The real service belongs to its maker and can't be had here. This one is a licence server that always
// refuses: ReissueLicense answers no license and a refusal message. It never issues, signs or makes a
// license or a key. It answers on <http://127.0.0.1:PORT>/LicenseService.svc, with the binding of the
// site's client endpoint "CustomBinding_LicenseService" (binary message encoding over HTTP), and takes
// the contract's namespace and action from each request.
// Usage: mono stubs/CentralLicenseService/bin/CentralLicenseStub.exe [PORT]   (PORT: 8090)
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Xml;

namespace CentralLicenseStub
{
    [ServiceContract]
    public interface ICentralLicenseService
    {
        [OperationContract(Action = "*", ReplyAction = "*")]
        Message Process(Message request);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class CentralLicenseService : ICentralLicenseService
    {
        public const string REFUSAL = "The license server refuses to reissue the license";
        private const string OPERATION = "ReissueLicense";

        public Message Process(Message request)
        {
            string contractNamespace;
            using (XmlDictionaryReader body = request.GetReaderAtBodyContents())
            {
                if (body.LocalName != OPERATION)
                {
                    throw new FaultException("Operation not supported: " + body.LocalName);
                }
                contractNamespace = body.NamespaceURI;
            }
            return Message.CreateMessage(request.Version, request.Headers.Action + "Response",
                new RefusalBodyWriter(contractNamespace));
        }

        /// <summary>
        /// ReissueLicense's reply: no license (a nil result) and the refusal as the out message
        /// </summary>
        private class RefusalBodyWriter : BodyWriter
        {
            private readonly string m_namespace;

            public RefusalBodyWriter(string contractNamespace) : base(true)
            {
                m_namespace = contractNamespace;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                writer.WriteStartElement(OPERATION + "Response", m_namespace);
                writer.WriteStartElement(OPERATION + "Result", m_namespace);
                writer.WriteAttributeString("i", "nil", "http://www.w3.org/2001/XMLSchema-instance", "true");
                writer.WriteEndElement();
                writer.WriteElementString("message", m_namespace, REFUSAL);
                writer.WriteEndElement();
            }
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = "http://127.0.0.1:" + (args.Length > 0 ? args[0] : "8090") + "/LicenseService.svc";
            ServiceHost host = new ServiceHost(new CentralLicenseService());
            host.AddServiceEndpoint(typeof(ICentralLicenseService),
                new CustomBinding(new BinaryMessageEncodingBindingElement(), new HttpTransportBindingElement()),
                new Uri(address));
            host.Open();
            Console.WriteLine("Central license service stand-in: " + address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
