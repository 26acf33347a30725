using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;

using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Views;

namespace SodaGui.ViewModels {
	public class SoftwareInfoTabViewModel : ViewModelBase {
		/// <summary>Send mail command.</summary>
		public ICommand SendMailCmd { get; private set; }

		public SoftwareInfoTabViewModel(Frame frame) : base(frame) {
			Model = new SoftwareInfoTabModel();
			SendMailCmd = new SimpleCommand(OnSendMail);
		}

		#region Properties

		//View Property
		public string Version { get { return Model.Version; } }
		public List<string> OpenSource { get { return Model.OpenSource; } }
		public string CopyRight { get { return Model.CopyRight; } }

		#endregion

		#region Model
		protected SoftwareInfoTabModel Model { get; private set; }
		#endregion

		#region Private Methods

		/// <summary>
		/// The parameter is expected to be the address string. A non-string parameter becomes null,
		/// and concatenation turns it into an empty address, giving "mailto:?Subject=…". The whole
		/// URI is escaped before the shell opens it.
		/// </summary>
		private void OnSendMail(object parameter) {
			string support = parameter as string;
			Process.Start(System.Uri.EscapeUriString("mailto:" + support + "?Subject=" + Properties.Resources.IDS_SoftwareInfo_Email_Subject));
		}

		#endregion
	}
}
