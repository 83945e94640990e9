/*
 * Wraps MessageBox.Show so every prompt uses the product name as its caption, with a fixed button
 * and icon set for each kind of message. The two question helpers turn the dialog result into a
 * bool. Errors are shown instead in the separate FormError window, which is disposed once it
 * closes.
 */
using System;
using System.Windows.Forms;

namespace Dialogs
{
    internal sealed class MessageDialogs
    {
        /// <summary>
        /// Показ сообщения-предупреждения
        /// </summary>
        public static void ShowWarning(IWin32Window owner, string text) =>
            MessageBox.Show(owner, text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

        public static void ShowInformation(IWin32Window owner, string text) =>
            MessageBox.Show(owner, text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);

        /// <summary>
        /// Only DialogResult.Yes yields true; every other result yields false.
        /// </summary>
        public static bool AskYesNo(IWin32Window owner, string text) =>
            MessageBox.Show(owner, text, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

        /// <summary>
        /// Only DialogResult.OK yields true, so Cancel or any other result counts as a refusal.
        /// </summary>
        public static bool ConfirmOkCancel(IWin32Window owner, string text) =>
            MessageBox.Show(owner, text, Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;

        /// <summary>
        /// Passes a null owner, so the box is shown without an explicit parent window.
        /// </summary>
        public static void ShowNotImplemented() => ShowInformation(null, "Данная функциональность еще не реализована.");

        /// <summary>
        /// Отображение ошибки со стандартными возможностями
        /// </summary>
        public static void ShowError(Exception exception) { using (PrintEnvelope.FormError form = new PrintEnvelope.FormError(exception)) form.ShowDialog(); }
    }
}
