/*
 * Wraps an Image and, when ImageAnimator reports that it can be animated, registers at
 * construction so each frame change is raised again as OnFrameChanged with this wrapper as sender.
 * StopAnimate unregisters the same handler and should be called before the wrapper is dropped. A
 * null image is accepted and never animates.
 */
using System;
using System.Drawing;

namespace PriviZo.UILib
{
    /// <summary>
    /// A picture that, when it is animated, runs its frames and raises OnFrameChanged for each one.
    /// </summary>
    class AnimateImage
    {
        private Image mImage;

        public event EventHandler OnFrameChanged;

        public AnimateImage(Image img)
        {
            mImage = img;
            if (img != null && ImageAnimator.CanAnimate(img))
            {
                ImageAnimator.Animate(img, FrameChanged);
            }
        }

        public Image Image
        {
            get { return mImage; }
        }

        public void StopAnimate()
        {
            if (mImage != null && ImageAnimator.CanAnimate(mImage))
            {
                ImageAnimator.StopAnimate(mImage, FrameChanged);
            }
        }

        private void FrameChanged(object sender, EventArgs e)
        {
            if (OnFrameChanged != null)
            {
                OnFrameChanged(this, e);
            }
        }
    }
}
