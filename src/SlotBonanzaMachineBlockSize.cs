/// <summary>How many of the lobby page's slots a machine's tile takes: one, or two for a tall tile.</summary>
public enum SlotBonanzaMachineBlockSize {
	BlockSizeOne,
	BlockSizeTwo
}
