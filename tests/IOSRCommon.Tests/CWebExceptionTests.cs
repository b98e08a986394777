/*
 * RaiseSoapException maps Client and Server to the standard SOAP fault codes and Reinit to none.
 * Its detail holds an Error element in the iKERG namespace, carrying the message and, taken from
 * the first argument, the source.
 */
using System.Web.Services.Protocols;
using IOSRCommon;
using Xunit;

public class CWebExceptionTests
{
    [Fact]
    public void RaiseSoapException_GivesFaultCodeAndErrorDetail()
    {
        CWebException X = new CWebException("Brak połączenia");

        Assert.Equal(SoapException.ClientFaultCode, X.RaiseSoapException("Global", FaultCode.Client).Code);
        Assert.Null(X.RaiseSoapException("Global", FaultCode.Reinit).Code);
        SoapException ex = X.RaiseSoapException("Zrodlo", FaultCode.Server);
        Assert.Equal(SoapException.ServerFaultCode, ex.Code);
        Assert.Equal("Brak połączenia", ex.Message);
        Assert.Equal(SoapException.DetailElementName.Name, ex.Detail.LocalName);
        Assert.Equal("Brak połączenia", ex.Detail["Error", "iKERG"]["ErrorMessage", "iKERG"].InnerText);
        Assert.Equal("Zrodlo", ex.Detail["Error", "iKERG"]["ErrorSource", "iKERG"].InnerText);
    }
}
