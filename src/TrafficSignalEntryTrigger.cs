/*
 * Calls ChangeSignal on the assigned chunk when a Player-tagged collider enters.
 */
using UnityEngine;

public class TrafficSignalEntryTrigger : MonoBehaviour 
{
	public PlatformChunk SignalChunk;

	void OnTriggerEnter(Collider col)
	{
		if(col.transform.CompareTag("Player"))
		{
			SignalChunk.ChangeSignal();
		}
	}
}
