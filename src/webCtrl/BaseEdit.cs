/*
 * BaseEdit holds the settings for one form field and turns them into an HTML string for an input
 * box, drop-down list or multi-line text box. Callers set its properties, optionally supply list
 * rows through SetListData, and then call GenOutput. GenOutput picks a private generator from
 * InputUiType, and that generator reads the shared fields and joins the attributes, inline style
 * and client event hooks into a single tag. Scale and Symbol are clamped against Size when they
 * are assigned, so Size should be set first. Reset restores most fields so that one instance can
 * render several fields in turn.
 */
using System;
using System.Data;
using System.Net;

namespace webCtrl
{
    // 输入框数据类型枚举
    public enum eInputDataType
    {
        String,		//  S字符型
        Number,		//  N数值型
        Date		//  D日期型
    }

    /// <summary>
    /// Chooses which generator GenOutput calls; Check has no case of its own and falls into the
    /// default branch, so it renders as a text input.
    /// </summary>
    public enum eInputUiType
    {
        Text,		// <INPUT  TYPE=TEXT>
        Select,		// <SELECT>					  
        Check,		// <input type=check>
        Button,		// <button>            
        LargeText,	// <textarea>  
    }

    /// <summary>
    /// The generators write this choice as a literal number in the markup, BlurRefreshType=0 for
    /// Formula and BlurRefreshType=1 for Sql, not by casting the enum.
    /// </summary>
    public enum eRefreshType
    {
        Sql,		// 刷新项对象的刷新方式为数据库
        Formula,	// 刷新项对象的刷新方式为函数计算   同时 refreshvalue为函数表达式
    }

    public enum eFormatType
    {
        NoChange,	// 不转换内容大小写
        UpperCase,	// 大写
        LowerCase,	// 小写
    }

    /// <summary>
    /// Every generator builds its markup by string concatenation, and the results depend on the
    /// current field values at the moment GenOutput is called.
    /// </summary>
    public class BaseEdit
    {
        /// <summary>
        /// Only GenSelectOutput reads these rows; column 0 supplies option values and column 1
        /// supplies the shown text. A null table renders a single placeholder option.
        /// </summary>
        private DataTable _dataTable = null;
        private string _JavaScriptPath = "Script";
        private string _JavaScriptName = "WebCtrl.htc";
        private bool _PrimaryKey = false;
        private bool _IsNotNull = false;

        private string _EvtFocusText = "";
        private string _EvtBlurText = "";
        private string _EvtChangeText = "";

        private eRefreshType _FocusRefreshType = eRefreshType.Formula;
        private string _FocusRefreshInput = "";
        private string _FocusRefreshObj = "";
        private eRefreshType _BlurRefreshType = eRefreshType.Formula;
        private string _BlurRefreshInput = "";
        private string _BlurRefreshObj = "";
        private eRefreshType _ChangeRefreshType = eRefreshType.Formula;
        private string _ChangeRefreshInput = "";
        private string _ChangeRefreshObj = "";

        /// <summary>
        /// Used only by the text input, and only when neither PrimaryKey nor IsNotNull is set,
        /// because those two flags apply their own fixed background colours first.
        /// </summary>
        private string _bgColor = "#FFFFFF";
        private string _ValidateFailColor = "#FFFFCC";
        private string _ClientName = "wu";
        private string _InputId = "wu";
        private int _Index = 0;
        private string _Min = "";
        private string _Max = "";
        private string ImageUrl = "1.gif";
        private string _ImageTitle = "";

        /// <summary>
        /// Emitted as its integer position in the DataType attribute, for example Number becomes
        /// DataType=1. GenTextOutput also branches on it to choose numeric, calendar or plain text
        /// behaviour.
        /// </summary>
        private eInputDataType _InputDataType = eInputDataType.String;
        private eInputUiType _InputUiType = eInputUiType.Text;
        private eFormatType _Format = eFormatType.NoChange;
        private string _regExp = "";
        private string _Text = "";
        private string _Value = "";
        private bool _Editable = true;
        /// <summary>
        /// Written as the size attribute. It is also the bound that Scale and Symbol check when
        /// they are assigned, and a later change to it does not re-clamp values that are already
        /// stored.
        /// </summary>
        private int intSize = 50;
        private int _Scale = 0;
        private bool _Symbol = false;
        private string _CssClass = "";
        /// <summary>
        /// Initialised to 180 pixels. Reset sets it to 80.
        /// </summary>
        private int _Width = 180;
        private int _Height = 25;

        public BaseEdit()
        {
        }

        public string ScriptPath
        {
            get { return _JavaScriptPath; }
            set { _JavaScriptPath = value; }
        }

        public string ScriptName
        {
            get { return _JavaScriptName; }
            set { _JavaScriptName = value; }
        }

        // 是 何设置关键字段
        public bool PrimaryKey
        {
            get { return _PrimaryKey; }
            set { _PrimaryKey = value; }
        }

        // 是 何设置“非空”属性
        public bool IsNotNull
        {
            get { return _IsNotNull; }
            set { _IsNotNull = value; }
        }

        // 输入框输入焦点事件
        public string EvtFocusText
        {
            get { return _EvtFocusText; }
            set { _EvtFocusText = value; }
        }

        // 输入框失去焦点事件
        public string EvtBlurText
        {
            get { return _EvtBlurText; }
            set { _EvtBlurText = value; }
        }

        // 输入框发生变化  事件
        public string EvtChangeText
        {
            get { return _EvtChangeText; }
            set { _EvtChangeText = value; }
        }

        // 如果表达式中包含外部表达式:&数据库字段
        // 是  何设置关联刷新的输入框类型，eRefreshType.Sql　或者 eRefreshType.Formula 
        public eRefreshType FocusRefreshType
        {
            get { return _FocusRefreshType; }
            set { _FocusRefreshType = value; }
        }

        // 在SQL语句中的数据库字段要加 & 标志
        // 返回/设置关联刷新的 输入参数 [select * from customers where id = &id and name = &name]
        public string FocusRefreshInput
        {
            get { return _FocusRefreshInput; }
            set { _FocusRefreshInput = value; }
        }

        // 返回/设置关联刷新的 输入参数
        // 如果表达式中包含外部表达式:&数据库字段
        // 对象返回/设置关联刷新的 对象【数据库字段】的ID属性
        // 返回/设置关联刷新的 对象 ID的值，输入框对象或者下拉列表对象必须有此属性
        public string FocusRefreshObj
        {
            get { return _FocusRefreshObj; }
            set { _FocusRefreshObj = value; }
        }

        // 在SQL语句中的数据库字段要加 & 标志
        // 返回/设置 输入框失去焦点时的 关联刷新类型
        public eRefreshType BlurRefreshType
        {
            get { return _BlurRefreshType; }
            set { _BlurRefreshType = value; }
        }

        // 返回/设置 输入框失去焦点时的 关联刷新的 输入参数
        public string BlurRefreshInput
        {
            get { return _BlurRefreshInput; }
            set { _BlurRefreshInput = value; }
        }

        // 返回/设置 输入框失去焦点时的 关联刷新的 对象【数据库字段】的ID属性
        // 当 BlurRefreshType 设置为　eRefreshType.Sql　时，对应对象应为下拉列表对象
        // 表达式计算表示无此项，直接设置“计算表达式”
        public string BlurRefreshObj
        {
            get { return _BlurRefreshObj; }
            set { _BlurRefreshObj = value; }
        }

        // 返回/设置 输入框 发生变化 时的 关联刷新类型
        public eRefreshType ChangeRefreshType
        {
            get { return _ChangeRefreshType; }
            set { _ChangeRefreshType = value; }
        }

        // 返回/设置 输入框 发生变化 时的 关联刷新的输入参数
        public string ChangeRefreshInput
        {
            get { return _ChangeRefreshInput; }
            set { _ChangeRefreshInput = value; }
        }

        // 返回/设置 输入框 发生变化 时的 关联刷新的 对象【数据库字段】的ID属性
        // 当 ChangeRefreshType 设置为　eRefreshType.Sql　时，对应对象应为下拉列表对象
        // 表达式计算表示无此项，直接设置“计算表达式”
        public string ChangeRefreshObj
        {
            get { return _ChangeRefreshObj; }
            set { _ChangeRefreshObj = value; }
        }

        // 输入框 背景颜色
        public string bgColor
        {
            get { return _bgColor; }
            set { _bgColor = value; }
        }

        // 输入框 校验错误背景颜色
        public string ValidateFailColor
        {
            get { return _ValidateFailColor; }
            set { _ValidateFailColor = value; }
        }

        // 返回/设置 输入框引用名称
        public string ClientName
        {
            get { return _ClientName; }
            set { _ClientName = value; }
        }

        //返回/设置 输入框的 Id属性
        //输入框对象的 Id 属性。用于获得输入框对象
        public string InputId
        {
            get { return _InputId; }
            set { _InputId = value; }
        }

        //返回/设置 Index值
        //输入框索引号。输入框集合中输入框的位置
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        // 返回/设置 输入框 最小值
        public string Min
        {
            get { return _Min; }
            set { _Min = value; }
        }

        // 返回/设置 输入框 最大值
        public string Max
        {
            get { return _Max; }
            set { _Max = value; }
        }


        //返回/设置 输入框 值的 数据类型
        public eInputDataType InputDataType
        {
            get { return _InputDataType; }
            set { _InputDataType = value; }
        }

        // 返回/设置 输入框 用户操作方式
        public eInputUiType InputUiType
        {
            get { return _InputUiType; }
            // Choosing Button forces the data type back to String. Setting InputDataType later can
            // still change it, because this setter only runs when the UI type is assigned.
            set
            {
                if (value == eInputUiType.Button)
                {
                    _InputDataType = eInputDataType.String;
                }
                _InputUiType = value;
            }
        }

        // 返回/设置 输入框格式控制方式
        // Format 返回输入框格式控制方式。取值为：
        // 0 - NoChange 不转换内容大小写 
        // 1 - UpperCase 内容大写 
        // 2 - LowerCase 内容小写 
        public eFormatType Format
        {
            get { return _Format; }
            set { _Format = value; }
        }

        // 返回/设置 输入框的输入格式
        public string RegExp
        {
            get { return _regExp; }
            set { _regExp = value; }
        }
        // 返回/设置 输入框原始文本
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        // 返回/设置 输入框映射文本
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        // 输入框可编辑切换。
        // 不可编辑时，输入框以 disabled 方式输出
        public bool Editable
        {
            get { return _Editable; }
            set { _Editable = value; }
        }

        // 长度
        public int Size
        {
            get { return intSize; }
            set { intSize = value; }
        }

        // 数值型数据的小数位峻
        public int Scale
        {
            get { return _Scale; }
            // Clamps the number of decimal places against Size at the moment of assignment. If
            // Size is below 2 the scale becomes 0; otherwise it is capped at Size-1. For example,
            // with Size 5 a value of 7 is stored as 4, and a value of 3 is stored unchanged.
            set
            {
                if (intSize < 2)
                {
                    _Scale = 0;
                }
                else
                {
                    if (value >= intSize)
                    {
                        _Scale = intSize - 1;
                    }
                    else
                    {
                        _Scale = value;
                    }
                }
            }
        }

        // 数值型数据是否带千分位符
        public bool Symbol
        {
            get { return _Symbol; }
            // Thousands separators are refused when Size is below 2, so the assigned value is
            // replaced by false. The check uses the Size in effect when this setter runs.
            set
            {
                if (intSize < 2)
                {
                    _Symbol = false;
                }
                else
                {
                    _Symbol = value;
                }
            }
        }

        // 返回/设置 输入框页面样式
        // 只有页面中字体需要改变时，才修改此项
        public string CssClass
        {
            get { return _CssClass; }
            set { _CssClass = value; }
        }

        // Width返回/设置输入框对象的宽度，单位：像素
        public int Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        //IamgeTitle 返回/设置输入框为按钮模式时的提示内容
        public string IamgeTitle
        {
            get { return _ImageTitle; }
            set { _ImageTitle = value; }
        }

        public void SetListData(DataSet ds)
        {
            // Only the first table of the set is used, so any other tables are ignored.
            _dataTable = ds.Tables[0];
        }

        public void SetListData(DataTable dataTable)
        {
            // Keeps a reference to the given table; rows added to it later still appear when the
            // list is generated.
            _dataTable = dataTable;
        }

        public void SetListData(DataView dataView)
        {
            // A null view leaves the previously assigned table in place instead of
            // clearing it.
            if (dataView != null)
                _dataTable = dataView.ToTable();
        }

        // 重构对象
        public void Reset()
        {
            _BlurRefreshInput = "";
            _BlurRefreshObj = "";
            _BlurRefreshType = eRefreshType.Formula;
            _ChangeRefreshInput = "";
            _ChangeRefreshObj = "";
            _ChangeRefreshType = eRefreshType.Formula;
            _ClientName = "wu";
            _CssClass = "";
            _dataTable = null;
            _EvtBlurText = "";
            _EvtChangeText = "";
            _EvtFocusText = "";
            _FocusRefreshInput = "";
            _FocusRefreshObj = "";
            _FocusRefreshType = eRefreshType.Formula;
            _Format = eFormatType.NoChange;
            _bgColor = "#FFFFFF";
            _Height = 25;
            _Index = 0;
            _InputDataType = eInputDataType.String;
            _InputId = "wu";
            _InputUiType = eInputUiType.Text;
            _IsNotNull = false;
            _Max = "";
            _Min = "";
            _PrimaryKey = false;
            _Editable = true;
            _regExp = "";
            _Scale = 0;
            _Symbol = false;
            _Text = "";
            _ValidateFailColor = "#FFFFCC";
            _Value = "";
            _Width = 80;
        }

        // 生产HTML代码
        public string GenOutput()
        {
            // Button mode has no generator, so in that case the method returns an empty string.
            // Check, and any other value without its own case, falls into the text generator.
            string _strOut = "";

            switch (_InputUiType)
            {
                case eInputUiType.Select:
                    _strOut = GenSelectOutput();
                    break;
                case eInputUiType.LargeText:
                    _strOut = GenTextAreaOutput();
                    break;
                case eInputUiType.Button:
                    break;
                default:
                    _strOut = GenTextOutput();
                    break;
            }
            return _strOut;
        }

        // 生成文本框代码
        private string GenTextOutput()
        {

            string _strOut;
            string _strInputId = _InputId;
            // The id and name are written without quotes, so InputId must be a single token with
            // no spaces for the browser to read it as one attribute value.
            string _strInputInfo = "<input type=TEXT id=" + _strInputId + " name=" + _strInputId;
            _strInputInfo = _strInputInfo + " DataType=" + ((int)_InputDataType).ToString();
            _strInputInfo = _strInputInfo + " size=" + intSize.ToString();
            // The style attribute is opened here with a single quote and left open. Later branches
            // append declarations to it, and it is closed once when it is joined to the tag after
            // the data-type switch.
            string _strInputStyle = " style='height:22px; width:" + _Width.ToString() + "px;";
            // The background colour is chosen by priority: PrimaryKey gives pink, else IsNotNull
            // gives a lilac shade, else bgColor. Only one marker attribute is emitted, so a key
            // field never gets IsNull=1 even when IsNotNull is set.
            if (_PrimaryKey)
            {
                _strInputInfo = _strInputInfo + " PrimaryKey=1";
                _strInputStyle = _strInputStyle + "BACKGROUND-COLOR:#ffcccc;";
            }
            else if (_IsNotNull)
            {
                _strInputInfo = _strInputInfo + " IsNull=1";
                _strInputStyle = _strInputStyle + "BACKGROUND-COLOR:#ffccff;";
            }
            else
            {
                _strInputStyle = _strInputStyle + "BACKGROUND-COLOR:" + _bgColor + ";";
            }
            if (!_Editable)
            {
                _strInputInfo = _strInputInfo + " disabled=true";
            }
            // ActiveValue carries the mapped Value next to the displayed Text, so the client side
            // can tell them apart. The attribute is left out when Value is empty.
            if (_Value.Length > 0)
            {
                _strInputInfo = _strInputInfo + " ActiveValue=\"" + HtmlEncode(_Value) + "\"";
            }

            switch (_InputDataType)
            {
                // 如果为数字型
                case eInputDataType.Number:
                    _strInputStyle = _strInputStyle + "TEXT-ALIGN: right;";
                    // An empty Text on a numeric field renders as value=0, so the box never starts
                    // blank. For example, Text="" gives value=0, while Text="12.5" gives
                    // value="12.5".
                    if (_Text != "")
                    {
                        _strInputInfo = _strInputInfo + " value=\"" + HtmlEncode(_Text) + "\"";
                    }
                    else
                    {
                        _strInputInfo = _strInputInfo + " value=0";
                    }
                    if (_Scale > 0)
                    {
                        _strInputInfo = _strInputInfo + " Scale=" + _Scale.ToString();
                    }
                    if (_Symbol)
                    {
                        _strInputInfo = _strInputInfo + " Symbol=1";
                    }
                    if (_Min != "")
                    {
                        _strInputInfo = _strInputInfo + " MinValue=" + _Min + "";
                    }
                    if (_Max != "")
                    {
                        _strInputInfo = _strInputInfo + " MaxValue=" + _Max + "";
                    }
                    // The change-refresh expression is written only for Formula refreshes. With
                    // Sql as the change refresh type nothing change-related is emitted for the
                    // field.
                    if (_ChangeRefreshType == eRefreshType.Formula && _ChangeRefreshInput.Length > 0)
                    {
                        _strInputInfo = _strInputInfo + " ChangeRefreshInput='" + _ChangeRefreshInput + "'";
                    }
                    // A blur refresh needs BlurRefreshInput. Formula emits type 0 with the input.
                    // Sql emits type 1 with the input, but only when BlurRefreshObj is also set,
                    // and the object id itself is not written here.
                    if (_BlurRefreshInput.Length > 0)
                    {
                        if (_BlurRefreshType == eRefreshType.Formula)
                        {
                            _strInputInfo = _strInputInfo + " BlurRefreshType=0";
                            _strInputInfo = _strInputInfo + " BlurRefreshInput='" + _BlurRefreshInput + "'";
                        }
                        else
                        {
                            if (_BlurRefreshObj.Length > 0)
                            {
                                _strInputInfo = _strInputInfo + " BlurRefreshType=1";
                                _strInputInfo = _strInputInfo + " BlurRefreshInput='" + _BlurRefreshInput + "'";
                            }
                        }
                    }
                    // bool.ToString produces "True" or "False", so the attribute reads
                    // contenteditable=True or contenteditable=False.
                    _strInputInfo = _strInputInfo + " contenteditable=" + _Editable.ToString();
                    break;
                // 如果为日期型
                case eInputDataType.Date:
                    // Date fields are always read-only, whatever Editable is, so the value can only
                    // be picked through the calendar popup.
                    _strInputInfo = _strInputInfo + " readonly";
                    // The calendar is opened with the yyyymmdd pattern, while the server-side
                    // default below is written as yyyy-MM-dd with dashes.
                    _strInputInfo = _strInputInfo + " onclick=showCalendar(this,this,'yyyymmdd','cn',0,1)";
                    if (_Text != "")
                    {
                        _strInputInfo = _strInputInfo + " value=\"" + HtmlEncode(_Text) + "\"";
                    }
                    else
                    {
                        // When Text is empty the field is pre-filled with the server's current
                        // date, for example value=2000-01-31 in the yyyy-MM-dd layout. The value
                        // is unquoted and contains no spaces.
                        _strInputInfo = _strInputInfo + " value=" + DateTime.Today.ToString("yyyy-MM-dd");
                    }
                    break;
                default:
                    // Only plain string fields get the inline onchange hook; numeric and date
                    // fields rely on the other handlers.
                    _strInputInfo = _strInputInfo + " onchange='changeMe(this)'";
                    _strInputInfo = _strInputInfo + " contenteditable=" + _Editable.ToString();
                    if (_Text != "")
                    {
                        _strInputInfo = _strInputInfo + " value=\"" + HtmlEncode(_Text) + "\"";
                    }
                    else
                    {
                        _strInputInfo = _strInputInfo + " value=''";
                    }
                    break;
            }

            // The style string is never empty at this point, so this branch always runs. It closes
            // the single quote opened when the style was started.
            if (_strInputStyle.Length > 0)
            {
                _strInputInfo = _strInputInfo + _strInputStyle + "'";
            }
            if (_strInputInfo.Length > 0)
            {
                // These four handlers are added to every text input regardless of data type, so
                // the client script must define keyDownMe, keyPressMe, focusMe and blurMe.
                _strInputInfo = _strInputInfo + " onkeydown='keyDownMe(this)'";
                _strInputInfo = _strInputInfo + " onkeypress='keyPressMe(this)'";
                _strInputInfo = _strInputInfo + " onfocus='focusMe(this)'";
                _strInputInfo = _strInputInfo + " onblur='blurMe(this)'";
                _strInputInfo = _strInputInfo + " />";
            }
            _strOut = _strInputInfo;
            return _strOut;
        }

        // 生成下拉列表框代码
        private string GenSelectOutput()
        {
            // Column 0 is the option value and column 1 is the displayed text. A table with only
            // one column uses column 0 for both.
            int intValueColunm = 0;
            int intShowColumn = 1;
            string _strInputId = _InputId;
            string _strInputInfo = "<SELECT id=" + _strInputId + " name=" + _strInputId;
            _strInputInfo = _strInputInfo + " DataType=" + ((int)_InputDataType).ToString();
            if (!_Editable)
            {
                _strInputInfo = _strInputInfo + " disabled=true";
            }

            // The list gets a fixed 25px height and no width, and it applies no background colour
            // unless PrimaryKey or IsNotNull is set; bgColor is not used here.
            string _strInputStyle = " style='height:25px;";
            if (_PrimaryKey)
            {
                _strInputInfo = _strInputInfo + " PrimaryKey=1";
                _strInputStyle = _strInputStyle + "BACKGROUND-COLOR:#ffcccc;";
                // For a drop-down, ActiveValue is written only on key fields. The selected option
                // already marks Value for the other cases.
                if ((_Value != null) && (_Value.Length > 0))
                {
                    _strInputInfo = _strInputInfo + " ActiveValue=\"" + HtmlEncode(_Value) + "\"";
                }
            }
            else if (_IsNotNull)
            {
                _strInputInfo = _strInputInfo + " IsNull=1";
                _strInputStyle = _strInputStyle + "BACKGROUND-COLOR:#ffccff;";
            }
            if (_strInputStyle.Length > 0)
            {
                _strInputInfo = _strInputInfo + _strInputStyle + "'";
            }
            // The list takes part in a blur refresh only for the Sql type, and only when both the
            // input and the target object are given. The onblur hook is added only in that case
            // too.
            if (_BlurRefreshType == eRefreshType.Sql && _BlurRefreshInput.Length > 0 && _BlurRefreshObj.Length > 0)
            {
                _strInputInfo = _strInputInfo + " BlurRefreshType=1";
                _strInputInfo = _strInputInfo + " BlurRefreshInput='" + _BlurRefreshInput + "'";
                _strInputInfo = _strInputInfo + " BlurRefreshObj='" + _BlurRefreshObj + "'";
                _strInputInfo = _strInputInfo + " onblur='blurMe(this)'";
            }
            _strInputInfo = _strInputInfo + " onkeydown='keyDownMe(this)'";
            _strInputInfo = _strInputInfo + " onchange='changeMe(this)'";
            _strInputInfo = _strInputInfo + ">";

            if (_dataTable != null)
            {
                if (_dataTable.Rows.Count > 0)
                {
                    DataRow Row = null;
                    if (_dataTable.Columns.Count == 1)
                    {
                        intShowColumn = 0;
                    }
                    for (int nRow = 0; nRow < _dataTable.Rows.Count; nRow++)
                    {
                        Row = _dataTable.Rows[nRow];
                        // Cell values are trimmed before they are compared. A value of " A " in
                        // the table therefore matches a Value of "A" exactly, and the comparison
                        // is case-sensitive.
                        System.String _strValue = Row[intValueColunm].ToString().Trim();
                        System.String _strShowText = Row[intShowColumn].ToString().Trim();

                        // Every row whose trimmed value equals Value is marked selected, so
                        // duplicate values produce more than one selected option. If no row
                        // matches, no option is marked.
                        if (_strValue == _Value)
                        {
                            _strInputInfo = _strInputInfo + "<OPTION value='" + HtmlEncode(_strValue) + "' selected>" + HtmlEncode(_strShowText) + "</OPTION>";
                        }
                        else
                        {
                            _strInputInfo = _strInputInfo + "<OPTION value='" + HtmlEncode(_strValue) + "'>" + HtmlEncode(_strShowText) + "</OPTION>";
                        }
                    }
                }
                else
                {
                    // An empty table and a missing table both produce the same single placeholder
                    // option with an empty value, so the select always has at least one option.
                    _strInputInfo = _strInputInfo + "<OPTION value='' selected>无数据</OPTION>";
                }
            }
            else
            {
                _strInputInfo = _strInputInfo + "<OPTION value='' selected>无数据</OPTION>";
            }

            _strInputInfo = _strInputInfo + "</SELECT>";
            return _strInputInfo;
        }

        // 生成多行文本框代码
        private string GenTextAreaOutput()
        {
            string strOut;
            string _strInputId = _InputId;
            string _strInputInfo = "<textarea id=" + _strInputId + " name=" + _strInputId;
            _strInputInfo = _strInputInfo + " DataType=" + ((int)_InputDataType).ToString();
            _strInputInfo = _strInputInfo + " size=" + intSize.ToString();
            // The text area ignores Editable, Number and Date handling, and the refresh settings.
            // It carries only the id, type, size, style, validation markers, ActiveValue and the
            // event hooks.
            string _strInputStyle = " style='height:25px; width:" + _Width.ToString() + "px;";
            if (_PrimaryKey)
            {
                _strInputInfo = _strInputInfo + " PrimaryKey=1";
                // Unlike the text input, this declaration has no trailing semicolon. It is the
                // last entry in the style, which is closed right after.
                _strInputStyle = _strInputStyle + "BACKGROUND-COLOR:#ffcccc";
            }
            else if (_IsNotNull)
            {
                _strInputInfo = _strInputInfo + " IsNull=1";
                _strInputStyle = _strInputStyle + "BACKGROUND-COLOR:#ffccff";
            }
            if (_strInputStyle.Length > 0)
            {
                _strInputInfo = _strInputInfo + _strInputStyle + "'";
            }
            if (_Value.Length > 0)
            {
                _strInputInfo = _strInputInfo + " ActiveValue=\"" + HtmlEncode(_Value) + "\"";
            }
            if (_strInputInfo.Length > 0)
            {
                _strInputInfo = _strInputInfo + " onkeydown='keyDownMe(this)'";
                _strInputInfo = _strInputInfo + " onkeypress='keyPressMe(this)'";
                _strInputInfo = _strInputInfo + " onfocus='focusMe(this)'";
                _strInputInfo = _strInputInfo + " onblur='blurMe(this)'";
                _strInputInfo = _strInputInfo + " >";
                // Text becomes the element's content rather than an attribute, encoded so that
                // markup inside it shows as literal text. A trailing newline follows the closing
                // tag.
                if (_Text != "")
                {
                    _strInputInfo = _strInputInfo + HtmlEncode(_Text);
                }
                _strInputInfo = _strInputInfo + "</textarea>\n";
            }
            strOut = _strInputInfo;
            return strOut;
        }

        private static string HtmlEncode(string text)
        {
            // WebUtility.HtmlEncode escapes &, <, >, the double quote and the single quote. That
            // keeps the values intact inside both the double-quoted attributes and the
            // single-quoted option values.
            return WebUtility.HtmlEncode(text);
        }
    }
}
