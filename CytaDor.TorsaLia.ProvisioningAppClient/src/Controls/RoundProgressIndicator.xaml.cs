using System.Windows;
using System.Windows.Controls;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Controls
{
    /// <summary>
    /// Interaction logic for RoundProgressIndicator.xaml
    /// </summary>
    public partial class RoundProgressIndicator : UserControl
    {
        /// <summary>
        /// Register a property for the <see cref="ProgressThickness"/>.
        /// </summary>
        public static readonly DependencyProperty ProgressThicknessProperty =
            DependencyProperty.Register(nameof(ProgressThickness), typeof(int), typeof(RoundProgressIndicator), new PropertyMetadata(0));

        /// <summary>
        /// Register a property for the <see cref="ProgressColor"/>.
        /// </summary>
        public static readonly DependencyProperty ProgressColorProperty =
            DependencyProperty.Register(nameof(ProgressColor), typeof(int), typeof(RoundProgressIndicator), new PropertyMetadata(0));

        /// <summary>
        /// Register a property for the <see cref="ToDoColor"/>.
        /// </summary>
        public static readonly DependencyProperty ToDoColorProperty =
            DependencyProperty.Register(nameof(ToDoColor), typeof(int), typeof(RoundProgressIndicator), new PropertyMetadata(0));

        /// <summary>
        /// Register a property for the <see cref="StartingDegrees"/>.
        /// </summary>
        public static readonly DependencyProperty StartingDegreesProperty =
            DependencyProperty.Register(nameof(StartingDegrees), typeof(int), typeof(RoundProgressIndicator), new PropertyMetadata(0));

        /// <summary>
        /// Register a property for the <see cref="EndingDegrees"/>.
        /// </summary>
        public static readonly DependencyProperty EndingDegreesProperty =
            DependencyProperty.Register(nameof(EndingDegrees), typeof(int), typeof(RoundProgressIndicator), new PropertyMetadata(0));

        /// <summary>
        /// Register a property for the <see cref="Diameter"/>.
        /// </summary>
        public static readonly DependencyProperty DiameterProperty =
            DependencyProperty.Register(nameof(Diameter), typeof(int), typeof(RoundProgressIndicator), new PropertyMetadata(60));

        /// <summary>
        /// Register a property for the <see cref="Progress"/>.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register(nameof(Progress), typeof(int), typeof(RoundProgressIndicator), new PropertyMetadata(0));

        /// <summary>
        /// Gets or sets the thickness of the progress indicator.
        /// </summary>
        public int ProgressThickness
        {
            // The default is 0; no range is enforced on any property of this class.
            get => (int) GetValue(ProgressThicknessProperty);
            set => SetValue(ProgressThicknessProperty, value);
        }

        /// <summary>
        /// Gets or sets the color which represents the progress made.
        /// </summary>
        public int ProgressColor
        {
            // The color is held as a plain int; this class does no conversion to a brush or color.
            get => (int) GetValue(ProgressColorProperty);
            set => SetValue(ProgressColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color which represents the remaining progress.
        /// </summary>
        public int ToDoColor
        {
            get => (int) GetValue(ToDoColorProperty);
            set => SetValue(ToDoColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the starting degrees.
        /// </summary>
        public int StartingDegrees
        {
            // Any int is stored as given; values outside 0..360 are not normalized here.
            get => (int) GetValue(StartingDegreesProperty);
            set => SetValue(StartingDegreesProperty, value);
        }

        /// <summary>
        /// Gets or sets the ending degrees.
        /// </summary>
        public int EndingDegrees
        {
            get => (int) GetValue(EndingDegreesProperty);
            set => SetValue(EndingDegreesProperty, value);
        }

        /// <summary>
        /// Gets or sets the diameter.
        /// </summary>
        public int Diameter
        {
            // Diameter is the only property with a non-zero default, 60.
            get => (int) GetValue(DiameterProperty);
            set => SetValue(DiameterProperty, value);
        }

        /// <summary>
        /// Gets or sets the current progress value.
        /// </summary>
        public int Progress
        {
            // Progress is not clamped, unlike PageIndicator.ProgressValue.
            get => (int) GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoundProgressIndicator"/> class.
        /// </summary>
        public RoundProgressIndicator() => InitializeComponent();
    }
}
