/*
 * A Bot that enemies always target, and it runs the shared state behaviour every frame.
 */
using UnityEngine;

public class Swat : Bot
{
	public override bool isEnemyShouldTargetThisBot()
	{
		return true;
	}

	private void Update()
	{
		StateBehaviour();
	}
}
