/*
 * Fills one upgrade row with its name, cost and level bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeSlot : MonoBehaviour
{
	public Text upgradeName;
	public GameObject upgradeButton;
	public Text costText;
	public GameObject moneySymbol;
	public Image[] segments;


	public Sprite activeSegment;
	public Sprite notActiveSegment;

	public void SetSlot(int lvl, int newCost, string newUpgradeName)
	{
		upgradeName.text = newUpgradeName;
		costText.text = newCost.ToString();
		// The cost text and money symbol are hidden when the cost is 0 or less.
		costText.gameObject.SetActive(newCost > 0);
		moneySymbol.gameObject.SetActive(newCost > 0);
		SetSegmentsActive(lvl);
	}

	private void SetSegmentsActive(int counts)
	{
		// The first counts segments get the active sprite. For example, level 2 with 5 segments
		// gives two active and three inactive. A level above the segment count fills them all.
		for (int i = 0; i < segments.Length; i++)
		{
			if (i < counts)
			{
				segments[i].sprite = activeSegment;
			}
			else
			{
				segments[i].sprite = notActiveSegment;
			}
		}
	}

}
