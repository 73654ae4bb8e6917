// Stand-in for Adobe's Flash ActiveX control (AxShockwaveFlashObjects.AxShockwaveFlash), a
// renderer that can't run here. It is a plain Control with only the members the program calls:
// it keeps the movie, the variables and whether it plays, and paints them as plain text, so a
// screenshot shows what the screen would play.
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    public class AxShockwaveFlash : Control
    {
        private string movie = "";
        private bool playing;
        private readonly Dictionary<string, string> variables = new Dictionary<string, string>();

        public AxShockwaveFlash()
        {
            BackColor = Color.Black;
        }

        public string Movie
        {
            get { return movie; }
            set { movie = value; playing = false; Render(); }
        }

        public void Play()
        {
            playing = true;
            Render();
        }

        public void SetVariable(string name, string value)
        {
            variables[name] = value;
            Render();
        }

        private void Render()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Movie: " + movie + (playing ? " (playing)" : ""));
            foreach (KeyValuePair<string, string> v in variables)
            {
                sb.AppendLine(v.Key + " = " + v.Value);
            }
            Text = sb.ToString();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawString(Text, Font, Brushes.White, ClientRectangle);
        }
    }
}
