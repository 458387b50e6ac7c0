/*
 * WinForms dialogs behind IMessagingService, captioned with the product name; the number prompt
 * uses the Visual Basic InputBox.
 */
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace Mars.inPhoto.Core.Services
{
	public class MessagingService : IMessagingService, IService
	{
		public bool ErrorDialog(string text)
		{
			return MessageBox.Show(text, Application.ProductName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry;
		}

		public void Error(string text)
		{
			MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public bool NumberInputDialog(string title, string prompt, int min, int max, ref int value)
		{
			// Cancel gives "", no number.
			int number;
			// An out-of-range entry counts like Cancel: with min 1 and max 60, typing 90 returns
			// false and leaves value unchanged.
			if (!int.TryParse(Interaction.InputBox(prompt, title, value.ToString()), out number) || number < min || number > max)
				return false;
			value = number;
			return true;
		}
	}
}
