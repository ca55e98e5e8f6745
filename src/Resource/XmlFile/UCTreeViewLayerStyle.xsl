<?xml version="1.0" encoding="utf-8"?>
<!-- UCTreeViewAdvanced and UCTreeViewControl: the nodes the script hands over (TreeTable/Node
     with a Cell for each column) as table rows; the row attributes and the input names are what
     the script and the server read back. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
<xsl:output method="html"/>
<xsl:template match="/TreeTable">
<table><tbody><xsl:apply-templates select="Node"/></tbody></table>
</xsl:template>
<xsl:template match="Node">
<tr id="{@id}" value="{@value}" inputValue="{@value}" inputText="{Cell[@tree='true']/@text}" ParentValue="{@ParentValue}" layer="{@layer}" isExpanded="false" number="{@number}" checkedNumber="0" imageType="{@imageType}" isLast="{@isLast}" NextNodeFlag="{@NextNodeFlag}" BgColor="{@BgColor}" style="background-color:{@BgColor}" uctv_ClientID="{/TreeTable/@ClientID}" onmouseover="UCTreeView_Hover(this, true)" onmouseout="UCTreeView_Hover(this, false)">
<td><table cellpadding="0" cellspacing="0" width="100%"><tr><xsl:apply-templates select="Cell"/></tr></table></td>
</tr>
</xsl:template>
<xsl:template match="Cell">
<td nowrap="nowrap" width="{@width}" align="{@align}">
<xsl:if test="@visible='false'"><xsl:attribute name="style">display:none</xsl:attribute></xsl:if>
<xsl:if test="@tree='true'">
<xsl:for-each select="../Line"><img src="{/TreeTable/@ImageDirectory}/{@img}.gif" align="absmiddle"/></xsl:for-each>
<img class="uctv_expand" src="{/TreeTable/@ImageDirectory}/{../@imageType}.gif" title="{../@imageType}" align="absmiddle" style="cursor:pointer" onclick="UCTreeView_Toggle(this)"/>
</xsl:if>
<xsl:if test="@checkbox='true'">
<input type="checkbox" class="uctv_check" onclick="UCTreeView_Check(this)">
<xsl:if test="../@checked='true'"><xsl:attribute name="checked">checked</xsl:attribute></xsl:if>
<xsl:if test="../@locked='true'"><xsl:attribute name="disabled">disabled</xsl:attribute></xsl:if>
</input>
</xsl:if>
<xsl:if test="@tree='true' and ../@icon!=''"><img class="uctv_icon" src="{../@icon}" imagesrc="{../@icon}" expandsrc="{../@expandicon}" align="absmiddle"/></xsl:if>
<xsl:choose>
<xsl:when test="@edit='true'"><input type="text" name="{@inputName}" value="{@text}" style="width:{@controlWidth}px"/></xsl:when>
<xsl:when test="@type='DropDownListColumnAttribute' or @type='RelationDDLColumnAttribute'">
<select name="{@inputName}" column="{@name}" command="{@command}" style="width:{@controlWidth}px" onchange="UCTreeView_Change(this)">
<xsl:for-each select="Option"><option value="{@value}"><xsl:if test="@value=../@text"><xsl:attribute name="selected">selected</xsl:attribute></xsl:if><xsl:value-of select="@text"/></option></xsl:for-each>
</select>
</xsl:when>
<xsl:when test="@type='ButtonColumnAttribute'"><input type="button" value="{@text}" command="{@command}" onclick="UCTreeView_Command(this)"/></xsl:when>
<xsl:otherwise><span class="uctv_text" column="{@name}" style="cursor:pointer" onclick="UCTreeView_Click(this)"><xsl:value-of select="@text"/></span></xsl:otherwise>
</xsl:choose>
</td>
</xsl:template>
</xsl:stylesheet>
