<?xml version="1.0" encoding="utf-8"?>
<!-- Реестр почтовых отправлений для Excel (EXCEL_XSLT): одна таблица, по строке на письмо. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html"/>
	<xsl:template match="/elements/*">
		<html>
			<body>
				<table>
					<tr><td>Реестр почтовых отправлений №</td><td><xsl:value-of select="numberregister"/></td></tr>
					<tr><td>Отправитель</td><td><xsl:value-of select="fromname"/></td></tr>
					<tr><td>Адрес отправителя</td><td><xsl:value-of select="fromaddress"/></td></tr>
					<tr><td>Количество писем</td><td><xsl:value-of select="lettercount"/></td></tr>
					<tr><td>Дата</td><td><xsl:value-of select="stdatedispatched"/></td></tr>
					<tr><th>№</th><th>Получатель</th><th>Адрес получателя</th></tr>
					<xsl:for-each select="letter">
						<tr><td><xsl:value-of select="number"/></td><td><xsl:value-of select="nameto"/></td><td><xsl:value-of select="toaddress"/></td></tr>
					</xsl:for-each>
				</table>
			</body>
		</html>
	</xsl:template>
</xsl:stylesheet>
