/*
 * Shared helper that renders any content object as text through its own ToString.
 */
namespace Dorvitec.Sms
{
    public static class Common
    {
        /// <summary>
        /// 把短信内容转成文本，null 为空文本
        /// </summary>
        public static string ParseMessage(object content, bool flag)
        {
            return content == null ? string.Empty : content.ToString();
        }
    }
}
