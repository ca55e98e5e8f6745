/*
 * Builds the modal dialog for editing a collection: a list of items on the left, a property grid
 * on the right, and Add, Remove, Up, Down, OK, Cancel and Help buttons. It adds no click or
 * selection handlers of its own; the controls are exposed through internal read-only properties so
 * that a caller such as BarItemCollectionEditor can attach handlers and fill the list. That caller
 * passes the selected item to UpdateForm whenever the selection changes. The list box is
 * owner-drawn, so each row gets a numbered header cell before the item's ToString text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WebCtrl.UI.DataGrid.CustomDataGrid.Design
{
	/// <summary>
	/// CollectionEditorForm is generic collection editor. It implements
	/// the forms part only.
	/// </summary>
	internal class CollectionEditorForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelDelimit;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonUp;
		private System.Windows.Forms.Button buttonDown;
		private System.Windows.Forms.ListBox listBox;
		private System.Windows.Forms.ComboBox typesList;
		private System.Windows.Forms.Label labelTypes;
		private System.Windows.Forms.Label labelItems;
		private System.Windows.Forms.Button buttonRetrieve;
		private System.Windows.Forms.Label labelObjectType;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		internal System.Windows.Forms.Label LabelTypes
		{
			get{return this.labelTypes;}
		}
		internal System.Windows.Forms.Label LabelItems
		{
			get{return this.labelItems;}
		}
		internal System.Windows.Forms.Label LabelObjectType
		{
			get{return this.labelObjectType;}
		}
		internal System.Windows.Forms.ComboBox TypesList
		{
			get{return this.typesList;}
		}
		internal System.Windows.Forms.ListBox ListBox
		{
			get{return this.listBox;}
		}
		internal System.Windows.Forms.PropertyGrid PropertyGrid
		{
			get{return this.propertyGrid;}
		}
		internal System.Windows.Forms.Button ButtonAdd
		{
			get{return this.buttonAdd;}
		}
		internal System.Windows.Forms.Button ButtonRemove
		{
			get{return this.buttonRemove;}
		}
		internal System.Windows.Forms.Button ButtonRetrieve
		{
			get{return this.buttonRetrieve;}
		}
		internal System.Windows.Forms.Button ButtonDown
		{
			get{return this.buttonDown;}
		}
		internal System.Windows.Forms.Button ButtonUp
		{
			get{return this.buttonUp;}
		}

		/// <summary>
		/// InitializeComponent must run first because it creates propertyGrid and listBox, which
		/// the next lines use. UpdateForm(null) leaves Remove, Up and Down disabled until a caller
		/// reports a selected item.
		/// </summary>
		internal CollectionEditorForm(IServiceProvider provider)
		{
			InitializeComponent();
			
			// Create the service provider and give it to the property grid
			propertyGrid.Site = new PropertyGridSite(provider, propertyGrid);
			
			this.MinimumSize = new Size(200, 300);

			// The list uses OwnerDrawFixed, so every row has this height: for example, a font
			// height of 13 and a border height of 1 give 13 + 1 * 2 = 15 pixels.
			listBox.ItemHeight = this.Font.Height + SystemInformation.BorderSize.Height * 2;

			UpdateForm(null);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (null != components)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region generic code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (CollectionEditorForm));
			this.labelObjectType = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.labelItems = new System.Windows.Forms.Label();
			this.labelDelimit = new System.Windows.Forms.Label();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.listBox = new System.Windows.Forms.ListBox();
			this.buttonUp = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this.typesList = new System.Windows.Forms.ComboBox();
			this.labelTypes = new System.Windows.Forms.Label();
			this.buttonRetrieve = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelObjectType
			// 
			this.labelObjectType.AutoSize = true;
			this.labelObjectType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.labelObjectType.Location = new System.Drawing.Point(298, 9);
			this.labelObjectType.Name = "labelObjectType";
			this.labelObjectType.Size = new System.Drawing.Size(54, 16);
			this.labelObjectType.TabIndex = 4;
			this.labelObjectType.Text = "对象类型";
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(223, 406);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(106, 27);
			this.buttonOK.TabIndex = 7;
			this.buttonOK.Text = "确定";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(337, 406);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(106, 27);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = "取消";
			// 
			// buttonRemove
			// 
			this.buttonRemove.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.buttonRemove.Enabled = false;
			this.buttonRemove.Location = new System.Drawing.Point(134, 319);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(96, 27);
			this.buttonRemove.TabIndex = 10;
			this.buttonRemove.Text = "移除";
			// 
			// buttonHelp
			// 
			this.buttonHelp.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonHelp.Location = new System.Drawing.Point(452, 406);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(106, 27);
			this.buttonHelp.TabIndex = 9;
			this.buttonHelp.Text = "帮助";
			// 
			// labelItems
			// 
			this.labelItems.AutoSize = true;
			this.labelItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
			this.labelItems.Location = new System.Drawing.Point(10, 9);
			this.labelItems.Name = "labelItems";
			this.labelItems.Size = new System.Drawing.Size(28, 16);
			this.labelItems.TabIndex = 3;
			this.labelItems.Text = "列项";
			// 
			// labelDelimit
			// 
			this.labelDelimit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.labelDelimit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelDelimit.Location = new System.Drawing.Point(10, 388);
			this.labelDelimit.Name = "labelDelimit";
			this.labelDelimit.Size = new System.Drawing.Size(556, 3);
			this.labelDelimit.TabIndex = 2;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.buttonAdd.Location = new System.Drawing.Point(10, 319);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(96, 27);
			this.buttonAdd.TabIndex = 12;
			this.buttonAdd.Text = "增加";
			// 
			// propertyGrid
			// 
			this.propertyGrid.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.propertyGrid.CommandsVisibleIfAvailable = true;
			this.propertyGrid.LargeButtons = false;
			this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid.Location = new System.Drawing.Point(298, 34);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.Size = new System.Drawing.Size(268, 345);
			this.propertyGrid.TabIndex = 11;
			this.propertyGrid.Text = "propertyGrid";
			this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// listBox
			// 
			this.listBox.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBox.HorizontalScrollbar = true;
			this.listBox.Location = new System.Drawing.Point(10, 34);
			this.listBox.Name = "listBox";
			this.listBox.Size = new System.Drawing.Size(220, 225);
			this.listBox.TabIndex = 13;
			this.listBox.DrawItem += new DrawItemEventHandler(this.columnList_DrawItem);
			// 
			// buttonUp
			// 
			this.buttonUp.Image = (System.Drawing.Image)resources.GetObject("buttonUp.Image");
			this.buttonUp.Location = new System.Drawing.Point(240, 34);
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Size = new System.Drawing.Size(29, 26);
			this.buttonUp.TabIndex = 14;
			// 
			// buttonDown
			// 
			this.buttonDown.Image = (System.Drawing.Image)resources.GetObject("buttonDown.Image");
			this.buttonDown.Location = new System.Drawing.Point(240, 69);
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Size = new System.Drawing.Size(29, 26);
			this.buttonDown.TabIndex = 15;
			// 
			// typesList
			// 
			this.typesList.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.typesList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.typesList.Location = new System.Drawing.Point(10, 293);
			this.typesList.Name = "typesList";
			this.typesList.Size = new System.Drawing.Size(220, 20);
			this.typesList.TabIndex = 19;
			// 
			// labelTypes
			// 
			this.labelTypes.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.labelTypes.Location = new System.Drawing.Point(10, 267);
			this.labelTypes.Name = "labelTypes";
			this.labelTypes.Size = new System.Drawing.Size(144, 17);
			this.labelTypes.TabIndex = 18;
			this.labelTypes.Text = "选择列类型";
			// 
			// buttonRetrieve
			// 
			this.buttonRetrieve.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.buttonRetrieve.Location = new System.Drawing.Point(10, 353);
			this.buttonRetrieve.Name = "buttonRetrieve";
			this.buttonRetrieve.Size = new System.Drawing.Size(220, 27);
			this.buttonRetrieve.TabIndex = 20;
			this.buttonRetrieve.Text = "列恢复";
			// 
			// CollectionEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(576, 443);
			this.Controls.Add(this.buttonRetrieve);
			this.Controls.Add(this.labelTypes);
			this.Controls.Add(this.typesList);
			this.Controls.Add(this.buttonDown);
			this.Controls.Add(this.buttonUp);
			this.Controls.Add(this.listBox);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.propertyGrid);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.labelItems);
			this.Controls.Add(this.labelDelimit);
			this.Controls.Add(this.labelObjectType);
			this.Name = "CollectionEditorForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "列集合";
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Update the UI. Enable/disable controls based on state.
		/// </summary>
		internal void UpdateForm(object obj)
		{
			// A null object disables all three buttons and any non-null object enables them,
			// whatever the item's position in the list.
			bool fEnableAll = (null != obj);

			buttonRemove.Enabled = fEnableAll;
			buttonUp.Enabled = fEnableAll;
			buttonDown.Enabled = fEnableAll;
		}

		/// <summary>
		/// Draws the listbox items
		/// </summary>
		private void columnList_DrawItem(object sender, DrawItemEventArgs e)
		{
			// An index of -1 means there is no item to paint, and reading Items[-1] would throw.
			if (e.Index == -1)
				return;

			// user item draw for column items
			object obj = listBox.Items[e.Index];

			// select graphics tools and data sources
			Graphics graph = e.Graphics;
			// The header width is sized from the highest index shown, which is Count - 1. For 150
			// items the highest index is 149, Log10 gives about 2.17, and digitsCount becomes 3.
			int itemsCount = listBox.Items.Count;
			if (itemsCount > 0)
				itemsCount--;
			int digitsCount = 1;
			if (itemsCount > 10)
				digitsCount = (int)System.Math.Log10(itemsCount) + 1;

			// draw the index area
			int headerWidth = this.Font.Height / 2 * digitsCount + 4 + SystemInformation.BorderSize.Width * 4;
			// The header cell's width is FontHeight / 2 * digits + 4 + 4 * border width. With a
			// font height of 13, 3 digits and a border of 1, that is 6 * 3 + 4 + 4 = 26 pixels.
			Rectangle rect = new Rectangle(e.Bounds.X, e.Bounds.Y, headerWidth, e.Bounds.Height);
			ControlPaint.DrawButton(graph, rect, ButtonState.Normal);

			int xStep = headerWidth;

			// draw the object's text representation
			Color bkColor = SystemColors.Window;
			Color foreColor = SystemColors.WindowText;
			if ((e.State & DrawItemState.Selected) != DrawItemState.None)
			{
				// selected color
				bkColor = SystemColors.Highlight;
				foreColor = SystemColors.HighlightText;
			}

			// draw selection rectangle and text
			Rectangle rectSel = new Rectangle(e.Bounds.X + xStep, e.Bounds.Y, e.Bounds.Width - xStep, e.Bounds.Height);
			// Only the part to the right of the header is filled, so selection and focus colouring
			// never cover the index cell.
			graph.FillRectangle(new SolidBrush(bkColor), rectSel);

			if ((e.State & DrawItemState.Focus) != DrawItemState.None)
				ControlPaint.DrawFocusRectangle(graph, rectSel);

			// The 2-pixel offset only affects the width measured below; the text itself is drawn
			// at the left edge of rectSel.
			xStep += 2;

			// draw index
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			graph.DrawString(e.Index.ToString(), this.Font, SystemBrushes.ControlText, rect, format);

			// draw item
			Brush foreBrush = new SolidBrush(foreColor);
			string text = obj.ToString();
			graph.DrawString(text, this.Font, foreBrush, rectSel);
			foreBrush.Dispose();
			format.Dispose();

			int stringWidth = xStep + (int)graph.MeasureString(text, this.Font).Width;
			// HorizontalExtent only ever grows here, so it keeps the widest text drawn so far even
			// after shorter items replace it.
			if ((stringWidth > e.Bounds.Width) && (listBox.HorizontalExtent < stringWidth))
				listBox.HorizontalExtent = stringWidth;
		}

		/// <summary>
		/// In the PropertyGrid's site the basic interaces should be implemented,
		/// because in some implementations it throws if the site is null.
		/// </summary>
		protected class PropertyGridSite : ISite, IServiceProvider
		{
			/// <summary>
			/// Every service request is forwarded to this provider, which may be null; in that case
			/// GetService returns null.
			/// </summary>
			private IServiceProvider sp;
			private IComponent comp;

			public PropertyGridSite(IServiceProvider sp, IComponent comp)
			{
				this.sp = sp;
				this.comp = comp;
			}
			
			IComponent ISite.Component
			{
				get{return this.comp;}
			}
			
			/// <summary>
			/// There is no container and design mode is reported as off.
			/// </summary>
			IContainer ISite.Container
			{
				get{return null;}
			}

			bool ISite.DesignMode
			{
				get{return false;}
			}

			/// <summary>
			/// The name is always null, and any value that is set is discarded.
			/// </summary>
			string ISite.Name
			{
				get{return null;}
				set{}
			}

			object IServiceProvider.GetService(Type t)
			{
				if (this.sp == null)
					return null;
				
				return this.sp.GetService(t);
			}
		}
	}
}
