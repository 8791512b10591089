/*
 * Shows the MessageBoxTimeout form modally and checks both ways it closes. It can close by its own
 * countdown, giving the default return value passed to the constructor. It can also close by a
 * button click, which sets ReturnValue to ok or cancel. The constructor's strings are expected to
 * appear on the named child controls. A last test checks that SendMessageHelper.CreateWindowTitle
 * gives a window with a non-zero handle.
 */
using System;
using System.Windows.Forms;
using calravia.common.utils.ipc;
using Xunit;

namespace GaldeTix.Tests
{
    public class MessageBoxTimeoutTests
    {
        /// <summary>
        /// Builds a dialog whose default result is cancel. With remainingTime 1, ShowDialog returns
        /// by itself once the countdown ends.
        /// </summary>
        private static MessageBoxTimeout NewDialog(int remainingTime)
        {
            return new MessageBoxTimeout("title", "message", "remaining", remainingTime, "ok text", "cancel text", MessageBoxTimeout.MessageBoxRetval.cancel);
        }

        [Fact]
        public void ClosesByItselfOnTimeoutWithTheDefaultValue()
        {
            using (MessageBoxTimeout dialog = NewDialog(1))
            {
                dialog.ShowDialog();

                Assert.Equal(MessageBoxTimeout.MessageBoxRetval.cancel, dialog.ReturnValue);
                Assert.Equal("title", dialog.Text);
                Assert.Equal("message", dialog.Controls["textBoxMessage"].Text);
                Assert.Equal("remaining", dialog.Controls["labelRemainingTimeDesc"].Text);
                // The label is read after the dialog has closed and still holds the starting value
                // "1".
                Assert.Equal("1", dialog.Controls["labelRemainingTime"].Text);
                Assert.Equal("ok text", dialog.Controls["buttonOk"].Text);
                Assert.Equal("cancel text", dialog.Controls["buttonCancel"].Text);
            }
        }

        [Theory]
        [InlineData("buttonOk", MessageBoxTimeout.MessageBoxRetval.ok)]
        [InlineData("buttonCancel", MessageBoxTimeout.MessageBoxRetval.cancel)]
        public void ButtonsCloseTheDialogWithTheirValue(string buttonName, MessageBoxTimeout.MessageBoxRetval expected)
        {
            // The default here is undefined, so only the clicked button can give ok or cancel.
            using (MessageBoxTimeout dialog = new MessageBoxTimeout("title", "message", "remaining", 30, "ok", "cancel", MessageBoxTimeout.MessageBoxRetval.undefined))
            {
                // The click is raised from Shown, so it runs inside the modal loop once the form
                // is visible.
                dialog.Shown += (sender, e) => ((Button)dialog.Controls[buttonName]).PerformClick();
                DateTime start = DateTime.Now;
                dialog.ShowDialog();

                Assert.Equal(expected, dialog.ReturnValue);
                // With a countdown of 30, returning in under 20 seconds shows that the button
                // closed the dialog, not the timeout.
                Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(20));
            }
        }

        [Fact]
        public void CreateWindowTitleGivesAWindowWithAHandle()
        {
            CommunicationSubClass window = SendMessageHelper.CreateWindowTitle("GaldeTix test window");
            Assert.NotEqual(IntPtr.Zero, window.Handle);
        }
    }
}
