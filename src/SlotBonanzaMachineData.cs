/// <summary>
/// Data class for storage of state of machine button 
/// </summary>
public class SlotBonanzaMachineData
{
	/// <summary>
	/// Name used both as the machine's key and as the suffix of its sprite name.
	/// </summary>
	string machineTag;
	/// <summary>
	/// Decides whether the lobby button takes one layout slot or two.
	/// </summary>
	SlotBonanzaMachineBlockSize blockSize;


	public SlotBonanzaMachineData (string machineTag, SlotBonanzaMachineBlockSize blockSize)
	{
		this.machineTag = machineTag;
		this.blockSize = blockSize;
	}

	public string GetMachineTag(){
		return machineTag;
	}

	public SlotBonanzaMachineBlockSize GetBlockSize(){
		return blockSize;
	}
}
