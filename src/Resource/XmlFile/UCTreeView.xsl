<?xml version="1.0" encoding="utf-8"?>
<!-- UCTreeView: the nodes the script hands over (TreeTable/Node) as table rows; the row attributes
     are what the script reads back. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
<xsl:output method="html"/>
<xsl:template match="/TreeTable">
<table><tbody><xsl:apply-templates select="Node"/></tbody></table>
</xsl:template>
<xsl:template match="Node">
<tr id="{@id}" value="{@value}" inputValue="{@value}" inputText="{@text}" ParentValue="{@ParentValue}" layer="{@layer}" isExpanded="false" number="{@number}" checkedNumber="0" imageType="{@imageType}" isLast="{@isLast}" NextNodeFlag="{@NextNodeFlag}" uctv_ClientID="{/TreeTable/@ClientID}" onmouseover="UCTreeView_Hover(this, true)" onmouseout="UCTreeView_Hover(this, false)">
<td nowrap="nowrap" valign="middle">
<xsl:for-each select="Line"><img src="{/TreeTable/@ImageDirectory}/{@img}.gif" align="absmiddle"/></xsl:for-each>
<img class="uctv_expand" src="{/TreeTable/@ImageDirectory}/{@imageType}.gif" title="{@imageType}" align="absmiddle" style="cursor:pointer" onclick="UCTreeView_Toggle(this)"/>
<xsl:if test="@checkbox='true'">
<input type="checkbox" class="uctv_check" onclick="UCTreeView_Check(this)">
<xsl:if test="@checked='true'"><xsl:attribute name="checked">checked</xsl:attribute></xsl:if>
<xsl:if test="@locked='true'"><xsl:attribute name="disabled">disabled</xsl:attribute></xsl:if>
</input>
</xsl:if>
<xsl:if test="@icon!=''"><img class="uctv_icon" src="{@icon}" imagesrc="{@icon}" expandsrc="{@expandicon}" align="absmiddle"/></xsl:if>
<span class="uctv_text" style="cursor:pointer;color:{@ForeColor}" onclick="UCTreeView_Click(this)"><xsl:value-of select="@text"/></span>
</td>
</tr>
</xsl:template>
</xsl:stylesheet>
