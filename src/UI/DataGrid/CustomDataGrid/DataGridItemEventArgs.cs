using System;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid 
{
	/// <summary>
	/// Provides information used by the CommandEventHandler.
	/// </summary>
	public sealed class ItemCommandEventArgs: CommandEventArgs 
	{
		/// <summary>
		/// The item that contained the control that raised the command. The command name and
		/// argument come from the original event arguments.
		/// </summary>
		ASPxGridItem item;
		object commandSource;
	    /// <summary>
		/// Item command event args.
	    /// </summary>
		/// <param name="item"></param>
		/// <param name="commandSource"></param>
		/// <param name="originalArgs"></param>
		public ItemCommandEventArgs(ASPxGridItem item, object commandSource, CommandEventArgs originalArgs): base(originalArgs)
	    {
			this.item = item;
			this.commandSource = commandSource;
		}
		/// <summary>
		/// Gets the ASPxGridItem object of the item that raised the event.
		/// </summary>
		public ASPxGridItem Item 
		{
			get {return item;}
		}
		/// <summary>
		/// Gets the source of the event (the control that raised the event).
		/// </summary>
		public object CommandSource 
		{
			get {return commandSource;}
		}
	}

	/// <summary>
	/// ItemCommandEventHandler is the event raised when a button control inside a ASPxGrid control is clicked.
	/// </summary>
	/// <param name="source"></param>
	/// <param name="e"></param>
	public delegate void ItemCommandEventHandler(object source, ItemCommandEventArgs e);

	/// <summary>
	/// Provides information used by the ASPxGrid.ItemCreated and ASPxGrid.ItemDataBound events.
	/// </summary>
	public sealed class ItemEventArgs: EventArgs 
	{
		ASPxGridItem item;
	    /// <summary>
		/// Item event args.
	    /// </summary>
		/// <param name="item"></param>
		public ItemEventArgs(ASPxGridItem item)
		{
			this.item = item;
		}
		/// <summary>
		/// Gets the ASPxGridItem object for the DataGridItemEventArgs.
		/// </summary>
		public ASPxGridItem Item 
		{
			get {return item;}
		}
	}

	/// <summary>
	/// ItemEventHandler defines a method for handling ASPxGrid.ItemCreated and ASPxGrid.ItemDataBound events.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	public delegate void ItemEventHandler(object sender, ItemEventArgs e);

	/// <summary>
	/// Provides information used by the ASPxGrid.GetNewKeyValue event.
	/// </summary>
	public class GetNewKeyValueEventArgs:EventArgs 
	{
		/// <summary>
		/// Starts with the value given to the constructor. A handler of GetNewKeyValue replaces it
		/// with the key to use for a new row.
		/// </summary>
		object keyValue=null;
		/// <summary>
		/// Gets or sets a new key value.
		/// </summary>
		public object KeyValue 
		{
			get {return keyValue;}
			set {keyValue = value;}
		}
		/// <summary>
		/// Get new key value event args.
		/// </summary>
		/// <param name="keyValue"></param>
		public GetNewKeyValueEventArgs(object keyValue) 
		{
			this.keyValue = keyValue;
		}
	}
}
