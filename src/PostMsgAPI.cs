/*
 * Wraps a text-message web service proxy behind the ISms interface, passing the Account and
 * Password properties as credentials on every service call. Each operation calls one proxy method,
 * treats result text lacking "errid=0" as failure and raises it through ThrowException. The
 * list-based SendMessage groups numbers into comma-separated batches and forwards each batch to
 * the string-based SendMessage, which cuts the content into 250-character pieces and sends each
 * piece separately. The ISms lifecycle members do no work, so only the credentials need setting
 * before use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dorvitec.Sms.MAS.net.mobsms.sms;
using System.ComponentModel;

namespace Dorvitec.Sms.MAS
{
    /// <summary>
    /// 中国移动短信接入
    /// </summary>
    [Description("中国移动短信接入")]
    [Category("Dorvitec.Sms")]
    public class PostMsgAPI : ISms
    {
        /// <summary>
        /// One proxy is created per instance and reused by every call. Its methods return result
        /// text rather than structured data.
        /// </summary>
        private MainService sms = new MainService();

        private const int MaxMobileNumber = 100;

        private const int MaxMessageLength = 250;

        private string _Account;

        public string Account
        {
            get { return _Account; }
            set { _Account = value; }
        }

        private string _Password;

        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="newPassword">新密码</param>
        /// <returns>接口返回的结果文本</returns>
        public string ModifyPassword(string newPassword)
        {
            string results = sms.Changepass(this.Account, this.Password, newPassword);
            // Success is recognised only by the substring "errid=0". Any other result text becomes
            // the exception message.
            if (!results.Contains("errid=0"))
            {
                this.ThrowException("-1", results);
            }

            return results;
        }

        public string ReceiveMessage()
        {
            string results = sms.ReadSms(this.Account, this.Password);
            if (!results.Contains("errid=0"))
            {
                this.ThrowException("-1", results);
            }

            return results;
        }

        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="mobile">手机号码，多个使用逗号分割</param>
        /// <param name="content">短信内容</param>
        /// <param name="sendtime">发送时间</param>
        /// <returns>调用短信接口批量发送短信后返回的结果文本</returns>
        public string SendMessage(string mobile, object content, string sendtime)
        {
            string msg = Common.ParseMessage(content, false);
            List<string> lsMessage = new List<string>();

            int wordCount = msg.Length;

            // A 600-character message yields pieces of 250, 250 and 100 characters. An empty
            // message yields no pieces, so no call is made and an empty string is returned.
            for (int i = 0; i < wordCount; i += MaxMessageLength)
            {
                if (i + MaxMessageLength <= wordCount)
                {
                    lsMessage.Add(msg.Substring(i, MaxMessageLength));
                }
                else
                {
                    lsMessage.Add(msg.Substring(i));
                }
            }

            StringBuilder sbResults = new StringBuilder();

            // Pieces are sent in order, and each result is appended before it is checked. A
            // failure partway through therefore leaves earlier pieces already sent and throws away
            // the collected text.
            foreach (string tmp in lsMessage)
            {
                string results = sms.Masssend70(this.Account, this.Password, mobile, tmp, sendtime, "");
                sbResults.Append(results);

                if (!results.Contains("errid=0"))
                {
                    this.ThrowException("-1", results);
                }
            }
            return sbResults.ToString();
        }

        /// <summary>
        /// 发送短信
        /// </summary>
        public string SendMessage(List<string> lsMobile, object content, string sendtime)
        {
            List<string> lsNumber = new List<string>();

            StringBuilder sb = new StringBuilder();
            // The counter and buffer are reset whenever a batch is flushed, and each batch is cut
            // without its trailing comma.
            int mobileCount = 1;
            foreach (string tmp in lsMobile)
            {
                sb.AppendFormat("{0},", tmp);
                mobileCount++;
                if (mobileCount == MaxMobileNumber)
                {
                    lsNumber.Add(sb.ToString(0, sb.Length - 1));
                    mobileCount = 1;
                    sb.Length = 0;
                }
            }

            // Numbers left after the loop form the final batch. An empty list produces no batch
            // and an empty result.
            if (sb.Length >= 1)
            {
                if (sb[sb.Length - 1] == ','){
                    sb.Remove(sb.Length - 1, 1);
                }

                lsNumber.Add(sb.ToString());
            }

            StringBuilder sbResults = new StringBuilder();
            foreach (string tmp in lsNumber)
            {
                // Each batch goes through the string overload, so the content is split and sent
                // once per batch.
                sbResults.Append(this.SendMessage(tmp, content, sendtime));
            }

            return sbResults.ToString();
        }

        /// <summary>
        /// 获取个人账户信息
        /// </summary>
        public UserInfo GetUserInfo()
        {
            UserInfo info = new UserInfo();
            info.ID = this.Account;
            info.Password = this.Password;
            
            string results = sms.Getfee(this.Account, this.Password);
            if (!results.Contains("errid=0"))
            {
                this.ThrowException("-1", results);
            }
            Dictionary<string, string> values = new Dictionary<string, string>();
            // The result is parsed as ampersand-separated key=value pairs. Pairs without '=' are
            // skipped, a repeated key keeps its last value, and text after a second '=' is
            // dropped.
            foreach (string str in results.Split('&'))
            {
                string[] str1 = str.Split('=');
                if (str1.Length >= 2)
                {
                    values[str1[0]] = str1[1];
                }
            }
            //短信账户中文简称
            if (values.ContainsKey("short"))
            {
                info.Name = values["short"];
                info.Sign = info.Name;
            }

            //短信账户中可用的点数
            if (values.ContainsKey("id"))
            {
                decimal tmp = 0;
                // A value that does not parse leaves Riches at 0 rather than failing.
                decimal.TryParse(values["id"], out tmp);
                info.Riches = tmp;
            }

            return info;
        }

        public int GetMobileWordCount()
        {
            return 70;
        }

        public int GetPhoneWordCount()
        {
            return 42;
        }

        /// <summary>
        /// This method always throws. The message has the code on its first line, followed by the
        /// service text.
        /// </summary>
        private void ThrowException(string code, string info)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(code);
            sb.Append(info);
            throw new Exception(sb.ToString());
        }

        #region ISms 成员


        /// <summary>
        /// The lifecycle methods return 0 without contacting the service.
        /// </summary>
        public int Initialize()
        {
            return 0;
        }

        public int Uninitialize()
        {
            return 0;
        }

        public int Login()
        {
            return 0;
        }

        public int Logout()
        {
            return 0;
        }

        /// <summary>
        /// This property reports true regardless of state, and assignments are ignored.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        public bool IsLogin
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        /// <summary>
        /// The arguments are ignored. The balance comes from GetUserInfo using this instance's
        /// credentials, so a service failure propagates as its exception.
        /// </summary>
        public decimal GetBalance(string corpID, string username, string password)
        {
            UserInfo userInfo = this.GetUserInfo();
            return userInfo.Riches;
        }


        #endregion
    }
}
