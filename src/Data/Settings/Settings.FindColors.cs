/*
 * Static brushes for the find-result cell colours, made from the Skin strings and frozen by
 * MainWindow.LoadSkinColors each time a skin loads.
 */
using System.Windows.Media;


namespace DupInOut.Data.Settings
{
	public sealed partial class Settings
	{
		public static Brush brushDupListCellFindResetBackColor;
		public static Brush brushDupListCellFindResetForeColor;
		public static Brush brushDupListCellMatchFoundBackColor;
		public static Brush brushDupListCellMatchFound2BackColor;
		public static Brush brushDupListCellMatchFoundForeColor;
		public static Brush brushDupListCellMatchFound2ForeColor;
	}
}
