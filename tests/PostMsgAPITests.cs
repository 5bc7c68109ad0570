/*
 * Runs PostMsgAPI over real SOAP/HTTP against the in-process stub gateway on a loopback port, then
 * checks what the gateway recorded. xUnit creates a new instance for each test, so each test
 * starts with a fresh demo/secret account holding 1000 points.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Dorvitec.Sms;
using Dorvitec.Sms.MAS;
using Dorvitec.Sms.MAS.Properties;
using Xunit;

public class PostMsgAPITests
{
    private Gateway gateway = new Gateway(new string[] { "demo:secret:Demo:1000" });

    private ISms sms;

    public PostMsgAPITests()
    {
        // Binding to port 0 lets the system choose a free port, which is released at once for the
        // gateway to claim.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        gateway.Start(port);
        Settings.Default["Dorvitec_Sms_MAS_net_mobsms_sms_MainService"] = "http://127.0.0.1:" + port + "/websend/mainservice.asmx";
        sms = new PostMsgAPI { Account = "demo", Password = "secret" };
    }

    [Fact]
    public void SendMessage_SplitsLongTextForEachNumber()
    {
        // The test expects the text to split after 250 characters and each part to go to all
        // numbers before the next part. At one point per 70 characters, the 250-character part
        // costs (250+69)/70 = 4 and "b" costs 1, so two numbers cost 10: 1000 - 10 = 990.
        string part = new string('a', 250);
        sms.SendMessage("1,2", part + "b", "");

        Assert.Equal(new string[] { "demo 1 " + part, "demo 2 " + part, "demo 1 b", "demo 2 b" }, gateway.Delivered);
        Assert.Equal(990, gateway.Accounts["demo"].Points);
    }

    [Fact]
    public void SendMessage_SendsManyNumbersInBatches()
    {
        string[] numbers = Enumerable.Range(138000, 150).Select(i => i.ToString()).ToArray();
        string results = sms.SendMessage(numbers.ToList(), "hi", null);

        // Three pieces means exactly two gateway replies for 150 numbers. A null send time must
        // also be accepted.
        Assert.Equal(3, results.Split(new string[] { "num=" }, StringSplitOptions.None).Length);
        Assert.Equal(numbers.Select(n => "demo " + n + " hi"), gateway.Delivered);
    }

    [Fact]
    public void ReceiveMessage_ReturnsReplyOnce()
    {
        // The stub queues "&mobile=139001&msg=ok" and clears its queue after ReadSms, so the
        // second call reports num=0.
        gateway.Reply("demo 139001 ok");

        Assert.Equal("errid=0&num=1&mobile=139001&msg=ok", sms.ReceiveMessage());
        Assert.Equal("errid=0&num=0", sms.ReceiveMessage());
    }

    [Fact]
    public void GetUserInfo_ReadsShortNameAndPoints()
    {
        UserInfo info = sms.GetUserInfo();

        Assert.Equal(new object[] { "Demo", "Demo", 1000m }, new object[] { info.Name, info.Sign, info.Riches });
        // Empty arguments still yield 1000, which the stub only returns for the demo credentials.
        Assert.Equal(1000m, sms.GetBalance("", "", ""));
    }

    [Fact]
    public void ModifyPassword_RefusesOldPasswordWithGatewayText()
    {
        sms.ModifyPassword("new");

        // Rejection of the old password must surface as a plain Exception that carries the
        // gateway's text.
        Assert.Contains("errid=-1&err=wrong account", Assert.Throws<Exception>(() => sms.GetUserInfo()).Message);
        ((PostMsgAPI)sms).Password = "new";
        Assert.Equal(1000m, sms.GetUserInfo().Riches);
    }
}
