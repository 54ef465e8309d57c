/*
 * Builds a fixed right-click menu for the SFC editor whose items are commands looked up by enum
 * value through GetCommand, in a fixed order split into five groups by separators. The items carry
 * no handlers of their own; each acts through the command it is given.
 */
using System.Windows.Controls;
using Draverio.Common.UI;

namespace Draverio.View.CodeSys.SFCs
{
	/// <summary>
	///コンテキストメニュー
	/// </summary>
	public class PouSfcCtxMenu : ContextMenu
	{
		public PouSfcCtxMenu()
		{
			// Editing group: cut, copy, paste and delete, in that order.
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.edit_cut ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.edit_copy ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.edit_paste ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.edit_delete ) } );
			Items.Add( new Separator() );
			// Group of transition, step and choice insertion commands, named by their enum values
			// as they stand.
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_transition_plus_down ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_transition_plus_right ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_transition_plus_step ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.stepplus_right_left ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_choice_plus_down ) } );
			Items.Add( new Separator() );
			// Group of the five parallel-branch conversion commands: down to right, left and
			// parallel, then right and left to down.
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_para_down_to_right ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_para_down_to_left ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_para_down_to_parallel ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_para_right_to_down ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_para_left_to_down ) } );
			Items.Add( new Separator() );
			// Choice group, with the before and after variants of the down command.
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_choice_down_to_before ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_choice_down_to_after ) } );
			Items.Add( new Separator() );
			// Closing group of the four open commands for properties, actions, transitions and
			// text.
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_open_prop ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_open_actions ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_open_trans ) } );
			Items.Add( new MenuItem() { Command = Draverio.Common.App.MC.GetCommand( Enum_MUICommand.sfc_open_text ) } );
		}
	}
}
