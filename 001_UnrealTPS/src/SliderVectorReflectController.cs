/*
 * Edits a Vector2 or Vector3 field with three SliderPTWReflect sliders. When one axis slider
 * changes, a full Vector3 is rebuilt from that value and the other two sliders' current values,
 * then raised with field as OnValueChange. ToControl and SetValue write the field back into the
 * sliders with Cancel set, so that programmatic update raises no events. In Vector2 mode, Z is
 * hidden but is still read into each Vector3.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderVectorReflectController : MonoBehaviour
{
    public Text Caption;
    public Text Caption_X;
    public Text Caption_Y;
    public Text Caption_Z;
    public SliderPTWReflect X;
    public SliderPTWReflect Y;
    public SliderPTWReflect Z;

    [SerializeField]
    private bool _isvector2 = true;

    public bool IsVector2
    {
        get { return _isvector2; }
        set
        {
            _isvector2 = value;
            if (_isvector2)
            {
                Z.Hide();
            }
            else
            {
                Z.Show();
            }
        }
    }
    public FieldBaseMIMENIX field;
    public delegate void Vector3Delegado(FieldBaseMIMENIX field, Vector3 valor);

    public event Vector3Delegado OnValueChange;
    private bool Cancel;
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Init(string Caption, bool isVector2d = true, string CaptionX = "X", string CaptionY = "Y", string CaptionZ = "Z")
    {
        IsVector2 = isVector2d;
        this.Caption.text = Caption;
        Caption_X.text = CaptionX;
        Caption_Y.text = CaptionY;
        Caption_Z.text = CaptionZ;
    }

    void Awake()
    {
        X.onValueChanged.AddListener(X_change);
        Y.onValueChanged.AddListener(Y_change);
        Z.onValueChanged.AddListener(Z_change);

        Init("Vector", true, "X", "Y", "Z");
    }

    void OnDestroy()
    {
        X.onValueChanged.RemoveAllListeners();
        Y.onValueChanged.RemoveAllListeners();
        Z.onValueChanged.RemoveAllListeners();
    }

    private void Z_change(float arg0)
    {
        if (!Cancel)
        {
            OnValueChange?.Invoke(field, new Vector3(X.value, Y.value, arg0));
        }
    }

    private void Y_change(float arg0)
    {
        if (!Cancel)
        {
            OnValueChange?.Invoke(field, new Vector3(X.value, arg0, Z.value));
        }
    }

    private void X_change(float arg0)
    {
        if (!Cancel)
        {
            OnValueChange?.Invoke(field, new Vector3(arg0, Y.value, Z.value));
        }
    }

    internal void SetValue(Vector3 vector3)
    {
        // Without Cancel, each assignment that changes a slider would raise OnValueChange with a
        // partly updated vector.
        Cancel = true;
        X.value = vector3.x;
        Y.value = vector3.y;
        Z.value = vector3.z;
        Cancel = false;
    }

    internal void ToControl()
    {
        if (_isvector2)
        {
            // The Vector2 is widened to a Vector3 with z 0, so the hidden Z slider is set to 0.
            SetValue(field.GetValue<Vector2>());
        }
        else
        {
            SetValue(field.GetValue<Vector3>());
        }
    }

    internal void SetRange(RangeAttribute rangeAttribute)
    {
        // One RangeAttribute sets the same min and max on all three axes.
        X.minValue = rangeAttribute.min;
        X.maxValue = rangeAttribute.max;

        Y.minValue = rangeAttribute.min;
        Y.maxValue = rangeAttribute.max;

        Z.minValue = rangeAttribute.min;
        Z.maxValue = rangeAttribute.max;
    }
}
