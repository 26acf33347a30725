/*
 * Acts as the shared DataContext of popup windows. Each show call creates a new PopupWindow owned
 * by OwnerWindow, or by the main window when OwnerWindow is null. It sets the content and the
 * content's data context, copies title, size and resize settings into bound properties, and shows
 * the window without blocking. Closing finds owned windows whose Title equals the last popupTitle
 * set here. Because every window created binds to this one instance, a later show overwrites the
 * properties an earlier popup is using.
 */
using System;

using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views.Popup;

namespace SodaGui.ViewModels {

	public class PopupWindowViewModel : SharedPropertyBase {
		public PopupWindowViewModel() {
			CloseCmd = new SimpleCommand(OnClose);

			PopupVisibility = Visibility.Collapsed;
			PopupTitle = string.Empty;
			SizeToContent = SizeToContent.Manual;
		}

		#region property

		/// <summary>
		/// Set to false on each show and to true only by the close command, before CloseDelegete
		/// runs.
		/// </summary>
		public bool IsClosing { get; set; }

		public ICommand CloseCmd { get; private set; }
		public Window OwnerWindow { get; set; }
		/// <summary>
		/// Invoked only from the close command, not from ClosePopupWindow.
		/// </summary>
		public Action CloseDelegete { get; set; }


		private Visibility popupVisibility;
		public Visibility PopupVisibility {
			get { return popupVisibility; }
			protected set { SetProperty(ref popupVisibility, value); }
		}

		private double popupWindowHeight;
		public double PopupWindowHeight {
			get { return popupWindowHeight; }
			set { SetProperty(ref popupWindowHeight, value); }
		}

		private double popupWindowWidth;
		public double PopupWindowWidth {
			get { return popupWindowWidth; }
			set { SetProperty(ref popupWindowWidth, value); }
		}

		private ResizeMode resizeMode;
		public ResizeMode ResizeMode {
			get { return resizeMode; }
			set { SetProperty(ref resizeMode, value); }
		}

		private FrameworkElement popupContent;
		public FrameworkElement PopupContent {
			get { return popupContent; }
			protected set { SetProperty(ref popupContent, value); }
		}

		private double popupMinHeight;
		public double PopupMinHeight {
			get { return popupMinHeight; }
			set { SetProperty(ref popupMinHeight, value); }
		}

		private double popupMinWidth;
		public double PopupMinWidth {
			get { return popupMinWidth; }
			set { SetProperty(ref popupMinWidth, value); }
		}

		private string popupTitle;
		public string PopupTitle {
			get { return popupTitle; }
			set { SetProperty(ref popupTitle, value); }
		}

		private SizeToContent sizeToContent;
		public SizeToContent SizeToContent {
			get { return sizeToContent; }
			set { SetProperty(ref sizeToContent, value); }
		}

		#endregion
		/// <summary>
		/// The NaN defaults leave size and position unset. In particular, a NaN Left or Top lets
		/// WPF choose where the window appears. Exceptions are logged and swallowed, so the caller
		/// gets no failure signal.
		/// </summary>
		public void ShowPopupWindow(FrameworkElement content, object dataContext, string popupTitle, double width = double.NaN,
							double height = double.NaN, double minHeight = double.NaN, double minWidth = double.NaN,
							double windowLeft = double.NaN, double windowTop = double.NaN, ResizeMode resizeMode = ResizeMode.CanResize) {
			try {
				IsClosing = false;
				PopupWindow window = new PopupWindow() { Owner = OwnerWindow ?? Application.Current.MainWindow, DataContext = this };
				content.DataContext = dataContext;

				var popupContentViewModelBase = dataContext as PopupContentViewModelBase;
				if (popupContentViewModelBase != null) {
					// Lets content view models deriving from PopupContentViewModelBase close their
					// own popup.
					popupContentViewModelBase.CloseRequest = () => this.ClosePopupWindow();
				}
				// Questionnaire content makes the window size to its content height. Nothing here
				// resets this, so later popups on this view model keep the setting.
				if (dataContext is QuestionnaireViewModel) {
					// 表示サイズを自動調節
					SizeToContent = SizeToContent.Height;
				}
				this.PopupContent = content;
				this.PopupVisibility = Visibility.Visible;
				this.PopupTitle = popupTitle;
				this.ResizeMode = resizeMode;
				this.PopupWindowWidth = width;
				this.PopupWindowHeight = height;
				this.PopupMinHeight = minHeight;
				this.PopupMinWidth = minWidth;

				window.Top = windowTop;
				window.Left = windowLeft;

				window.Show();
			} catch (Exception ex) {
				Logger.Error(string.Format("[Error] ShowPopupWindow Error='{0}'", ex.Message));
			}
		}


		/// <summary>
		///  展示
		/// </summary>
		public void ShowPopupWithRelativePosition(FrameworkElement content, object dataContext, string popupTitle, double width, double height,
				HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center, VerticalAlignment verticalAlignment = VerticalAlignment.Center,
				Thickness margin = default(Thickness),
				ResizeMode resizeMode = ResizeMode.CanResize) {
			// Same setup as ShowPopupWindow, but the position is computed from the owner window's
			// bounds and the requested alignment instead of being passed in.
			try {
				IsClosing = false;
				PopupWindow window = new PopupWindow() { Owner = OwnerWindow ?? Application.Current.MainWindow, DataContext = this };
				content.DataContext = dataContext;
				var popupContentViewModelBase = dataContext as PopupContentViewModelBase;
				if (popupContentViewModelBase != null) {
					popupContentViewModelBase.CloseRequest = () => this.ClosePopupWindow();
				}
				if (dataContext is QuestionnaireViewModel) {
					// 表示サイズを自動調節
					SizeToContent = SizeToContent.Height;
				}

				// Example: with the owner at Left 100 and Width 800 and a popup width of 400,
				// Center gives 100 + 400 - 200 = 300. Right with margin.Right 10 gives 100 + 800 -
				// 400 - 10 = 490. Stretch keeps 0, which is the screen's left edge, not the
				// owner's.
				double left = 0.0, top = 0.0;
				switch (horizontalAlignment) {
				case HorizontalAlignment.Left:
					left = window.Owner.Left + margin.Left;
					break;
				case HorizontalAlignment.Center:
					left = window.Owner.Left + (window.Owner.Width / 2.0) - (width / 2.0);
					break;
				case HorizontalAlignment.Right:
					left = window.Owner.Left + window.Owner.Width - width - margin.Right;
					break;
				case HorizontalAlignment.Stretch:
				default:
					break;
				}

				switch (verticalAlignment) {
				case VerticalAlignment.Top:
					top = window.Owner.Top + margin.Top;
					break;
				case VerticalAlignment.Center:
					top = window.Owner.Top + (window.Owner.Height / 2.0) - (height / 2.0);
					break;
				case VerticalAlignment.Bottom:
					top = window.Owner.Top + window.Owner.Height - height - margin.Bottom;
					break;
				case VerticalAlignment.Stretch:
				default:
					break;
				}

				this.PopupContent = content;
				this.PopupVisibility = Visibility.Visible;
				this.PopupTitle = popupTitle;
				this.ResizeMode = resizeMode;
				// PopupMinHeight and PopupMinWidth are not set here and keep whatever an earlier
				// call set.
				this.PopupWindowWidth = width;
				this.PopupWindowHeight = height;

				window.Left = left;
				window.Top = top;

				window.Show();
			} catch (Exception ex) {
				Logger.Error(string.Format("[Error] ShowPopupWindow Error='{0}'", ex.Message));
			}
		}

		/// <summary>
		/// アップデートのみ
		/// </summary>
		/// <param name="content"></param>
		/// <param name="dataContext"></param>
		public void RefreshPopUpWindow(FrameworkElement content, object dataContext) {
			// Swaps the content of the open popup without creating a window. Title, size and
			// position are unchanged.
			content.DataContext = dataContext;
			this.PopupContent = content;
		}

		/// <summary>
		/// Unlike the close command, this path does not set IsClosing and does not call
		/// CloseDelegete.
		/// </summary>
		public void ClosePopupWindow() {
			ClosePopup();
		}

		private void OnClose(object parameter) {
			IsClosing = true;
			CloseDelegete?.Invoke();
			ClosePopup();
		}

		private void ClosePopup() {
			// Only windows owned by OwnerWindow or the main window are searched, and every owned
			// window whose title matches is closed. Visibility collapses even when no window
			// matched.
			foreach (object window in (OwnerWindow ?? Application.Current.MainWindow).OwnedWindows) {
				if (window is Window) {
					Window w = (Window)window;
					if (w.Title == popupTitle) {
						w.Close();
					}
				}
			}
			PopupVisibility = Visibility.Collapsed;
		}
	}
}
