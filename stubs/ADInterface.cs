// Stand-in for the ad service. It shows no video: it prints its answer, which is "no reward"
// unless a test's own call has set reward.
using System;

public class ADInterface : MonoSingletonBase<ADInterface>
{
	internal bool reward;

	public void SendADVideoEvent(ADType type, ADSpot spot, Action<bool> callback)
	{
		Console.WriteLine("ADInterface " + type + " " + spot + ": " + (reward ? "reward" : "no reward"));
		callback(reward);
	}
}
