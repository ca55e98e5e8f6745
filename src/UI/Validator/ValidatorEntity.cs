/*
 * Holds one validation rule (control id, label, regular expression, validator type and error
 * message) in a StateBag so it can take part in ASP.NET view state. Each property reads its key
 * from the bag and returns a default when the key is absent. The IStateManager members forward to
 * protected methods: TrackViewState starts tracking in the bag, SaveViewState packs the bag's
 * state into slot 0 of a two-element array, and LoadViewState restores it from that slot. Values
 * set before TrackViewState are not marked dirty, so the bag leaves them out of the saved state.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.Validator
{
  public class ValidatorEntity : IStateManager
  {
    private bool marked = false;
    /// <summary>
    /// Created in the constructor, so it is non-null for the life of the object.
    /// </summary>
    private StateBag stateBag = null;

    [Description("视图状态")]
    protected StateBag ViewState
    {
      get
      {
        return this.stateBag;
      }
    }

    [DefaultValue("")]
    [Description("控件ID")]
    public string ControlID
    {
      get
      {
        // An absent key yields "" rather than null; the string properties below follow the same
        // pattern.
        object o = ViewState["ControlID"];
        if (o == null) {
          return "";
        } else {
          return (string)o;
        }
      }
      set
      {
        ViewState["ControlID"] = value;
      }
    }
    [DefaultValue("")]
    [Description("提示名称")]
    public string LabelName
    {
      get
      {
        object o = ViewState["LabelName"];
        if (o == null) {
          return "";
        } else {
          return (string)o;
        }
      }
      set
      {
        ViewState["LabelName"] = value;
      }
    }
    [DefaultValue("")]
    [Description("验证正则表达式")]
    public string ValidationExpression
    {
      get
      {
        object o = ViewState["ValidationExpression"];
        if (o == null) {
          return "";
        } else {
          return (string)o;
        }
      }
      set
      {
        ViewState["ValidationExpression"] = value;
      }
    }
    [DefaultValue(ValidatorEnum.Customer)]
    [Description("验证类型")]
    public ValidatorEnum ValidatorEnum
    {
      get
      {
        // An absent key yields Customer, matching the DefaultValue attribute.
        object o = ViewState["ValidatorEnum"];
        if (o == null) {
          return ValidatorEnum.Customer;
        } else {
          return (ValidatorEnum)o;
        }
      }
      set
      {
        ViewState["ValidatorEnum"] = value;
      }
    }
    [DefaultValue("")]
    [Description("错误提示")]
    public string ErrorMessage
    {
      get
      {
        object o = ViewState["ErrorMessage"];
        if (o == null) {
          return "";
        } else {
          return (string)o;
        }
      }
      set
      {
        ViewState["ErrorMessage"] = value;
      }
    }

    public ValidatorEntity()
    {
      stateBag = new StateBag();
    }

    bool IStateManager.IsTrackingViewState
    {
      get
      {
        return this.IsTrackingViewState;
      }
    }
    void IStateManager.LoadViewState(object savedState)
    {
      LoadViewState(savedState);
    }
    object IStateManager.SaveViewState()
    {
      return SaveViewState();
    }
    void IStateManager.TrackViewState()
    {
      this.marked = true;
      TrackViewState();
    }
    protected bool IsTrackingViewState
    {
      get
      {
        return marked;
      }
    }
    /// <summary>
    /// Expects the object[] that SaveViewState builds; a null argument does nothing, and a null
    /// slot 0 leaves the bag as it is.
    /// </summary>
    protected void LoadViewState(object savedState)
    {
      if (savedState != null) {
        object[] states = (object[])savedState;

        if (states[0] != null)
          ((IStateManager)stateBag).LoadViewState(states[0]);
      }
    }
    protected object SaveViewState()
    {
      // Slot 1 stays null; LoadViewState reads only slot 0.
      object[] states = new object[2];

      states[0] = ((IStateManager)stateBag).SaveViewState();

      return states;
    }
    protected void TrackViewState()
    {
      // From here on, values assigned in the bag are marked dirty and included by SaveViewState.
      marked = true;
      ((IStateManager)stateBag).TrackViewState();
    }
  }
}
