/*
 * Supplies small WPF controls: a button whose automation peer reports no localized control type, a
 * text block that builds its text by alternating plain strings with red-decorated strings from two
 * bound lists, and a content control that runs a bound command on mouse down. Both text lists
 * share one change callback, so setting either list rebuilds the whole text from the current
 * values of both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;

namespace SodaGui.Views.Controls
{
	internal class CommonAutomatedControls
	{
	}

	public class CustomButton : Button
	{
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			// The custom peer is what changes the control type reported to automation clients for
			// this button.
			return new CustomAutomationPeer(this);
		}
	}

	public class CustomAutomationPeer : FrameworkElementAutomationPeer
	{
		public CustomAutomationPeer(FrameworkElement owner) : base(owner)
		{
		}
		protected override string GetLocalizedControlTypeCore()
		{
			// Returning an empty string replaces the localized control type name the base peer
			// would report.
			return string.Empty;
		}
	}

	public class DecoratableTextBlock : TextBlock
	{
		//default text list
		public static readonly DependencyProperty DefaultTextListProperty =
			DependencyProperty.Register("DefaultTextList", typeof(List<string>), typeof(DecoratableTextBlock),
				new PropertyMetadata(null, OnDecorateSettingChanged));

		public List<string> DefaultTextList
		{
			get { return (List<string>)GetValue(DefaultTextListProperty); }
			set { SetValue(DefaultTextListProperty, value); }
		}
		//decorated text list
		public static readonly DependencyProperty DecorateTextListProperty =
			DependencyProperty.Register("DecorateTextList", typeof(List<string>), typeof(DecoratableTextBlock),
				new PropertyMetadata(null, OnDecorateSettingChanged));

		public List<string> DecorateTextList
		{
			get { return (List<string>)GetValue(DecorateTextListProperty); }
			set { SetValue(DecorateTextListProperty, value); }
		}

		static DecoratableTextBlock()
		{
			// Points the default style key at this type, so a theme style keyed to
			// DecoratableTextBlock applies.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DecoratableTextBlock), new FrameworkPropertyMetadata(typeof(DecoratableTextBlock)));
		}

		private static void OnDecorateSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is DecoratableTextBlock)) return;
			var textBlock = (DecoratableTextBlock)d;

			//clear old content
			textBlock.Inlines.Clear();

			//set text
			int count = Math.Max(textBlock.DefaultTextList?.Count ?? 0, textBlock.DecorateTextList?.Count ?? 0);
			// Example: Default ["a","b","c"] and Decorate ["x"] give count 3 and inlines a, x, b,
			// "", c, "", since missing entries become empty strings.
			for (int i = 0; i < count; i++)
			{
				//add default text
				var defaultText = textBlock.DefaultTextList?.ElementAtOrDefault(i) ?? string.Empty;
				textBlock.Inlines.Add(defaultText);

				//decorate text
				var decorateText = textBlock.DecorateTextList?.ElementAtOrDefault(i) ?? string.Empty;
				// Each decorated run gets its own decoration collection with a red pen of
				// thickness 2.
				Run decorateInline = new Run(decorateText) { TextDecorations = new TextDecorationCollection { new TextDecoration { Pen = new Pen { Brush = Brushes.Red, Thickness = 2 } } } };
				textBlock.Inlines.Add(decorateInline);
			}
		}

	}


	public class ClickPanel : ContentControl
	{
		public static readonly DependencyProperty OnMouseDownCmdProperty =
			DependencyProperty.Register("OnMouseDownCmd", typeof(ICommand), typeof(ClickPanel),
				new PropertyMetadata((PropertyChangedCallback)null));

		public ICommand OnMouseDownCmd
		{
			get { return (ICommand)GetValue(OnMouseDownCmdProperty); }
			set { SetValue(OnMouseDownCmdProperty, value); }
		}

		static ClickPanel()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ClickPanel), new FrameworkPropertyMetadata(typeof(ClickPanel)));
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);
			// Passes the panel itself as the command parameter, after base handling; with no
			// command bound nothing runs.
			OnMouseDownCmd?.Execute(this);
		}
	}
} 
