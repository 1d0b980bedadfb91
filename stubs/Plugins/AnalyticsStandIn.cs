// Stand-in for the analytics service: nothing is sent; on the GameLogic object it prints each event.
using UnityEngine;

public class AnalyticsStandIn : MonoBehaviour {
	void LogEndGame(int levelDone) {
		Debug.Log("Analytics: LogEndGame, " + levelDone + " levels done");
	}
}
