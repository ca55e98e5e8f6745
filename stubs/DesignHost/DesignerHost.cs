// Stands in for the designer host (the visual designer of a web form): it holds the page's
// components, sited in design mode, makes each control's designer from its Designer attribute,
// and gives their site the services the designers, editors and converters ask for: the designer
// host, the component change service, type resolution, template editing and the document's URL.
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace DesignHost
{
	public class DesignerHost : Container, IDesignerHost, IComponentChangeService, ITypeResolutionService,
		ITemplateEditingService, IWebFormsDocumentService
	{
		private Hashtable designers = new Hashtable();
		private ServiceContainer services = new ServiceContainer();
		private string documentUrl;

		public DesignerHost(string documentUrl)
		{
			WebDesignTime.Apply();
			this.documentUrl = documentUrl;
			services.AddService(typeof(IWebFormsBuilderUIService), new UrlBuilder());
		}

		/// <summary>
		/// Sites the component; a control takes its name as ID and is initialized, as when it
		/// joins the page, and gets its designer.
		/// </summary>
		public override void Add(IComponent component, string name)
		{
			// Adding here raises neither ComponentAdding nor ComponentAdded, which the framework's
			// design surface host raises around each add, so handlers of those events never run.
			base.Add(component, name);
			Control control = component as Control;
			if (control != null)
			{
				control.ID = name;
				typeof(Control).GetMethod("OnInit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
			}
			IDesigner designer = TypeDescriptor.CreateDesigner(component, typeof(IDesigner));
			if (designer != null)
			{
				designer.Initialize(component);
				designers[component] = designer;
			}
		}

		public override void Remove(IComponent component)
		{
			IDesigner designer = (IDesigner)designers[component];
			designers.Remove(component);
			if (designer != null)
				designer.Dispose();
			base.Remove(component);
		}

		protected override ISite CreateSite(IComponent component, string name)
		{
			return new DesignSite(this, component, name);
		}

		protected override object GetService(Type service)
		{
			if (service.IsInstanceOfType(this))
				return this;
			return services.GetService(service);
		}

		object IServiceProvider.GetService(Type service)
		{
			return GetService(service);
		}

		// IDesignerHost
		public IContainer Container { get { return this; } }
		/// <summary>
		/// Fixed values: this host is never in a transaction or loading and has no root component
		/// or root class name, where a loaded framework host has its root component.
		/// </summary>
		public bool InTransaction { get { return false; } }
		public bool Loading { get { return false; } }
		public IComponent RootComponent { get { return null; } }
		public string RootComponentClassName { get { return null; } }
		public string TransactionDescription { get { return null; } }
		/// <summary>
		/// These events are only declared; nothing in this class raises them.
		/// </summary>
		public event EventHandler Activated, Deactivated, LoadComplete;
		public event DesignerTransactionCloseEventHandler TransactionClosed, TransactionClosing;
		public event EventHandler TransactionOpened, TransactionOpening;

		public void Activate() { }
		public IComponent CreateComponent(Type componentClass) { return CreateComponent(componentClass, null); }
		public IComponent CreateComponent(Type componentClass, string name)
		{
			IComponent component = (IComponent)Activator.CreateInstance(componentClass);
			Add(component, name);
			return component;
		}
		/// <summary>
		/// Both overloads throw NotSupportedException, where the framework's host hands back a
		/// DesignerTransaction, so any code that opens a transaction fails here.
		/// </summary>
		public DesignerTransaction CreateTransaction() { throw new NotSupportedException(); }
		public DesignerTransaction CreateTransaction(string description) { throw new NotSupportedException(); }
		public void DestroyComponent(IComponent component) { Remove(component); }
		public IDesigner GetDesigner(IComponent component) { return (IDesigner)designers[component]; }
		public Type GetType(string typeName) { return GetType(typeName, false, false); }

		// IServiceContainer
		public void AddService(Type serviceType, object serviceInstance) { services.AddService(serviceType, serviceInstance); }
		public void AddService(Type serviceType, object serviceInstance, bool promote) { services.AddService(serviceType, serviceInstance, promote); }
		public void AddService(Type serviceType, ServiceCreatorCallback callback) { services.AddService(serviceType, callback); }
		public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) { services.AddService(serviceType, callback, promote); }
		public void RemoveService(Type serviceType) { services.RemoveService(serviceType); }
		public void RemoveService(Type serviceType, bool promote) { services.RemoveService(serviceType, promote); }

		// IComponentChangeService
		public event ComponentEventHandler ComponentAdded, ComponentAdding, ComponentRemoved, ComponentRemoving;
		public event ComponentChangedEventHandler ComponentChanged;
		public event ComponentChangingEventHandler ComponentChanging;
		public event ComponentRenameEventHandler ComponentRename;

		public void OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue)
		{
			if (ComponentChanged != null)
				ComponentChanged(this, new ComponentChangedEventArgs(component, member, oldValue, newValue));
		}

		public void OnComponentChanging(object component, MemberDescriptor member)
		{
			if (ComponentChanging != null)
				ComponentChanging(this, new ComponentChangingEventArgs(component, member));
		}

		// ITypeResolutionService: a name without its assembly is looked up in every loaded assembly,
		// as the designer attributes name their classes that way.
		public Assembly GetAssembly(AssemblyName name) { return GetAssembly(name, false); }
		/// <summary>
		/// throwOnError is ignored: Assembly.Load throws for a name it cannot load even when false
		/// is passed, where the service is meant to give null.
		/// </summary>
		public Assembly GetAssembly(AssemblyName name, bool throwOnError) { return Assembly.Load(name); }
		public string GetPathOfAssembly(AssemblyName name) { return GetAssembly(name).Location; }
		public Type GetType(string name, bool throwOnError) { return GetType(name, throwOnError, false); }
		public Type GetType(string name, bool throwOnError, bool ignoreCase)
		{
			Type type = Type.GetType(name, false, ignoreCase);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (type != null)
					break;
				type = assembly.GetType(name, false, ignoreCase);
			}
			if (type == null && throwOnError)
				throw new TypeLoadException(name);
			return type;
		}
		/// <summary>
		/// Does nothing; no reference is recorded.
		/// </summary>
		public void ReferenceAssembly(AssemblyName name) { }

		// ITemplateEditingService
		public ITemplateEditingFrame CreateFrame(TemplatedControlDesigner designer, string frameName, string[] templateNames)
		{
			return CreateFrame(designer, frameName, templateNames, null, null);
		}
		public ITemplateEditingFrame CreateFrame(TemplatedControlDesigner designer, string frameName, string[] templateNames, Style controlStyle, Style[] templateStyles)
		{
			return new TemplateFrame(designer, frameName, templateNames, controlStyle, templateStyles);
		}
		/// <summary>
		/// Always null, and nested editing is never offered, so a control is never reported as
		/// inside a template.
		/// </summary>
		public string GetContainingTemplateName(Control control) { return null; }
		public bool SupportsNestedTemplateEditing { get { return false; } }

		// IWebFormsDocumentService
		public string DocumentUrl { get { return documentUrl; } }
		public bool IsLoading { get { return false; } }
		/// <summary>
		/// Handlers added to this event are dropped and never called.
		/// </summary>
		event EventHandler IWebFormsDocumentService.LoadComplete { add { } remove { } }
		/// <summary>
		/// The undo and selection calls do nothing, and CreateDiscardableUndoUnit gives null.
		/// </summary>
		public object CreateDiscardableUndoUnit() { return null; }
		public void DiscardUndoUnit(object discardableUndoUnit) { }
		public void EnableUndo(bool enable) { }
		public void UpdateSelection() { }

		/// <summary>
		/// The site of a component on the design surface: in design mode, asking the host for
		/// services.
		/// </summary>
		private class DesignSite : ISite
		{
			private DesignerHost host;
			private IComponent component;
			private string name;

			public DesignSite(DesignerHost host, IComponent component, string name)
			{
				this.host = host;
				this.component = component;
				this.name = name;
			}

			public IComponent Component { get { return component; } }
			public IContainer Container { get { return host; } }
			public bool DesignMode { get { return true; } }
			public string Name { get { return name; } set { name = value; } }
			public object GetService(Type service) { return host.GetService(service); }
		}
	}

	/// <summary>
	/// The frame in which the designer shows a set of templates for editing: Open reads each
	/// template's markup from the designer into Content, Save writes Content back.
	/// </summary>
	public class TemplateFrame : ITemplateEditingFrame
	{
		private TemplatedControlDesigner designer;
		private string name;
		private string[] templateNames;
		private Style controlStyle;
		private Style[] templateStyles;
		private TemplateEditingVerb verb;
		public Hashtable Content = new Hashtable();

		public TemplateFrame(TemplatedControlDesigner designer, string name, string[] templateNames, Style controlStyle, Style[] templateStyles)
		{
			this.designer = designer;
			this.name = name;
			this.templateNames = templateNames;
			this.controlStyle = controlStyle;
			this.templateStyles = templateStyles;
		}

		public string Name { get { return name; } }
		public string[] TemplateNames { get { return templateNames; } }
		public Style ControlStyle { get { return controlStyle; } }
		public Style[] TemplateStyles { get { return templateStyles; } }
		public TemplateEditingVerb Verb { get { return verb; } set { verb = value; } }
		/// <summary>
		/// Initial sizes read as zero and ignore what is set; Resize, Show and UpdateControlName
		/// below also do nothing, as no frame is drawn.
		/// </summary>
		public int InitialHeight { get { return 0; } set { } }
		public int InitialWidth { get { return 0; } set { } }

		public void Open()
		{
			Content.Clear();
			foreach (string templateName in templateNames)
			{
				bool allowEditing;
				Content[templateName] = designer.GetTemplateContent(this, templateName, out allowEditing);
			}
		}

		public void Save()
		{
			foreach (string templateName in templateNames)
				designer.SetTemplateContent(this, templateName, (string)Content[templateName]);
		}

		public void Close(bool saveChanges)
		{
			if (saveChanges)
				Save();
		}

		public void Resize(int width, int height) { }
		public void Show() { }
		public void UpdateControlName(string newName) { }
		public void Dispose() { }
	}
}
