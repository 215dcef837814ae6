using System.Windows;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Dialogs
{
	/// <summary>
	/// This class is the Message Check Box Dialog class.
	/// </summary>
	/// 
	public partial class MessageCheckBoxDialog
	{
		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="strTitle"></param>
		/// <param name="strMessage"></param>
		/// <param name="checkBoxText"></param>
		/// <param name="confirmButton"></param>
		/// <param name="declineButton"></param>
		public MessageCheckBoxDialog(string strTitle, string strMessage, string checkBoxText, string confirmButton, string declineButton)
			  : base()
		{
			InitializeComponent();
			// The dialog is its own DataContext, so the checkbox binds to IsCheckBoxChecked below.
			// The caller reads that property after ShowDialog returns.
			DataContext = this; //For data binding to DLL

			Title = strTitle;
			OverrideTitle = Title;
			txtMessage.Text = strMessage;
			chkBox.Content = checkBoxText;
			btnOk.Content = confirmButton;
			btnCancel.Content = declineButton;
		}

		/// <summary>
		/// This has no change notification. The checkbox writes it, but a value set in code after
		/// loading is not shown.
		/// </summary>
		public bool IsCheckBoxChecked { get; set; }

		private void OkButtonOnClick(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}

		private void CancelButtonOnClick(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}
	} 
} 
