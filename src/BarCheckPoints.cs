using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the checkpoints passed against the total, as "passed/total", on the Text beside it.
/// </summary>
public class BarCheckPoints : MonoBehaviour
{
	public void SetCheckpointsTxt(int passed, int total)
	{
		GetComponent<Text>().text = passed + "/" + total;
	}
}
