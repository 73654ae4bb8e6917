namespace WeiXin3D
{
    public class FlashObjects : AxShockwaveFlashObjects.AxShockwaveFlash
    {
        //屏蔽右键
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Right-button presses never reach the Flash control.
            if (m.Msg == WM_RBUTTONDOWN)
            {
                return;
            }
            // Exceptions from the control's own handler are discarded rather than passed up the
            // message loop.
            try
            {
                base.WndProc(ref m);
            }
            catch
            {

            }
        }
    }
}
