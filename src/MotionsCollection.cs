using System.Collections.Generic;

/// <summary>
/// Several motions run as one: OnMotionsEnd is raised when all of them have ended.
/// </summary>
public class MotionsCollection
{
	public delegate void MotionsCollectionEventHandler();

	public event MotionsCollectionEventHandler OnMotionsEnd;

	private readonly List<Motion> motions = new List<Motion>();
	private int endedCount;

	public Motion this[int index]
	{
		get { return motions[index]; }
	}

	public void AddMotion(Motion motion)
	{
		motions.Add(motion);
		motion.OnEnd += () =>
		{
			endedCount++;
			if (endedCount == motions.Count && OnMotionsEnd != null)
			{
				OnMotionsEnd();
			}
		};
	}
}
