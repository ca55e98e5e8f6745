/*
 * Holds seven status-bar section switches; every setter calls the inherited OptionChanged, but
 * only when the value actually changes. Status, VisibleInterval, TotalVisible and TotalRows start
 * on, while PageIndex, PageCount and RecordCount start off, each matching its DefaultValue
 * attribute. ClearAllCore turns all seven off by writing the fields directly, so it makes no
 * OptionChanged calls.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public class StatusBarSections : Options
	{

		/// <summary>
		/// Internal; the owning grid goes straight to the Options base constructor.
		/// </summary>
		internal StatusBarSections(ASPxGrid owner):base(owner)
		{}

		protected override void ClearAllCore()
		{
			status = false;
			pageIndex = false;
			visibleInterval = false;
			pageCount = false;
			totalVisible = false;
			totalRows = false;
			recordCount = false;
		}


		private bool status = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Status
		{
			get { return status; }
			set
			{
				if(status != value)
				{
					status = value;
					OptionChanged();
				}
			}
		}

		/// <summary>
		/// Off by default: setting PageIndex = false on a fresh instance calls nothing, while
		/// PageIndex = true calls OptionChanged once.
		/// </summary>
		private bool pageIndex = false;
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool PageIndex
		{
			get { return pageIndex; }
			set
			{
				if(pageIndex != value)
				{
					pageIndex = value;
					OptionChanged();
				}
			}
		}

		private bool visibleInterval = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool VisibleInterval
		{
			get { return visibleInterval; }
			set
			{
				if(visibleInterval != value)
				{
					visibleInterval = value;
					OptionChanged();
				}
			}
		}

		private bool pageCount = false;
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool PageCount
		{
			get { return pageCount; }
			set
			{
				if(pageCount != value)
				{
					pageCount = value;
					OptionChanged();
				}
			}
		}

		private bool totalVisible = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool TotalVisible
		{
			get { return totalVisible; }
			set
			{
				if(totalVisible != value)
				{
					totalVisible = value;
					OptionChanged();
				}
			}
		}

		private bool totalRows = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool TotalRows
		{
			get { return totalRows; }
			set
			{
				if(totalRows != value)
				{
					totalRows = value;
					OptionChanged();
				}
			}
		}

		/// <summary>
		/// RecordCount also starts off, so a cleared instance differs from a fresh one only in the
		/// four sections that start on.
		/// </summary>
		private bool recordCount = false;
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool RecordCount
		{
			get { return recordCount; }
			set
			{
				if(recordCount != value)
				{
					recordCount = value;
					OptionChanged();
				}
			}
		}
	}
}
