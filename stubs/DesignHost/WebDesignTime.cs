// Stands in for the web design-time base classes of System.Design (ControlDesigner,
// TemplatedControlDesigner, DesignTimeData, UrlEditor), whose members Mono ships empty, throwing
// NotImplementedException. Apply fills in, through Harmony, only the members that the library's
// designers and converter call, doing what the designer host's own framework does for them.
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.Design;
using ListBindingHelper = System.Windows.Forms.ListBindingHelper;
using HarmonyLib;

namespace DesignHost
{
	public static class WebDesignTime
	{
		private static Harmony harmony;

		public static void Apply()
		{
			if (harmony != null)
				return;
			harmony = new Harmony("DesignHost.WebDesignTime");
			// The constructor runs ComponentDesigner's and only then throws.
			harmony.Patch(typeof(HtmlControlDesigner).GetConstructor(Type.EmptyTypes), finalizer: Fill("Unimplemented"));
			Type[] none = Type.EmptyTypes;
			Type[] changed = { typeof(object), typeof(ComponentChangedEventArgs) };
			Patch(typeof(ControlDesigner), "Initialize", "Initialize", typeof(IComponent));
			Patch(typeof(TemplatedControlDesigner), "Initialize", "Initialize", typeof(IComponent));
			// The component-change handlers of both designers and the bindings-changed handler
			// become empty, so a change the host raises reaches them and does nothing.
			Patch(typeof(ControlDesigner), "OnComponentChanged", "Nothing", changed);
			Patch(typeof(TemplatedControlDesigner), "OnComponentChanged", "Nothing", changed);
			Patch(typeof(ControlDesigner), "OnBindingsCollectionChanged", "Nothing", typeof(string));
			Patch(typeof(HtmlControlDesigner), "get_DataBindings", "DataBindings", none);
			Patch(typeof(ControlDesigner), "GetDesignTimeHtml", "GetDesignTimeHtml", none);
			Patch(typeof(ControlDesigner), "GetErrorDesignTimeHtml", "GetErrorDesignTimeHtml", typeof(Exception));
			Patch(typeof(ControlDesigner), "CreatePlaceHolderDesignTimeHtml", "CreatePlaceHolderDesignTimeHtml", none);
			Patch(typeof(ControlDesigner), "CreatePlaceHolderDesignTimeHtml", "CreatePlaceHolderDesignTimeHtml", typeof(string));
			Patch(typeof(TemplatedControlDesigner), "GetTemplateEditingVerbs", "GetTemplateEditingVerbs", none);
			Patch(typeof(TemplatedControlDesigner), "EnterTemplateMode", "EnterTemplateMode", typeof(ITemplateEditingFrame));
			Patch(typeof(TemplatedControlDesigner), "ExitTemplateMode", "ExitTemplateMode", typeof(bool), typeof(bool), typeof(bool));
			Patch(typeof(TemplatedControlDesigner), "GetTextFromTemplate", "GetTextFromTemplate", typeof(ITemplate));
			Patch(typeof(TemplatedControlDesigner), "GetTemplateFromText", "GetTemplateFromText", typeof(string));
			Patch(typeof(UrlEditor), "GetEditStyle", "Modal", typeof(ITypeDescriptorContext));
			Patch(typeof(DesignTimeData), "CreateDummyDataTable", "CreateDummyDataTable", none);
			Patch(typeof(DesignTimeData), "CreateSampleDataTable", "CreateSampleDataTable", typeof(IEnumerable));
			Patch(typeof(DesignTimeData), "GetDesignTimeDataSource", "GetDesignTimeDataSource", typeof(DataTable), typeof(int));
			Patch(typeof(DesignTimeData), "GetSelectedDataSource", "GetSelectedDataSource", typeof(IComponent), typeof(string));
			Patch(typeof(DesignTimeData), "GetSelectedDataSource", "GetSelectedDataMember", typeof(IComponent), typeof(string), typeof(string));
			Patch(typeof(DesignTimeData), "GetDataFields", "GetDataFields", typeof(IEnumerable));
		}

		private static HarmonyMethod Fill(string name)
		{
			return new HarmonyMethod(typeof(WebDesignTime).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic));
		}

		/// <summary>
		/// Replaces the member that takes these parameters by the prefix of the same purpose here.
		/// </summary>
		private static void Patch(Type type, string member, string fill, params Type[] parameters)
		{
			harmony.Patch(AccessTools.DeclaredMethod(type, member, parameters), prefix: Fill(fill));
		}

		private static Exception Unimplemented(Exception __exception)
		{
			return __exception is NotImplementedException ? null : __exception;
		}

		private static bool Nothing()
		{
			return false;
		}

		private static object Call(object target, string method, params object[] args)
		{
			return AccessTools.Method(target.GetType(), method).Invoke(target, args);
		}

		/// <summary>
		/// Keeps the component, hands the control's changes to the designer and, for a templated
		/// control, runs its template verbs.
		/// </summary>
		private static bool Initialize(ControlDesigner __instance, IComponent component)
		{
			// The framework's own Initialize body never runs, as the prefix returns false; the
			// component is written straight into ComponentDesigner's field, and only the change
			// hook and the template verb handler are set up.
			AccessTools.Field(typeof(ComponentDesigner), "_component").SetValue(__instance, component);
			IComponentChangeService changes = (IComponentChangeService)component.Site.GetService(typeof(IComponentChangeService));
			if (changes != null)
			{
				changes.ComponentChanged += delegate(object sender, ComponentChangedEventArgs e)
				{
					if (e.Component == component)
						__instance.OnComponentChanged(sender, e);
				};
			}
			if (__instance is TemplatedControlDesigner)
			{
				EventHandler verbInvoked = delegate(object sender, EventArgs e)
				{
					TemplatedControlDesigner designer = (TemplatedControlDesigner)__instance;
					designer.EnterTemplateMode((ITemplateEditingFrame)Call(designer, "CreateTemplateEditingFrame", sender));
				};
				AccessTools.Field(typeof(TemplatedControlDesigner), "_templateVerbHandler").SetValue(__instance, verbInvoked);
			}
			return false;
		}

		private static bool DataBindings(HtmlControlDesigner __instance, ref DataBindingCollection __result)
		{
			__result = ((IDataBindingsAccessor)__instance.Component).DataBindings;
			return false;
		}

		/// <summary>
		/// Renders the control, shown even when not visible; an error or nothing rendered gives
		/// the designer's error or empty markup.
		/// </summary>
		private static bool GetDesignTimeHtml(ControlDesigner __instance, ref string __result)
		{
			Control control = (Control)__instance.Component;
			bool visible = control.Visible;
			StringWriter writer = new StringWriter();
			try
			{
				control.Visible = true;
				control.RenderControl(new HtmlTextWriter(writer));
				__result = writer.ToString();
			}
			catch (Exception e)
			{
				__result = (string)Call(__instance, "GetErrorDesignTimeHtml", e);
			}
			finally
			{
				control.Visible = visible;
			}
			if (__result.Length == 0)
				__result = (string)Call(__instance, "GetEmptyDesignTimeHtml");
			return false;
		}

		private static bool GetErrorDesignTimeHtml(ControlDesigner __instance, Exception e, ref string __result)
		{
			__result = PlaceHolder(__instance, "Error rendering control: " + e.Message);
			return false;
		}

		private static bool CreatePlaceHolderDesignTimeHtml(ControlDesigner __instance, object[] __args, ref string __result)
		{
			__result = PlaceHolder(__instance, __args.Length > 0 ? (string)__args[0] : null);
			return false;
		}

		private static string PlaceHolder(ControlDesigner designer, string instruction)
		{
			IComponent component = designer.Component;
			return "<table cellpadding=\"4\" style=\"border:1px solid gray;background-color:buttonface;font:messagebox\"><tr><td><b>"
				+ component.GetType().Name + "</b> - " + component.Site.Name + "</td></tr><tr><td>" + instruction + "</td></tr></table>";
		}

		private static bool GetTemplateEditingVerbs(TemplatedControlDesigner __instance, ref TemplateEditingVerb[] __result)
		{
			__result = (TemplateEditingVerb[])Call(__instance, "GetCachedTemplateEditingVerbs");
			return false;
		}

		/// <summary>
		/// Opens the frame, which reads the templates' markup from the designer, and makes it the
		/// active one.
		/// </summary>
		private static bool EnterTemplateMode(TemplatedControlDesigner __instance, ITemplateEditingFrame newTemplateEditingFrame)
		{
			newTemplateEditingFrame.Open();
			AccessTools.Field(typeof(TemplatedControlDesigner), "_activeTemplateFrame").SetValue(__instance, newTemplateEditingFrame);
			AccessTools.Field(typeof(TemplatedControlDesigner), "_templateMode").SetValue(__instance, true);
			return false;
		}

		private static bool ExitTemplateMode(TemplatedControlDesigner __instance, object[] __args)
		{
			// The first two arguments, switching views and nesting, are ignored; only the third
			// decides whether the frame saves before it is dropped.
			__instance.ActiveTemplateEditingFrame.Close((bool)__args[2]);
			AccessTools.Field(typeof(TemplatedControlDesigner), "_activeTemplateFrame").SetValue(__instance, null);
			AccessTools.Field(typeof(TemplatedControlDesigner), "_templateMode").SetValue(__instance, false);
			return false;
		}

		/// <summary>
		/// A template made at design time keeps its markup, which is its persisted form.
		/// </summary>
		private static bool GetTextFromTemplate(ITemplate template, ref string __result)
		{
			TemplateBuilder builder = template as TemplateBuilder;
			__result = builder != null ? builder.Text : String.Empty;
			return false;
		}

		private static bool GetTemplateFromText(string text, ref ITemplate __result)
		{
			TemplateBuilder builder = new TemplateBuilder();
			builder.Text = text;
			// The markup is kept as one literal and is not parsed into controls as the framework's
			// parser does, so instantiating this template adds that text and no server controls.
			builder.AppendLiteralString(text);
			__result = builder;
			return false;
		}

		private static bool Modal(ref UITypeEditorEditStyle __result)
		{
			__result = UITypeEditorEditStyle.Modal;
			return false;
		}

		private static bool CreateDummyDataTable(ref DataTable __result)
		{
			__result = new DataTable();
			for (int i = 0; i < 3; i++)
				__result.Columns.Add("Column" + i, typeof(string));
			return false;
		}

		/// <summary>
		/// An empty table with the bound source's fields, of their own type where it is a simple
		/// one.
		/// </summary>
		private static bool CreateSampleDataTable(IEnumerable referenceData, ref DataTable __result)
		{
			__result = new DataTable();
			foreach (PropertyDescriptor field in DesignTimeData.GetDataFields(referenceData))
			{
				Type type = field.PropertyType;
				if (!type.IsPrimitive && type != typeof(string) && type != typeof(DateTime) && type != typeof(decimal))
					type = typeof(string);
				__result.Columns.Add(field.Name, type);
			}
			return false;
		}

		/// <summary>
		/// Fills the table up to the rows asked for with sample values of each column's type.
		/// </summary>
		private static bool GetDesignTimeDataSource(DataTable dataTable, int minimumRows, ref IEnumerable __result)
		{
			for (int i = dataTable.Rows.Count; i < minimumRows; i++)
			{
				DataRow row = dataTable.NewRow();
				foreach (DataColumn column in dataTable.Columns)
				{
					if (column.DataType == typeof(string))
						row[column] = "abc";
					else if (column.DataType == typeof(bool))
						row[column] = i % 2 == 1;
					else if (column.DataType == typeof(DateTime))
						row[column] = DateTime.Today;
					else
						row[column] = Convert.ChangeType(i, column.DataType);
				}
				dataTable.Rows.Add(row);
			}
			__result = dataTable.DefaultView;
			return false;
		}

		/// <summary>
		/// The data source is the component of that name on the design surface.
		/// </summary>
		private static bool GetSelectedDataSource(IComponent component, string dataSource, ref object __result)
		{
			__result = component.Site.Container.Components[dataSource];
			return false;
		}

		private static bool GetSelectedDataMember(IComponent component, string dataSource, string dataMember, ref IEnumerable __result)
		{
			object source = DesignTimeData.GetSelectedDataSource(component, dataSource);
			__result = source == null ? null : ListBindingHelper.GetList(source, dataMember) as IEnumerable;
			return false;
		}

		private static bool GetDataFields(IEnumerable dataSource, ref PropertyDescriptorCollection __result)
		{
			__result = ListBindingHelper.GetListItemProperties(dataSource);
			return false;
		}
	}
}
