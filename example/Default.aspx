<%@ Page Language="C#" %>
<%@ Import Namespace="System.IO" %>
<html>
<head><title>WebCtrl examples</title></head>
<body>
<h1>WebCtrl examples</h1>
<p>One page for each control:</p>
<ul>
<% foreach (string file in Directory.GetFiles(Server.MapPath("~/"), "*.aspx")) {
	string name = Path.GetFileName(file);
	if (name == "Default.aspx") continue; %>
	<li><a href="<%= name %>"><%= Path.GetFileNameWithoutExtension(name) %></a></li>
<% } %>
</ul>
</body>
</html>
