<%@ Page Language="C#" %>
<html>
<head><title>WebCtrl examples</title></head>
<body>
<h1>WebCtrl examples</h1>
<ul>
  <li><a href="IncorporateDataGrid.aspx">IncorporateDataGrid</a>: cells merged down rows that share a key</li>
</ul>
</body>
</html>
