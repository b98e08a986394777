/*
 * Carries an error message and can turn it into a SoapException whose detail holds an Error
 * element with ErrorMessage and ErrorSource children in the "iKERG" namespace.
 */
using System;
using System.Web.Services.Protocols;
using System.Xml;


namespace IOSRCommon
{
    public class CWebException : Exception
    {
        string m_Message;

        public CWebException(string Message) : base(Message)
	    {
            m_Message = Message;
	    }

        public SoapException RaiseSoapException(string errorSource, FaultCode code)
        {
            var namespaceURI = "iKERG";
            XmlQualifiedName xmlCode = null;
            // Any FaultCode other than Client or Server leaves xmlCode null.
            switch (code)
            {
                case IOSRCommon.FaultCode.Client:
                    xmlCode = System.Web.Services.Protocols.SoapException.ClientFaultCode;
                    break;
                case IOSRCommon.FaultCode.Server:
                    xmlCode = System.Web.Services.Protocols.SoapException.ServerFaultCode;
                    break;
                default:
                    break;
            }

            XmlDocument xmlDoc = new XmlDocument();

            // The outer element takes SoapException's standard detail name and namespace so that
            // it is serialized as the fault's detail element.
            XmlNode detailNode = xmlDoc.CreateNode(XmlNodeType.Element, System.Web.Services.Protocols.SoapException.DetailElementName.Name, System.Web.Services.Protocols.SoapException.DetailElementName.Namespace);
            XmlNode errorNode = xmlDoc.CreateNode(XmlNodeType.Element, "Error", namespaceURI);
            XmlNode ErrorMessageNode = xmlDoc.CreateNode(XmlNodeType.Element, "ErrorMessage", namespaceURI);
            ErrorMessageNode.InnerText = Message;
            XmlNode ErrorSourceNode = xmlDoc.CreateNode(XmlNodeType.Element, "ErrorSource", namespaceURI);
            ErrorSourceNode.InnerText = errorSource;
            errorNode.AppendChild(ErrorMessageNode);
            errorNode.AppendChild(ErrorSourceNode);
            detailNode.AppendChild(errorNode);

            // This exception becomes the inner exception. The result is returned, not thrown, so
            // callers throw it themselves.
            SoapException ex = new SoapException(Message, xmlCode,
                namespaceURI, detailNode, this);


            return ex;
        }

    }
}
