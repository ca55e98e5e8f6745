/*
 * Supplies the URLs of the images used by grid blocks, each worked out on every read. A value
 * stored in the holder's ViewState under a fixed key wins; otherwise the owner grid's
 * ImageFilesPath is put in front of a fixed file name. Because the default is rebuilt on each
 * read, changing ImageFilesPath moves every image that has no stored value. The properties come in
 * two parallel sets, plain names and names ending in NS4. Only ImgBBChPS can be assigned here, and
 * its setter writes ViewState and then calls the inherited Changed.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	/// <summary>
	/// Holder for grid block images.
	/// </summary>
	public class Images : SerialPropertyHolder
	{
		/// <summary>
		/// Internal, so only code in this assembly creates the holder. The grid passed here
		/// supplies ImageFilesPath for every default, and the getters read that grid through the
		/// inherited owner field.
		/// </summary>
		internal Images(ASPxGrid owner) : base(owner){}

		/// <summary>
		/// These attributes serve the designer. Editor names the URL editor by string, so its type
		/// is resolved by name at design time instead of being referenced here.
		/// NotifyParentProperty marks a change here as a change of the parent property that holds
		/// this object. The same attribute set repeats on every property below.
		/// </summary>
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgIndicator
		{
			// The ?? takes the stored entry when it is non-null and otherwise the built default.
			// The trailing as string turns a stored non-string value into null instead of
			// throwing. Example: with ImageFilesPath "img/" and nothing stored, this returns
			// "img/rbIndicator.gif". If ImageFilesPath is null, concatenation treats it as empty
			// and yields just "rbIndicator.gif".
			get{return (ViewState["ImgIndicator"] ?? owner.ImageFilesPath+"rbIndicator.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgRBIns
		{
			get{return (ViewState["ImgRBIns"] ?? owner.ImageFilesPath+"rbIns.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgRBAppend
		{
			// The ViewState key is "ImgRBApp", not the property name. Whatever writes this image
			// must use that shortened key, or this getter keeps returning the default.
			get{return (ViewState["ImgRBApp"] ?? owner.ImageFilesPath+"rbAppend.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgRBEdit
		{
			get{return (ViewState["ImgRBEdit"] ?? owner.ImageFilesPath+"rbEdit.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgRBDel
		{
			get{return (ViewState["ImgRBDel"] ?? owner.ImageFilesPath+"rbDel.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgRBOk
		{
			get{return (ViewState["ImgRBOk"] ?? owner.ImageFilesPath+"rbOk.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgRBCancel
		{
			get{return (ViewState["ImgRBCancel"] ?? owner.ImageFilesPath+"rbCancel.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBFirst
		{
			// The bb group uses the same lookup. Its keys start with ImgBB and its default file
			// names start with bb.
			get{return (ViewState["ImgBBFirst"] ?? owner.ImageFilesPath+"bbFirst.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBPrevPage
		{
			// The default file name is spelled "bbPrevpage.gif" with a lower-case p, not following
			// the property name's casing. The image file must carry that exact spelling wherever
			// names are matched case-sensitively.
			get{return (ViewState["ImgBBPrevPage"] ?? owner.ImageFilesPath+"bbPrevpage.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBPrev
		{
			get{return (ViewState["ImgBBPrev"] ?? owner.ImageFilesPath+"bbPrev.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBChPS
		{
			// The default file name is "bbPgsize.gif", which is not derived from the key
			// "ImgBBChPS". The setter below compares against this same string, so the two must
			// change together.
			get{return (ViewState["ImgBBChPS"] ?? owner.ImageFilesPath+"bbPgsize.gif") as string;}
			// Assigning the current default writes null instead of the text, so the entry keeps
			// following ImageFilesPath. Example: with path "img/", setting "img/bbPgsize.gif"
			// writes null, and after the path becomes "pics/" the getter returns
			// "pics/bbPgsize.gif". Any other value is written as given, and a null value also
			// falls back to the default on read. Changed runs after the write in every case.
			set { ViewState["ImgBBChPS"] = value==owner.ImageFilesPath+"bbPgsize.gif"?null:value; Changed(); }
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBNext
		{
			get{return (ViewState["ImgBBNext"] ?? owner.ImageFilesPath+"bbNext.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBNextPage
		{
			get{return (ViewState["ImgBBNextPage"] ?? owner.ImageFilesPath+"bbNextpage.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBLast
		{
			get{return (ViewState["ImgBBLast"] ?? owner.ImageFilesPath+"bbLast.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBIns
		{
			get{return (ViewState["ImgBBIns"] ?? owner.ImageFilesPath+"bbIns.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBAppend
		{
			// The key is shortened to "ImgBBApp", matching the RB append property's style rather
			// than this property's name.
			get{return (ViewState["ImgBBApp"] ?? owner.ImageFilesPath+"bbAppend.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBEdit
		{
			get{return (ViewState["ImgBBEdit"] ?? owner.ImageFilesPath+"bbEdit.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBDel
		{
			get{return (ViewState["ImgBBDel"] ?? owner.ImageFilesPath+"bbDel.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBRefresh
		{
			get{return (ViewState["ImgBBRefresh"] ?? owner.ImageFilesPath+"bbRefresh.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBOk
		{
			// ImgBBOk and ImgRBOk read different keys and default to different files, so each can
			// be overridden without affecting the other.
			get{return (ViewState["ImgBBOk"] ?? owner.ImageFilesPath+"bbOk.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBCancel
		{
			get{return (ViewState["ImgBBCancel"] ?? owner.ImageFilesPath+"bbCancel.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBGoToPage
		{
			// The key is "ImgBBGoToPg" and the file is "bbGotopage.gif", so neither follows the
			// property name exactly.
			get{return (ViewState["ImgBBGoToPg"] ?? owner.ImageFilesPath+"bbGotopage.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBSearch
		{
			get{return (ViewState["ImgBBSearch"] ?? owner.ImageFilesPath+"bbSearch.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBtnSearch
		{
			// The key is "ImgBSearch", and the default file name starts with sb rather than bb.
			// This entry is therefore separate from ImgBBSearch, which reads "ImgBBSearch" and
			// "bbSearch.gif".
			get{return (ViewState["ImgBSearch"] ?? owner.ImageFilesPath+"sbSearch.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgIndicatorNS4
		{
			// The NS4 set mirrors the plain properties one for one, with NS4 added to each key and
			// before .gif in each file name. Example: with path "img/", this returns
			// "img/rbIndicatorNS4.gif". Overriding a plain image leaves its NS4 counterpart
			// unchanged, since they read separate keys.
			get{return (ViewState["ImgIndicatorNS4"] ?? owner.ImageFilesPath+"rbIndicatorNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgRBInsNS4
		{
			get{return (ViewState["ImgRBInsNS4"] ?? owner.ImageFilesPath+"rbInsNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgRBAppendNS4
		{
			// The key is "ImgRBAppNS4", shortened the same way as its plain counterpart.
			get{return (ViewState["ImgRBAppNS4"] ?? owner.ImageFilesPath+"rbAppendNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgRBEditNS4
		{
			get{return (ViewState["ImgRBEditNS4"] ?? owner.ImageFilesPath+"rbEditNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgRBDelNS4
		{
			get{return (ViewState["ImgRBDelNS4"] ?? owner.ImageFilesPath+"rbDelNS4.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgRBOkNS4
		{
			get{return (ViewState["ImgRBOkNS4"] ?? owner.ImageFilesPath+"rbOkNS4.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgRBCancelNS4
		{
			get{return (ViewState["ImgRBCancelNS4"] ?? owner.ImageFilesPath+"rbCancelNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBFirstNS4
		{
			get{return (ViewState["ImgBBFirstNS4"] ?? owner.ImageFilesPath+"bbFirstNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBPrevPageNS4
		{
			get{return (ViewState["ImgBBPrevPageNS4"] ?? owner.ImageFilesPath+"bbPrevpageNS4.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBPrevNS4
		{
			get{return (ViewState["ImgBBPrevNS4"] ?? owner.ImageFilesPath+"bbPrevNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBChPSNS4
		{
			// Unlike ImgBBChPS, this counterpart has no setter, so it returns only what is already
			// stored under "ImgBBChPSNS4" or the default "bbPgsizeNS4.gif".
			get{return (ViewState["ImgBBChPSNS4"] ?? owner.ImageFilesPath+"bbPgsizeNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBNextNS4
		{
			get{return (ViewState["ImgBBNextNS4"] ?? owner.ImageFilesPath+"bbNextNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBNextPageNS4
		{
			get{return (ViewState["ImgBBNextPageNS4"] ?? owner.ImageFilesPath+"bbNextpageNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBLastNS4
		{
			get{return (ViewState["ImgBBLastNS4"] ?? owner.ImageFilesPath+"bbLastNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBInsNS4
		{
			get{return (ViewState["ImgBBInsNS4"] ?? owner.ImageFilesPath+"bbInsNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBAppendNS4
		{
			// The key is shortened to "ImgBBAppNS4".
			get{return (ViewState["ImgBBAppNS4"] ?? owner.ImageFilesPath+"bbAppendNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBEditNS4
		{
			get{return (ViewState["ImgBBEditNS4"] ?? owner.ImageFilesPath+"bbEditNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBDelNS4
		{
			get{return (ViewState["ImgBBDelNS4"] ?? owner.ImageFilesPath+"bbDelNS4.gif") as string;}
		}

		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBRefreshNS4
		{
			get{return (ViewState["ImgBBRefreshNS4"] ?? owner.ImageFilesPath+"bbRefreshNS4.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBOkNS4
		{
			get{return (ViewState["ImgBBOkNS4"] ?? owner.ImageFilesPath+"bbOkNS4.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBCancelNS4
		{
			get{return (ViewState["ImgBBCancelNS4"] ?? owner.ImageFilesPath+"bbCancelNS4.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBGoToPageNS4
		{
			// The key is "ImgBBGoToPgNS4" and the file is "bbGotopageNS4.gif", following the same
			// shortening and casing as the plain version.
			get{return (ViewState["ImgBBGoToPgNS4"] ?? owner.ImageFilesPath+"bbGotopageNS4.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBBSearchNS4
		{
			get{return (ViewState["ImgBBSearchNS4"] ?? owner.ImageFilesPath+"bbSearchNS4.gif") as string;}
		}
		
		[Bindable(true),Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor",typeof(UITypeEditor)),NotifyParentProperty(true)]
		public string ImgBtnSearchNS4
		{
			// The key is "ImgBSearchNS4" and the file is "sbSearchNS4.gif", which keeps this
			// separate from ImgBBSearchNS4 in the same way as the plain pair.
			get{return (ViewState["ImgBSearchNS4"] ?? owner.ImageFilesPath+"sbSearchNS4.gif") as string;}
		}
	}
}
