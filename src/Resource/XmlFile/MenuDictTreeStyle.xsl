<?xml version="1.0" encoding="utf-8"?>
<!-- MenuDictTree: turns the menu XML that MenuDictTree.js builds from DataSource into a table whose rows
     MenuDictTree.js moves into <ClientID>_Table: each entry followed by the entries under it; only the top ones shown. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" />
	<xsl:param name="ClientID" />
	<xsl:param name="ImageDir" />

	<xsl:template match="/MenuDictTree">
		<table>
			<tbody>
				<xsl:apply-templates select="Menu[not(@Parent = ../Menu/@Value)]" />
			</tbody>
		</table>
	</xsl:template>

	<xsl:template match="Menu">
		<xsl:param name="Depth" select="0" />
		<tr MenuValue="{@Value}" MenuParent="{@Parent}" MenuHasSub="{@HasSub}" MenuUrl="{@Url}">
			<xsl:if test="$Depth &gt; 0">
				<xsl:attribute name="style">display:none</xsl:attribute>
			</xsl:if>
			<td class="MenuItem MenuLevel{@Level}" style="padding-left:{$Depth * 16 + 2}px" onclick="{$ClientID}.RowClick(this.parentNode)" onmouseover="{$ClientID}.RowOver(this)" onmouseout="{$ClientID}.RowOut(this)">
				<img align="absmiddle" width="16" height="16">
					<xsl:attribute name="src">
						<xsl:value-of select="$ImageDir" />
						<xsl:choose>
							<xsl:when test="@HasSub = '1'">/MenuClose.gif</xsl:when>
							<xsl:otherwise>/MenuItem.gif</xsl:otherwise>
						</xsl:choose>
					</xsl:attribute>
				</img>
				<xsl:value-of select="@Text" />
			</td>
		</tr>
		<xsl:apply-templates select="../Menu[@Parent = current()/@Value and @Value != current()/@Value]">
			<xsl:with-param name="Depth" select="$Depth + 1" />
		</xsl:apply-templates>
	</xsl:template>
</xsl:stylesheet>
