using PRIBEVAN;
using System.Collections.Generic;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild
{
/// <summary>
/// Cycles the child through the available hair styles, one per comb.
/// </summary>
public class ActivityComb : ManagedBehaviour
{
	public void CombHair()
	{
		// Loading in the list of available hair styles
		List<HairStyleItem> availableHairStyles = GameRules<MyChildRules>.GetAs<GameItem, HairStyleItem>(true);
		string currentStyle = GlobalProperties.Get<string>("LastHairStyleEquipped");

		Debug.LogError("头发风格1    :" + currentStyle);
		// An unknown or unset style gives -1, which the increment turns into 0, the first style.
		int currentStyleIndex = availableHairStyles.FindIndex(t => t.Name == currentStyle); // find current Style if any
		// With three styles, index 2 wraps to 0. An empty style list makes this a division by
		// zero.
		currentStyleIndex = (currentStyleIndex + 1) % availableHairStyles.Count; // Increment either first or due to wrap
		global::CheckAchievement.Instance.HairStylistAchievement(currentStyleIndex);
		HairStyleItem nextStyle = availableHairStyles[currentStyleIndex];
		Debug.LogError("头发风格2    :"+ nextStyle.Name);
		global::CheckAchievement.Instance.FristCombAchievement(nextStyle);
		// Stored before equipping so the next comb continues from this style.
		GlobalProperties.Set<string>("LastHairStyleEquipped", nextStyle.Name);

		nextStyle.Equip();
	}
}

}
