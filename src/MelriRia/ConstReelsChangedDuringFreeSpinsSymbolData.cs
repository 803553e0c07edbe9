/*
 * Attaches one result cell to the scatter reel-change side experience, tagged
 * SCATTER_CHANGE_REEL_EXPERIENCE. The constructor leaves the Symbol field unset.
 */
using UnityEngine;

namespace MelriRia
{
public class ConstReelsChangedDuringFreeSpinsSymbolData : MelriRia.ISideExperienceSymbolData 
{
	public MelriRia.ResultSymbolData resultSymbolData;
	public Symbol symbol;

	public ConstReelsChangedDuringFreeSpinsSymbolData(MelriRia.ResultSymbolData resultSymbolData)
	{
		this.resultSymbolData = resultSymbolData;
	}

	public MelriRia.SideExperienceDataType type
	{
		get { return MelriRia.SideExperienceDataType.SCATTER_CHANGE_REEL_EXPERIENCE; }
	}
}
}
