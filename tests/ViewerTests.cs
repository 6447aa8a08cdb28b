/*
 * Tests the animation viewer form on a throwaway movie file. xUnit creates a new instance for each
 * test, so the constructor writes a fresh file with a unique name and Dispose deletes it. The
 * form's private flash control and button handlers are reached through Priv, while
 * AnimationManager drives playback and scale. Scale is static, and the zoom test changes it, so
 * the constructor resets it to 1.
 */
using System;
using System.IO;
using InteractiveAnimationViewer;
using Xunit;

namespace Tests
{
    [Collection("UI")]
    public class ViewerTests : IDisposable
    {
        /// <summary>
        /// The GUID in the name keeps parallel or leftover runs from sharing a file.
        /// </summary>
        readonly string movie = Path.Combine(Path.GetTempPath(), "Hra" + Guid.NewGuid().ToString("N") + ".swf");

        public ViewerTests()
        {
            File.WriteAllText(movie, "FWS");
            AnimationManager.Scale = 1;
        }

        public void Dispose()
        {
            File.Delete(movie);
        }

        static CustomShockwaveFlash Flash(InteractiveAnimationViewerFrm form)
        {
            return Priv.Get<CustomShockwaveFlash>(form, "flash");
        }

        [Fact]
        public void MovieFromFirstArgumentLoadsAndPlays()
        {
            using (var form = new InteractiveAnimationViewerFrm(new[] { movie }))
            {
                Assert.Equal(movie, Flash(form).Movie);
                Assert.True(Flash(form).Playing);
                AnimationManager.Pause(Flash(form));
                Assert.False(Flash(form).Playing);
                Assert.Equal(0, Flash(form).FrameNum);
            }
            // A movie path that does not exist leaves Movie null instead of throwing.
            using (var form = new InteractiveAnimationViewerFrm(new[] { movie + ".missing" }))
                Assert.Null(Flash(form).Movie);
        }

        [Fact]
        public void ZoomButtonsChangeTheScaleThatGetScaleReads()
        {
            using (var form = new InteractiveAnimationViewerFrm(new[] { movie }))
            {
                Priv.Click(form, "zoomInBtn_Click");
                // Each zoom step is 0.25. Zooming in gives 1.25, two zoom-outs from there give
                // 0.75, and normal returns to 1.
                Assert.Equal(1.25, AnimationManager.GetScale(Flash(form)));
                Priv.Click(form, "zoomOutBtn_Click");
                Priv.Click(form, "zoomOutBtn_Click");
                Assert.Equal(0.75, AnimationManager.GetScale(Flash(form)));
                Priv.Click(form, "normalBtn_Click");
                Assert.Equal(1, AnimationManager.GetScale(Flash(form)));
            }
        }

        [Fact]
        public void PlayAgainFromTheMenuReloadsTheMovie()
        {
            using (var form = new InteractiveAnimationViewerFrm(new[] { movie }))
            {
                form.Show();
                var strip = Priv.Get<System.Windows.Forms.ToolStrip>(form, "toolStrip");
                foreach (string button in new[] { "closeBtn", "minimizeBtn" })
                    Assert.True(strip.DisplayRectangle.Contains(Priv.Get<System.Windows.Forms.ToolStripItem>(form, button).Bounds), button);
                Priv.Click(form, "closeBtn_Click");
                // The close button does not close the viewer; it opens the menu as the form's
                // first owned form.
                MenuDialog menu = (MenuDialog)form.OwnedForms[0];
                AnimationManager.Stop(Flash(form));
                // Stopped and moved forward, so that play again has a frame to rewind from.
                Flash(form).Forward();
                Priv.Click(menu, "playAgainPictureBox_Click");
                Assert.True(Flash(form).Playing);
                // Play again rewinds to frame 0, starts playing and disposes the menu.
                Assert.Equal(0, Flash(form).FrameNum);
                Assert.True(menu.IsDisposed);
            }
        }

        [Theory]
        [InlineData("anotherGamePictureBox_Click")]
        [InlineData("showDictionaryPictureBox_Click")]
        [InlineData("endOfWorkPictureBox_Click")]
        public void MenuActionsCloseTheViewerWhenTheOtherProgramsAreAbsent(string action)
        {
            // Not in a using block, because the menu action is expected to dispose the form
            // itself.
            var form = new InteractiveAnimationViewerFrm(new[] { movie });
            form.Show();
            Priv.Click(form, "helpBtn_Click");
            Priv.Click(form, "closeBtn_Click");
            MenuDialog menu = (MenuDialog)form.OwnedForms[0];
            Priv.Click(menu, action);
            Assert.True(form.IsDisposed);
        }
    }
}
