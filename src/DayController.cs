/*
 * Shows one day's card: title, icon, bonus text, and a bottom label whose colors and button state
 * can change. Awake stores the original colors so that passing Color.clear to SetBottom restores
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayController : MonoBehaviour
{
    public Text Day, Bonus, Bottom;
    public Image Icon, BottomBg;

    Button _btn;
    Color _bgStandartColor;
    Color _bottomStandartColor;

    void Awake()
    {
        if (BottomBg != null)
        {
            _btn = BottomBg.GetComponent<Button>();
        }
        _bgStandartColor = BottomBg.color;
        _bottomStandartColor = Bottom.color;
    }

    public void Set(string day, Sprite icon, string bonus, string bottom, bool clickable = true)
    {
        Day.text = day;
        Icon.sprite = icon;
        Bonus.text = bonus;
        // The bottom background keeps its current color and the bottom text takes the bonus text's
        // color.
        SetBottom(bottom, BottomBg.color, Bonus.color, clickable);
    }

    public void SetBottom(string bottom, Color bgcolor, Color textcolor, bool clickable)
    {
        Bottom.text = bottom;
        if (_btn != null)
        {
            // Only the Button component's enabled flag changes; the GameObject stays active.
            _btn.enabled = clickable;
        }
        if (bgcolor == Color.clear)
        {
            BottomBg.color = _bgStandartColor;
        }
        else
        {
            BottomBg.color = bgcolor;
        }
        if (textcolor == Color.clear)
        {
            Bottom.color = _bottomStandartColor;
        }
        else
        {
            Bottom.color = textcolor;
        }
    }
}
