<?xml version="1.0" encoding="utf-8"?>
<!-- ListOperation: the title rows of the row template's CustomDetail/Title, copied as they are into a table whose rows the script takes. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" />
	<xsl:template match="/">
		<table><xsl:copy-of select="CustomDetail/Title/*" /></table>
	</xsl:template>
</xsl:stylesheet>
