/*
 * Checks the markup that BaseEdit.GenOutput builds for one input, case by case: a number box, a
 * select filled from a DataTable, a textarea, a date box and a button. One BaseEdit is reused, and
 * Reset is called before most cases, so each expectation shows defaults such as DataType=0 rather
 * than the settings of the case before.
 */
using System.Data;
using webCtrl;
using Xunit;

namespace WebCtrl.Tests
{
	public class BaseEditTests
	{
		[Fact]
		public void GenOutputMakesTheMarkupOfEachUiType()
		{
			BaseEdit edit = new BaseEdit();
			edit.InputId = "price";
			edit.InputDataType = eInputDataType.Number;
			edit.Text = "12.5";
			edit.Scale = 2;
			edit.Min = "0";
			edit.Max = "100";
			// Only the start of the number box is compared. Scale, Min and Max come out as the
			// Scale, MinValue and MaxValue attributes, and a number is aligned right.
			Assert.StartsWith("<input type=TEXT id=price name=price DataType=1 size=50 value=\"12.5\" Scale=2 MinValue=0 MaxValue=100 contenteditable=True style='height:22px; width:180px;BACKGROUND-COLOR:#FFFFFF;TEXT-ALIGN: right;'", edit.GenOutput());

			DataTable list = new DataTable();
			list.Columns.Add("Code");
			list.Columns.Add("Name");
			list.Rows.Add(new object[] { "1", "One" });
			// The second code has spaces and the second name has markup. The expected option has
			// value '2', is marked selected against Value "2", and shows the name HTML-encoded.
			list.Rows.Add(new object[] { " 2 ", "<Two>" });
			edit.Reset();
			edit.InputId = "pick";
			edit.InputUiType = eInputUiType.Select;
			edit.IsNotNull = true;
			edit.Value = "2";
			edit.SetListData(list);
			Assert.Equal("<SELECT id=pick name=pick DataType=0 IsNull=1 style='height:25px;BACKGROUND-COLOR:#ffccff;' onkeydown='keyDownMe(this)' onchange='changeMe(this)'>"
				+ "<OPTION value='1'>One</OPTION><OPTION value='2' selected>&lt;Two&gt;</OPTION></SELECT>", edit.GenOutput());

			edit.Reset();
			edit.InputId = "note";
			edit.InputUiType = eInputUiType.LargeText;
			edit.Text = "a \"b\"";
			Assert.Equal("<textarea id=note name=note DataType=0 size=50 style='height:25px; width:80px;' onkeydown='keyDownMe(this)' onkeypress='keyPressMe(this)' onfocus='focusMe(this)' onblur='blurMe(this)' >a &quot;b&quot;</textarea>\n", edit.GenOutput());

			// A date box takes no typing, but a click still opens the calendar.
			edit.Reset();
			edit.InputId = "day";
			edit.InputDataType = eInputDataType.Date;
			edit.Text = "2024-05-17";
			Assert.Contains(" readonly onclick=showCalendar(this,this,'yyyymmdd','cn',0,1) value=\"2024-05-17\"", edit.GenOutput());

			// There is no Reset here, so the date settings stay. A button still yields an empty
			// string.
			edit.InputUiType = eInputUiType.Button;
			Assert.Equal("", edit.GenOutput());
		}
	}
}
