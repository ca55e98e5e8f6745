/*
 * Builds the grid's client-side setup during prerender and render. OnPreRender first makes sure
 * data binding, the row list and the child control hierarchy exist. It then registers the
 * browser-specific script libraries and a startup script for this grid. CreateStartupScript writes
 * JavaScript that creates an ASPxGridObject and copies into it the server options, selected rows,
 * expansion state and column metadata, then restores scroll positions and the focused row after a
 * postback. The CreateRowID overloads build the row identifiers that link server rows to the
 * client element IDs used by that script and by GetExpandedRows. The other helpers write hidden
 * inputs, images and drag-header markup, and start view state tracking on the grid's nested state
 * objects.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
    public partial class ASPxGrid : WebControl, IPostBackEventHandler, INamingContainer
    {
        /// <summary>
        /// Starts view state tracking on the grid and on each nested state object it owns, so that
        /// changes made from here on are saved with the page and restored on postback.
        /// </summary>
        protected override void TrackViewState()
        {
            // The base call runs first so the control's own ViewState is tracked before any child
            // state is.
            base.TrackViewState();
            // The column collection may not exist yet; it is only tracked once it has been
            // created.
            if (columnCollection != null)
            {
                ((IStateManager) columnCollection).TrackViewState();
            }
            // GetAllStyles can hold entries of other types, so only entries that are
            // TableItemStyle instances are tracked.
            ArrayList allStyles = GetAllStyles();
            for (int i = 0; i < allStyles.Count; i++)
            {
                TableItemStyle itemStyle = allStyles[i] as TableItemStyle;
                if (itemStyle != null)
                {
                    ((IStateManager) itemStyle).TrackViewState();
                }
            }
            if (autoGenColumnsArray != null && autoGenColumnsArray.Count > 0)
            {
                for (int j = 0; j < autoGenColumnsArray.Count; j++)
                {
                    ((IStateManager) autoGenColumnsArray[j]).TrackViewState();
                }
            }
            for (int k = 0; k < GroupSummary.Count; k++)
            {
                ((IStateManager) GroupSummary).TrackViewState();
            }
            ((IStateManager) ButtonBars).TrackViewState();
            ((IStateManager) StatusBars).TrackViewState();
        }

        /// <summary>
        /// Backs the control style with the grid's own ViewState, so style changes persist with the
        /// control. The defaults are gridlines on both axes and zero cell padding and spacing.
        /// </summary>
        protected override Style CreateControlStyle()
        {
            TableStyle style = new TableStyle(ViewState);
            style.GridLines = GridLines.Both;
            style.CellPadding = 0;
            style.CellSpacing = 0;

            return style;
        }

        /// <summary>
        /// Scans the inline Style keys for "left" in any letter case and returns its value with
        /// every "px" removed, e.g. "15px" gives "15". It returns "0" when no such key exists. The
        /// result is written as a bare number into the startup script.
        /// </summary>
        private string GetOffsetX()
        {
            foreach(string key in Style.Keys)
            {
                if(key.ToUpper() == "LEFT")
                {
                    return Style[key].Replace("px", "");
                }
            }
            return "0";
        }

        /// <summary>
        /// Does the same as GetOffsetX for the "top" key, e.g. "40px" gives "40", and returns "0"
        /// when no such key exists.
        /// </summary>
        private string GetOffsetY()
        {
            foreach(string key in Style.Keys)
            {
                if(key.ToUpper() == "TOP")
                {
                    return Style[key].Replace("px", "");
                }
            }
            return "0";
        }

        /// <summary>
        /// Maps null to an empty string so that key values can be concatenated into row IDs without
        /// a null check.
        /// </summary>
        internal static string ToString(object strObj)
        {
            if(strObj == null)
                return "";
            return strObj.ToString();
        }

        /// <summary>
        /// Turns each space into &amp;nbsp; so that HTML keeps runs of spaces instead of collapsing
        /// them. A null input is returned unchanged.
        /// </summary>
        internal static string ReplaceSpaces(string str)
        {
            if(str != null)
                str = str.Replace(" ", "&nbsp;");
            return str;
        }

        /// <summary>
        /// Doubles every colon in a key value, e.g. "A:1" becomes "A::1". A null input is returned
        /// unchanged.
        /// </summary>
        private string ReplaceColon(string str)
        {
            if(str != null)
                str = str.Replace(":", "::");
            return str;
        }

        internal static string RemoveColon(string str)
        {
            if(str != null)
                str = str.Replace(":", "");
            return str;
        }

        internal static string RemoveUnderline(string str)
        {
            if(str != null)
                str = str.Replace("_", "");
            return str;
        }

        /// <summary>
        /// Builds the short row ID "level~key", e.g. a row at Level 1 with KeyValue "A:1" gives
        /// "1~A::1". A null row gives "-1~-1". GetExpandedRows uses this form, and the longer
        /// overloads append it.
        /// </summary>
        internal string CreateRowID(Row row)
        {
            string str = "";

            if(row != null)
                str = row.Level + "~" + ReplaceColon(ToString(row.KeyValue));
            else
                str += "-1~-1";
            return str;
        }

        /// <summary>
        /// Prefixes the short ID with RenderID and an optional class name. With RenderID "grid1"
        /// and class "TR" the result is "grid1~TR~1~A::1"; with an empty class it is
        /// "grid1~1~A::1".
        /// </summary>
        internal string CreateRowID(Row row, string rowClassName)
        {
            string str = "";

            str = RenderID + "~";
            if(rowClassName != "")
                str += rowClassName + "~";
            str += CreateRowID(row);
            return str;
        }

        /// <summary>
        /// Produces the same format as the Row overload from a raw level and key, so IDs built
        /// without a Row object still match the client element IDs.
        /// </summary>
        internal string CreateRowID(int level, object keyValue, string rowClassName)
        {
            string str = "";
            str = RenderID + "~";
            if(rowClassName != "")
                str += rowClassName + "~";
            str += level + "~" + ReplaceColon(ToString(keyValue));
            return str;
        }

        /// <summary>
        /// Emits JavaScript that fills the client object's group column, visible column and column
        /// info arrays using push. CreateColumnsScriptIE4 writes the same data through
        /// length-indexed assignment.
        /// </summary>
        private string CreateColumnsScript()
        {
            string script = "";

            // Group columns are pushed in the order they appear in groupColumns, identified by
            // their column index.
            for(int i = 0; i < groupColumns.Count; i ++)
                script += "__aspxGrid.groupColumns.push(\"" + groupColumns[i].Index + "\");\n";

            int j;
            for(j = 0; j < internalColumns.Count; j ++)
            {
                Column column = internalColumns[j];
                script += "__aspxGrid.visibleColumns.push(new ASPxGridColumn("
                          + column.Index
                          + ",\"" + internalColumns[j].ColumnTypeCore + "\"));\n";
            }
            if(!AutoGenerateColumns)
            {
                for(j = 0; j < Columns.Count; j ++)
                {
                    Column column = Columns[j];

                    if(column is BoundColumn)
                    {
                        // A bound column is described only if it is visible or grouped; a column
                        // with both indexes negative gets no entry.
                        if(column.VisibleIndex >= 0 || column.GroupIndex >= 0)
                        {
                            script += "__aspxGrid.columnsInfo.push(new ASPxGridColumnInfo("
                                      + column.Index + ","
                                      + column.MinWidth.ToString() + ",";
                            // Each flag is true only when both the grid-wide option and the
                            // column's own setting allow the feature, so turning off either one
                            // disables it on the client.
                            script += ((BehaviorOptions.EnableHeaderClick
                                        && column.EnableHeaderClick) ? "true" : "false") + ",";
                            script += ((IsHeaderDraggingEnabled()
                                        && column.EnableHeaderDragging) ? "true" : "false") + ",";
                            script += ((BehaviorOptions.EnableGrouping
                                        && column.EnableGrouping) ? "true" : "false") + ",";
                            script += ((BehaviorOptions.EnableColumnMoving
                                        && column.EnableColumnMoving) ? "true" : "false") + ",";
                            script += ((IsColumnSizingEnabled()
                                        && column.IsColumnSizingEnabledCore()) ? "true" : "false");
                            script += "));\n";
                        }
                    }
                }
            }
            return script;
        }

        /// <summary>
        /// Writes the same arrays as CreateColumnsScript, but appends by assigning to the index
        /// array.length instead of calling push.
        /// </summary>
        private string CreateColumnsScriptIE4()
        {
            string script = "";

            for(int i = 0; i < groupColumns.Count; i ++)
                script += "__aspxGrid.groupColumns["
                          + "__aspxGrid.groupColumns.length"
                          + "]=" + groupColumns[i].Index + ";\n";
            int j;
            for(j = 0; j < internalColumns.Count; j ++)
                script += "__aspxGrid.visibleColumns["
                          + "__aspxGrid.visibleColumns.length"
                          + "]=new ASPxGridColumn("
                          + internalColumns[j].Index + ",\""
                          + internalColumns[j].ColumnTypeCore + "\");\n";
            if(!AutoGenerateColumns)
            {
                for(j = 0; j < Columns.Count; j ++)
                {
                    Column column = Columns[j];

                    if(column is BoundColumn)
                    {
                        if(column.VisibleIndex >= 0 || column.GroupIndex >= 0)
                        {
                            script += "__aspxGrid.columnsInfo["
                                      + "__aspxGrid.columnsInfo.length"
                                      + "]=new ASPxGridColumnInfo("
                                      + column.Index + ","
                                      + column.MinWidth.ToString() + ",";
                            script += ((BehaviorOptions.EnableHeaderClick
                                        && column.EnableHeaderClick) ? "true" : "false") + ",";
                            script += ((IsHeaderDraggingEnabled()
                                        && column.EnableHeaderDragging) ? "true" : "false") + ",";
                            script += ((BehaviorOptions.EnableGrouping
                                        && column.EnableGrouping) ? "true" : "false") + ",";
                            script += ((BehaviorOptions.EnableColumnMoving
                                        && column.EnableColumnMoving) ? "true" : "false") + ",";
                            script += ((IsColumnSizingEnabled()
                                        && column.IsColumnSizingEnabledCore()) ? "true" : "false") + ");\n";
                        }
                    }
                }
            }
            return script;
        }

        /// <summary>
        /// Counts the table rows that come before the first data row: the group panel (only when no
        /// vertical scroll bar is shown), the header row, and a search item placed at the top. For
        /// example, headers plus a top search item give 2.
        /// </summary>
        private int GetFirstRowIndex()
        {
            int index = 0;

            if(!IsVertScrollBarShown() && AppearanceOptions.ShowGroupPanel)
                index ++;
            if(AppearanceOptions.ShowHeaders)
                index ++;
            if(AppearanceOptions.ShowSearchItem && SearchItemPosition == VerticalPosition.Top)
                index ++;
            return index;
        }

        /// <summary>
        /// Counts the cells that come before the first group indent: one extra on Netscape5, plus
        /// each leading row-button column. Counting stops at the first column that is not a
        /// RowBtnBaseColumn.
        /// </summary>
        private int GetFirstGroupIndentOffset()
        {
            int index = 0;
            if(Browser.browserType == BrowserType.Netscape5)
                index ++;
            for(int i = 0; i < internalColumns.Count; i ++)
            {
                if(!(internalColumns[i] is RowBtnBaseColumn))
                    break;
                index ++;
            }
            return index;
        }

        /// <summary>
        /// Returns the per-grid initialisation script. It is empty unless the data source, data
        /// controller and rows all exist, or the child controls were restored from state. Most
        /// options are written only when they differ from the client object's defaults, so the
        /// script stays short.
        /// </summary>
        private string CreateStartupScript()
        {
            string script = "";

            // Without these objects there is no row data to describe, and the focused index, row
            // count and rows array used below would be meaningless.
            if(((dataSource != null && dataController != null && rows != null)) || childControlsRestored)
            {
                script = "\n<script language=\"javascript\">\n<!--\n";
                script += "var __aspxGrid = new ASPxGridObject(\"" + RenderID + "\");\n";
                // The group panel, footer and status bar count are only sent when column sizing is
                // enabled and headers are visible.
                if(IsColumnSizingEnabled() && AppearanceOptions.ShowHeaders)
                {
                    if(!AppearanceOptions.ShowGroupPanel)
                        script += "__aspxGrid.showGroupPanel=false;\n";
                    if(AppearanceOptions.ShowFooter)
                        script += "__aspxGrid.showFooter=true;\n";
                    script += "__aspxGrid.statusBarCount=" + StatusBars.Count + ";\n";
                }
                if(!LayoutOptions.ShowArrowsOnHeaderDragging)
                    script += "__aspxGrid.showArrowsOnDragging=false;\n";
                if(BehaviorOptions.PostBackOnFocusedChanged)
                    script += "__aspxGrid.postBackOnFocusedChanged=true;\n";
                if(!BehaviorOptions.PostBackOnRowDblClick)
                    script += "__aspxGrid.postBackOnRowDblClick=false;\n";
                if(ReadOnly)
                    script += "__aspxGrid.readOnly=true;\n";
                if(!BehaviorOptions.AllowInsert)
                    script += "__aspxGrid.allowInsert=false;\n";
                if(!BehaviorOptions.AllowEdit)
                    script += "__aspxGrid.allowEdit=false;\n";
                if(!BehaviorOptions.AllowDelete)
                    script += "__aspxGrid.allowDelete=false;\n";
                // A custom confirmation text is written only when delete confirmation is on and
                // the message differs from the built-in "Delete record?".
                if(!BehaviorOptions.ConfirmDelete)
                    script += "__aspxGrid.confirmDelete=false;\n";
                else if(ConfirmDeleteMessage != "Delete record?")
                    script += "__aspxGrid.confirmDeleteMessage=\""
                              + ConfirmDeleteMessage + "\";\n";
                script += "__aspxGrid.pageSize=" + PageSize + ";\n";
                script += "__aspxGrid.rowCount=" + actualVisibleCount + ";\n";
                // The client works with visible positions, so the row-list index in focusedIndex
                // is converted to a visible index first.
                script += "__aspxGrid.focusedIndex="
                          + GetVisibleIndexByRowIndex(focusedIndex) + ";\n";
                script += "__aspxGrid.firstRowIndex=" + GetFirstRowIndex() + ";\n";
                script += "__aspxGrid.offsetX=" + GetOffsetX() + ";\n";
                script += "__aspxGrid.offsetY=" + GetOffsetY() + ";\n";
                script += "__aspxGrid.selectedForeColor=\""
                          + ColorTranslator.ToHtml(SelectedForeColor) + "\";\n";
                script += "__aspxGrid.selectedBackColor=\""
                          + ColorTranslator.ToHtml(SelectedBackColor) + "\";\n";
                if(LayoutOptions.ShowFocusedBorder)
                {
                    script += "__aspxGrid.showFocusedBorder=true;\n";
                    script += "__aspxGrid.focusedBorderStyle=\"" + FocusedBorderStyle + "\";\n";
                    script += "__aspxGrid.focusedBorderColor=\""
                              + ColorTranslator.ToHtml(FocusedBorderColor) + "\";\n";
                }
                // Border collapsing is turned off on the client for Netscape5, and for IE5 only
                // when the grid uses separate borders.
                if(Browser.browserType == BrowserType.IE5 && BorderCollapse == BorderCollapse.Separate
                   || Browser.browserType == BrowserType.Netscape5)
                    script += "__aspxGrid.borderCollapse = false;\n";
                if(AppearanceOptions.ShowNavigator)
                {
                    script += "__aspxGrid.imgNBOk=\"" + Images.ImgBBOk + "\";\n";
                    script += "__aspxGrid.imgNBChPS=\"" + Images.ImgBBChPS + "\";\n";
                }
                if(AppearanceOptions.ShowHeaders)
                {
                    script += "__aspxGrid.arrowImgWidth="
                              + arrowImgWidth + ";\n";
                }
                if(AppearanceOptions.ShowIndicator)
                {
                    script += "__aspxGrid.img1x1=\"" + img1x1 + "\";\n";
                    script += "__aspxGrid.imgIndicator=\""
                              + Images.ImgIndicator + "\";\n";
                    // With no custom row-button template, the client's built-in indicator
                    // functions are used. Otherwise the template's function expressions are
                    // assigned.
                    if(rowBtnTemplate == null)
                    {
                        script += "__aspxGrid.SetIndicatorFocused=ASPxGridObject.SetIndicatorFocused;\n";
                        script += "__aspxGrid.SetIndicatorUnfocused=ASPxGridObject.SetIndicatorUnfocused;\n";
                    }
                    else
                    {
                        script += "__aspxGrid.SetIndicatorFocused="
                                  + IndicatorFocusedFunction + ";\n";
                        script += "__aspxGrid.SetIndicatorUnfocused="
                                  + IndicatorUnfocusedFunction + ";\n";
                    }
                }
                if(BehaviorOptions.EnableMultiSelection)
                {
                    script += "__aspxGrid.multiSelection=true;\n";
                    script += "__aspxGrid.rowsSelected=new Array();\n";
                    script += "__aspxGrid.savedSelectedColors=new Array();\n";
                    // Writes a JavaScript array of element IDs for the selected rows. A row whose
                    // Level equals the number of group columns is a data row and gets class "TR";
                    // any other row gets "GTR".
                    script += "__aspxGrid.selectedRows=[";
                    for(int i = 0; i < SelectedRows.Count; i ++)
                    {
                        if(i > 0)
                            script += ",";
                        script += "\""
                                  + CreateRowID(SelectedRows[i], (SelectedRows[i].Level == GroupColumns.Count) ? "TR" : "GTR")
                                  + "\"";
                    }
                    script += "];\n";
                }
                if(AppearanceOptions.ShowPreview)
                    script += "__aspxGrid.showPreview=true;\n";
                // Expansion state is sent only when expanding happens on the client and at least
                // one group column exists.
                if(IsClientSideExpanding() && GroupColumns.Count > 0)
                {
                    script += "__aspxGrid.imgEBExpand=\"" + imgEBExpand + "\";\n";
                    script += "__aspxGrid.imgEBCollapse=\"" + imgEBCollapse + "\";\n";
                    if(expandBtnTemplate == null)
                    {
                        script += "__aspxGrid.SetButtonExpanded=ASPxGridObject.SetButtonExpanded;\n";
                        script += "__aspxGrid.SetButtonCollapsed=ASPxGridObject.SetButtonCollapsed;\n";
                    }
                    else
                    {
                        script += "__aspxGrid.SetButtonExpanded="
                                  + ExpandBtnExpandedFunction + ";\n";
                        script += "__aspxGrid.SetButtonCollapsed="
                                  + ExpandBtnCollapsedFunction + ";\n";
                    }
                    script += "__aspxGrid.firstGroupIndentOffset = " + GetFirstGroupIndentOffset() + ";\n";
                    script += "__aspxGrid.controlMode = \"" + ControlMode + "\";\n";
                    script += "__aspxGrid.rowsExpanded = [";

                    // Writes one true/false entry per row in rows order. When previews are shown,
                    // each data row (level equal to the group column count) is followed by an
                    // extra false entry.
                    for(int i = 0; i < rows.Count; i ++)
                    {
                        if(i > 0)
                            script += ",";
                        script += rows[i].Expanded ? "true" : "false";
                        if(AppearanceOptions.ShowPreview
                           && rows[i].Level == GroupColumns.Count)
                            script += ",false";
                    }
                    script += "];\n";
                }

                // IE4 gets the length-indexed variant of the column script; every other browser
                // gets the push variant.
                if(Browser.browserType == BrowserType.IE4)
                    script += CreateColumnsScriptIE4();
                else
                    script += CreateColumnsScript();
                // Registers the configured object in the page-wide collection before the focus and
                // scroll code below runs.
                script += "__ASPxGridCollection.Add(__aspxGrid);\n";
                // Scroll and focus restoration runs only when a row is focused or the child
                // controls were restored from state.
                if((focusedIndex >= 0) || childControlsRestored)
                {
                    string prefix;
                    // IE4 looks up elements through document.all and the other browsers through
                    // document.getElementById, so the same lookup code is built with either
                    // prefix.
                    if(Browser.browserType == BrowserType.IE4)
                        prefix = "all";
                    else
                        prefix = "getElementById";
                    string str;
                    double scrollValue;
                    if((IsHorzScrollBarShown() && isPostBack))
                    {
                        // The posted ScrollLeft field is preferred; the value saved in ViewState
                        // is the fallback. The value is emitted only if it parses as an
                        // invariant-culture floating point number.
                        str = Page.Request.Params[RenderID + "ScrollLeft"];
                        if((str == null || str == ""))
                            str = (string) ViewState["_!ScrollLeft"];
                        if((str != null && str != "")
                           && double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out scrollValue))
                        {
                            script += "var scroller = document." + prefix + "(\"" + RenderID + "\" + \"scroller\");\n";
                            script += "if(scroller != null) scroller.scrollLeft = " + str + ";\n";
                        }
                    }
                    if((IsVertScrollBarShown() && isPostBack))
                    {
                        // The vertical position is read in the same way: the posted ScrollTop
                        // field first, then ViewState, and it is written only if it parses as a
                        // number.
                        str = Page.Request.Params[RenderID + "ScrollTop"];
                        if((str == null || str == ""))
                            str = (string) ViewState["_!ScrollTop"];
                        if((str != null && str != "")
                           && double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out scrollValue))
                        {
                            script += "var scroller = document." + prefix + "(\"" + RenderID + "\" + \"scroller\");\n";
                            script += "if(scroller != null) scroller.scrollTop = " + str + ";\n";
                        }
                    }
                    // Selection is initialised after the selectedRows array has been written
                    // above.
                    if(BehaviorOptions.EnableMultiSelection)
                        script += "__aspxGrid.InitializeSelection();\n";
                    // The hidden FocusedRow input holds the element ID of the focused row. If it
                    // is non-empty, the client moves focus to that row.
                    script += "var input = document." + prefix
                        + "(\"" + RenderID + "\" + \"FocusedRow\");\n";
                    script += "var tr = null;\n";
                    script += "if(input != null && input.value != \"\")"
                              + " tr = document." + prefix + "(input.value);\n";
                    script += "if(tr != null) __aspxGrid.MoveTo(tr, false, false, false);\n";
                }
                script += "\n// -->\n</script>\n";
            }
            return script;
        }

        /// <summary>
        /// Makes sure the data, the row list and the control tree exist before rendering, then
        /// registers the client script files and this grid's startup script.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            // Binding and row list creation are skipped only when the child controls were both
            // created and restored from state.
            if(!bound
               && ((!childControlsRestored || !childControlsCreated)))
                InternalDataBind();
            if(!rowListCreated
               && ((!childControlsRestored || !childControlsCreated)))
                CreateRowList();
            // The control tree is rebuilt when it does not exist yet, and also on Netscape4 even
            // after a restore. The old children and their view state are cleared first so no stale
            // controls remain.
            if(!childControlsCreated
               || childControlsRestored && Browser.browserType == BrowserType.Netscape4)
            {
                Controls.Clear();
                ClearChildViewState();
                CreateControlHierarchy();
            }
            base.OnPreRender(e);
            // Requesting a postback reference makes the page emit its postback script, which the
            // client grid relies on.
            Page.GetPostBackEventReference(this, "");
            if(!DesignTime)
            {
                if(Enabled)
                {
                    // Script blocks registered under the same key are written only once per page,
                    // so several grids share one copy of each library. The startup key includes
                    // RenderID, so each grid gets its own initialisation.
                    Page.RegisterClientScriptBlock(ASPxGridScriptKey,
                                                   "<script language=\"javascript\" src=\"" + Browser.ScriptFileName + "\">\n<!--\n// -->\n</script>");
                }
                // The object library and the startup script are registered only for IE5, IE4 and
                // Netscape5; other browsers get neither.
                if(Browser.browserType == BrowserType.IE5
                   || Browser.browserType == BrowserType.IE4
                   || Browser.browserType == BrowserType.Netscape5)
                {
                    if(Browser.browserType == BrowserType.IE4)
                        Page.RegisterClientScriptBlock(ASPxGridObjectScriptKey,
                                                       "<script language=\"javascript\" src=\"" + ASPxGridObjectIE4ScriptFile + "\">\n<!--\n// -->\n</script>");
                    else
                        Page.RegisterClientScriptBlock(ASPxGridObjectScriptKey,
                                                       "<script language=\"javascript\" src=\"" + ASPxGridObjectScriptFile + "\">\n<!--\n// -->\n</script>");
                    Page.RegisterStartupScript(InitializeASPxGridObjectScriptKey + RenderID,
                                               CreateStartupScript());
                }
            }
        }

        /// <summary>
        /// Writes an input of type hidden. The id and name attributes are left out when empty, and
        /// value is left out when null or empty.
        /// </summary>
        private void RenderHiddenInput(HtmlTextWriter writer, string id,
                                       string name, string val)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            if(id != "")
                writer.AddAttribute(HtmlTextWriterAttribute.Id, id);
            if(name != "")
                writer.AddAttribute(HtmlTextWriterAttribute.Name, name);
            if(val != null && val != "")
                writer.AddAttribute(HtmlTextWriterAttribute.Value, val);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.WriteLine("");
        }

        /// <summary>
        /// Writes an absolutely positioned, hidden image that client script can show and move,
        /// placed above the grid content by a high z-index.
        /// </summary>
        private void RenderHiddenImage(HtmlTextWriter writer, string name, string imgSrc)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, name);
            writer.AddAttribute(HtmlTextWriterAttribute.Src, imgSrc);
            writer.AddStyleAttribute("position", "absolute");
            writer.AddStyleAttribute("z-index", "100000");
            writer.AddStyleAttribute("visibility", "hidden");
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.WriteLine("");
        }

        /// <summary>
        /// Writes the hidden one-pixel black line used as the column sizing guide. Its mouse-up
        /// handler ends a resize.
        /// </summary>
        private void RenderColumnSizerImage(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, RenderID + "sizerline");
            writer.AddAttribute(HtmlTextWriterAttribute.Src, img1x1);
            writer.AddAttribute("onmouseup", "OnTMUp()");
            writer.AddStyleAttribute("position", "absolute");
            writer.AddStyleAttribute("z-index", "100000");
            writer.AddStyleAttribute("visibility", "hidden");
            writer.AddStyleAttribute("background-color", "black");
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.WriteLine("");
        }

        /// <summary>
        /// Writes a hidden, absolutely positioned copy of a column header that is shown while the
        /// header is dragged. Each child control's colour and CSS class is changed for rendering
        /// and then put back, so the header sample itself keeps its appearance.
        /// </summary>
        private void RenderDraggingHeader(HtmlTextWriter writer, int columnIndex,
                                          TableItemStyle draggingHeaderStyle)
        {
            TableCell cell;
            string color;
            string borderColor;
            HeaderControl headerControl;
            string cssClass;

            writer.AddAttribute(HtmlTextWriterAttribute.Id, RenderID + "~DH~" + columnIndex);
            if(Enabled)
            {
                if(Browser.browserType == BrowserType.IE5
                   || Browser.browserType == BrowserType.IE4)
                {
                    // The drag handlers are attached only on IE browsers, and only when the grid
                    // is enabled.
                    writer.AddAttribute("onselectstart", "return false;");
                    writer.AddAttribute("onmouseout", "OnDHMOut()");
                    writer.AddAttribute("onmouseup", "OnDHMUp()");
                    writer.AddAttribute("language", "javascript");
                }
                if(LayoutOptions.HotTrack
                   && LayoutOptions.FlatStyle && Enabled)
                {
                    if(Browser.browserType == BrowserType.IE5
                       || Browser.browserType == BrowserType.IE4
                       || Browser.browserType == BrowserType.Netscape5)
                    {
                        // Netscape5 receives the event object as an explicit argument, because
                        // that browser passes the event to handlers instead of exposing a global
                        // one.
                        writer.AddAttribute("onmousemove", "OnDHMMove(" + ((Browser.browserType == BrowserType.Netscape5) ? "event" : "") + ")");
                        writer.AddAttribute("onmousedown", "OnDHMDown(" + ((Browser.browserType == BrowserType.Netscape5) ? "event" : "") + ")");
                    }
                }
            }
            writer.AddStyleAttribute("position", "absolute");
            writer.AddStyleAttribute("overflow", "hidden");
            writer.AddStyleAttribute("z-index", "100000");
            writer.AddStyleAttribute("visibility", "hidden");
            // headerSamples is indexed by column index, so the rendered copy matches the header of
            // the dragged column.
            cell = headerSamples[columnIndex];
            draggingHeaderStyle.AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            for(int i = 0; i < cell.Controls.Count; i ++)
            {
                color = null;
                borderColor = null;
                WebControl control = cell.Controls[i] as WebControl;
                if(control != null)
                {
                    color = control.Style["background-color"];
                    control.Style.Add("background-color", ColorTranslator.ToHtml(DraggingHeaderBackColor));
                    // The border colour is overridden only in flat style and only when a dragging
                    // border colour is set.
                    if(!DraggingHeaderBorderColor.IsEmpty)
                        if(LayoutOptions.FlatStyle)
                        {
                            borderColor = control.Style["border-color"];
                            control.Style.Add("border-color", ColorTranslator.ToHtml(DraggingHeaderBorderColor));
                        }
                }
                // In non-flat hot-track mode, header controls get a temporary CSS class named
                // RenderID + "DH" while they are rendered.
                headerControl = (!LayoutOptions.FlatStyle
                                 && LayoutOptions.HotTrack) ? cell.Controls[i] as HeaderControl : null;
                cssClass = "";
                if(headerControl != null)
                {
                    cssClass = headerControl.CssClass;
                    headerControl.CssClass = RenderID + "DH";
                }
                cell.Controls[i].RenderControl(writer);
                if(headerControl != null)
                    headerControl.CssClass = cssClass;
                // Restores the saved background and border values after rendering, so the shared
                // header sample is left as it was.
                if(control != null)
                {
                    control.Style.Add("background-color", color);
                    if(!DraggingHeaderBorderColor.IsEmpty)
                        if(LayoutOptions.FlatStyle)
                            control.Style.Add("border-color", borderColor);
                }
            }
            writer.RenderEndTag();
            writer.WriteLine("");
        }

        /// <summary>
        /// Netscape4 variant of the dragging header: a hidden layer element named by RenderID and
        /// column index, containing only the header text.
        /// </summary>
        private void RenderDraggingHeaderNS4(HtmlTextWriter writer, Column column)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, GetHeaderCaptionNS4StyleName(column));
            writer.AddAttribute(HtmlTextWriterAttribute.Name,
                                RenderID + "~DH~" + column.Index);
            writer.AddAttribute("bgcolor",
                                ColorTranslator.ToHtml(DraggingHeaderBackColor));
            writer.AddAttribute("visibility", "hidden");
            writer.RenderBeginTag("layer");
            writer.Write(column.GetRenderHeaderTextCore());

            writer.RenderEndTag();
            writer.WriteLine("");
        }

        /// <summary>
        /// Joins the short IDs of the expanded rows with semicolons, e.g. "0~A;1~A::1". It returns
        /// an empty string when no row is expanded.
        /// </summary>
        private string GetExpandedRows()
        {
            string exRows = "";

            for(int i = 0; i < rows.Count; i ++)
            {
                if(rows[i].Expanded)
                {
                    if(exRows != "")
                        exRows += ";";
                    exRows += CreateRowID(rows[i]);
                }
            }
            return exRows;
        }
    }
}
