/*
 * Holds one on/off switch for each navigator button, 16 booleans backed by private fields whose
 * initializers match their DefaultValue attributes. Every setter here calls the inherited
 * OptionChanged when its value actually changes, so a single toggle notifies once. ClearAllCore
 * turns every button off by writing the fields directly, which skips those calls. MovePrevPage,
 * MoveNextPage, GoToPage and SelectPage also exist on PagerButtons as separate fields, so setting
 * them in one class does not affect the other.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public class NavigatorButtons : Options
	{

		/// <summary>
		/// Internal: only assembly code constructs it, passing the owning grid to the Options base.
		/// </summary>
		internal NavigatorButtons(ASPxGrid owner):base(owner)
		{}

		/// <summary>
		/// Direct field writes, so none of the 16 assignments calls OptionChanged. A button field
		/// missing from this list would keep its value after a clear.
		/// </summary>
		protected override void ClearAllCore()
		{
			moveFirst = false;
			movePrevPage = false;
			movePrev = false;
			changePageSize = false;
			moveNext = false;
			moveNextPage = false;
			moveLast = false;
			goToPage = false;
			selectPage = false;
			insertRow = false;
			appendRow = false;
			editRow = false;
			deleteRow = false;
			refresh = false;
			ok = false;
			cancel = false;
		}


		/// <summary>
		/// Most buttons start enabled; only GoToPage, SelectPage and AppendRow start false. Each
		/// DefaultValue attribute must match its initializer so the designer skips values that were
		/// never changed.
		/// </summary>
		private bool moveFirst = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool MoveFirst
		{
			get { return moveFirst; }
			set
			{
				// Comparing first makes assigning the current value a no-op: MoveFirst = true on a
				// fresh instance calls nothing, while MoveFirst = false calls OptionChanged once.
				if(moveFirst != value)
				{
					moveFirst = value;
					OptionChanged();
				}
			}
		}

		private bool movePrevPage = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool MovePrevPage
		{
			get { return movePrevPage; }
			set
			{
				if(movePrevPage != value)
				{
					movePrevPage = value;
					OptionChanged();
				}
			}
		}

		private bool movePrev = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool MovePrev
		{
			get { return movePrev; }
			set
			{
				if(movePrev != value)
				{
					movePrev = value;
					OptionChanged();
				}
			}
		}

		private bool changePageSize = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool ChangePageSize
		{
			get { return changePageSize; }
			set
			{
				if(changePageSize != value)
				{
					changePageSize = value;
					OptionChanged();
				}
			}
		}

		private bool moveNext = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool MoveNext
		{
			get { return moveNext; }
			set
			{
				if(moveNext != value)
				{
					moveNext = value;
					OptionChanged();
				}
			}
		}

		private bool moveNextPage = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool MoveNextPage
		{
			get { return moveNextPage; }
			set
			{
				if(moveNextPage != value)
				{
					moveNextPage = value;
					OptionChanged();
				}
			}
		}

		private bool moveLast = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool MoveLast
		{
			get { return moveLast; }
			set
			{
				if(moveLast != value)
				{
					moveLast = value;
					OptionChanged();
				}
			}
		}

		/// <summary>
		/// Defaults to false here but to true in PagerButtons, so the two GoToPage switches start
		/// out different.
		/// </summary>
		private bool goToPage = false;
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool GoToPage
		{
			get { return goToPage; }
			set
			{
				if(goToPage != value)
				{
					goToPage = value;
					OptionChanged();
				}
			}
		}

		private bool selectPage = false;
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool SelectPage
		{
			get { return selectPage; }
			set
			{
				if(selectPage != value)
				{
					selectPage = value;
					OptionChanged();
				}
			}
		}

		private bool insertRow = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool InsertRow
		{
			get { return insertRow; }
			set
			{
				if (insertRow != value)
				{
					insertRow = value;
					OptionChanged();
				}
			}
		}

		/// <summary>
		/// AppendRow starts off while InsertRow starts on; they are independent fields, so setting
		/// one does not change the other.
		/// </summary>
		private bool appendRow = false;
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool AppendRow
		{
			get { return appendRow; }
			set
			{
				if (appendRow != value)
				{
					appendRow = value;
					OptionChanged();
				}
			}
		}

		private bool editRow = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool EditRow
		{
			get { return editRow; }
			set
			{
				if(editRow != value)
				{
					editRow = value;
					OptionChanged();
				}
			}
		}

		private bool deleteRow = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool DeleteRow
		{
			get { return deleteRow; }
			set
			{
				if(deleteRow != value)
				{
					deleteRow = value;
					OptionChanged();
				}
			}
		}

		private bool refresh = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Refresh
		{
			get { return refresh; }
			set
			{
				if(refresh != value)
				{
					refresh = value;
					OptionChanged();
				}
			}
		}

		private bool ok = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Ok
		{
			get { return ok; }
			set
			{
				if(ok != value)
				{
					ok = value;
					OptionChanged();
				}
			}
		}

		private bool cancel = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Cancel
		{
			get { return cancel; }
			set
			{
				if(cancel != value)
				{
					cancel = value;
					OptionChanged();
				}
			}
		}
	}
}
