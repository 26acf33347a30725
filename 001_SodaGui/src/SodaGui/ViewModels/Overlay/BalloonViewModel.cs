/*
 * Property bag for a balloon view. The host fills in the text, width, commands and arrow settings.
 * The view binds to computed properties that turn ArrowDirection into which arrow is visible and
 * how the content and arrow are offset. All settable members are auto-properties that raise no
 * notification, so values should be in place before the view binds. The computed properties are
 * evaluated again on each read.
 */
using System.Windows;
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Overlay
{
    internal class BalloonViewModel : SharedPropertyBase
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string OkButtonText { get; set; }
        public double BaloonWidth { get; set; }
        public Visibility HelpButtonVisibility { get; set; }
        public string HelpText { get; set; }
        
        public ICommand HelpButtonCmd { get; set; }
        public ICommand OkButtonCmd { get; set; }

        public BaloonDirection ArrowDirection { get; set; }
        public double ArrowHorizontalOffset { get; set; }
        public double ArrowVerticalOffset { get; set; }

        /// <summary>
        /// For the four named directions exactly one of these flags is true. Any other
        /// ArrowDirection value leaves all four false.
        /// </summary>
        public bool IsEnableLeftAllow => this.ArrowDirection == BaloonDirection.Left;
        public bool IsEnableRightAllow => this.ArrowDirection == BaloonDirection.Right;
        public bool IsEnableTopAllow => this.ArrowDirection == BaloonDirection.Top;
        public bool IsEnableBottomAllow => this.ArrowDirection == BaloonDirection.Bottom;

        public Thickness DisplayAreaMargin
        {
            get
            {
                // The margin is applied on the same side as the arrow, for example Left gives
                // Thickness(12,0,0,0). Any other direction gets no margin.
                switch (this.ArrowDirection)
                {
                    case BaloonDirection.Left:
                        return new Thickness(12, 0, 0, 0);

                    case BaloonDirection.Top:
                        return new Thickness(0, 12, 0, 0);

                    case BaloonDirection.Right:
                        return new Thickness(0, 0, 12, 0);

                    case BaloonDirection.Bottom:
                        return new Thickness(0, 0, 0, 12);

                    default:
                        return new Thickness(0);
                }
            }
        }

        public Thickness ArrowMargin
        {
            get
            {
                // The offset goes on one side and its negative on the opposite side, so the arrow
                // shifts without changing its total size. For example, Left with
                // ArrowVerticalOffset 5 gives Thickness(0,5,0,-5). Top and Bottom use
                // ArrowHorizontalOffset in the same way.
                switch (this.ArrowDirection)
                {
                    case BaloonDirection.Left:
                    case BaloonDirection.Right:
                        return new Thickness(0, this.ArrowVerticalOffset, 0, -this.ArrowVerticalOffset);

                    case BaloonDirection.Top:
                    case BaloonDirection.Bottom:
                        return new Thickness(this.ArrowHorizontalOffset, 0, -this.ArrowHorizontalOffset, 0);

                    default:
                        return new Thickness(0);
                }
            }
        }

        /// <summary>
        /// Both alignments default to centre unless the host overrides them.
        /// </summary>
        public HorizontalAlignment ArrowHorizontalAlignment { get; set; } = HorizontalAlignment.Center;
        public VerticalAlignment ArrowVerticalAlignment { get; set; } = VerticalAlignment.Center;

        public BalloonViewModel()
        {

        }
    }
}
