/*
 * Compile-time constants shared by the calculator: size limits, the key strings used for typed
 * keys, and the notification names. Each key constant is a plain string.
 */
namespace MuxCalc {
	static class Constants 
	{

		public const int kMaxDigits = 12;

		public const int kMaxCellCount = 32;

		public const double kKeypadOffset = 10;

		/* Calculator Key Constants */
		public const string kDigits    = "0123456789";
		public const string kPeriod    = ".";
		public const string kOperators = @"+-*/";
		/// <summary>
		/// kEquals holds two characters, a carriage return followed by "=".
		/// </summary>
		public const string kEquals    = "\r"+"=";
		public const string kDelete    = "\b";
		public const string kClearAll  = "C";
		public const string kInvSign   = "I";
		public const string kReset     = "R";

		/* Helper strings */
		public const string kNegativePrefix = "-";
		public const string kPlus = "+";

		/* Notifications */
    public const string kCalcPadDidTypedNotification = "CalcPadDidTypedNotification";
    /// <summary>
    /// Each notification constant's value is the same text as its name without the k prefix.
    /// </summary>
    public const string kTableViewSelectionDidChangeNotificationEx = "TableViewSelectionDidChangeNotificationEx";
    public const string kTableViewEditingDidBeginNotification = "TableViewEditingDidBeginNotification";
    public const string kTableViewUpdateCellValueNotification = "TableViewUpdateCellValueNotification";
    public const string kTableViewCellDidTouchNotification = "TableViewCellDidTouchNotification";
    public const string kSelectResetModeNotification = "SelectResetModeNotification";
    public const string kKeypadBecomeVisibleNotification = "KeypadBecomeVisibleNotification";
    public const string kKeypadBecomeInvisibleNotification = "KeypadBecomeInvisibleNotification";
	}
}
