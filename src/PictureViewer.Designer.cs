namespace PriviZo.UILib
{
    partial class PictureViewer
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
