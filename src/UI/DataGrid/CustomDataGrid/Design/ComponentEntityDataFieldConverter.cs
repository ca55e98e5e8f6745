/*
 * Type converter for a data-field name that offers the field names of the owning component's
 * design-time data source as a drop-down list. Only strings convert in, and null becomes an empty
 * string. The list is reached from an IComponentEntity instance through its owner component, the
 * site, the designer host and that owner's designer as an IDataSourceProvider. It then takes the
 * designer's resolved data source and its fields. Because the list is not exclusive, a name that
 * is not in it can still be typed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Web.UI.Design;

namespace WebCtrl.UI.DataGrid.CustomDataGrid.Design {
	public class ComponentEntityDataFieldConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			return (sourceType == typeof(string));
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if(value == null)
				return String.Empty;
			if(!(value.GetType() == typeof(string)))
				throw GetConvertFromException(value);
			return value as string;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			object[] doArray = null;
			// With a null context, a null array is passed to StandardValuesCollection.
			if(context != null) {
				ArrayList alDataMembers = new ArrayList();
				PropertyDescriptorCollection dataMembers = null;
				IComponentEntity grid = context.Instance as IComponentEntity;
				if(grid != null) {
					IComponent owner = grid.OwnerComponent;
					if(owner != null) {
						ISite site = owner.Site;
						if(site != null) {
							IDesignerHost designerHost = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
							if(designerHost != null) {
								IDataSourceProvider designer = designerHost.GetDesigner(owner) as IDataSourceProvider;
								if(designer != null) {
									IEnumerable resolvedDataSource = designer.GetResolvedSelectedDataSource();
									if(resolvedDataSource != null) {
										dataMembers = DesignTimeData.GetDataFields(resolvedDataSource);
									}
								}
							}
						}
					}
				}
				// If any link in the chain above is missing, dataMembers stays null and the list
				// is empty.
				if(dataMembers != null) {
					IEnumerator enumerator = dataMembers.GetEnumerator();
					try {
						while(enumerator.MoveNext()) {
							PropertyDescriptor current = enumerator.Current as PropertyDescriptor;
							// Only the name of each field descriptor is kept. The names are sorted
							// below.
							alDataMembers.Add(current.Name);
						}
					}
					finally {
						if(enumerator is IDisposable)
							(enumerator as IDisposable).Dispose();
					}
				}
				doArray = alDataMembers.ToArray();
				Array.Sort(doArray);
			}
			return new StandardValuesCollection(doArray);
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
			return false;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
			// Standard values are only offered when the edited object is an IComponentEntity.
			return (context.Instance is IComponentEntity);
		}
	}

}
