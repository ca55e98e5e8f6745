/*
 * Holds five pager switches whose setters call the inherited OptionChanged only on a real change;
 * the fields have no access modifier, so they are private by default. All start true except
 * SelectPage. ClearAllCore sets all five false directly, without calling OptionChanged.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public class PagerButtons : Options
	{

		internal PagerButtons(ASPxGrid owner):base(owner)
		{}

		/// <summary>
		/// A new pager switch must be added here too, or it keeps its value after a clear.
		/// </summary>
		protected override void ClearAllCore()
		{
			movePrevPage = false;
			moveNextPage = false;
			pageIndexes = false;
			goToPage = false;
			selectPage = false;
		}


		bool movePrevPage = true;
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool MovePrevPage 
		{
			get { return movePrevPage; }
			set
			{
				if (movePrevPage != value)
				{
					movePrevPage = value;
					OptionChanged();
				}
			}
		}  
        
		bool moveNextPage = true;
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool MoveNextPage 
		{
			get { return moveNextPage; }
			set
			{
				if (moveNextPage != value)
				{
					moveNextPage = value;
					OptionChanged();
				}
			}
		}  

		bool pageIndexes = true;
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool PageIndexes 
		{
			get { return pageIndexes; }
			set
			{
				if (pageIndexes != value)
				{
					pageIndexes = value;
					OptionChanged();
				}
			}
		}  
        
		/// <summary>
		/// Starts true here, unlike the GoToPage switch in NavigatorButtons, which starts false.
		/// </summary>
		bool goToPage = true;
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool GoToPage 
		{
			get { return goToPage; }
			set
			{
				if (goToPage != value)
				{
					goToPage = value;
					OptionChanged();
				}
			}
		}  

		bool selectPage = false;
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool SelectPage 
		{
			get { return selectPage; }
			set
			{
				if (selectPage != value)
				{
					selectPage = value;
					OptionChanged();
				}
			}
		}  
	}
}
