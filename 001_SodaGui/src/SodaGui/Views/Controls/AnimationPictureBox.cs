/*
 * Plays a GIF resource once inside a WinForms PictureBox and raises AnimationEnded after its last
 * frame. SetImage halts the timer, drops the previous image, loads the resource into memory and
 * restarts the timer. Each tick advances frameIndex on the shared image and repaints. Stop only
 * halts the timer, so a later SetImage starts again at frame 0.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using SodaGui.Utility;

namespace SodaGui.Views.Controls
{
    /// <summary>
    /// アニメーションGIFを1回再生するPictureBox(WindowsFormsHostで表示する)
    /// <para>最後のフレームまで表示すると <see cref="AnimationEnded"/> が発生します。</para>
    /// </summary>
    public class AnimationPictureBox : PictureBox
    {
        /// <summary>
        /// WinForms timer, so Tick runs on the UI thread that owns the control.
        /// </summary>
        private readonly Timer frameTimer = new Timer();
        private Image animationImage;
        private int frameCount;
        private int frameIndex;

        /// <summary>アニメーションの最後のフレームを表示したときに発生します。</summary>
        public event EventHandler AnimationEnded;

        public AnimationPictureBox()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
            frameTimer.Tick += OnFrameTimerTick;
        }

        /// <summary>
        /// アプリケーションのリソースのGIF画像を、指定のフレームレートで最初から再生します(アニメーションでない画像は1フレームとして扱います)。
        /// </summary>
        /// <param name="resourceUri">リソースの相対URI(例: /Resources/Images/xxx.gif)</param>
        /// <param name="framesPerSecond">1秒あたりのフレーム数</param>
        public void SetImage(Uri resourceUri, double framesPerSecond)
        {
            Stop();
            // Detach the image before disposing it so the control never paints a disposed image.
            Image = null;
            animationImage?.Dispose();
            animationImage = null;
            try
            {
                var resource = System.Windows.Application.GetResourceStream(resourceUri);
                if (resource == null)
                {
                    Logger.Warn(string.Format("[Warn] AnimationPictureBox image not found: {0}", resourceUri));
                    return;
                }
                using (var stream = resource.Stream)
                {
                    // The using block closes the resource stream, but GDI+ reads from an image's
                    // source stream for the image's whole lifetime, so the data is copied into a
                    // memory stream that stays open.
                    var memory = new MemoryStream();
                    stream.CopyTo(memory);
                    memory.Position = 0;
                    animationImage = Image.FromStream(memory);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(string.Format("[Warn] AnimationPictureBox SetImage {0} ErrorMessage = {1}", resourceUri, ex.Message));
                return;
            }

            // A still image counts as one frame, so the first tick ends it: frameIndex becomes 1,
            // and 1 >= frameCount 1.
            frameCount = ImageAnimator.CanAnimate(animationImage) ? animationImage.GetFrameCount(FrameDimension.Time) : 1;
            frameIndex = 0;
            Image = animationImage;
            // At 12 fps, 1000/12 = 83.3 is truncated to 83 ms; Math.Max keeps rates above 1000 fps
            // at 1 ms instead of 0.
            frameTimer.Interval = Math.Max(1, (int)(1000.0 / framesPerSecond));
            frameTimer.Start();
        }

        /// <summary>
        /// 再生を止めます。
        /// </summary>
        public void Stop()
        {
            frameTimer.Stop();
        }

        private void OnFrameTimerTick(object sender, EventArgs e)
        {
            if (animationImage == null)
            {
                Stop();
                return;
            }

            // Frame 0 is shown at start, so with 3 frames the ticks show frames 1 and 2 and the
            // third tick ends playback, leaving the last frame up for one interval.
            frameIndex++;
            if (frameIndex >= frameCount)
            {
                Stop();
                // Raised after Stop, so a handler can call SetImage to play again.
                AnimationEnded?.Invoke(this, EventArgs.Empty);
                return;
            }
            animationImage.SelectActiveFrame(FrameDimension.Time, frameIndex);
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                frameTimer.Dispose();
                animationImage?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
