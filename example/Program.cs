// 示例：代替加载短信插件的程序，运行一个命令并打印返回的文本
using System;
using System.Linq;
using Dorvitec.Sms;
using Dorvitec.Sms.MAS;

class Program
{
    private const string Usage = "usage: Example.exe <account> <password> send|sendlist|receive|info|passwd [arguments]";

    static int Main(string[] a)
    {
        // With fewer than three arguments, Main prints the usage and exits with 2. It returns 0
        // when the command ran, or 1 when Run threw, including for an unknown command or missing
        // arguments, and then prints the message.
        if (a.Length < 3)
        {
            Console.WriteLine(Usage);
            return 2;
        }

        ISms sms = new PostMsgAPI { Account = a[0], Password = a[1] };
        sms.Initialize();
        sms.Login();
        try
        {
            Console.WriteLine(Run(sms, a));
            return 0;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            return 1;
        }
        finally
        {
            sms.Logout();
            sms.Uninitialize();
        }
    }

    static string Run(ISms sms, string[] a)
    {
        switch (a[2])
        {
            case "send":
                // a[3] is the mobile number, a[4] the content and an optional a[5] the send time,
                // empty when absent. For example, "demo secret send 1 hi" calls SendMessage("1",
                // "hi", "").
                return sms.SendMessage(a[3], a[4], a.Length > 5 ? a[5] : "");
            case "sendlist":
                // Here a[3] is the content and every later argument is a number. For example,
                // "demo secret sendlist hi 1 2" sends hi to 1 and 2.
                return sms.SendMessage(a.Skip(4).ToList(), a[3], "");
            case "receive":
                return sms.ReceiveMessage();
            case "info":
                UserInfo info = sms.GetUserInfo();
                // The balance query uses an empty corpID plus the command-line account and
                // password.
                return string.Format("ID={0} Name={1} Sign={2} Riches={3} Balance={4} MobileWordCount={5} PhoneWordCount={6}",
                    info.ID, info.Name, info.Sign, info.Riches, sms.GetBalance("", a[0], a[1]), sms.GetMobileWordCount(), sms.GetPhoneWordCount());
            case "passwd":
                return sms.ModifyPassword(a[3]);
        }
        throw new ArgumentException(Usage);
    }
}
