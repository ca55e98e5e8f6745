<?xml version="1.0" encoding="utf-8"?>
<!-- UCTreeReport: turns the rows that UCTreeReport.js gathers from the report's XML files into two
     tables, the fixed columns and the others, which the script puts into <ClientID>_ContainFix
     and <ClientID>_Contain. Each row carries NodeValue; the tree image calls OpenNode. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" />
	<xsl:param name="ClientID" />
	<xsl:param name="ImageDir" />

	<xsl:template match="/TreeReport">
		<div>
			<xsl:call-template name="Table">
				<xsl:with-param name="Fixed" select="'true'" />
			</xsl:call-template>
			<xsl:call-template name="Table">
				<xsl:with-param name="Fixed" select="'false'" />
			</xsl:call-template>
		</div>
	</xsl:template>

	<xsl:template name="Table">
		<xsl:param name="Fixed" />
		<table cellpadding="0" cellspacing="0" style="background-color:white;">
			<tbody>
				<xsl:for-each select="Row">
					<tr NodeValue="{@Value}" style="height:22px;{@Style}">
						<xsl:if test="@Show = '0'">
							<xsl:attribute name="style">display:none</xsl:attribute>
						</xsl:if>
						<xsl:apply-templates select="Cell[@Fixed = $Fixed]" />
					</tr>
				</xsl:for-each>
			</tbody>
		</table>
	</xsl:template>

	<xsl:template match="Cell">
		<td nowrap="nowrap" align="{@Align}" style="width:{@Width};min-width:{@Width};max-width:{@Width};overflow:hidden;padding:0 4px;box-sizing:border-box;color:{@ForeColor};">
			<xsl:if test="@ShowTree = '1'">
				<img src="{$ImageDir}/{../@Tree}.gif" align="absmiddle" width="16" height="16" style="margin-left:{(../@Depth - 1) * 16}px;cursor:pointer" onclick="{$ClientID}.OpenNode(this)" />
			</xsl:if>
			<xsl:value-of select="@Text" />
		</td>
	</xsl:template>
</xsl:stylesheet>
