// Stands in for the designer's property grid when a page author clicks the "..." button of a
// property: the type descriptor context of the property being edited, the service provider handed
// to its editor, and the Windows Forms editor service that shows the editor's dialog. Also the
// designer's URL builder (IWebFormsBuilderUIService), which lets the author pick a file.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Web.UI.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DesignHost
{
	public class EditorContext : ITypeDescriptorContext, IWindowsFormsEditorService
	{
		private DesignerHost host;
		private object instance;
		private PropertyDescriptor property;

		public EditorContext(DesignerHost host, object instance, PropertyDescriptor property)
		{
			this.host = host;
			this.instance = instance;
			this.property = property;
		}

		/// <summary>
		/// Edits the property with the editor its Editor attribute names, as the "..." button does,
		/// and stores the value handed back.
		/// </summary>
		public static object Edit(DesignerHost host, object instance, string propertyName)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(instance)[propertyName];
			UITypeEditor editor = (UITypeEditor)property.GetEditor(typeof(UITypeEditor));
			EditorContext context = new EditorContext(host, instance, property);
			object oldValue = property.GetValue(instance);
			object value = editor.EditValue(context, context, oldValue);
			if (value != oldValue)
				property.SetValue(instance, value);
			return value;
		}

		public IContainer Container { get { return host; } }
		public object Instance { get { return instance; } }
		public PropertyDescriptor PropertyDescriptor { get { return property; } }

		public void OnComponentChanged()
		{
			host.OnComponentChanged(instance, property, null, null);
		}

		public bool OnComponentChanging()
		{
			host.OnComponentChanging(instance, property);
			return true;
		}

		public object GetService(Type service)
		{
			if (service == typeof(IWindowsFormsEditorService))
				return this;
			return ((IServiceProvider)host).GetService(service);
		}

		public DialogResult ShowDialog(Form dialog)
		{
			return dialog.ShowDialog();
		}

		public void DropDownControl(Control control) { throw new NotSupportedException(); }
		public void CloseDropDown() { throw new NotSupportedException(); }
	}

	public class UrlBuilder : IWebFormsBuilderUIService
	{
		/// <summary>
		/// Lets the author pick a file and gives its URL relative to the document's folder.
		/// </summary>
		public string BuildUrl(Control owner, string initialUrl, string baseUrl, string caption, string filter, UrlBuilderOptions options)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Title = caption;
			// The filters the editors give end with a bar, which the file dialog refuses.
			dialog.Filter = filter.TrimEnd('|');
			dialog.InitialDirectory = Path.GetDirectoryName(baseUrl);
			if (dialog.ShowDialog() != DialogResult.OK)
				return null;
			return new Uri(baseUrl).MakeRelativeUri(new Uri(dialog.FileName)).ToString();
		}

		public string BuildColor(Control owner, string initialColor)
		{
			throw new NotSupportedException();
		}
	}
}
