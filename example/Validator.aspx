<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl.UI.Validator" Assembly="WebCtrl" %>
<%@ Import Namespace="WebCtrl.UI.Validator" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		// The same kind of rules, given three ways: a string in the markup (valString),
		// the ValidatorEntitys collection (valCollection) and an XML file (valXml).
		// The collection is kept in view state, so it is filled on the first request only. An entity
		// saves only what is set once it is in the collection, so it is added first.
		if (!IsPostBack)
		{
			ValidatorEntity price = new ValidatorEntity();
			valCollection.ValidatorEntitys.Add(price);
			price.ControlID = "txtPrice";
			price.LabelName = "Price";
			price.ValidatorEnum = ValidatorEnum.Decimal;
			ValidatorEntity born = new ValidatorEntity();
			valCollection.ValidatorEntitys.Add(born);
			born.ControlID = "txtBorn";
			born.LabelName = "Born";
			born.ValidatorEnum = ValidatorEnum.DateTime;
		}
		valXml.ValidatorEntityString = valXml.sGetValidatorEntityString(Server.MapPath("~/Validator.xml"));
		if (IsPostBack)
			lblResult.Text = "Saved: " + Server.HtmlEncode(txtName.Text + ", " + txtAge.Text + ", " + txtPrice.Text + ", " + txtBorn.Text + ", " + txtMail.Text + ", " + txtCode.Text + ", " + txtNote.Text);
	}
</script>
<html>
<head><title>SubmitValidator</title></head>
<body>
<form id="form1" runat="server">
<h3>SubmitValidator: Save checks every rule in the browser first</h3>
<table>
<tr><td>Name (NotNull)</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
<tr><td>Age (Integer; and 18 or more, by UseValidationFunction)</td><td><asp:TextBox id="txtAge" runat="server" /></td></tr>
<tr><td>Mail (Customer: a regular expression)</td><td><asp:TextBox id="txtMail" runat="server" /></td></tr>
<tr><td>Price (Decimal)</td><td><asp:TextBox id="txtPrice" runat="server" /></td></tr>
<tr><td>Born (DateTime)</td><td><asp:TextBox id="txtBorn" runat="server" /></td></tr>
<tr><td>Code (InputMask AA-999)</td><td><asp:TextBox id="txtCode" runat="server" /></td></tr>
<tr><td>Note (MinCount 3, MaxCount 10)</td><td><asp:TextBox id="txtNote" runat="server" /></td></tr>
</table>
<asp:Button id="btnSave" runat="server" Text="Save" />
<asp:Button id="btnOther" runat="server" Text="Save without checks" />
<p><asp:Label id="lblResult" runat="server" /></p>
<script>
// UseValidationFunction: "" lets the submit go on, anything else is the message that stops it.
function checkAge() { return parseInt(document.getElementById("txtAge").value.replace(/,/g, ""), 10) < 18 ? "Age must be 18 or more." : ""; }
</script>
<wc:SubmitValidator id="valString" runat="server" WakenValidation="btnSave" UseValidationFunction="checkAge"
	ValidatorEntityString="[[txtName;Name;;1;Please enter a name.]|[txtAge;Age;;2]|[txtMail;Mail;^\w+@\w+(\.\w+)+$;0;Mail is not an address.]]" />
<wc:SubmitValidator id="valCollection" runat="server" ValidatorUseType="Collection" />
<wc:SubmitValidator id="valXml" runat="server" />
</form>
</body>
</html>
