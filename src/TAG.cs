/// <summary>
/// The game's hidden names: each member stands for a string that is not written here; its name is the key.
/// </summary>
public enum TAG {
	VAR_M1ODQ0ODM,
	VAR_M1ODQ0OTQ,
	VAR_MjUxNDg,
	VAR_M10DI0NDQA,
	VAR_M1MzY5MTEA,
	VAR_M1MzY5MjIA,
	VAR_M1000MTM3Nw,
	VAR_MTk1MDk0OTQ4Njk2,
	VAR_M1MzY5MzM,
	VAR_M1MzY5MzQ,
	VAR_M1OTM1Mzk4Noooo,
}
