using System.Windows.Input;

namespace Infragistics.Windows.Ribbon
{
	/// <summary>
	/// Contains commands related to the RibbonWindow.
	/// </summary>
	/// <seealso cref="XamRibbonWindow"/>
	/// <seealso cref="RibbonWindowContentHost"/>
	public static class RibbonWindowCommands
	{
		#region Commands

		#region MaximizeCommand

		/// <summary>
		/// Returns a command that represents a request to maximize the ribbon window.
		/// </summary>
		/// <remarks>
		/// <para class="body">See this sample on <seealso cref="Implementation/XamRibbonWindow/Custom_Buttons_On_The_Caption_Bar">implementation custom buttons on the caption bar</seealso> for an example on how to use this command.</para>
		/// </remarks>
		/// <seealso cref="RestoreCommand"/>
		/// <seealso cref="CloseCommand"/>
		/// <seealso cref="MinimizeCommand"/>
		/// <seealso cref="XamRibbonWindow"/>
		/// <seealso cref="RibbonWindowContentHost"/>
		public static readonly RoutedCommand MaximizeCommand;

		#endregion //MaximizeCommand	

		#region MinimizeCommand

		/// <summary>
		/// Returns a command that represents a request to minimize the ribbon window.
		/// </summary>
		/// <remarks>
		/// <para class="body">See this sample on <seealso cref="Implementation/XamRibbonWindow/Custom_Buttons_On_The_Caption_Bar">implementation custom buttons on the caption bar</seealso> for an example on how to use this command.</para>
		/// </remarks>
		/// <seealso cref="RestoreCommand"/>
		/// <seealso cref="CloseCommand"/>
		/// <seealso cref="MaximizeCommand"/>
		/// <seealso cref="XamRibbonWindow"/>
		/// <seealso cref="RibbonWindowContentHost"/>
		public static readonly RoutedCommand MinimizeCommand;

		#endregion //MinimizeCommand

		#region RestoreCommand

		/// <summary>
		/// Returns a command that represents a request to restore the ribbon window.
		/// </summary>
		/// <remarks>
		/// <para class="body">See this sample on <seealso cref="Implementation/XamRibbonWindow/Custom_Buttons_On_The_Caption_Bar">implementation custom buttons on the caption bar</seealso> for an example on how to use this command.</para>
		/// </remarks>
		/// <seealso cref="MinimizeCommand"/>
		/// <seealso cref="CloseCommand"/>
		/// <seealso cref="MaximizeCommand"/>
		/// <seealso cref="XamRibbonWindow"/>
		/// <seealso cref="RibbonWindowContentHost"/>
		public static readonly RoutedCommand RestoreCommand;

		#endregion //RestoreCommand

		#region CloseCommand

		/// <summary>
		/// Returns a command that represents a request to close the ribbon window.
		/// </summary>
		/// <remarks>
		/// <para class="body">See this sample on <seealso cref="Implementation/XamRibbonWindow/Custom_Buttons_On_The_Caption_Bar">implementation custom buttons on the caption bar</seealso> for an example on how to use this command.</para>
		/// </remarks>
		/// <seealso cref="RestoreCommand"/>
		/// <seealso cref="MinimizeCommand"/>
		/// <seealso cref="MaximizeCommand"/>
		/// <seealso cref="XamRibbonWindow"/>
		/// <seealso cref="RibbonWindowContentHost"/>
		public static readonly RoutedCommand CloseCommand;

		#endregion //CloseCommand 	

		#endregion //Commands

		#region Constructor

		/// <summary>
		/// Runs once per AppDomain before first use, so every window shares these four instances.
		/// RoutedCommand matches bindings by instance, so handlers must use these fields and not
		/// new commands with the same names.
		/// </summary>
		static RibbonWindowCommands()
		{
			// The string is the command's Name, and the owner type is this class. No input
			// gestures are attached, so the command fires only when a control or code invokes it
			// and the window has a matching CommandBinding.
			MaximizeCommand = new RoutedCommand( "Maximize", typeof( RibbonWindowCommands ) );
			MinimizeCommand = new RoutedCommand( "Minimize", typeof( RibbonWindowCommands ) );
			RestoreCommand = new RoutedCommand( "Restore", typeof( RibbonWindowCommands ) );
			CloseCommand = new RoutedCommand( "Close", typeof( RibbonWindowCommands ) );
		}

		#endregion Constructor
	}
}
