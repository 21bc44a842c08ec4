/*
 * Shows a rank as one to five SVG child icons tinted with the level's material. Setting Value
 * recolours and recounts them immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

public class RankIcon : MonoBehaviour
{
    private int _Value;
	VerticalLayoutGroup layout;
    public int Value
    {
        get { return _Value; }
        set
        {
            _Value = value;
            UpdateIcon();
        }
    }

	void GetLayout()
	{
		if(GetComponent<VerticalLayoutGroup>() != null)
		{
			layout = GetComponent<VerticalLayoutGroup>();
		}
	}

    void UpdateIcon()
    {
        var mat = Singleton<StatisticsManager>.GetInstance().GetLevelColor(_Value);
        int icons = 0;

        // Ranks cycle in groups of five, so 1 to 25 give ((Value - 1) mod 5) + 1 icons: 12 gives 2
        // and 25 gives 5. Zero, negatives and anything above 25 show none.
        switch (_Value)
        {
            case 1:
            case 6:
            case 11:
            case 16:
            case 21:
                icons = 1;
                break;
            case 2:
            case 7:
            case 12:
            case 17:
            case 22:
                icons = 2;
                break;
            case 3:
            case 8:
            case 13:
            case 18:
            case 23:
                icons = 3;
                break;
            case 4:
            case 9:
            case 14:
            case 19:
            case 24:
                icons = 4;
                break;
            case 5:
            case 10:
            case 15:
            case 20:
            case 25:
                icons = 5;
                break;
            default:
                icons = 0;
                break;
        }

		if(layout == null)
		{
			GetLayout();
		}
		// Spacing is -30 plus 6 per icon, clamped to [-20, -10]. Two icons give -18; four give -6,
		// clamped to -10; zero give -30, clamped to -20.
		layout.spacing = Mathf.Clamp(-30 + 6*icons, -20, -10);

        var iconcount = 0;
        // The first `icons` children are shown and tinted and the rest are hidden. Every child
        // that gets shown needs an SVGImage.
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            var child = transform.GetChild(i).gameObject;
			if (iconcount < icons)
			{
				child.SetActive(true);
				child.GetComponent<SVGImage>().material = mat;
				iconcount++;
			}
			else
			{
				child.SetActive(false);
			}
        }
    }
}
