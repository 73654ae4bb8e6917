using System.Windows.Forms;

namespace WeiXin3D
{
    /// <summary>
    /// 消息框
    /// </summary>
    public class Msg
    {
        /// <summary>
        /// 显示一般消息
        /// </summary>
        /// <param name="msg"></param>
        public static void ShowMsg(string msg)
        {
            // The caption always comes from ActConfig.AppTitle.
            MessageBox.Show(msg, ActConfig.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// 显示错误信息
        /// </summary>
        /// <param name="msg"></param>
        public static void ShowError(string msg)
        {
            // Uses the Error icon, so errors stand apart from ordinary messages.
            MessageBox.Show(msg, ActConfig.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 显示询问消息框
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static DialogResult ShowQuery(string msg)
        {
            // Returns OK or Cancel. Closing the box with the close button counts as Cancel.
            return MessageBox.Show(msg, ActConfig.AppTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
    }

}
