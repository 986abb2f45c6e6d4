/*
 * Trigger volume that advances the tutorial whenever any collider enters it, calling the tutorial
 * step that matches its configured ReachType.
 */
using UnityEngine;

public class ReachPositionIndicate_Engine : MonoBehaviour
{
	public enum ReachType{FirstMove,ReachCap,ReachBase}
	public Tutorial_Engine tutorial;
	public ReachType type;
	void OnTriggerEnter(Collider other)
	{
		if(type == ReachType.FirstMove)
		{
			tutorial.ChangeToShootTutorial();
		}else if(type == ReachType.ReachCap)
		{
			tutorial.ContinueCaptureTutorialUI();
		}else if (type == ReachType.ReachBase)
		{
			tutorial.FinishGetToBase();
		}
	}
}
