/*
 * Drives the dialogs by arming When before the call that shows them. The timer callback finds the
 * visible form inside the modal loop, reads or clicks it, and closes it. The blocking call then
 * returns and the test checks what was captured.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Dialogs;
using PrintEnvelope;
using Xunit;
using static Tests.Dialogs.EnvelopeUi;

namespace Tests.Dialogs
{
    // Messages and the error window of the envelope program (MessageDialogs, FormError)
    [Collection("Dialogs")]
    public class MessageDialogsTests
    {
        [Fact]
        public void ErrorWindowShowsTheMessageItsCauseAndDetails()
        {
            string message = null, cause = null, details = null;
            bool taller = false;
            // This must be armed before ShowError, which does not return until the form is closed.
            When<FormError>(form =>
            {
                message = form.MessageLabel.Text;
                cause = form.InnerMessageLabel.Text;
                details = form.DetailTextBox.Text;
                int height = form.Height;
                // Checking the details box must make the form taller than before.
                form.DetailsCheckBox.Checked = true;
                taller = form.Height > height;
                form.CloseButton.PerformClick();
            });
            MessageDialogs.ShowError(new InvalidOperationException("Принтер не отвечает", new TimeoutException("Истекло время")));

            Assert.Equal("Принтер не отвечает", message);
            Assert.Equal("Истекло время", cause);
            Assert.Contains("InvalidOperationException", details);
            Assert.True(taller);
        }

        [Fact]
        public void QuestionReturnsTheAnswerChosen()
        {
            // The message box is matched as any visible form with exactly two buttons, and its
            // button with the text Yes is clicked.
            When(box => box.Controls.OfType<Button>().Count() == 2, box =>
                box.Controls.OfType<Button>().First(b => b.Text == "Yes").PerformClick());

            // With a null owner, the answer comes back as true for Yes.
            Assert.True(MessageDialogs.AskYesNo(null, "Напечатать конверты?"));
        }
    }
}
