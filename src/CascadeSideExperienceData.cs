/*
 * Carries the cells to cascade after a cascade machine step as Vector2 positions, and reports its
 * type as CASCADE_MACHINE.
 */
using UnityEngine;
using System.Collections.Generic;

using MelriRia;

public class CascadeSideExperienceData : MelriRia.ISideExperienceResultData 
{
	public List<Vector2> symbolsToCascade;

	public CascadeSideExperienceData(List<Vector2> symbolsToCascade)
	{
		this.symbolsToCascade = symbolsToCascade;
	}

	public MelriRia.SideExperienceDataType type
	{
		get { return MelriRia.SideExperienceDataType.CASCADE_MACHINE; }
	}
}
