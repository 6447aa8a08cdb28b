using System;
using System.IO;
using InteractiveAnimationViewer;
using Xunit;

namespace Tests
{
    [Collection("UI")]
    public class ViewerTests : IDisposable
    {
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

        static CustomShowckwaveFlash Flash(InteractiveAnimationViewerFrm form)
        {
            return Priv.Get<CustomShowckwaveFlash>(form, "flash");
        }

        [Fact]
        public void MovieFromFirstArgumentLoadsAndPlays()
        {
            using (var form = new InteractiveAnimationViewerFrm(new[] { movie }))
            {
                Assert.Equal(movie, Flash(form).Movie);
                Assert.True(Flash(form).Playing);
            }
            using (var form = new InteractiveAnimationViewerFrm(new[] { movie + ".missing" }))
                Assert.Null(Flash(form).Movie);
        }

        [Fact]
        public void ZoomButtonsChangeTheScaleThatGetScaleReads()
        {
            using (var form = new InteractiveAnimationViewerFrm(new[] { movie }))
            {
                Priv.Call(form, "zoomInBtn_Click", form, EventArgs.Empty);
                Assert.Equal(1.25, AnimationManager.GetScale(Flash(form)));
                Priv.Call(form, "zoomOutBtn_Click", form, EventArgs.Empty);
                Priv.Call(form, "zoomOutBtn_Click", form, EventArgs.Empty);
                Assert.Equal(0.75, AnimationManager.GetScale(Flash(form)));
                Priv.Call(form, "normalBtn_Click", form, EventArgs.Empty);
                Assert.Equal(1, AnimationManager.GetScale(Flash(form)));
            }
        }

        [Fact]
        public void PlayAgainFromTheMenuReloadsTheMovie()
        {
            using (var form = new InteractiveAnimationViewerFrm(new[] { movie }))
            {
                form.Show();
                Priv.Call(form, "closeBtn_Click", form, EventArgs.Empty);
                MenuDialog menu = (MenuDialog)form.OwnedForms[0];
                AnimationManager.Stop(Flash(form));
                Flash(form).Forward();
                Priv.Call(menu, "playAgainPictureBox_Click", menu, EventArgs.Empty);
                Assert.True(Flash(form).Playing);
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
            var form = new InteractiveAnimationViewerFrm(new[] { movie });
            form.Show();
            Priv.Call(form, "helpBtn_Click", form, EventArgs.Empty);
            Priv.Call(form, "closeBtn_Click", form, EventArgs.Empty);
            MenuDialog menu = (MenuDialog)form.OwnedForms[0];
            Priv.Call(menu, action, menu, EventArgs.Empty);
            Assert.True(form.IsDisposed);
        }
    }
}
