/*
 * Carries the result of a bursting machine step, the cells to cascade and the cells of the main
 * explosions as Vector2 positions, tagged as BURSTING_MACHINE.
 */
using UnityEngine;
using System.Collections.Generic;

public class BurstingResultData : MelriRia.ISideExperienceResultData 
{
	public List<Vector2> symbolsToCascade;
	public List<Vector2> mainExplosions;

	public BurstingResultData(List<Vector2> symbolsToCascade, List<Vector2> mainExplosions)
	{
		this.symbolsToCascade = symbolsToCascade;
		this.mainExplosions = mainExplosions;
	}

	public MelriRia.SideExperienceDataType type
	{
		get { return MelriRia.SideExperienceDataType.BURSTING_MACHINE; }
	}
}
