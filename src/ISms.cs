/*
 * Host programs drive it in a fixed order: Initialize, then Login, then the calls, then Logout and
 * Uninitialize.
 */
using System.Collections.Generic;

namespace Dorvitec.Sms
{
    /// <summary>
    /// 短信接入接口，由加载插件的程序调用
    /// </summary>
    public interface ISms
    {
        int Initialize();
        int Uninitialize();
        int Login();
        int Logout();
        bool IsInitialized { get; set; }
        bool IsLogin { get; set; }
        /// <summary>
        /// The example passes an empty corpID and the login account and password; the tests pass
        /// three empty strings.
        /// </summary>
        decimal GetBalance(string corpID, string username, string password);
        string SendMessage(string mobile, object content, string sendtime);
        string SendMessage(List<string> lsMobile, object content, string sendtime);
        string ReceiveMessage();
        UserInfo GetUserInfo();
        string ModifyPassword(string newPassword);
        int GetMobileWordCount();
        int GetPhoneWordCount();
    }
}
