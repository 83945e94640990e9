<?xml version="1.0" encoding="utf-8"?>
<!-- Реестр почтовых отправлений для Word (WORD_XSLT): элемент реестра и по строке на письмо. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html"/>
	<xsl:template match="/elements/*">
		<html>
			<head><title>Реестр почтовых отправлений</title></head>
			<body>
				<h3>Реестр почтовых отправлений № <xsl:value-of select="numberregister"/></h3>
				<p>Отправитель: <xsl:value-of select="fromname"/></p>
				<p>Адрес отправителя: <xsl:value-of select="fromaddress"/></p>
				<p>Количество писем: <xsl:value-of select="lettercount"/></p>
				<p>Дата: <xsl:value-of select="stdatedispatched"/></p>
				<table border="1">
					<tr><th>№</th><th>Получатель</th><th>Адрес получателя</th></tr>
					<xsl:for-each select="letter">
						<tr><td><xsl:value-of select="number"/></td><td><xsl:value-of select="nameto"/></td><td><xsl:value-of select="toaddress"/></td></tr>
					</xsl:for-each>
				</table>
			</body>
		</html>
	</xsl:template>
</xsl:stylesheet>
