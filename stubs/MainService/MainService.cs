// 短信网关 Web 服务 MainService 的替身，不是网关本身；用法见 README。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

public class Account
{
    public string Password, ShortName;
    public int Points;
    public List<string> Replies = new List<string>();
}

public class Gateway
{
    public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();

    public List<string> Delivered = new List<string>();

    private HttpListener listener = new HttpListener();

    public Gateway(IEnumerable<string> accounts)
    {
        foreach (string[] fields in accounts.Select(a => a.Split(':')))
        {
            this.Accounts[fields[0]] = new Account { Password = fields[1], ShortName = fields[2], Points = int.Parse(fields[3]) };
        }
    }

    public void Start(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/websend/mainservice.asmx/");
        listener.Start();
        new Thread(this.Serve) { IsBackground = true }.Start();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlNode call = request.SelectSingleNode("//*[local-name()='Body']/*");
            Func<string, string> value = name =>
            {
                XmlNode node = call.SelectSingleNode("*[local-name()='" + name + "']");
                return node == null ? "" : node.InnerText;
            };
            string answer;
            lock (this.Accounts)
            {
                answer = this.Answer(call.LocalName, value);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(string.Format("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><{0}Response xmlns=\"http://tempuri.org/\"><{0}Result>{1}</{0}Result></{0}Response></soap:Body></soap:Envelope>",
                call.LocalName, SecurityElement.Escape(answer)));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    private string Answer(string call, Func<string, string> value)
    {
        Account account;
        if (!this.Accounts.TryGetValue(value("sName"), out account) || account.Password != value("sPsd"))
        {
            return "errid=-1&err=wrong account or password";
        }
        if (call == "Getfee")
        {
            return "errid=0&short=" + account.ShortName + "&id=" + account.Points;
        }
        if (call == "Changepass")
        {
            if (value("sNewPsd").Length == 0)
            {
                return "errid=-2&err=empty password";
            }
            account.Password = value("sNewPsd");
            return "errid=0";
        }
        if (call == "ReadSms")
        {
            string results = "errid=0&num=" + account.Replies.Count + string.Concat(account.Replies.ToArray());
            account.Replies.Clear();
            return results;
        }

        string[] numbers = value("sDst").Split(',');
        string[] success = numbers.Where(n => n.Length > 0 && n.All(char.IsDigit)).ToArray();
        string msg = value("sMsg"), time = value("sTime");
        int cost = success.Length * ((msg.Length + 69) / 70);
        if (cost == 0)
        {
            return "errid=-2&err=no number or empty message";
        }
        if (cost > account.Points)
        {
            return "errid=-3&err=not enough points";
        }
        account.Points -= cost;
        foreach (string number in success)
        {
            string line = value("sName") + " " + number + " " + (time.Length > 0 ? time + " " : "") + msg;
            this.Delivered.Add(line);
            Console.WriteLine(line);
        }
        return "num=" + success.Length + "&success=" + string.Join(",", success)
            + ",&faile=" + string.Concat(numbers.Except(success).Select(n => n + ",")) + "&err=&errid=0";
    }

    public void Reply(string line)
    {
        string[] parts = line.Split(new char[] { ' ' }, 3);
        lock (this.Accounts)
        {
            if (parts.Length == 3 && this.Accounts.ContainsKey(parts[0]))
            {
                this.Accounts[parts[0]].Replies.Add("&mobile=" + parts[1] + "&msg=" + parts[2]);
            }
        }
    }

    public static void Main(string[] args)
    {
        Gateway gateway = new Gateway(args.Skip(1));
        gateway.Start(int.Parse(args[0]));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            gateway.Reply(line);
        }
        Thread.Sleep(Timeout.Infinite);
    }
}
