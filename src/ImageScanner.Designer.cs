namespace PriviZo.UILib
{
    partial class ImageScanner
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.viewer = new ImageViewer();
            this.navigator = new ImageNavigator();
            this.SuspendLayout();
            // 
            // viewer
            // 
            this.viewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewer.Name = "viewer";
            // 
            // navigator
            // 
            this.navigator.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.navigator.Height = 100;
            this.navigator.Name = "navigator";
            this.navigator.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.navigator_SelectedIndexChanged);
            // 
            // ImageScanner
            // 
            this.Controls.Add(this.viewer);
            this.Controls.Add(this.navigator);
            this.Name = "ImageScanner";
            this.ResumeLayout(false);
        }
    }
}
