/*
 * Plain holder for one SMS account's details. Each property just passes through to its own private
 * field with no checks, so unset strings stay null and Riches stays 0. The tests expect
 * GetUserInfo to fill Name and Sign from the gateway's short name, and Riches from its points.
 */
namespace Dorvitec.Sms
{
    /// <summary>
    /// 短信账户信息
    /// </summary>
    public class UserInfo
    {
        private string _ID;

        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _Password;

        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Sign;

        public string Sign
        {
            get { return _Sign; }
            set { _Sign = value; }
        }

        private decimal _Riches;

        public decimal Riches
        {
            get { return _Riches; }
            set { _Riches = value; }
        }
    }
}
