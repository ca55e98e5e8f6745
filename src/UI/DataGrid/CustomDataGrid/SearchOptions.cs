/*
 * Holds five search switches, all starting true to match their DefaultValue attributes. None of
 * the setters call OptionChanged, so changing a search switch raises no notification from this
 * class; the equality checks only skip writes that would change nothing. ClearAllCore sets all
 * five false by writing the fields directly.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public class SearchOptions : Options
	{

		internal SearchOptions(ASPxGrid owner):base(owner)
		{}

		/// <summary>
		/// Every switch starts true, so after this call each one differs from its DefaultValue and
		/// the designer would persist it.
		/// </summary>
		protected override void ClearAllCore()
		{
			startFromFirst = false;
			searchForward = false;
			keepSearching = false;
			cycleSearching = false;
			ignoreCase = false;
		}


		bool startFromFirst = true;
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool StartFromFirst
		{
			get { return startFromFirst; }
			set
			{
				if (startFromFirst != value)
				{
					startFromFirst = value;
				}
			}
		}

		bool searchForward = true;
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool SearchForward
		{
			get { return searchForward; }
			set
			{
				if (searchForward != value)
				{
					searchForward = value;
				}
			}
		}

		bool keepSearching = true;
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool KeepSearching
		{
			get { return keepSearching; }
			set
			{
				if (keepSearching != value)
				{
					keepSearching = value;
				}
			}
		}

		bool cycleSearching = true;
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool CycleSearching
		{
			get { return cycleSearching; }
			set
			{
				if (cycleSearching != value)
				{
					cycleSearching = value;
				}
			}
		}

		bool ignoreCase = true;
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool IgnoreCase
		{
			get { return ignoreCase; }
			set
			{
				if (ignoreCase != value)
				{
					ignoreCase = value;
				}
			}
		}
	}
}
