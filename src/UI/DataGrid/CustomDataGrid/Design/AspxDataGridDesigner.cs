/*
 * Provides design-time support for an ASPxGrid control and a modal editor for its button and
 * status bar collections. ASPxGridDesigner keeps the DataSource as a binding expression rather
 * than on the grid. It renders the grid against cached sample or dummy data. It builds template
 * editing verbs for grid sections, template-like columns and bars. State is shared through flags
 * and caches: designTimeDataTable is cleared whenever data-related settings or the component
 * change, and templateVerbsDirty makes GetCachedTemplateEditingVerbs rebuild the verb and object
 * arrays. CreateTemplateEditingFrame records each frame's owning object in templateObjectsHT,
 * which GetTemplate and SetTemplate later use to read and write template properties.
 * BarCollectionEditor edits a BarCollection in place, reports each change through
 * IComponentChangeService and restores a backup copy when the dialog is cancelled.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;
using System.Reflection;
using System.Drawing.Design;
using IWindowsFormsEditorService = System.Windows.Forms.Design.IWindowsFormsEditorService;
using DialogResult = System.Windows.Forms.DialogResult;
using PropertyValueChangedEventArgs = System.Windows.Forms.PropertyValueChangedEventArgs;
using PropertyValueChangedEventHandler = System.Windows.Forms.PropertyValueChangedEventHandler;

namespace WebCtrl.UI.DataGrid.CustomDataGrid.Design
{
    /// <summary>
    /// Designer for ASPxGrid; it implements IDataSourceProvider through GetSelectedDataSource and
    /// GetResolvedSelectedDataSource.
    /// </summary>
    internal class ASPxGridDesigner : System.Web.UI.Design.TemplatedControlDesigner, IDataSourceProvider
    {
        /// <summary>
        /// Assigned in Initialize; until then every member that reads grid would throw a
        /// NullReferenceException.
        /// </summary>
        private ASPxGrid grid = null;
        /// <summary>
        /// Sample table built from the selected data source; null means the next render rebuilds
        /// it.
        /// </summary>
        private DataTable designTimeDataTable;
        /// <summary>
        /// Built lazily once and then reused by every later render; OnDataSourceChanged does not
        /// clear it.
        /// </summary>
        private DataTable dummyDataTable;

        /// <summary>
        /// The Hashtable must exist before CreateTemplateEditingFrame or GetTemplate run. Marking
        /// verbs dirty makes the first GetCachedTemplateEditingVerbs call build them.
        /// </summary>
        public ASPxGridDesigner()
        {
            //Save all resource Use by Designer!Use Assembly.GetManifestResourceNames to get Stream Name !
            ToolUtils.SaveAllResource("AspxGrid","Image");
            ToolUtils.SaveAllResource("AspxGrid","JS");
            templateVerbsDirty = true;
            templateObjectsHT = new Hashtable();
        }

        /// <summary>
        /// Forwards to the grid; the setter drops the cached sample table so the next render
        /// resamples with the new member.
        /// </summary>
        public string DataMember
        {
            get {
                return grid.DataMember;
            }
            set {
                grid.DataMember = value;
                OnDataSourceChanged();
            }
        }

        /// <summary>
        /// Only clears the cache; the table is rebuilt on the next GetDesignTimeDataSource call.
        /// </summary>
        private void OnDataSourceChanged()
        {
            designTimeDataTable = null;
        }

        /// <summary>
        /// Stored as a DataBinding named "DataSource" instead of on the grid. The getter yields an
        /// empty string, never null, when unbound, so callers can test Length directly.
        /// </summary>
        public string DataSource
        {
            get
            {
                DataBinding binding = DataBindings["DataSource"];
                if (binding != null)
                {
                    return binding.Expression;
                }
                return String.Empty;
            }

            set
            {
                // A null or empty value removes the binding, which leaves the grid unbound;
                // otherwise a new IEnumerable-typed binding is created or the existing expression
                // is updated.
                if ((value == null) || (value.Length == 0))
                {
                    DataBindings.Remove("DataSource");
                }
                else
                {
                    DataBinding binding = DataBindings["DataSource"];
                    if (binding == null)
                    {
                        binding = new DataBinding("DataSource", typeof(IEnumerable), value);
                    }
                    else
                    {
                        binding.Expression = value;
                    }
                    DataBindings.Add(binding);
                }
                OnDataSourceChanged();
                // Tells the designer framework that the DataSource binding changed, after the
                // sample cache is already cleared.
                OnBindingsCollectionChanged("DataSource");
            }
        }

        /// <summary>
        /// Forwards to the grid; PreFilterProperties exposes this through the designer with a
        /// DataFieldConverter dropdown.
        /// </summary>
        public string DataKeyField
        {
            get
            {
                return grid.DataKeyField;
            }
            set
            {
                grid.DataKeyField = value;
                OnDataSourceChanged();
            }
        }

        /// <summary>
        /// Same pattern as DataKeyField: forwards to the grid and invalidates the sample table.
        /// </summary>
        public string PreviewField
        {
            get
            {
                return grid.PreviewField;
            }
            set
            {
                grid.PreviewField = value;
                OnDataSourceChanged();
            }
        }
        #region Verbs
        /// <summary>
        /// Created on first access and then returned unchanged.
        /// </summary>
        private DesignerVerbCollection verbs;

        public override DesignerVerbCollection Verbs {
            get {
                if (verbs == null) {
                    verbs = new DesignerVerbCollection(new DesignerVerb[] {
																	new DesignerVerb("Customize columns", new EventHandler(OnColumnsSelect)),
																	new DesignerVerb("Customize Button Bars", new EventHandler(OnButtonBarsSelect))
																});
                }
                return verbs;
            }
        }
        /// <summary>
        /// Uses the two-argument UITypeEditor.EditValue, which passes a null context, and the
        /// editor edits grid.Columns in place.
        /// </summary>
        private void OnColumnsSelect(object sender, EventArgs e) {
            ColumnCollectionEditor editor = new ColumnCollectionEditor();

            editor.EditValue(null,grid.Columns);
        }

        /// <summary>
        /// With the two-argument overload the provider is null, so BarCollectionEditor falls back
        /// to Form.ShowDialog. Only ButtonBars is reachable from this verb.
        /// </summary>
        private void OnButtonBarsSelect(object sender, EventArgs e) {
            BarCollectionEditor editor = new BarCollectionEditor();

            editor.EditValue(null,grid.ButtonBars);
        }
        #endregion
        /// <summary>
        /// Load completion is requested only when a DataSource binding exists, so rendering can
        /// resolve the real source.
        /// </summary>
        public override bool DesignTimeHtmlRequiresLoadComplete
        {
            get
            {
                return DataSource.Length != 0;
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException for any component that is not an ASPxGrid. grid is
        /// stored before base.Initialize runs.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            grid = (ASPxGrid)component;
            base.Initialize(component);
        }

        protected override void PreFilterProperties(IDictionary properties)
        {
            // Each replaced descriptor is created on the designer type, so property-grid reads and
            // writes go through this designer's setters, which clear the sample cache. Each
            // looked-up entry must exist, or prop is null and the next access throws.
            base.PreFilterProperties(properties);
            PropertyDescriptor prop;

            // Remove the property type converter and replace new one.
            prop = (PropertyDescriptor)properties["DataSource"];
            // The array is one slot larger than the original attributes. For example, 3 existing
            // attributes give 4 slots, with DataSourceConverter placed at index 3. The property is
            // recreated as a plain string.
            Attribute[] attrs = new Attribute[prop.Attributes.Count + 1];
            prop.Attributes.CopyTo(attrs, 0);
            attrs[prop.Attributes.Count] = new TypeConverterAttribute(typeof(DataSourceConverter));
            prop = TypeDescriptor.CreateProperty(GetType(), "DataSource", typeof(string), attrs);
            properties["DataSource"] = prop;

            // Replace the data member and field properties with descriptors
            // that offer a list of choices in the property grid.
            prop = (PropertyDescriptor)properties["DataMember"];
            // This CreateProperty overload copies the existing descriptor and merges in the given
            // converter attribute.
            attrs = new Attribute[] { new TypeConverterAttribute(typeof(DataMemberConverter)) };
            prop = TypeDescriptor.CreateProperty(GetType(), prop, attrs);
            properties["DataMember"] = prop;

            prop = (PropertyDescriptor)properties["DataKeyField"];
            attrs = new Attribute[] { new TypeConverterAttribute(typeof(DataFieldConverter)) };
            prop = TypeDescriptor.CreateProperty(GetType(), prop, attrs);
            properties["DataKeyField"] = prop;

            prop = (PropertyDescriptor)properties["PreviewField"];
            attrs = new Attribute[] { new TypeConverterAttribute(typeof(DataFieldConverter)) };
            prop = TypeDescriptor.CreateProperty(GetType(), prop, attrs);
            properties["PreviewField"] = prop;
        }

        protected override string GetEmptyDesignTimeHtml()
        {
            // Shown when the grid has nothing to render.
            return CreatePlaceHolderDesignTimeHtml();
        }

        protected override string GetErrorDesignTimeHtml(Exception e)
        {
            // The exception details are ignored; a fixed placeholder message is shown.
            return CreatePlaceHolderDesignTimeHtml("控件生成错误.<br>检查属性的有效性.");
        }

        // GetDesignTimeDataSource
        //
        // Try to get a hold of the data source specified by the DataSource
        // property. If we fail, get the sample data set, if that fails too,
        // get the dummy data set. Must always return a non-null, valid data
        // source that we can use to generate a design-time HTML.
        private IEnumerable GetDesignTimeDataSource(int minimumRows, out bool dummyDataSource)
        {
            // Resolves the bound source, including DataMember, and then delegates to the overload
            // below.
            return GetDesignTimeDataSource(GetResolvedSelectedDataSource(), minimumRows, out dummyDataSource);
        }

        /// <summary>
        /// Fallback order: the cached sample table, then a new sample table built from the selected
        /// source, then the shared dummy table. Only the dummy path sets dummyDataSource to true.
        /// </summary>
        private IEnumerable GetDesignTimeDataSource(IEnumerable selectedDataSource, int minimumRows, out bool dummyDataSource)
        {
            DataTable data = designTimeDataTable;
            dummyDataSource = false;

            if (data == null)
            {
                if (selectedDataSource != null)
                {
                    designTimeDataTable = DesignTimeData.CreateSampleDataTable(selectedDataSource);
                    data = designTimeDataTable;
                }
                // Reached when there is no bound source or when building a sample table from it
                // returned null.
                if (data == null)
                {
                    if (dummyDataTable == null)
                    {
                        dummyDataTable = DesignTimeData.CreateDummyDataTable();
                    }
                    data = dummyDataTable;
                    dummyDataSource = true;
                }
            }
            // The chosen table is passed with minimumRows so the rendered grid has enough rows.
            return DesignTimeData.GetDesignTimeDataSource(data, minimumRows);
        }

        public override string GetDesignTimeHtml()
        {
            bool usingSampleData = false;
            IEnumerable sampleData;
            bool restore = false;
            string html = null;

            //生成HTML
            sampleData = GetDesignTimeDataSource((grid.PageSize > 0) ? grid.PageSize : 12, out usingSampleData);

            // A grid with no columns and auto-generation off would render empty, so
            // auto-generation is switched on just for this render.
            if (!grid.AutoGenerateColumns && (grid.Columns.Count == 0))
            {
                restore = true;
                grid.AutoGenerateColumns = true;
            }
            try
            {
                // This assigns the sample data to the live component's DataSource and binds it
                // before base rendering reads it.
                grid.DataSource = sampleData;
                grid.DataBind();
                html = base.GetDesignTimeHtml();
            }
            catch (Exception e)
            {
                // Any binding or rendering exception becomes the error placeholder; the finally
                // block still runs before this return.
                return GetErrorDesignTimeHtml(e);
            }
            finally
            {
                // Undoes the temporary AutoGenerateColumns change even when rendering failed, and
                // also drops the sample cache.
                if (restore)
                {
                    grid.AutoGenerateColumns = false;
                    OnDataSourceChanged();
                }
            }

            return html;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Verbs are disposed only on explicit disposal, before the base designer is torn
                // down.
                DisposeTemplateVerbs();
            }
            base.Dispose(disposing);
        }

        public override void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // Any component change invalidates the sample table, including changes with no member.
            designTimeDataTable = null;

            if (e.Member != null)
            {
                string name = e.Member.Name;

                // The verb list is derived from these collections, so a change marks it for
                // rebuilding. BarCollectionEditor's change notifications arrive here with member
                // ButtonBars or StatusBars.
                if (name.Equals("Columns") || name.Equals("ButtonBars") ||  name.Equals("StatusBars"))
                {
                    OnTemplateEditingVerbsChanged();
                }
                // Style changes also mark the verbs dirty through OnStylesChanged.
                if (name.Equals("ControlStyle") || name.Equals("Font") ||
                    name.Equals("ForeColor") ||
                    name.Equals("BackColor"))
                {
                    OnStylesChanged();
                }
            }
            base.OnComponentChanged(sender, e);
        }

        protected void OnStylesChanged()
        {
            // It only marks the verbs dirty, like OnTemplateEditingVerbsChanged.
            OnTemplateEditingVerbsChanged();
        }

        protected void OnTemplateEditingVerbsChanged()
        {
            templateVerbsDirty = true;
        }
        #region Template

        // CreateTemplateEditingFrame
        //
        // Creates the ITemplateEditingFrame to be displayed for the given verb.
        protected override ITemplateEditingFrame CreateTemplateEditingFrame(TemplateEditingVerb verb)
        {
            // ResetTemplateNames must run first because it fills templateNames for this verb.
            // Every template is styled with grid.ControlStyle. The frame is mapped to
            // templateObjects[verb.Index], which lines up with the verb arrays built by
            // GetCachedTemplateEditingVerbs.
            ITemplateEditingService teService = (ITemplateEditingService)GetService(typeof(ITemplateEditingService));

            ResetTemplateNames(verb);

            Style[] styles = new Style[templateNames.Length];
            for (int i = 0; i < styles.Length; i++)
            {
                styles[i] = grid.ControlStyle;
            }
            ITemplateEditingFrame frame = teService.CreateFrame(this, (string)verb.Text, templateNames, grid.ControlStyle, styles);
            templateObjectsHT.Add(frame, templateObjects[verb.Index]);
            return frame;
        }

        protected Bar selectedBar = null;

        // GetCachedTemplateEditingVerbs
        //
        // Rebuilds the cached list of template editing verbs when it has been
        // marked dirty, otherwise returns the cached list.
        protected override TemplateEditingVerb[] GetCachedTemplateEditingVerbs()
        {
            // On a rebuild, the frame map is cleared and old verbs are disposed. The layout is
            // fixed: index 0 is item templates, index 1 is control templates, then template-like
            // columns, then button bars, then status bars. For example, 1 template column, 2
            // button bars and 1 status bar give a length of 6, with the column at index 2, the
            // button bars at 3–4 and the status bar at 5.
            if (templateVerbsDirty)
            {
                templateObjectsHT.Clear();
                DisposeTemplateVerbs();
                int nSections = 2;
                int nVerbIndex;
                ArrayList colTemplateCols = new ArrayList();
                // Only TemplateColumn, BoundTemplateColumn and RowBtnColumn receive their own
                // verb; other column types are skipped.
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    Column col = grid.Columns[i];
                    if (col is TemplateColumn || col is BoundTemplateColumn || col is RowBtnColumn)
                    {
                        colTemplateCols.Add(col);
                    }
                }

                templateVerbs = new TemplateEditingVerb[nSections + colTemplateCols.Count+grid.ButtonBars.Count+grid.StatusBars.Count];
                templateObjects = new object[nSections + colTemplateCols.Count + grid.ButtonBars.Count+grid.StatusBars.Count];

                templateVerbs[0] = new TemplateEditingVerb("&Item Templates", 0, this);
                templateObjects[0] = grid;
                templateVerbs[1] = new TemplateEditingVerb("&Control Templates", 1, this);
                templateObjects[1] = grid;
                nVerbIndex = nSections;

                for (int i = 0; i < colTemplateCols.Count; i++)
                {
                    // The label uses the column's own Index, not its position among the template
                    // columns. The ampersand marks a menu mnemonic.
                    templateVerbs[i + nVerbIndex] = new TemplateEditingVerb("Column[&" + ((Column)colTemplateCols[i]).Index + "]", i + nVerbIndex, this);
                    templateObjects[i + nVerbIndex] = colTemplateCols[i];
                }
                nVerbIndex += colTemplateCols.Count;
                for (int i = 0; i < grid.ButtonBars.Count; i++)
                {
                    templateVerbs[i + nVerbIndex] = new TemplateEditingVerb("ButtonBar[" + i + "]", i + nVerbIndex, this);
                    templateObjects[i + nVerbIndex] = grid.ButtonBars[i];
                }
                nVerbIndex += grid.ButtonBars.Count;
                for (int i = 0; i < grid.StatusBars.Count; i++)
                {
                    templateVerbs[i + nVerbIndex] = new TemplateEditingVerb("StatusBar[" + i + "]", i + nVerbIndex, this);
                    templateObjects[i + nVerbIndex] = grid.StatusBars[i];
                }

                // DisposeTemplateVerbs set the flag back to true, so it must be cleared here after
                // the arrays are filled.
                templateVerbsDirty = false;
            }
            return templateVerbs;
        }

        public override string GetTemplateContent(ITemplateEditingFrame editingFrame, string templateName, out bool allowEditing)
        {
            // Editing is always allowed; a missing template yields an empty string.
            allowEditing = true;

            ITemplate template = GetTemplate(editingFrame, templateName);
            string text = String.Empty;
            if (template != null)
            {
                text = GetTextFromTemplate(template);
            }
            return text;
        }

        public override void SetTemplateContent(ITemplateEditingFrame editingFrame, string templateName, string templateContent)
        {
            ITemplate template = null;
            // Null or empty content stores a null template, which clears the property.
            if ((templateContent != null) && (templateContent.Length != 0))
            {
                template = GetTemplateFromText(templateContent);
            }
            SetTemplate(editingFrame, templateName, template);
        }

        // GetResolvedSelectedDataSource
        //
        public IEnumerable GetResolvedSelectedDataSource()
        {
            // Combines the binding expression with DataMember into an enumerable; the result is
            // null when DataSource is unbound.
            IEnumerable selectedDataSource = null;

            DataBinding binding = DataBindings["DataSource"];
            if (binding != null)
            {
                selectedDataSource = DesignTimeData.GetSelectedDataSource(grid, binding.Expression, DataMember);
            }
            return selectedDataSource;
        }

        // GetSelectedDataSource
        //
        public object GetSelectedDataSource()
        {
            // Returns the object named by the expression alone, without applying DataMember; the
            // result is null when unbound.
            object selectedDataSource = null;

            DataBinding binding = DataBindings["DataSource"];
            if (binding != null)
            {
                selectedDataSource = DesignTimeData.GetSelectedDataSource(grid, binding.Expression);
            }
            return selectedDataSource;
        }

        /// <summary>
        /// Set to true by the constructor, by OnTemplateEditingVerbsChanged and by
        /// DisposeTemplateVerbs, and cleared only after a rebuild.
        /// </summary>
        bool templateVerbsDirty;
        /// <summary>
        /// Filled by ResetTemplateNames and consumed by the next CreateTemplateEditingFrame call.
        /// </summary>
        string[] templateNames;
        /// <summary>
        /// Parallel to templateVerbs: each slot holds the grid, column or bar whose templates that
        /// verb edits.
        /// </summary>
        object[] templateObjects;
        /// <summary>
        /// templateObjectsHT is the hashtable (templateFrame, templateObject) that stores the included templates as pairs 
        /// (templateFrame,templateObject)
        /// </summary>
        Hashtable templateObjectsHT;
        /// <summary>
        /// Cached verbs returned by GetCachedTemplateEditingVerbs; null after disposal.
        /// </summary>
        TemplateEditingVerb[] templateVerbs;

        // DisposeTemplateVerbs
        //
        private void DisposeTemplateVerbs()
        {
            // A second call finds templateVerbs null and does nothing.
            if (templateVerbs != null)
            {
                foreach (TemplateEditingVerb verb in templateVerbs)
                {
                    verb.Dispose();
                }
                templateVerbs = null;
                templateVerbsDirty = true;
            }
        }

        // GetTemplate
        //
        private ITemplate GetTemplate(ITemplateEditingFrame editingFrame, string templateName)
        {
            // Check to see which control is associated with the given editingFrame

            object templateObject = templateObjectsHT[editingFrame];
            // A frame created before the last verb rebuild is no longer in the map, so the method
            // returns null. The template property is found by name through TypeDescriptor, and a
            // non-ITemplate value also gives null.
            if (templateObject != null)
            {
                // Get the value of the property from the template container corresponding to the given frame ("templateName")
                PropertyDescriptor prop = TypeDescriptor.GetProperties(templateObject)[templateName];
                if (prop != null)
                {
                    return prop.GetValue(templateObject) as ITemplate;
                }
            }
            return null;
        }

        private void ResetTemplateNames(TemplateEditingVerb verb)
        {
            ArrayList templateNamesColl = new ArrayList();

            // Indices 0 and 1 both hold the grid, so the verb index chooses item templates or
            // control templates. The order of the names added here is the order of the frame's
            // sections.
            if (templateObjects[verb.Index] is ASPxGrid)
            {
                switch (verb.Index)
                {
                    case 0:
                        templateNamesColl.Add("HeaderTemplate");
                        templateNamesColl.Add("ItemTemplate");
                        templateNamesColl.Add("EditItemTemplate");
                        templateNamesColl.Add("GroupItemTemplate");
                        templateNamesColl.Add("PreviewTemplate");
                        templateNamesColl.Add("FooterTemplate");
                        break;
                    case 1:
                        templateNamesColl.Add("GroupPanelTemplate");
                        templateNamesColl.Add("RowBtnTemplate");
                        templateNamesColl.Add("ExpandBtnTemplate");
                        templateNamesColl.Add("StatusBarSectionTemplate");
                        templateNamesColl.Add("BarBtnTemplate");
                        break;
                }
            }
            // BoundTemplateColumn adds GroupItemTemplate between EditItemTemplate and
            // FooterTemplate.
            if (templateObjects[verb.Index] is TemplateColumn ||
                    templateObjects[verb.Index] is BoundTemplateColumn)
            {
                templateNamesColl.Add("HeaderTemplate");
                templateNamesColl.Add("ItemTemplate");
                templateNamesColl.Add("EditItemTemplate");
                if (templateObjects[verb.Index] is BoundTemplateColumn)
                {
                    templateNamesColl.Add("GroupItemTemplate");
                }
                templateNamesColl.Add("FooterTemplate");
            }
            if (templateObjects[verb.Index] is RowBtnColumn)
            {
                templateNamesColl.Add("RowBtnTemplate");
            }

            if (templateObjects[verb.Index] is ButtonBar)
            {
                templateNamesColl.Add("ButtonTemplate");
            }

            if (templateObjects[verb.Index] is StatusBar)
            {
                templateNamesColl.Add("SectionTemplate");
            }

            templateNames = (string[])templateNamesColl.ToArray(typeof(string));
        }

        // SetTemplate
        //
        private void SetTemplate(ITemplateEditingFrame editingFrame, string templateName, ITemplate template)
        {
            // Set the template value in the parent specified by editingFrame

            object templateContainer = templateObjectsHT[editingFrame];
            // Nothing is written when the frame is not in the map or the container has no property
            // with that name.
            if (templateContainer != null)
            {
                // Get the value of the template property
                PropertyDescriptor prop = TypeDescriptor.GetProperties(templateContainer)[templateName];
                if (prop != null)
                {
                    prop.SetValue(templateContainer, template);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A modal editor for ButtonBars and StatusBars that edits the collection in place and notifies
    /// the designer after every change.
    /// </summary>
    internal class BarCollectionEditor : UITypeEditor {
        private ASPxGrid grid;
        private BarCollection barCollection;
        /// <summary>
        /// Taken from grid.Site, so the grid must be sited when EditValue runs.
        /// </summary>
        private IComponentChangeService componentChangeService = null;
        private CollectionEditorForm editorForm;
        /// <summary>
        /// This flag stops columnList_SelectedIndexChanged from resetting the property grid while a
        /// list item is being replaced.
        /// </summary>
        private bool inValueChanged;   // True while values are being sent from the PropertyGrid
        /// <summary>
        /// This is "StatusBars" or "ButtonBars" and is used to name the changed member in change
        /// notifications.
        /// </summary>
        private string propertyName;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object objValue) {
            IWindowsFormsEditorService editorService = null;
            if (provider != null) {
                editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            }

            // objValue must be a BarCollection with an Owner; the cast fails otherwise.
            barCollection = (BarCollection)objValue;
            grid = barCollection.Owner;
            componentChangeService = (IComponentChangeService)grid.Site.GetService(typeof(IComponentChangeService));
            propertyName = barCollection.BarType == BarType.StatusBar ? "StatusBars" : "ButtonBars";

            // A new instance of the collection's runtime type receives a copy through Assign, so a
            // cancelled dialog can restore it.
            BarCollection backup = (BarCollection)Activator.CreateInstance(barCollection.GetType());
            backup.Assign(barCollection);
         
            this.editorForm = new CollectionEditorForm(provider);

            editorForm.ButtonAdd.Click += new EventHandler(this.buttonAdd_Click);
            editorForm.ButtonRemove.Click += new EventHandler(this.buttonRemove_Click);
            editorForm.ButtonDown.Click += new EventHandler(this.buttonDown_Click);
            editorForm.ButtonUp.Click += new EventHandler(this.buttonUp_Click);

            editorForm.ListBox.SelectedIndexChanged += new EventHandler(this.columnList_SelectedIndexChanged);
            editorForm.PropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_ValueChanged);

            // The list shows each bar's type value instead of the bar itself. Selecting index 0
            // raises SelectedIndexChanged, which loads that bar into the property grid.
            for (int i = 0; i < barCollection.Count; i++) {
                editorForm.ListBox.Items.Add(GetViewObject(GetBarCollectionItem(i)));
            }
            if (barCollection.Count > 0) {
                editorForm.ListBox.SelectedIndex = 0;
            }

            // Type selection and retrieval do not apply to bars, so those controls are hidden and
            // the list and buttons are resized.
            editorForm.TypesList.Visible =
                editorForm.LabelTypes.Visible =
                editorForm.ButtonRetrieve.Visible = false;

            editorForm.ListBox.Height += 70;
            editorForm.ButtonAdd.Top += 20;
            editorForm.ButtonRemove.Top += 20;

            editorForm.Text = "Bar Collection Editor";
            editorForm.LabelItems.Text = barCollection.BarType == BarType.StatusBar ? "Status Bars:" : "Button Bars:";
            editorForm.LabelObjectType.Text = barCollection.BarType == BarType.StatusBar ? typeof(StatusBar).ToString() : typeof(ButtonBar).ToString();

            // The editor service is used when the provider supplies one; otherwise a plain modal
            // dialog is shown.
            DialogResult result = editorService != null ? editorService.ShowDialog(editorForm) : editorForm.ShowDialog();

            // OK lets the grid react to its new bars; any other result copies the backup back.
            // Both paths then notify the designer.
            if (result == DialogResult.OK) {
                grid.OnBarsChanged();
            } else {
                barCollection.Assign(backup);
            }
            componentChangeService.OnComponentChanged(grid, TypeDescriptor.GetProperties(grid)[propertyName], null, null);

            // The same collection reference is returned because all edits happened in place.
            return objValue;
        }

        /// <summary>
        /// Maps a list index to a bar; collections of any other type yield null.
        /// </summary>
        private Bar GetBarCollectionItem(int index) {
            if (barCollection is ButtonBarCollection) {
                return ((ButtonBarCollection)barCollection)[index];
            }
            if (barCollection is StatusBarCollection) {
                return ((StatusBarCollection)barCollection)[index];
            }
            return null;
        }
        /// <summary>
        /// The bar type value becomes the list text; any other object is returned unchanged.
        /// </summary>
        private object GetViewObject(Bar bar) {
            if (bar is ButtonBar) {
                return ((ButtonBar)bar).ButtonBarType;
            }
            if (bar is StatusBar) {
                return ((StatusBar)bar).StatusBarType;
            }
            return bar;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            // The dialog style applies only when invoked with a context that has an instance.
            if ((context != null) && (context.Instance != null)) {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }


        ////////////////////////////////////////////////////////////////////
        //
        // Event Handlers

        private void buttonAdd_Click(object sender, EventArgs e) {
            Bar newItem;

            // BarType decides the kind of bar, so each collection only receives its own kind.
            if (barCollection.BarType == BarType.StatusBar) {
                newItem = new StatusBar();
            } else {
                newItem = new ButtonBar();
            }
            barCollection.Add(newItem);

            editorForm.ListBox.Items.Add(GetViewObject(newItem));
            // Selecting the new last item raises SelectedIndexChanged and shows the new bar in the
            // property grid.
            editorForm.ListBox.SelectedIndex = (editorForm.ListBox.Items.Count - 1);
            editorForm.PropertyGrid.Refresh();

            componentChangeService.OnComponentChanged(grid, TypeDescriptor.GetProperties(grid)[propertyName], null, null);
        }

        private void buttonRemove_Click(object sender, EventArgs e) {
            int selectedIndex = editorForm.ListBox.SelectedIndex;

            // An index of -1 means nothing is selected.
            if ((selectedIndex < 0) || (selectedIndex >= barCollection.Count)) {
                // No control is selected in the list so we do nothing.
                return;
            }

            Bar documentColumn = GetBarCollectionItem(editorForm.ListBox.SelectedIndex);

            // Always set the PropertyGrid.SelectedObject to null before updating
            // the collection being edited.
            editorForm.PropertyGrid.SelectedObject = null;
            barCollection.Remove(documentColumn);

            // The handler is detached during RemoveAt so the list change does not load a stale
            // index.
            DisableSelectedIndexChanged();
            editorForm.ListBox.Items.RemoveAt(selectedIndex);
            EnableSelectedIndexChanged();

            if (editorForm.ListBox.Items.Count > 0) {
                // The selection stays at the same position or moves to the new last item. For
                // example, removing index 2 of 3 selects index 1, and removing index 0 selects the
                // former index 1, now at 0.
                if (selectedIndex < editorForm.ListBox.Items.Count) {
                    editorForm.ListBox.SelectedIndex = selectedIndex;
                } else {
                    editorForm.ListBox.SelectedIndex = editorForm.ListBox.Items.Count - 1;
                }
            }

            editorForm.PropertyGrid.Refresh();

            componentChangeService.OnComponentChanged(grid, TypeDescriptor.GetProperties(grid)[propertyName], null, null);
        }

        private void buttonDown_Click(object sender, EventArgs e) {
            int selectedIndex = editorForm.ListBox.SelectedIndex;

            // The last item cannot move down. Moving index 1 of 4 places it at index 2.
            if (selectedIndex >= (editorForm.ListBox.Items.Count - 1)) {
                return;
            }

            Bar documentColumn = GetBarCollectionItem(selectedIndex);

            barCollection.Remove(documentColumn);
            // The collection and the list change in step while the handler is detached. The final
            // SelectedIndex assignment then reloads the bar.
            DisableSelectedIndexChanged();
            editorForm.ListBox.Items.RemoveAt(selectedIndex);

            barCollection.AddAt(selectedIndex + 1, documentColumn);
            editorForm.ListBox.Items.Insert(selectedIndex + 1, GetViewObject(documentColumn));
            EnableSelectedIndexChanged();

            editorForm.ListBox.SelectedIndex = (selectedIndex + 1);
        }

        private void buttonUp_Click(object sender, EventArgs e) {
            int selectedIndex = editorForm.ListBox.SelectedIndex;

            // Index 0 or no selection (-1) cannot move up.
            if (selectedIndex <= 0) {
                return;
            }

            Bar documentColumn = GetBarCollectionItem(selectedIndex);
            barCollection.Remove(documentColumn);
            DisableSelectedIndexChanged();

            editorForm.ListBox.Items.RemoveAt(selectedIndex);

            barCollection.AddAt(selectedIndex - 1, documentColumn);
            editorForm.ListBox.Items.Insert(selectedIndex - 1, GetViewObject(documentColumn));
            EnableSelectedIndexChanged();

            editorForm.ListBox.SelectedIndex = (selectedIndex - 1);
        }

        // propertyGrid_ValueChanged
        // Also invoked when properties are changed in any way.

        private void propertyGrid_ValueChanged(object s, PropertyValueChangedEventArgs e) {
            // Replacing the list item below can raise SelectedIndexChanged, which this flag
            // suppresses.
            inValueChanged = true;

            editorForm.PropertyGrid.Refresh();

            componentChangeService.OnComponentChanged(grid, TypeDescriptor.GetProperties(grid)[propertyName], null, null);

            // Update the list item draw text to account for Property changes.
            editorForm.ListBox.Items[editorForm.ListBox.SelectedIndex] = GetViewObject(GetBarCollectionItem(editorForm.ListBox.SelectedIndex));

            inValueChanged = false;
        }

        private void columnList_SelectedIndexChanged(object sender, EventArgs e) {
            // While the flag is set the property grid keeps its current object. Otherwise both the
            // grid and the form are loaded with the newly selected bar.
            if (!inValueChanged) {
                editorForm.PropertyGrid.SelectedObject = GetBarCollectionItem(editorForm.ListBox.SelectedIndex);
                editorForm.UpdateForm(GetBarCollectionItem(editorForm.ListBox.SelectedIndex));
            }
        }

        /// <summary>
        /// Reattaches the handler that DisableSelectedIndexChanged removed; the two calls are
        /// always used as a pair.
        /// </summary>
        private void EnableSelectedIndexChanged() {
            editorForm.ListBox.SelectedIndexChanged += new EventHandler(this.columnList_SelectedIndexChanged);
        }

        private void DisableSelectedIndexChanged() {
            editorForm.ListBox.SelectedIndexChanged -= new EventHandler(this.columnList_SelectedIndexChanged);
        }
    }
}
