<?xml version="1.0" encoding="utf-8"?>
<!-- ListOperation: the rows of CustomDetail/ContentStyle (the template's one row, or the rows the server filled in), copied as they are into a table whose rows the script takes. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" />
	<xsl:template match="/">
		<table><xsl:copy-of select="CustomDetail/ContentStyle/*" /></table>
	</xsl:template>
</xsl:stylesheet>
