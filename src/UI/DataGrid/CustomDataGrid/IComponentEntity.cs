/*
 * Lets an object report the IComponent that owns it through a single read-only property.
 */
using System.ComponentModel;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public interface IComponentEntity
	{
		IComponent OwnerComponent
		{
			get;
		}
	}
}
